// Stand-in for the licence form of the contracts module. It never grants a licence:
// it says the program is not licensed and closes on its button.
using System.Drawing;
using System.Windows.Forms;

namespace _LicenseMaxDll
{
    public class LicenseMax : Form
    {
        public Label LabelLicense = new Label();
        public Button ButtonClose = new Button();

        public LicenseMax(int idioma)
        {
            bool english = idioma == 1;
            Text = english ? "Licence" : "Licencia";
            ClientSize = new Size(400, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            LabelLicense.Text = english ? "This program is not licensed." : "Este programa no tiene licencia.";
            LabelLicense.Location = new Point(10, 20);
            LabelLicense.Size = new Size(380, 60);
            ButtonClose.Text = english ? "Close" : "Cerrar";
            ButtonClose.Location = new Point(150, 100);
            ButtonClose.Size = new Size(100, 40);
            ButtonClose.DialogResult = DialogResult.Cancel;
            Controls.Add(LabelLicense);
            Controls.Add(ButtonClose);
            CancelButton = ButtonClose;
        }
    }
}

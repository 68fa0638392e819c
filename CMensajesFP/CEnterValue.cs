using System.Drawing;
using System.Windows.Forms;

namespace CMensajesFP
{
    /// <summary>
    /// Asks for a value: Resu is true when accepted with OK, ResuValue holds the text.
    /// </summary>
    public class CEnterValue : Form
    {
        public TextBox TextValue = new TextBox();
        public Button ButtonOK = new Button();
        public Button ButtonCancel = new Button();

        public CEnterValue(string title, string value)
        {
            Text = title;
            ClientSize = new Size(360, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            TextValue.Text = value;
            TextValue.Font = new Font(FontFamily.GenericSansSerif, 16F);
            TextValue.SetBounds(10, 10, 340, 35);
            ButtonOK.Text = "OK";
            ButtonOK.SetBounds(60, 60, 110, 40);
            ButtonOK.DialogResult = DialogResult.OK;
            ButtonCancel.Text = "Cancel";
            ButtonCancel.SetBounds(190, 60, 110, 40);
            ButtonCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(TextValue);
            Controls.Add(ButtonOK);
            Controls.Add(ButtonCancel);
            AcceptButton = ButtonOK;
            CancelButton = ButtonCancel;
        }

        public bool Resu
        {
            get { return DialogResult == DialogResult.OK; }
        }

        public string ResuValue
        {
            get { return TextValue.Text; }
        }
    }

    /// <summary>
    /// Asks for a text, kept in TextIn.
    /// </summary>
    public class CCargarText : Form
    {
        public TextBox TextIn = new TextBox();
        public Button ButtonOK = new Button();

        public CCargarText(string title, string text)
        {
            Text = title;
            ClientSize = new Size(360, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            TextIn.Text = text;
            TextIn.Font = new Font(FontFamily.GenericSansSerif, 16F);
            TextIn.SetBounds(10, 10, 340, 35);
            ButtonOK.Text = "OK";
            ButtonOK.SetBounds(125, 60, 110, 40);
            ButtonOK.DialogResult = DialogResult.OK;
            Controls.Add(TextIn);
            Controls.Add(ButtonOK);
            AcceptButton = ButtonOK;
        }
    }
}

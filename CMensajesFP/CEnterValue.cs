/*
 * CCargarText lays out one text box, filled with the caller's text, above a centred OK button.
 * CEnterValue reuses that layout, moves OK left and adds Cancel. Either button closes the form
 * through its DialogResult, which Resu then reads, while ResuValue returns whatever the box holds.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CMensajesFP
{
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

    /// <summary>
    /// Asks for a value: Resu is true when accepted with OK, ResuValue holds the text.
    /// </summary>
    public class CEnterValue : CCargarText
    {
        public Button ButtonCancel = new Button();

        public CEnterValue(string title, string value)
            : base(title, value)
        {
            // Moves OK from its centred place at x 125, which is (360 - 110) / 2, to x 60. OK then
            // spans 60 to 170 and Cancel 190 to 300, leaving a 20-pixel gap.
            ButtonOK.SetBounds(60, 60, 110, 40);
            ButtonCancel.Text = "Cancel";
            ButtonCancel.SetBounds(190, 60, 110, 40);
            ButtonCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(ButtonCancel);
            CancelButton = ButtonCancel;
        }

        public bool Resu
        {
            // Also false before the dialog is shown and after it is closed by its close box, which
            // sets DialogResult.Cancel.
            get { return DialogResult == DialogResult.OK; }
        }

        public string ResuValue
        {
            // Gives the box's text whichever way the dialog closed, so read Resu first.
            get { return TextIn.Text; }
        }
    }
}

/*
 * Builds a fixed-size, screen-centred dialog from three caller texts (the title and two label
 * lines) above a single OK button.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The summary of a finished headland: its hectares and perimeter.
/// </summary>
public class cabeceraInfo1 : Form
{
    public Label labelHectareas = new Label();
    public Label labelPerimetro = new Label();
    public Button buttonOK = new Button();

    public cabeceraInfo1(string title, string hectares, string perimeter)
    {
        Text = title;
        ClientSize = new Size(320, 130);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterScreen;
        labelHectareas.Text = hectares;
        labelHectareas.SetBounds(10, 10, 300, 25);
        labelPerimetro.Text = perimeter;
        labelPerimetro.SetBounds(10, 40, 300, 25);
        buttonOK.Text = "OK";
        buttonOK.SetBounds(110, 75, 100, 40);
        // Clicking OK, or pressing Enter through AcceptButton, closes the dialog shown with
        // ShowDialog and returns DialogResult.OK.
        buttonOK.DialogResult = DialogResult.OK;
        Controls.Add(labelHectareas);
        Controls.Add(labelPerimetro);
        Controls.Add(buttonOK);
        AcceptButton = buttonOK;
    }
}

/*
 * A two-button dialog. Each button stores its choice in dir and closes the form, so dir holds the
 * answer once the form has closed. Closing the window any other way leaves dir at its starting
 * value, true. The button labels are English when BackInfo.Idioma is 1 and Spanish otherwise.
 */
using System.Drawing;
using System.Windows.Forms;
using BackInfoV10;

/// <summary>
/// Asks the direction of a headland: dir is true for direct, false for reverse.
/// </summary>
public class Head : Form
{
    public bool dir = true;
    public Button buttonDirecto = new Button();
    public Button buttonInverso = new Button();

    public Head(string title)
    {
        Text = title;
        ClientSize = new Size(300, 90);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterScreen;
        bool english = BackInfo.Idioma == 1;
        buttonDirecto.Text = english ? "Direct" : "Directo";
        buttonDirecto.SetBounds(15, 20, 125, 50);
        buttonDirecto.Click += delegate { dir = true; Close(); };
        buttonInverso.Text = english ? "Reverse" : "Inverso";
        buttonInverso.SetBounds(160, 20, 125, 50);
        buttonInverso.Click += delegate { dir = false; Close(); };
        Controls.Add(buttonDirecto);
        Controls.Add(buttonInverso);
    }
}

using System.Windows.Forms;

/// <summary>
/// Shows the copier's notices.
/// </summary>
public class Notifier
{
    public void bx(string title, string text)
    {
        MessageBox.Show(text, title);
    }
}

using System.Windows.Forms;

/// <summary>
/// Shows the copier's notices.
/// </summary>
public class Notifier
{
    public void Show(string title, string text)
    {
        MessageBox.Show(text, title);
    }
}

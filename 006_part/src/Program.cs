using System.Windows.Forms;

internal static class Program
{
    static void Main()
    {
        MainForm f = new MainForm();
        // The licence check in the constructor closes (disposes) the form when it fails.
        if (!f.IsDisposed)
        {
            Application.Run(f);
        }
    }
}

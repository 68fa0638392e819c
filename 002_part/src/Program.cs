/*
 * Runs the application's message loop on a new MainForm until that form closes.
 */
using System.Windows.Forms;

internal static class Program
{
    static void Main()
    {
        Application.Run(new MainForm());
    }
}

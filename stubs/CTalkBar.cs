// Stand-in for the Windows CE shell (task bar, cursor and the camera window of the device).
// There is no task bar here: the state asked for is kept. The camera program is started as a process.
using System.Diagnostics;

namespace CWinceSpecial
{
    public class CTalkBar
    {
        /// <summary>
        /// Whether the task bar was last asked to show.
        /// </summary>
        public bool TalkBarVisible = true;
        /// <summary>
        /// Whether the cursor was last asked to show.
        /// </summary>
        public bool CursorVisible = true;
        /// <summary>
        /// The camera program started by CamaraOpen.
        /// </summary>
        public Process Camara;

        public void Hide()
        {
            TalkBarVisible = false;
        }

        public void Show()
        {
            TalkBarVisible = true;
        }

        public void ShowCursorEx(bool show)
        {
            CursorVisible = show;
        }

        public void CamaraOpen(string exe)
        {
            Camara = Process.Start(exe);
        }

        /// <summary>
        /// The camera has no window of the device's to move here.
        /// </summary>
        public void CamaraMoveWindow(int x, int y, int width, int height)
        {
        }

        public void CamaraClose()
        {
            if (Camara != null && !Camara.HasExited)
            {
                Camara.Kill();
            }
            Camara = null;
        }
    }
}

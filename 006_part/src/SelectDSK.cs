/*
 * A dialog that lists four disk names and preselects BackInfo.DSK. OK with a selection stores that
 * name and saves to the registry. OK with nothing selected only closes the form, as does closing
 * the window.
 */
using System.Drawing;
using System.Windows.Forms;
using BackInfoV10;

namespace _SelectDSK
{
    /// <summary>
    /// Picks the disk (DSK1: to DSK4:) that holds the SD card; OK keeps it in BackInfo.DSK and saves.
    /// </summary>
    public class SelectDSK : Form
    {
        public ListBox listDisks = new ListBox();
        public Button buttonOK = new Button();

        public SelectDSK()
        {
            Text = "DSK";
            ClientSize = new Size(240, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            listDisks.Items.AddRange(new object[] { "DSK1:", "DSK2:", "DSK3:", "DSK4:" });
            // SelectedItem matches by equality, so a DSK value that is not one of the four names
            // leaves nothing selected.
            listDisks.SelectedItem = BackInfo.DSK;
            listDisks.Font = new Font(FontFamily.GenericSansSerif, 14F);
            listDisks.SetBounds(10, 10, 220, 130);
            buttonOK.Text = "OK";
            buttonOK.SetBounds(70, 150, 100, 40);
            buttonOK.Click += delegate
            {
                // Without this check, a null selection would be cast and stored as the disk.
                if (listDisks.SelectedItem != null)
                {
                    BackInfo.DSK = (string)listDisks.SelectedItem;
                    BackInfo.SaveToRegistry();
                }
                Close();
            };
            Controls.Add(listDisks);
            Controls.Add(buttonOK);
        }
    }
}

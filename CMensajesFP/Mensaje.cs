using System.Windows.Forms;
using _GetStringIdioma;

namespace CMensajesFP
{
    /// <summary>
    /// Modal messages whose title and text come from the message table.
    /// </summary>
    public class Mensaje
    {
        public void MostrarOK(int idioma, int titleId, int messageId)
        {
            MessageBox.Show(GetStringIdioma.GetString(idioma, messageId), GetStringIdioma.GetString(idioma, titleId), MessageBoxButtons.OK);
        }

        /// <summary>
        /// True when the answer is yes.
        /// </summary>
        public bool MostrarSiNo(int idioma, int titleId, int messageId)
        {
            return MessageBox.Show(GetStringIdioma.GetString(idioma, messageId), GetStringIdioma.GetString(idioma, titleId), MessageBoxButtons.YesNo) == DialogResult.Yes;
        }
    }
}

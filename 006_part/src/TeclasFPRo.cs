using System.Drawing;
using System.Windows.Forms;
using _TeclaFP;

namespace _TeclasFPRo
{
    /// <summary>
    /// The map key: its title, or the job's name (DatoText) when there is one; a name too long for the key
    /// scrolls one RoteNameDeltaX step at each RotateNameMap(). ImageBack1 or ImageBack2 (SelectImage).
    /// </summary>
    public class TeclasFPRo : UserControl
    {
        public Color Title1Color;
        public Font Title1Font;
        public int Title1OrigenY;
        public string Title1Text = "";
        public Color Dato0Color;
        public Font Dato0Font;
        public int Dato0OrigenY;
        public Color Dato1Color;
        public Font Dato1Font;
        public int Dato1OrigenY;
        public Color Unit0Color;
        public Font Unit0Font;
        public int Unit0OrigenY;
        public string Unit0Text = "";
        public Color Unit1Color;
        public Font Unit1Font;
        public int Unit1OrigenY;
        public string Unit1Text = "";
        public int MargenInterTexts;
        public bool EnabledTurnText;
        public Image ImageAux;
        public Image ImageBack1;
        public Image ImageBack2;
        public Image ImageRoteName;
        public int ImageRoteNameY;
        public int RoteNameDeltaX;

        /// <summary>
        /// False: the name alone (Dato1); true: the name (Dato0) with the unit line.
        /// </summary>
        public bool ModoDisplay;

        private string datoText = "";
        private bool selectImage;
        private int offset;
        /// <summary>
        /// The name's width at the last paint.
        /// </summary>
        private float nameWidth;

        public TeclasFPRo()
        {
            DoubleBuffered = true;
        }

        public string DatoText
        {
            set { datoText = value; offset = 0; nameWidth = 0; Invalidate(); }
        }

        public bool SelectImage
        {
            set { selectImage = value; Invalidate(); }
        }

        /// <summary>
        /// Scrolls a name wider than the key one RoteNameDeltaX step, back to its start after its end.
        /// </summary>
        public void RotateNameMap()
        {
            offset = nameWidth > Width && offset < nameWidth - Width ? offset + RoteNameDeltaX : 0;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            TeclaFP.PaintBack(g, this, selectImage ? ImageBack2 : ImageBack1, ImageAux);
            if (datoText.Length == 0)
            {
                TeclaFP.Draw(g, Title1Text, Title1Font, Title1Color, (Width - g.MeasureString(Title1Text, Title1Font).Width) / 2, Title1OrigenY);
            }
            else
            {
                if (ImageRoteName != null)
                {
                    g.DrawImage(ImageRoteName, 0, ImageRoteNameY, ImageRoteName.Width, ImageRoteName.Height);
                }
                float w0 = nameWidth = g.MeasureString(datoText, ModoDisplay ? Dato0Font : Dato1Font).Width;
                float w1 = ModoDisplay ? g.MeasureString(Unit0Text, Unit0Font).Width + MargenInterTexts : 0;
                float w2 = ModoDisplay ? g.MeasureString(Unit1Text, Unit1Font).Width + MargenInterTexts : 0;
                float x = w0 > Width ? -offset : (Width - w0 - w1 - w2) / 2;
                if (!ModoDisplay)
                {
                    TeclaFP.Draw(g, datoText, Dato1Font, Dato1Color, x, Dato1OrigenY);
                }
                else
                {
                    TeclaFP.Draw(g, datoText, Dato0Font, Dato0Color, x, Dato0OrigenY);
                    TeclaFP.Draw(g, Unit0Text, Unit0Font, Unit0Color, x + w0 + MargenInterTexts, Unit0OrigenY);
                    TeclaFP.Draw(g, Unit1Text, Unit1Font, Unit1Color, x + w0 + w1 + MargenInterTexts, Unit1OrigenY);
                }
            }
            base.OnPaint(e);
        }
    }
}

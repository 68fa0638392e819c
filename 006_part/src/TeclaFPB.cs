/*
 * Paints a data key in two bands. A filled title band URotuloHeight pixels high holds the centred
 * title. Below it, the value and unit sit side by side, centred as one group, both vertically
 * centred on the middle of the remaining height. Drawing reuses TeclaFP.Draw, which creates a
 * brush for each string.
 */
using System.Drawing;
using System.Windows.Forms;
using _GetStringIdioma;

namespace _TeclaFP_B_V1
{
    /// <summary>
    /// Data key of the map browser: a title band URotuloHeight high over the value UDato and its unit.
    /// Title and unit come from the message table in language UIdioma when UTitleNum / UUnitNum >= 0,
    /// else they are UTitleText / UUnitText.
    /// </summary>
    public class TeclaFPB : UserControl
    {
        public Color UDatoColor;
        public Font UDatoFont;
        public int UIdioma;
        public int UMargenDatoUnit;
        public Color URotuloColor;
        public int URotuloHeight;
        public Color UTitleColor;
        public Font UTitleFont;
        public int UTitleNum = -1;
        public string UTitleText = "";
        public Color UUnitColor;
        public Font UUnitFont;
        public int UUnitNum = -1;
        public string UUnitText = "";

        private string dato = "";

        public TeclaFPB()
        {
            DoubleBuffered = true;
        }

        public string UDato
        {
            set { dato = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // A negative number selects the fixed text. The lookup runs on every paint, so a
            // change to UIdioma shows at the next repaint, and only UDato's setter invalidates.
            string title = UTitleNum >= 0 ? GetStringIdioma.GetString(UIdioma, UTitleNum) : UTitleText;
            string unit = UUnitNum >= 0 ? GetStringIdioma.GetString(UIdioma, UUnitNum) : UUnitText;
            using (SolidBrush rotulo = new SolidBrush(URotuloColor))
            {
                g.FillRectangle(rotulo, 0, 0, Width, URotuloHeight);
            }
            SizeF t = g.MeasureString(title, UTitleFont);
            _TeclaFP.TeclaFP.Draw(g, title, UTitleFont, UTitleColor, (Width - t.Width) / 2, (URotuloHeight - t.Height) / 2);
            SizeF d = g.MeasureString(dato, UDatoFont);
            SizeF u = g.MeasureString(unit, UUnitFont);
            // Centres value, margin and unit as one block: for example, Width 200, value 80,
            // margin 10 and unit 30 give x = 40.
            float x = (Width - d.Width - UMargenDatoUnit - u.Width) / 2;
            // The middle of the area below the band: for example, band 30 and height 90 give y =
            // 60. Each text is raised by half its own height to centre on that line.
            float y = (URotuloHeight + Height) / 2f;
            _TeclaFP.TeclaFP.Draw(g, dato, UDatoFont, UDatoColor, x, y - d.Height / 2);
            _TeclaFP.TeclaFP.Draw(g, unit, UUnitFont, UUnitColor, x + d.Width + UMargenDatoUnit, y - u.Height / 2);
            base.OnPaint(e);
        }
    }
}

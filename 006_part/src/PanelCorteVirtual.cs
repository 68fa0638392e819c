/*
 * Draws the boom's section boxes in a row centred across the control. Every setter and
 * UpdateSections only store their value and call Invalidate, so OnPaint recomputes the whole
 * layout from the current fields at each repaint. Box widths come from the margins and
 * SectionWidth, colours from the flags, and numbers are drawn only when sections are enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace _PanelCorteVirtual
{
    /// <summary>
    /// The boom's sections: SectionCount numbered boxes, SectionActiveColor when the section sprays and
    /// SectionNoActiveColor when it is off; one box for the whole boom when SectionEnable is false.
    /// Each box is a trapezoid whose top is SectionPorcentTopWidthLess % narrower than its base.
    /// </summary>
    public class PanelCorteVirtual : UserControl
    {
        public int SectionMarginHor;
        public int SectionMarginInter;
        public int SectionPorcentTopWidthLess;
        public Color SectionTextColor;
        public Font SectionTextFont;
        public int SectionWidth;

        private Color sectionActiveColor;
        private Color sectionNoActiveColor;
        private int sectionCount;
        private bool sectionEnable;
        /// <summary>
        /// Starts empty, so a paint before UpdateSections shows every box off.
        /// </summary>
        private bool[] active = new bool[0];

        public PanelCorteVirtual()
        {
            DoubleBuffered = true;
        }

        public Color SectionActiveColor
        {
            set { sectionActiveColor = value; Invalidate(); }
        }

        public Color SectionNoActiveColor
        {
            set { sectionNoActiveColor = value; Invalidate(); }
        }

        public int SectionCount
        {
            set { sectionCount = value; Invalidate(); }
        }

        public bool SectionEnable
        {
            set { sectionEnable = value; Invalidate(); }
        }

        /// <summary>
        /// One flag per section (one for the whole boom without sections): true when it sprays.
        /// </summary>
        public void UpdateSections(bool[] active)
        {
            // Keeps the caller's array itself, so later changes to its elements appear at the next
            // repaint.
            this.active = active;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int n = sectionEnable ? sectionCount : 1;
            int libre = Width - 2 * SectionMarginHor;
            // Each section takes an equal share of the free width, capped at SectionWidth: Width
            // 300, SectionMarginHor 10, SectionMarginInter 4 and four sections give (280 - 12) / 4
            // = 67, so SectionWidth 50 wins.
            float ancho = sectionEnable ? Math.Min(SectionWidth, (libre - (n - 1) * SectionMarginInter) / (float)n) : libre;
            // Centres the row: with those numbers x = (300 - 4 * 50 - 3 * 4) / 2 = 44.
            float x = (Width - n * ancho - (n - 1) * SectionMarginInter) / 2;
            // Half the narrowing goes to each side: 20 % of a 50-pixel box pulls each top corner
            // in by 5.
            float menos = ancho * SectionPorcentTopWidthLess / 200f;
            for (int i = 0; i < n; i++, x += ancho + SectionMarginInter)
            {
                // A flag missing from a shorter array counts as off.
                bool on = i < active.Length && active[i];
                using (SolidBrush caja = new SolidBrush(on ? sectionActiveColor : sectionNoActiveColor))
                {
                    g.FillPolygon(caja, new PointF[]
                    {
                        new PointF(x + menos, 2), new PointF(x + ancho - menos, 2),
                        new PointF(x + ancho, Height - 2), new PointF(x, Height - 2)
                    });
                }
                if (sectionEnable)
                {
                    string numero = (i + 1).ToString();
                    SizeF s = g.MeasureString(numero, SectionTextFont);
                    using (SolidBrush texto = new SolidBrush(SectionTextColor))
                    {
                        g.DrawString(numero, SectionTextFont, texto, x + (ancho - s.Width) / 2, (Height - s.Height) / 2);
                    }
                }
            }
            base.OnPaint(e);
        }
    }
}

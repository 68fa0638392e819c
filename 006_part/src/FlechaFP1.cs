using System;
using System.Drawing;
using System.Windows.Forms;

namespace FlechaGuiasFP
{
    /// <summary>
    /// Guide arrow: the distance to the guide line (TextCentro) and the arrow of the side to steer, left or
    /// right of the centre, over ImageBack.
    /// </summary>
    public class FlechaFP1 : UserControl
    {
        public int ImageArrowHeight;
        public Image ImageArrowLeft;
        public Image ImageArrowRight;
        public int ImageArrowWidth;
        public int ImageArrowY;
        public Image ImageBack;
        public int MargenCentralArrow;
        public bool PaintDueArrow;
        public Color TextColor;
        public Font TextFont;
        public int TextOrigenY;

        /// <summary>
        /// True: the arrow points right.
        /// </summary>
        public bool DirectionArrow;

        private string textCentro = "";
        private bool arrow;

        public FlechaFP1()
        {
            DoubleBuffered = true;
        }

        public string TextCentro
        {
            set { textCentro = value; Invalidate(); }
        }

        /// <summary>
        /// distance: metres, positive right of the line A->B; sign: true when travelling along A->B
        /// (the light bar's rule: steer left when (distance > 0) == sign). No arrow under half a centimetre.
        /// </summary>
        public void UpdateDrawInfo(double distance, bool sign)
        {
            textCentro = Math.Abs(distance).ToString("F2");
            DirectionArrow = (distance > 0) != sign;
            arrow = Math.Abs(distance) >= 0.005;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (ImageBack != null)
            {
                g.DrawImage(ImageBack, ClientRectangle);
            }
            using (SolidBrush brush = new SolidBrush(TextColor))
            {
                if (arrow)
                {
                    int left = DirectionArrow ? (Width + MargenCentralArrow) / 2 : (Width - MargenCentralArrow) / 2 - ImageArrowWidth;
                    Rectangle r = new Rectangle(left, ImageArrowY, ImageArrowWidth, ImageArrowHeight);
                    Image image = DirectionArrow ? ImageArrowRight : ImageArrowLeft;
                    if (image != null)
                    {
                        g.DrawImage(image, r);
                    }
                    // The arrow pointing right (shaft and head), mirrored for the left.
                    float h = r.Height;
                    float[] xs = { 0, r.Width - h / 2, r.Width - h / 2, r.Width, r.Width - h / 2, r.Width - h / 2, 0 };
                    float[] ys = { h / 3, h / 3, 0, h / 2, h, h * 2 / 3, h * 2 / 3 };
                    PointF[] puntos = new PointF[xs.Length];
                    for (int i = 0; i < xs.Length; i++)
                    {
                        puntos[i] = new PointF(DirectionArrow ? r.Left + xs[i] : r.Right - xs[i], r.Top + ys[i]);
                    }
                    g.FillPolygon(brush, puntos);
                }
                g.DrawString(textCentro, TextFont, brush, (Width - g.MeasureString(textCentro, TextFont).Width) / 2, TextOrigenY);
            }
            base.OnPaint(e);
        }
    }
}

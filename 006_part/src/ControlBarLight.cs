using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlBarLight
{
    /// <summary>
    /// Light bar: CountAllLed LEDs across the control, inside the margins. PaintBar lights the centre LED
    /// (ColorLedCentro) and, toward the side to steer, one more LED (ColorLed) per CmPorLedFino cm off
    /// the guide line; all are off when EnabledGuia is false.
    /// </summary>
    public class ControlBarLight : UserControl
    {
        public int CmPorLedFino;
        public Color ColorFondo;
        public Color ColorLed;
        public Color ColorLedCentro;
        public int CountAllLed;
        public int MargenHorizontal;
        public int MargenVertical;
        public bool EnabledPaintDistanceDirection;
        public bool ModoTrabajoBarra;

        /// <summary>
        /// Centimetres off the guide line, as the bar shows them.
        /// </summary>
        public int Distancia;

        /// <summary>
        /// True: the side to steer is the left.
        /// </summary>
        public bool Direccion;

        private bool enabledGuia;

        public ControlBarLight()
        {
            DoubleBuffered = true;
        }

        public bool EnabledGuia
        {
            set { enabledGuia = value; Invalidate(); }
        }

        /// <summary>
        /// distance: metres, positive when the machine is right of the line A->B; sign: true when travelling
        /// along A->B. The machine is then right of the line as the driver sees it when (distance > 0) == sign,
        /// and is steered left.
        /// </summary>
        public void PaintBar(double distance, bool sign)
        {
            Distancia = (int)Math.Abs(distance * 100);
            Direccion = (distance > 0) == sign;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int ancho = (Width - 2 * MargenHorizontal) / CountAllLed;
            int centro = CountAllLed / 2;
            int encendidos = Math.Min(Distancia / CmPorLedFino, centro);
            using (SolidBrush fondo = new SolidBrush(ColorFondo))
            {
                g.FillRectangle(fondo, MargenHorizontal, MargenVertical, ancho * CountAllLed, Height - 2 * MargenVertical);
            }
            for (int i = 0; i < CountAllLed; i++)
            {
                int lado = Direccion ? centro - i : i - centro;
                bool lit = enabledGuia && lado >= 0 && lado <= encendidos;
                Color color = i == centro ? ColorLedCentro : ColorLed;
                using (SolidBrush led = new SolidBrush(lit ? color : Color.FromArgb(60, color)))
                {
                    g.FillRectangle(led, MargenHorizontal + i * ancho + 1, MargenVertical + 1, ancho - 2, Height - 2 * MargenVertical - 2);
                }
            }
            base.OnPaint(e);
        }
    }
}

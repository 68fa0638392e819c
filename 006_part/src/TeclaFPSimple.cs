using System.Drawing;
using System.Windows.Forms;

namespace _TeclaFPSimple
{
    /// <summary>
    /// Image button: ImageBack0 over the BackColor, ImageBack1 while the mouse is pressed.
    /// </summary>
    public class TeclaFPSimple : UserControl
    {
        private Image imageBack0;
        private Image imageBack1;
        private bool pressed;

        public TeclaFPSimple()
        {
            DoubleBuffered = true;
        }

        public Image ImageBack0
        {
            set { imageBack0 = value; Invalidate(); }
        }

        public Image ImageBack1
        {
            set { imageBack1 = value; Invalidate(); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Pressed(true);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Pressed(false);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// A dialog opened by MouseDown takes the mouse away: the button is up again.
        /// </summary>
        protected override void OnMouseCaptureChanged(System.EventArgs e)
        {
            Pressed(false);
            base.OnMouseCaptureChanged(e);
        }

        private void Pressed(bool value)
        {
            pressed = value;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image image = pressed ? imageBack1 : imageBack0;
            if (image != null)
            {
                e.Graphics.DrawImage(image, ClientRectangle);
            }
            base.OnPaint(e);
        }
    }
}

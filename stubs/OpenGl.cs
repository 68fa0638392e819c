// Stand-in for the OpenGL ES renderer of the device: a plain 2D view drawn with GDI+ into a bitmap
// the size of the viewport and painted on the owner control. The camera looks straight down.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace _OpenGL
{
    public static class Util
    {
        /// <summary>
        /// The camera's field of view, in degrees.
        /// </summary>
        public static float AngulePerspective
        {
            get { return 60f; }
        }
    }

    public static class OpenGl
    {
        private static Control owner;
        private static Color background = Color.White;
        private static Rectangle viewport;
        private static Graphics graphics;
        private static double camaraX;
        private static double camaraY;
        private static double camaraAngle;
        private static double scale = 1;

        /// <summary>
        /// The last frame drawn, the size of the viewport.
        /// </summary>
        public static Bitmap Frame;

        /// <summary>
        /// Metres from the viewport's centre to the camera point along the screen's vertical
        /// (negative: lower).
        /// </summary>
        public static int OffsetMachineY;

        public static void OpenGlAux(Control control, Color back)
        {
            if (owner != control)
            {
                if (owner != null)
                {
                    owner.Paint -= Owner_Paint;
                }
                control.Paint += Owner_Paint;
            }
            owner = control;
            background = back;
        }

        /// <summary>
        /// Sets the viewport, in the owner's client pixels, y counted from the bottom.
        /// </summary>
        public static void EstablecerTamañoPantalla(int x, int y, int width, int height)
        {
            viewport = new Rectangle(x, y, width, height);
            Frame = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
        }

        /// <summary>
        /// Looks down on (x, y) from the given height, with the heading (degrees) up the screen.
        /// </summary>
        public static void MoveCamara(double x, double y, float distance, float angle)
        {
            camaraX = x;
            camaraY = y;
            camaraAngle = angle * Math.PI / 180.0;
            double halfHeight = distance * Math.Tan(Util.AngulePerspective * Math.PI / 360.0);
            scale = halfHeight > 0 ? (viewport.Height / 2.0) / halfHeight : 1;
        }

        /// <summary>
        /// Starts a frame, cleared to the background.
        /// </summary>
        public static void OpenModelView()
        {
            if (Frame == null)
            {
                EstablecerTamañoPantalla(0, 0, 1, 1);
            }
            graphics = Graphics.FromImage(Frame);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.Clear(background);
        }

        /// <summary>
        /// Ends the frame and paints it on the owner.
        /// </summary>
        public static void CloseModelView()
        {
            if (graphics != null)
            {
                graphics.Dispose();
                graphics = null;
            }
            if (owner != null && owner.IsHandleCreated && !owner.IsDisposed && owner.Visible)
            {
                using (Graphics g = owner.CreateGraphics())
                {
                    g.DrawImage(Frame, viewport.X, Top());
                }
            }
        }

        private static void Owner_Paint(object sender, PaintEventArgs e)
        {
            if (Frame != null)
            {
                e.Graphics.DrawImage(Frame, viewport.X, Top());
            }
        }

        /// <summary>
        /// The viewport's top, from the top of the owner's client area.
        /// </summary>
        private static int Top()
        {
            return owner.ClientSize.Height - viewport.Y - viewport.Height;
        }

        /// <summary>
        /// Where a point of the world (metres) falls in the viewport (pixels).
        /// </summary>
        public static PointF ToScreen(PointF world)
        {
            double dx = world.X - camaraX;
            double dy = world.Y - camaraY;
            double right = dx * Math.Cos(camaraAngle) - dy * Math.Sin(camaraAngle);
            double up = dx * Math.Sin(camaraAngle) + dy * Math.Cos(camaraAngle) + OffsetMachineY;
            return new PointF((float)(viewport.Width / 2.0 + right * scale), (float)(viewport.Height / 2.0 - up * scale));
        }

        private static PointF[] ToScreen(PointF[] world)
        {
            PointF[] screen = new PointF[world.Length];
            for (int i = 0; i < world.Length; i++)
            {
                screen[i] = ToScreen(world[i]);
            }
            return screen;
        }

        private static Color WithAlfa(Color color, float alfa)
        {
            return Color.FromArgb((int)(Math.Max(0f, Math.Min(1f, alfa)) * 255), color);
        }

        /// <summary>
        /// Lines through the points, width in pixels.
        /// </summary>
        public static void DrawLineStrip(PointF[] points, Color color, float alfa, float width)
        {
            if (graphics == null || points.Length < 2)
            {
                return;
            }
            using (Pen pen = new Pen(WithAlfa(color, alfa), Math.Max(width, 1f)))
            {
                graphics.DrawLines(pen, ToScreen(points));
            }
        }

        /// <summary>
        /// A filled polygon.
        /// </summary>
        public static void FillPolygon(PointF[] points, Color color, float alfa)
        {
            if (graphics == null || points.Length < 3)
            {
                return;
            }
            using (Brush brush = new SolidBrush(WithAlfa(color, alfa)))
            {
                graphics.FillPolygon(brush, ToScreen(points), FillMode.Winding);
            }
        }

        /// <summary>
        /// A filled strip between two edges: quad i joins left[i], left[i + 1], right[i + 1], right[i].
        /// Overlapping quads are filled once.
        /// </summary>
        public static void FillQuadStrip(PointF[] left, PointF[] right, Color color, float alfa)
        {
            if (graphics == null || left.Length < 2)
            {
                return;
            }
            PointF[] l = ToScreen(left);
            PointF[] r = ToScreen(right);
            using (GraphicsPath path = new GraphicsPath(FillMode.Winding))
            {
                for (int i = 0; i + 1 < l.Length; i++)
                {
                    path.AddPolygon(new PointF[] { l[i], l[i + 1], r[i + 1], r[i] });
                }
                using (Brush brush = new SolidBrush(WithAlfa(color, alfa)))
                {
                    graphics.FillPath(brush, path);
                }
            }
        }
    }
}

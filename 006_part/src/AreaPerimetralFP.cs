using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TypesPoint;

namespace _AreaPerimetral
{
    /// <summary>
    /// The outline walked so far, drawn north up around the machine (at PositionMachine), with the area it
    /// closes in hectares (at HectareasY) and the length walked in metres (at DistanciaY).
    /// ZoomGeneral is metres per pixel.
    /// </summary>
    public class AreaPerimetralFP : UserControl
    {
        public Color DatosColor;
        public Font DatosFont;
        public int Distancia;
        public int DistanciaY;
        public int Grades;
        public int Hectareas;
        public int HectareasY;
        public Point PositionMachine;
        public Color PuntosColor;
        public Font PuntosFont;
        public int PuntosX;
        public int PuntosY;

        private readonly List<CPointF> puntos = new List<CPointF>();
        private double angle;
        private float anchoLabor;
        private Color colorLine;
        private double zoomGeneral = 1;
        /// <summary>
        /// Twice the signed area of the open outline (m2), its length (m) and the closed outline's hectares.
        /// </summary>
        private double suma;
        private double largo;
        private double hectareas;

        public AreaPerimetralFP()
        {
            DoubleBuffered = true;
        }

        /// <summary>
        /// The machine's working width (m), drawn across its heading.
        /// </summary>
        public float AnchoLabor
        {
            set { anchoLabor = value; Invalidate(); }
        }

        public Color ColorLine
        {
            set { colorLine = value; Invalidate(); }
        }

        /// <summary>
        /// Metres per pixel: smaller shows the outline larger.
        /// </summary>
        public double ZoomGeneral
        {
            set { zoomGeneral = value; Invalidate(); }
        }

        /// <summary>
        /// Adds the machine's point (m) and takes its heading (degrees).
        /// </summary>
        public void UpdateInfo(CPointF point, double angle)
        {
            if (puntos.Count > 0)
            {
                CPointF last = puntos[puntos.Count - 1];
                suma += (double)last.X * point.Y - (double)point.X * last.Y;
                largo += Math.Sqrt(Math.Pow(point.X - last.X, 2) + Math.Pow(point.Y - last.Y, 2));
                hectareas = Math.Abs(suma + (double)point.X * puntos[0].Y - (double)puntos[0].X * point.Y) / 2 / 10000;
            }
            puntos.Add(point);
            this.angle = angle;
            Invalidate();
        }

        public void Reset()
        {
            puntos.Clear();
            suma = largo = hectareas = 0;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            PointF[] pantalla = new PointF[puntos.Count];
            for (int i = 0; i < puntos.Count; i++)
            {
                pantalla[i] = EnPantalla(puntos[i].X - puntos[puntos.Count - 1].X, puntos[i].Y - puntos[puntos.Count - 1].Y);
            }
            if (pantalla.Length > 2)
            {
                using (SolidBrush relleno = new SolidBrush(Color.FromArgb(80, colorLine)))
                {
                    g.FillPolygon(relleno, pantalla);
                }
            }
            if (pantalla.Length > 1)
            {
                using (Pen linea = new Pen(colorLine, 2))
                {
                    g.DrawLines(linea, pantalla);
                }
            }
            // The machine: a triangle along its heading on a bar AnchoLabor wide.
            double r = angle * Math.PI / 180;
            float sin = (float)Math.Sin(r);
            float cos = (float)Math.Cos(r);
            float medio = anchoLabor / 2;
            using (SolidBrush maquina = new SolidBrush(DatosColor))
            using (Pen barra = new Pen(DatosColor, 3))
            {
                g.DrawLine(barra, EnPantalla(-medio * cos, medio * sin), EnPantalla(medio * cos, -medio * sin));
                g.FillPolygon(maquina, new PointF[]
                {
                    new PointF(PositionMachine.X + 8 * sin, PositionMachine.Y - 8 * cos),
                    new PointF(PositionMachine.X - 5 * cos, PositionMachine.Y - 5 * sin),
                    new PointF(PositionMachine.X + 5 * cos, PositionMachine.Y + 5 * sin)
                });
                Centred(g, hectareas.ToString("F2") + " ha", maquina, HectareasY);
                Centred(g, largo.ToString("F0") + " m", maquina, DistanciaY);
            }
            using (SolidBrush texto = new SolidBrush(PuntosColor))
            {
                g.DrawString(puntos.Count.ToString(), PuntosFont, texto, PuntosX, PuntosY);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Client pixel of an offset in metres from the machine (north up).
        /// </summary>
        private PointF EnPantalla(double dx, double dy)
        {
            return new PointF((float)(PositionMachine.X + dx / zoomGeneral), (float)(PositionMachine.Y - dy / zoomGeneral));
        }

        private void Centred(Graphics g, string text, Brush brush, int y)
        {
            g.DrawString(text, DatosFont, brush, (Width - g.MeasureString(text, DatosFont).Width) / 2, y);
        }
    }
}

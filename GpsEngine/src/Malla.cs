using System;
using System.Drawing;
using TypesPoint;
using _OpenGL;

namespace _Malla
{
    /// <summary>
    /// A grid of SizeSquare squares over SizeMalla metres around the machine, its lines on
    /// multiples of SizeSquare.
    /// </summary>
    public static class Malla
    {
        public static int SizeMalla;
        public static float SizeSquare;
        public static Color ColorLine;
        public static float AlfaLine;
        public static float FactorCheckDistance;

        private static CPointF centre;

        /// <summary>
        /// Centres the grid on p (snapped to the squares) when reset or when p is farther than
        /// FactorCheckDistance * SizeMalla from its centre.
        /// </summary>
        public static void CheckPoint(CPointF p, bool reset)
        {
            double dx = p.X - centre.X;
            double dy = p.Y - centre.Y;
            if (reset || Math.Sqrt(dx * dx + dy * dy) > FactorCheckDistance * SizeMalla)
            {
                centre = new CPointF((float)Math.Round(p.X / SizeSquare) * SizeSquare, (float)Math.Round(p.Y / SizeSquare) * SizeSquare);
            }
        }

        public static void Draw()
        {
            int n = (int)(SizeMalla / 2 / SizeSquare);
            float half = n * SizeSquare;
            for (int k = -n; k <= n; k++)
            {
                float d = k * SizeSquare;
                OpenGl.DrawLineStrip(new[] { new PointF(centre.X + d, centre.Y - half), new PointF(centre.X + d, centre.Y + half) }, ColorLine, AlfaLine, 1f);
                OpenGl.DrawLineStrip(new[] { new PointF(centre.X - half, centre.Y + d), new PointF(centre.X + half, centre.Y + d) }, ColorLine, AlfaLine, 1f);
            }
        }
    }
}

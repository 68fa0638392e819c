using System;
using System.Drawing;
using _OpenGL;

namespace _MachinesFP
{
    /// <summary>
    /// The machine seen from above at its point, in metres: the bar AnchoLabor wide across the
    /// heading, the body ahead of it and the direction triangle on the body.
    /// </summary>
    public static class MachineFP
    {
        public static float AnchoLabor;
        public static Color ColorTractor;
        public static Color ColorTriangle;
        public static Color ColorBar;
        public static float AlfaTractor;
        public static float AlfaTriangle;
        public static float AlfaBar;

        /// <summary>
        /// Draws the machine at (x, y) heading angle degrees (0 = north, clockwise).
        /// </summary>
        public static void DrawMachine(float x, float y, float angle)
        {
            double a = angle * Math.PI / 180;
            float fx = (float)Math.Sin(a);
            float fy = (float)Math.Cos(a);
            Func<float, float, PointF> at = (right, forward) => new PointF(x + right * fy + forward * fx, y - right * fx + forward * fy);
            float w = AnchoLabor / 2;
            OpenGl.FillPolygon(new[] { at(-w, -0.25f), at(w, -0.25f), at(w, 0.25f), at(-w, 0.25f) }, ColorBar, AlfaBar);
            OpenGl.FillPolygon(new[] { at(-1.25f, 0.5f), at(1.25f, 0.5f), at(1.25f, 4.5f), at(-1.25f, 4.5f) }, ColorTractor, AlfaTractor);
            OpenGl.FillPolygon(new[] { at(-0.8f, 1.5f), at(0.8f, 1.5f), at(0, 4) }, ColorTriangle, AlfaTriangle);
        }
    }
}

using System;
using TypesPoint;

namespace _GeometryGuaja
{
    /// <summary>
    /// Headings in the plane: 0 = north (+Y), clockwise, so a heading r points along (sin r, cos r).
    /// </summary>
    public static class GeometryGua
    {
        /// <summary>
        /// Heading from a to b in degrees, in [0, 360).
        /// </summary>
        public static float GetGradesFromTwoPoint(CPointF a, CPointF b)
        {
            float grados = (float)(GetRadianFromTwoPoint(a, b) * 180.0 / Math.PI);
            return grados >= 360f ? grados - 360f : grados;
        }

        /// <summary>
        /// Heading from a to b in radians, in [0, 2 pi).
        /// </summary>
        public static float GetRadianFromTwoPoint(CPointF a, CPointF b)
        {
            double rad = Math.Atan2(b.X - a.X, b.Y - a.Y);
            if (rad < 0)
            {
                rad += 2 * Math.PI;
            }
            return (float)rad;
        }

        /// <summary>
        /// The point at the given distance from origin along the heading.
        /// </summary>
        public static CPointF GetNewPointOrgRadLong(CPointF origin, float radians, float length)
        {
            return new CPointF((float)(origin.X + length * Math.Sin(radians)), (float)(origin.Y + length * Math.Cos(radians)));
        }

        public static float ConvertGradesToRad(float grades)
        {
            return (float)(grades * Math.PI / 180.0);
        }
    }
}

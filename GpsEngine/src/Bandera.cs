using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using TypesPoint;
using _OpenGL;

namespace _Banderas
{
    /// <summary>
    /// The job's flags (turning points), kept in &lt;PathWorks&gt;/&lt;name&gt;.flg, one "x y" a line.
    /// </summary>
    public static class Bandera
    {
        public static string PathWorks;
        public static float FactorScale;
        public static Color ColorBanderin;
        public static Color ColorMastil;
        public static Color ColorBase;
        public static float AlfaBanderin;
        public static float AlfaMastil;
        public static float AlfaBase;

        private static List<CPointF> banderas = new List<CPointF>();

        public static void SumarBandera(CPointF p)
        {
            banderas.Add(p);
        }

        public static void ClearListBanderas()
        {
            banderas.Clear();
        }

        /// <summary>
        /// Starts the job with no flags and writes its empty file.
        /// </summary>
        public static void CreateNewWork(string name)
        {
            banderas.Clear();
            SaveToFile1(name);
        }

        public static void SaveToFile1(string name)
        {
            Directory.CreateDirectory(PathWorks);
            File.WriteAllLines(Path.Combine(PathWorks, name + ".flg"), banderas.ConvertAll(
                p => p.X.ToString("R", CultureInfo.InvariantCulture) + " " + p.Y.ToString("R", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Reads the job's flags; a job without the file has none.
        /// </summary>
        public static void LoadFromFile1(string name)
        {
            banderas.Clear();
            string file = Path.Combine(PathWorks, name + ".flg");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] v = line.Split(' ');
                    banderas.Add(new CPointF(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture)));
                }
            }
        }

        /// <summary>
        /// Each flag upright on the screen (up = heading angle, degrees): base, mast and pennant,
        /// the mast 30 * FactorScale metres high.
        /// </summary>
        public static void DrawFlag(float angle)
        {
            double a = angle * Math.PI / 180;
            float s = 30 * FactorScale;
            float ux = (float)Math.Cos(a) * s;
            float uy = (float)-Math.Sin(a) * s;
            float vx = (float)Math.Sin(a) * s;
            float vy = (float)Math.Cos(a) * s;
            foreach (CPointF f in banderas)
            {
                Func<float, float, PointF> at = (u, v) => new PointF(f.X + u * ux + v * vx, f.Y + u * uy + v * vy);
                OpenGl.FillPolygon(new[] { at(-0.15f, 0), at(0.15f, 0), at(0.15f, 0.06f), at(-0.15f, 0.06f) }, ColorBase, AlfaBase);
                OpenGl.DrawLineStrip(new[] { at(0, 0), at(0, 1) }, ColorMastil, AlfaMastil, 2f);
                OpenGl.FillPolygon(new[] { at(0, 1), at(0.45f, 0.825f), at(0, 0.65f) }, ColorBanderin, AlfaBanderin);
            }
        }
    }
}

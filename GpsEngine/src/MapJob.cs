using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using TypesPoint;
using _GeometryGuaja;
using _OpenGL;

namespace _MapJob
{
    /// <summary>
    /// The header of the map file: guide type, simulator position and the bounding box of the
    /// recorded ground (metres).
    /// </summary>
    public class MainFileHeaderData
    {
        public int TypeGuie;
        public int OffsetSimulator;
        public double BoundingBoxXmin;
        public double BoundingBoxXmax;
        public double BoundingBoxYmin;
        public double BoundingBoxYmax;
    }

    /// <summary>
    /// The coverage map of the open job: strips of cross-sections (left and right edges, metres
    /// relative to the reference point), kept in &lt;PathWorks&gt;/&lt;name&gt;.any.
    /// </summary>
    public static class MapJob
    {
        private const string Version = "MapJob V1";
        private const int Capacity = 200000;
        private const int Samples = 20;

        /// <summary>
        /// A strip: cross-section i joins Left[i] and Right[i], and Boxes[i] bounds cross-sections
        /// 0 to i; C0, C1 are the machine points of the last two cross-sections.
        /// </summary>
        private class Strip
        {
            public List<PointF> Left = new List<PointF>();
            public List<PointF> Right = new List<PointF>();
            public List<RectangleF> Boxes = new List<RectangleF>();
            public PointF C0;
            public PointF C1;
            public float Xmin = float.MaxValue;
            public float Xmax = float.MinValue;
            public float Ymin = float.MaxValue;
            public float Ymax = float.MinValue;
        }

        public static string PathWorks;
        public static float WidthWork;
        public static float ZoomGeneral;
        public static bool ToReferenceToGps;
        public static float DesDistanceRectToPoint;
        public static float DesAngular;
        public static float DistanceMinimumTwoPoint;
        public static float DistanceMaximumTwoPoint;
        public static Color ColorNoOverlap;
        public static Color ColorPolygonInProcess;
        public static float FactorOverlap;
        public static float FactorAjusteDiscriminacion;
        public static bool EnableAllScreen;
        public static bool EnableSaveToFile;
        public static float Alfa = 1f;
        public static int TypeOfZolapamiento;
        public static float SoftTurnFactor;
        public static int SoftTurnCount;
        public static float SectionsOverPorcent;
        public static bool SectionsToUse;
        public static bool SectionsEnablePaint;
        public static bool NewDataWasAdded;

        public static MainFileHeaderData MainFileHeader = new MainFileHeaderData();

        /// <summary>
        /// The job's reference point, in degrees (X longitude, Y latitude).
        /// </summary>
        public static CPointF PointReference { get; private set; }

        private static string fileName;
        private static List<Strip> strips = new List<Strip>();
        private static List<Strip> near = new List<Strip>();
        private static Strip[] inProcess = new Strip[1];
        private static bool[] active = { true };
        private static int count;
        private static double[] sectionsLength = new double[0];
        private static CPointF current;
        private static CPointF prev;
        private static bool hasPrev;
        private static bool pending;
        private static bool play;

        /// <summary>
        /// While true, the points given record the strips; going false ends them.
        /// </summary>
        public static bool PlayMapeo
        {
            set
            {
                if (!value)
                {
                    EndStrips();
                }
                else if (!play)
                {
                    // The map starts at the last point taken, the machine being within
                    // DistanceMinimumTwoPoint of it.
                    pending = hasPrev;
                }
                play = value;
            }
        }

        /// <summary>
        /// The machine's point: turns the sections on or off and, while PlayMapeo, records.
        /// </summary>
        public static CPointF PointCurrentRelative
        {
            set
            {
                current = value;
                if (!hasPrev)
                {
                    prev = value;
                    hasPrev = true;
                    pending = play;
                    return;
                }
                float d = Distance(prev, value);
                if (d > DistanceMaximumTwoPoint)
                {
                    EndStrips();
                    prev = value;
                    pending = play;
                    return;
                }
                if (d < DistanceMinimumTwoPoint)
                {
                    return;
                }
                float h = GeometryGua.GetRadianFromTwoPoint(prev, value);
                if (pending)
                {
                    Take(prev, h);
                }
                Take(value, h);
                prev = value;
                pending = false;
            }
        }

        public static bool LimitCapacityReached
        {
            get { return count >= Capacity; }
        }

        public static bool SectionsAnyActive
        {
            get { return Array.IndexOf(GetSectionsActiveV0(), true) >= 0; }
        }

        public static int DiscrPolygonActives
        {
            get { return near.Count; }
        }

        public static int DiscrPolygonAll
        {
            get { return strips.Count; }
        }

        /// <summary>
        /// The centre of the recorded ground's bounding box.
        /// </summary>
        public static CPointF PointCentralUtmShape
        {
            get
            {
                return new CPointF((float)((MainFileHeader.BoundingBoxXmin + MainFileHeader.BoundingBoxXmax) / 2),
                    (float)((MainFileHeader.BoundingBoxYmin + MainFileHeader.BoundingBoxYmax) / 2));
            }
        }

        public static int CountPointMap()
        {
            return count;
        }

        /// <summary>
        /// The sections' lengths in metres, left to right.
        /// </summary>
        public static void SectionsUpdateArrays(int sectionsCount, double[] lengths)
        {
            sectionsLength = new double[sectionsCount];
            Array.Copy(lengths, sectionsLength, sectionsCount);
        }

        /// <summary>
        /// One flag per section (one for the whole boom without sections): false when the section
        /// lies on ground already covered.
        /// </summary>
        public static bool[] GetSectionsActiveV0()
        {
            Boundaries();
            return active;
        }

        /// <summary>
        /// Marks the strips near the current point as the ones drawn and tested.
        /// </summary>
        public static void UpdateDiscriminate()
        {
            float d = FactorAjusteDiscriminacion * (2 * ZoomGeneral + WidthWork);
            near.Clear();
            foreach (Strip s in strips)
            {
                if (current.X > s.Xmin - d && current.X < s.Xmax + d && current.Y > s.Ymin - d && current.Y < s.Ymax + d)
                {
                    near.Add(s);
                }
            }
        }

        public static void DrawAllPolygones(float angle)
        {
            foreach (Strip s in EnableAllScreen ? strips : near)
            {
                OpenGl.FillQuadStrip(s.Left.ToArray(), s.Right.ToArray(), ColorNoOverlap, Alfa);
            }
            foreach (Strip s in inProcess)
            {
                if (s != null)
                {
                    OpenGl.FillQuadStrip(s.Left.ToArray(), s.Right.ToArray(), ColorPolygonInProcess, Alfa);
                }
            }
        }

        /// <summary>
        /// Empties the map, takes the name and reference and writes the file at once.
        /// </summary>
        public static void CreateNewWork(string name, CPointF reference)
        {
            Reset();
            MainFileHeader = new MainFileHeaderData();
            PointReference = reference;
            fileName = name;
            SaveListsToFileV1(true);
        }

        /// <summary>
        /// Empties the map; the header's guide type, the reference and the file name stay.
        /// </summary>
        public static void ClearAllLists()
        {
            Reset();
        }

        /// <summary>
        /// Ends the strip in process, empties the map and forgets the file.
        /// </summary>
        public static void CloseMap()
        {
            Reset();
            MainFileHeader = new MainFileHeaderData();
            PointReference = new CPointF();
            fileName = null;
        }

        /// <summary>
        /// Writes the map file when forced or EnableSaveToFile (nothing without a file).
        /// </summary>
        public static void SaveListsToFileV1(bool force)
        {
            if (fileName == null || !(force || EnableSaveToFile))
            {
                return;
            }
            Directory.CreateDirectory(PathWorks);
            List<Strip> all = new List<Strip>(strips);
            foreach (Strip s in inProcess)
            {
                if (s != null && s.Left.Count > 1)
                {
                    all.Add(s);
                }
            }
            MainFileHeaderData h = MainFileHeader;
            using (StreamWriter w = new StreamWriter(Path.Combine(PathWorks, fileName + ".any")))
            {
                w.WriteLine(Version);
                w.WriteLine(Text(h.TypeGuie, h.OffsetSimulator, h.BoundingBoxXmin, h.BoundingBoxXmax, h.BoundingBoxYmin, h.BoundingBoxYmax));
                w.WriteLine(Text(PointReference.X, PointReference.Y));
                w.WriteLine(all.Count);
                foreach (Strip s in all)
                {
                    w.WriteLine(s.Left.Count);
                    for (int i = 0; i < s.Left.Count; i++)
                    {
                        w.WriteLine(Text(s.Left[i].X, s.Left[i].Y, s.Right[i].X, s.Right[i].Y));
                    }
                }
            }
        }

        /// <summary>
        /// Reads &lt;PathWorks&gt;/&lt;name&gt;.any; false (and an empty map with no file) when it can't.
        /// </summary>
        public static bool LoadListsFromFileV1(string name)
        {
            Reset();
            MainFileHeaderData h = new MainFileHeaderData();
            CPointF reference;
            List<Strip> read = new List<Strip>();
            int n = 0;
            try
            {
                using (StreamReader r = new StreamReader(Path.Combine(PathWorks, name + ".any")))
                {
                    if (r.ReadLine() != Version)
                    {
                        throw new FormatException();
                    }
                    double[] v = Numbers(r);
                    h.TypeGuie = (int)v[0];
                    h.OffsetSimulator = (int)v[1];
                    h.BoundingBoxXmin = v[2];
                    h.BoundingBoxXmax = v[3];
                    h.BoundingBoxYmin = v[4];
                    h.BoundingBoxYmax = v[5];
                    v = Numbers(r);
                    reference = new CPointF((float)v[0], (float)v[1]);
                    for (int k = (int)Numbers(r)[0]; k > 0; k--)
                    {
                        Strip s = new Strip();
                        for (int i = (int)Numbers(r)[0]; i > 0; i--)
                        {
                            v = Numbers(r);
                            Grow(s, new PointF((float)v[0], (float)v[1]), new PointF((float)v[2], (float)v[3]));
                            n++;
                        }
                        read.Add(s);
                    }
                }
            }
            catch (Exception)
            {
                CloseMap();
                return false;
            }
            strips = read;
            count = n;
            MainFileHeader = h;
            PointReference = reference;
            fileName = name;
            return true;
        }

        private static double[] Numbers(StreamReader r)
        {
            return Array.ConvertAll(r.ReadLine().Split(' '), t => double.Parse(t, CultureInfo.InvariantCulture));
        }

        private static string Text(params double[] values)
        {
            return string.Join(" ", Array.ConvertAll(values, v => v.ToString("R", CultureInfo.InvariantCulture)));
        }

        private static void Reset()
        {
            strips = new List<Strip>();
            near.Clear();
            inProcess = new Strip[inProcess.Length];
            count = 0;
            MainFileHeader.BoundingBoxXmin = MainFileHeader.BoundingBoxXmax = 0;
            MainFileHeader.BoundingBoxYmin = MainFileHeader.BoundingBoxYmax = 0;
            hasPrev = false;
            pending = false;
        }

        /// <summary>
        /// The sections' edges across the boom, left to right, in metres from the machine point;
        /// a change in their number ends the strips.
        /// </summary>
        private static float[] Boundaries()
        {
            float[] b;
            if (SectionsToUse)
            {
                double total = 0;
                Array.ForEach(sectionsLength, l => total += l);
                b = new float[sectionsLength.Length + 1];
                b[0] = (float)(-total / 2);
                for (int i = 0; i < sectionsLength.Length; i++)
                {
                    b[i + 1] = b[i] + (float)sectionsLength[i];
                }
            }
            else
            {
                b = new float[] { -WidthWork / 2, WidthWork / 2 };
            }
            if (inProcess.Length != b.Length - 1)
            {
                EndStrips();
                inProcess = new Strip[b.Length - 1];
                active = new bool[b.Length - 1];
                for (int i = 0; i < active.Length; i++)
                {
                    active[i] = true;
                }
            }
            return b;
        }

        /// <summary>
        /// At point p with heading h (radians): turns each section on or off and, while mapping,
        /// records a cross-section in the strip of each section that works.
        /// </summary>
        private static void Take(CPointF p, float h)
        {
            float[] b = Boundaries();
            float rx = (float)Math.Cos(h);
            float ry = (float)-Math.Sin(h);
            bool[] on = new bool[b.Length - 1];
            for (int i = 0; i < on.Length; i++)
            {
                PointF l = new PointF(p.X + b[i] * rx, p.Y + b[i] * ry);
                PointF r = new PointF(p.X + b[i + 1] * rx, p.Y + b[i + 1] * ry);
                on[i] = CoveredPorcent(l, r) <= SectionsOverPorcent;
                if (!play)
                {
                    continue;
                }
                if (SectionsToUse && !on[i])
                {
                    EndStrip(i);
                    continue;
                }
                if (inProcess[i] == null)
                {
                    inProcess[i] = new Strip();
                }
                Add(inProcess[i], new PointF(p.X, p.Y), l, r);
                NewDataWasAdded = true;
            }
            active = on;
        }

        /// <summary>
        /// Adds the cross-section, or moves the last one where the path stays straight.
        /// </summary>
        private static void Add(Strip s, PointF c, PointF l, PointF r)
        {
            int n = s.Left.Count;
            if (n > 1 && Straight(s.C0, s.C1, c))
            {
                s.Left.RemoveAt(n - 1);
                s.Right.RemoveAt(n - 1);
                s.Boxes.RemoveAt(n - 1);
                count--;
            }
            else
            {
                s.C0 = s.C1;
            }
            s.C1 = c;
            if (count == 0)
            {
                MainFileHeader.BoundingBoxXmin = MainFileHeader.BoundingBoxXmax = l.X;
                MainFileHeader.BoundingBoxYmin = MainFileHeader.BoundingBoxYmax = l.Y;
            }
            Grow(s, l, r);
            count++;
            Expand(l);
            Expand(r);
        }

        private static void Grow(Strip s, PointF l, PointF r)
        {
            s.Left.Add(l);
            s.Right.Add(r);
            foreach (PointF q in new[] { l, r })
            {
                s.Xmin = Math.Min(s.Xmin, q.X);
                s.Xmax = Math.Max(s.Xmax, q.X);
                s.Ymin = Math.Min(s.Ymin, q.Y);
                s.Ymax = Math.Max(s.Ymax, q.Y);
            }
            s.Boxes.Add(RectangleF.FromLTRB(s.Xmin, s.Ymin, s.Xmax, s.Ymax));
        }

        private static void Expand(PointF q)
        {
            MainFileHeaderData h = MainFileHeader;
            h.BoundingBoxXmin = Math.Min(h.BoundingBoxXmin, q.X);
            h.BoundingBoxXmax = Math.Max(h.BoundingBoxXmax, q.X);
            h.BoundingBoxYmin = Math.Min(h.BoundingBoxYmin, q.Y);
            h.BoundingBoxYmax = Math.Max(h.BoundingBoxYmax, q.Y);
        }

        /// <summary>
        /// c deviates less than DesDistanceRectToPoint from the line c0-c1 and turns less than
        /// DesAngular degrees.
        /// </summary>
        private static bool Straight(PointF c0, PointF c1, PointF c)
        {
            double dx = c1.X - c0.X;
            double dy = c1.Y - c0.Y;
            double deviation = Math.Abs(dx * (c.Y - c0.Y) - dy * (c.X - c0.X)) / Math.Sqrt(dx * dx + dy * dy);
            double turn = Math.Abs(Math.Atan2(c.X - c1.X, c.Y - c1.Y) - Math.Atan2(dx, dy)) * 180 / Math.PI;
            return deviation < DesDistanceRectToPoint && Math.Min(turn, 360 - turn) < DesAngular;
        }

        private static void EndStrips()
        {
            for (int i = 0; i < inProcess.Length; i++)
            {
                EndStrip(i);
            }
            pending = false;
        }

        /// <summary>
        /// An ended strip joins the map (and the ones tested); one without area is dropped.
        /// </summary>
        private static void EndStrip(int i)
        {
            Strip s = inProcess[i];
            if (s == null)
            {
                return;
            }
            if (s.Left.Count > 1)
            {
                strips.Add(s);
                near.Add(s);
            }
            else
            {
                count -= s.Left.Count;
            }
            inProcess[i] = null;
        }

        /// <summary>
        /// How much of the segment l-r (percent) lies on the ended strips near the machine, or on
        /// the strips in process behind their newest stretch.
        /// </summary>
        private static float CoveredPorcent(PointF l, PointF r)
        {
            int covered = 0;
            for (int k = 0; k < Samples; k++)
            {
                float t = (k + 0.5f) / Samples;
                if (Covered(new PointF(l.X + (r.X - l.X) * t, l.Y + (r.Y - l.Y) * t)))
                {
                    covered++;
                }
            }
            return covered * 100f / Samples;
        }

        private static bool Covered(PointF p)
        {
            foreach (Strip s in near)
            {
                if (Inside(p, s, s.Left.Count))
                {
                    return true;
                }
            }
            foreach (Strip s in inProcess)
            {
                PointF l, r;
                int n;
                if (s != null && (n = Behind(s, out l, out r)) > 0 && (Inside(p, s, n) || Quad(p, s.Left[n - 1], l, r, s.Right[n - 1])))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// p lies on the strip between its first n cross-sections.
        /// </summary>
        private static bool Inside(PointF p, Strip s, int n)
        {
            RectangleF box = n > 1 ? s.Boxes[n - 1] : RectangleF.Empty;
            if (p.X < box.Left || p.X > box.Right || p.Y < box.Top || p.Y > box.Bottom)
            {
                return false;
            }
            for (int i = 0; i + 1 < n; i++)
            {
                if (Quad(p, s.Left[i], s.Left[i + 1], s.Right[i + 1], s.Right[i]))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Quad(PointF p, PointF l0, PointF l1, PointF r1, PointF r0)
        {
            bool inside = false;
            Crossing(p, l0, l1, ref inside);
            Crossing(p, l1, r1, ref inside);
            Crossing(p, r1, r0, ref inside);
            Crossing(p, r0, l0, ref inside);
            return inside;
        }

        /// <summary>
        /// The strip less its newest stretch, one work width of path (along the cross-sections'
        /// middles), the ground being laid under the boom: its first n cross-sections and l-r
        /// cut across between the n-th and the next.
        /// </summary>
        private static int Behind(Strip s, out PointF l, out PointF r)
        {
            float rest = WidthWork;
            for (int i = s.Left.Count - 1; i > 0; i--)
            {
                float d = Distance(Middle(s, i), Middle(s, i - 1));
                if (d >= rest)
                {
                    float t = rest / d;
                    l = new PointF(s.Left[i].X + (s.Left[i - 1].X - s.Left[i].X) * t, s.Left[i].Y + (s.Left[i - 1].Y - s.Left[i].Y) * t);
                    r = new PointF(s.Right[i].X + (s.Right[i - 1].X - s.Right[i].X) * t, s.Right[i].Y + (s.Right[i - 1].Y - s.Right[i].Y) * t);
                    return i;
                }
                rest -= d;
            }
            l = r = PointF.Empty;
            return 0;
        }

        private static CPointF Middle(Strip s, int i)
        {
            return new CPointF((s.Left[i].X + s.Right[i].X) / 2, (s.Left[i].Y + s.Right[i].Y) / 2);
        }

        /// <summary>
        /// Flips inside when the ray from p toward +X crosses the edge a-b.
        /// </summary>
        private static void Crossing(PointF p, PointF a, PointF b, ref bool inside)
        {
            if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
            {
                inside = !inside;
            }
        }

        private static float Distance(CPointF a, CPointF b)
        {
            return (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
        }
    }
}

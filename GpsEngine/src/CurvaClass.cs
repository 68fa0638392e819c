using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using TypesPoint;
using _GeometryGuaja;
using _OpenGL;

namespace _Curvas
{
    /// <summary>
    /// The job's guides: an AB line, a curve and a headland, kept in &lt;PathWorks&gt;/&lt;name&gt;.crv.
    /// Finds the parallel of the active guide nearest the machine and records new guides.
    /// </summary>
    public static class CurvaClass
    {
        public static string PathWorks;
        public static float AnchoLabor;
        public static float ExtendGuie;
        public static TypeCuves ModoGuia;
        public static CPointF PointCurrentRelative;
        public static double Grados;

        public static float UmbralCurveDistanceToRect;
        public static float UmbralCurveDistanceToPointMin;
        public static float UmbralCurveDistanceToPointMax;
        public static float UmbralCurveGradesToRect;
        public static float UmbralHeadDistanceToRect;
        public static float UmbralHeadDistanceToPointMin;
        public static float UmbralHeadDistanceToPointMax;
        public static float UmbralHeadGradesToRect;

        public static Color GuieCurveColor;
        public static float GuieCurveAnchoLine;
        public static bool GuieCurveZoomInfo;
        public static Color GuieHeadColor;
        public static float GuieHeadAnchoLine;
        public static bool GuieHeadZoomInfo;
        public static Color GuieLineColor;
        public static float GuieLineAnchoLine;
        public static bool GuieLineZoomInfo;
        public static Color GuieParallelColor;
        public static float GuieParallelAnchoLine;
        public static bool GuieParallelZoomInfo;

        public static float GuieCorrectionA;
        public static float GuieCorrectionB;
        public static bool GuieModoA;
        public static bool GuieModoB;
        public static bool GuieModoC;
        public static double ControlDoubleA;
        public static double ControlDoubleB;
        public static double ControlDoubleC;

        public static bool NewChangeOfSegment;
        public static bool IsProcessLine { get; private set; }
        public static bool IsProcessCurve { get; private set; }
        public static bool IsProcessHead { get; private set; }
        public static int ParallelGuieAbsolute { get; private set; }
        public static CPointF SegmentPointA { get; private set; }
        public static CPointF SegmentPointB { get; private set; }
        public static float SegmentTrajectoryG { get; private set; }
        public static float SegmentTrajectoryR { get; private set; }
        /// <summary>Area inside the headland, ha.</summary>
        public static double Hectareas { get; private set; }
        /// <summary>Length of the headland, m.</summary>
        public static double Perimetro { get; private set; }

        private static string fileName;
        private static bool lineaOk;
        private static CPointF pointA, pointB, pointStart;
        private static List<CPointF> curva = new List<CPointF>();
        private static List<CPointF> head = new List<CPointF>();
        private static List<CPointF> curvaProceso = new List<CPointF>();
        private static List<CPointF> headProceso = new List<CPointF>();
        private static TypeReferToGenerateCurve referCurva, referHead;
        // Active guide: 0 none, 1 the AB line, 2 the curve.
        private static int guia;
        // Curve segment identified as the guide (-1: none); segment and parallel last handed over.
        private static int segment = -1;
        private static int segmentHanded = -1;
        private static int parallelHanded;

        /// <summary>
        /// Starts or ends the recording of an AB line, a curve or a headland at the point.
        /// </summary>
        public static void ProcessTypePoint(CPointF point, TypePointCuves type, TypeReferToGenerateCurve refer)
        {
            CPointF p = Refer(point, refer);
            switch (type)
            {
                case TypePointCuves.StartLine:
                    pointStart = p;
                    IsProcessLine = true;
                    break;
                case TypePointCuves.OverLine:
                    pointA = pointStart;
                    pointB = p;
                    lineaOk = true;
                    IsProcessLine = false;
                    Save();
                    LoadLineGuie();
                    break;
                case TypePointCuves.Start:
                    referCurva = refer;
                    curvaProceso = new List<CPointF> { p };
                    IsProcessCurve = true;
                    break;
                case TypePointCuves.Over:
                    AddCurve(p);
                    curva = curvaProceso;
                    CancelProcessLoadCurve();
                    Save();
                    LoadCurveGuie();
                    break;
                case TypePointCuves.StartHead:
                    referHead = refer;
                    headProceso = new List<CPointF> { p };
                    IsProcessHead = true;
                    break;
                case TypePointCuves.OverHead:
                    AddHead(p);
                    head = headProceso;
                    CancelProcessLoadHead();
                    Superficie();
                    Save();
                    break;
            }
        }

        /// <summary>
        /// Drops the AB line or curve in process; the previous guide stays.
        /// </summary>
        public static void CancelProcessLoadCurve()
        {
            IsProcessLine = false;
            IsProcessCurve = false;
            curvaProceso = new List<CPointF>();
        }

        public static void CancelProcessLoadHead()
        {
            IsProcessHead = false;
            headProceso = new List<CPointF>();
        }

        public static bool IsLineABLoad()
        {
            return lineaOk;
        }

        public static bool IsLineCurveLoad()
        {
            return curva.Count > 1;
        }

        public static bool IsLineCurveIdentyLoad()
        {
            return guia == 2 && segment >= 0;
        }

        public static CPointF GetPointA()
        {
            return pointA;
        }

        public static CPointF GetPointB()
        {
            return pointB;
        }

        /// <summary>
        /// Makes the AB line the guide; the next check hands its parallel over.
        /// </summary>
        public static void LoadLineGuie()
        {
            guia = lineaOk ? 1 : 0;
            segment = segmentHanded = -1;
        }

        /// <summary>
        /// Makes the curve the guide; the next check looks for its nearest segment.
        /// </summary>
        public static void LoadCurveGuie()
        {
            guia = IsLineCurveLoad() ? 2 : 0;
            segment = segmentHanded = -1;
        }

        /// <summary>
        /// Records the new point into the guides in process, then finds the parallel of the guide
        /// nearest the machine; NewChangeOfSegment goes true when the segment or parallel changes.
        /// </summary>
        public static void CheckChangeSegemntAndThreeParallel()
        {
            if (IsProcessCurve)
            {
                AddCurve(Refer(PointCurrentRelative, referCurva));
            }
            if (IsProcessHead)
            {
                AddHead(Refer(PointCurrentRelative, referHead));
            }
            if (guia == 1)
            {
                segment = 0;
            }
            else if (guia == 2 && segment < 0)
            {
                float min = float.MaxValue;
                for (int i = 0; i + 1 < curva.Count; i++)
                {
                    float d = DistSegment(curva[i], curva[i + 1], PointCurrentRelative);
                    if (d < min)
                    {
                        min = d;
                        segment = i;
                    }
                }
            }
            if (segment < 0)
            {
                return;
            }
            CPointF a = guia == 1 ? pointA : curva[segment];
            CPointF b = guia == 1 ? pointB : curva[segment + 1];
            float r = GeometryGua.GetRadianFromTwoPoint(a, b);
            double right = (PointCurrentRelative.X - a.X) * Math.Cos(r) - (PointCurrentRelative.Y - a.Y) * Math.Sin(r);
            int k = (int)Math.Floor(right / AnchoLabor + 0.5);
            ParallelGuieAbsolute = k;
            if (segment == segmentHanded && k == parallelHanded)
            {
                return;
            }
            segmentHanded = segment;
            parallelHanded = k;
            SegmentPointA = Shift(a, r, k, -ExtendGuie);
            SegmentPointB = Shift(b, r, k, ExtendGuie);
            SegmentTrajectoryR = r;
            SegmentTrajectoryG = GeometryGua.GetGradesFromTwoPoint(a, b);
            NewChangeOfSegment = true;
        }

        /// <summary>
        /// Drops the identified curve segment when the machine is off its parallel or heads off it,
        /// so the next check finds the nearest one again.
        /// </summary>
        public static void CheckIfInCurveReference()
        {
            if (!IsLineCurveIdentyLoad())
            {
                return;
            }
            CPointF a = curva[segment];
            CPointF b = curva[segment + 1];
            float r = GeometryGua.GetRadianFromTwoPoint(a, b);
            float off = Turn(GeometryGua.GetGradesFromTwoPoint(a, b), (float)Grados);
            if (DistSegment(Shift(a, r, ParallelGuieAbsolute, 0), Shift(b, r, ParallelGuieAbsolute, 0), PointCurrentRelative) > UmbralCurveDistanceToRect
                || Math.Min(off, 180f - off) > UmbralCurveGradesToRect)
            {
                segment = -1;
            }
        }

        public static void DrawGuieLine()
        {
            if (lineaOk)
            {
                OpenGl.DrawLineStrip(Pts(new[] { pointA, pointB }, false), GuieLineColor, 1f, GuieLineAnchoLine);
            }
        }

        public static void DrawGuieCurve()
        {
            OpenGl.DrawLineStrip(Pts(curva, false), GuieCurveColor, 1f, GuieCurveAnchoLine);
        }

        public static void DrawGuieHead()
        {
            OpenGl.DrawLineStrip(Pts(head, true), GuieHeadColor, 1f, GuieHeadAnchoLine);
        }

        /// <summary>
        /// The parallel handed over and its two neighbours.
        /// </summary>
        public static void DrawThreeParalell()
        {
            if (segmentHanded < 0)
            {
                return;
            }
            for (int j = -1; j <= 1; j++)
            {
                CPointF a = Shift(SegmentPointA, SegmentTrajectoryR, j, 0);
                CPointF b = Shift(SegmentPointB, SegmentTrajectoryR, j, 0);
                OpenGl.DrawLineStrip(Pts(new[] { a, b }, false), GuieParallelColor, 1f, GuieParallelAnchoLine);
            }
        }

        public static void DrawCurveInProcess()
        {
            OpenGl.DrawLineStrip(Pts(curvaProceso, false), GuieCurveColor, 1f, GuieCurveAnchoLine);
            OpenGl.DrawLineStrip(Pts(headProceso, false), GuieHeadColor, 1f, GuieHeadAnchoLine);
        }

        /// <summary>
        /// Empties the guides and keeps the file name.
        /// </summary>
        public static void ClearAllList()
        {
            lineaOk = false;
            curva = new List<CPointF>();
            head = new List<CPointF>();
            CancelProcessLoadCurve();
            CancelProcessLoadHead();
            Superficie();
            guia = 0;
            segment = segmentHanded = -1;
            ParallelGuieAbsolute = 0;
        }

        /// <summary>
        /// Starts the job's guides empty and writes the file at once.
        /// </summary>
        public static void CreateNewWork(string name)
        {
            ClearAllList();
            fileName = name;
            Save();
        }

        /// <summary>
        /// Reads the job's guides; a missing file leaves them empty.
        /// </summary>
        public static void LoadListsFromFile(string name)
        {
            ClearAllList();
            fileName = name;
            string path = FilePath();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split(' ');
                CPointF p = new CPointF(float.Parse(f[1], CultureInfo.InvariantCulture), float.Parse(f[2], CultureInfo.InvariantCulture));
                switch (f[0])
                {
                    case "A":
                        pointA = p;
                        lineaOk = true;
                        break;
                    case "B":
                        pointB = p;
                        break;
                    case "C":
                        curva.Add(p);
                        break;
                    case "H":
                        head.Add(p);
                        break;
                }
            }
            Superficie();
        }

        private static string FilePath()
        {
            return Path.Combine(PathWorks, fileName + ".crv");
        }

        /// <summary>
        /// One line per point: A and B of the AB line, C the curve, H the headland.
        /// </summary>
        private static void Save()
        {
            StringBuilder text = new StringBuilder();
            if (lineaOk)
            {
                Write(text, "A", pointA);
                Write(text, "B", pointB);
            }
            foreach (CPointF p in curva)
            {
                Write(text, "C", p);
            }
            foreach (CPointF p in head)
            {
                Write(text, "H", p);
            }
            Directory.CreateDirectory(PathWorks);
            File.WriteAllText(FilePath(), text.ToString());
        }

        private static void Write(StringBuilder text, string tag, CPointF p)
        {
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:R} {2:R}", tag, p.X, p.Y));
        }

        private static void Superficie()
        {
            double area = 0;
            double perimetro = 0;
            for (int i = 0; i < head.Count; i++)
            {
                CPointF p = head[i];
                CPointF q = head[(i + 1) % head.Count];
                area += (double)p.X * q.Y - (double)q.X * p.Y;
                perimetro += Dist(p, q);
            }
            Hectareas = Math.Abs(area) / 2 / 10000;
            Perimetro = perimetro;
        }

        /// <summary>
        /// ReferToNegSection takes the point half the work width to the left of travel.
        /// </summary>
        private static CPointF Refer(CPointF p, TypeReferToGenerateCurve refer)
        {
            if (refer != TypeReferToGenerateCurve.ReferToNegSection)
            {
                return p;
            }
            return GeometryGua.GetNewPointOrgRadLong(p, GeometryGua.ConvertGradesToRad((float)Grados - 90f), AnchoLabor / 2f);
        }

        private static void AddCurve(CPointF p)
        {
            Add(curvaProceso, p, UmbralCurveDistanceToPointMin, UmbralCurveDistanceToPointMax, UmbralCurveDistanceToRect, UmbralCurveGradesToRect);
        }

        private static void AddHead(CPointF p)
        {
            Add(headProceso, p, UmbralHeadDistanceToPointMin, UmbralHeadDistanceToPointMax, UmbralHeadDistanceToRect, UmbralHeadGradesToRect);
        }

        /// <summary>
        /// Adds the point farther than min from the last one; a jump over max is ignored, and on a
        /// straight stretch (off the line of the last two by less than rect, turning less than
        /// grades) the last point moves instead.
        /// </summary>
        private static void Add(List<CPointF> list, CPointF p, float min, float max, float rect, float grades)
        {
            int n = list.Count;
            float d = Dist(list[n - 1], p);
            if (d <= min || d > max)
            {
                return;
            }
            if (n > 1)
            {
                CPointF a = list[n - 2];
                CPointF b = list[n - 1];
                double off = Math.Abs((p.X - a.X) * (b.Y - a.Y) - (p.Y - a.Y) * (b.X - a.X)) / Dist(a, b);
                if (off < rect && Turn(GeometryGua.GetGradesFromTwoPoint(a, b), GeometryGua.GetGradesFromTwoPoint(b, p)) < grades)
                {
                    list[n - 1] = p;
                    return;
                }
            }
            list.Add(p);
        }

        /// <summary>
        /// The angle between two headings, 0 to 180 degrees.
        /// </summary>
        private static float Turn(float g1, float g2)
        {
            float d = Math.Abs(g1 - g2) % 360f;
            return d > 180f ? 360f - d : d;
        }

        private static float Dist(CPointF a, CPointF b)
        {
            return (float)Math.Sqrt((double)(b.X - a.X) * (b.X - a.X) + (double)(b.Y - a.Y) * (b.Y - a.Y));
        }

        private static float DistSegment(CPointF a, CPointF b, CPointF p)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double t = Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / (dx * dx + dy * dy)));
            return Dist(new CPointF((float)(a.X + t * dx), (float)(a.Y + t * dy)), p);
        }

        /// <summary>
        /// The point moved k work widths to the right of heading r and along it by the given metres.
        /// </summary>
        private static CPointF Shift(CPointF p, float r, int k, float along)
        {
            return GeometryGua.GetNewPointOrgRadLong(GeometryGua.GetNewPointOrgRadLong(p, r + (float)(Math.PI / 2), k * AnchoLabor), r, along);
        }

        private static PointF[] Pts(IList<CPointF> list, bool closed)
        {
            PointF[] pts = new PointF[list.Count + (closed && list.Count > 0 ? 1 : 0)];
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = new PointF(list[i % list.Count].X, list[i % list.Count].Y);
            }
            return pts;
        }
    }
}

/*
 * Drives CurvaClass's guides as a running job would, all through its static state, so everything a
 * test records stays in place for its later calls. The constructor points the job folder at a new
 * temp folder, sets a 12 m working width and the thresholds for recording, chooses AB-line mode
 * and creates the work "job". Drive stands for one cycle of position, heading and check; Record
 * presses a start key, drives a path in 5 m steps and presses the matching over key. Private point
 * lists are read by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TypesPoint;
using _Curvas;
using _GeometryGuaja;
using _OpenGL;
using Xunit;

/// <summary>
/// The job's guides (GpsEngine CurvaClass), driven as MainForm drives them: the point and heading
/// set each cycle, then the check; the buttons start and end recordings.
/// </summary>
public class CurvaTests : IDisposable
{
    /// <summary>
    /// Working width: neighbouring parallels lie 12 m apart.
    /// </summary>
    private const float W = 12f;
    private const TypePointCuves StartLine = TypePointCuves.StartLine, OverLine = TypePointCuves.OverLine;
    private const TypePointCuves Start = TypePointCuves.Start, Over = TypePointCuves.Over;
    private const TypePointCuves StartHead = TypePointCuves.StartHead, OverHead = TypePointCuves.OverHead;
    private const TypeReferToGenerateCurve Pos = TypeReferToGenerateCurve.ReferToPosSection;
    private readonly string dir = Ui.TempDir();

    public CurvaTests()
    {
        CurvaClass.PathWorks = Path.Combine(dir, "MapApplication");
        CurvaClass.AnchoLabor = W;
        // Each guide segment is extended 50 m past both of its ends.
        CurvaClass.ExtendGuie = 50;
        // While recording, a step shorter than 2 m is ignored and one longer than 30 m counts as a
        // jump; a point less than 0.5 m off the line and turning less than 3 degrees moves the
        // last point instead of adding one.
        CurvaClass.UmbralCurveDistanceToPointMin = CurvaClass.UmbralHeadDistanceToPointMin = 2;
        CurvaClass.UmbralCurveDistanceToPointMax = CurvaClass.UmbralHeadDistanceToPointMax = 30;
        CurvaClass.UmbralCurveDistanceToRect = CurvaClass.UmbralHeadDistanceToRect = 0.5f;
        CurvaClass.UmbralCurveGradesToRect = CurvaClass.UmbralHeadGradesToRect = 3;
        CurvaClass.ModoGuia = TypeCuves.ABlined;
        CurvaClass.CreateNewWork("job");
        // Cleared so the first check in a test sees only a change that test caused.
        CurvaClass.NewChangeOfSegment = false;
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    private static void Drive(float x, float y, double grados)
    {
        // Point and heading must both be set before the check, which works from them.
        CurvaClass.PointCurrentRelative = new CPointF(x, y);
        CurvaClass.Grados = grados;
        CurvaClass.CheckChangeSegemntAndThreeParallel();
    }

    /// <summary>
    /// Presses start at the first point, drives through the others in 5 m steps, presses over.
    /// </summary>
    private static void Record(TypePointCuves start, TypePointCuves over, TypeReferToGenerateCurve refer, params float[] xy)
    {
        CPointF p = new CPointF(xy[0], xy[1]);
        // The heading at the start press runs from the first point to the second, so xy needs at
        // least two points.
        double g = GeometryGua.GetGradesFromTwoPoint(p, new CPointF(xy[2], xy[3]));
        Drive(p.X, p.Y, g);
        CurvaClass.ProcessTypePoint(p, start, refer);
        for (int i = 2; i < xy.Length; i += 2)
        {
            CPointF q = new CPointF(xy[i], xy[i + 1]);
            g = GeometryGua.GetGradesFromTwoPoint(p, q);
            // n = ceil(length / 5), so every step is at most 5 m, between the 2 m and 30 m limits;
            // e.g. 100 m gives 20 steps and the last one lands exactly on q.
            int n = (int)Math.Ceiling(Math.Sqrt((q.X - p.X) * (q.X - p.X) + (q.Y - p.Y) * (q.Y - p.Y)) / 5);
            for (int s = 1; s <= n; s++)
            {
                Drive(p.X + (q.X - p.X) * s / n, p.Y + (q.Y - p.Y) * s / n, g);
            }
            p = q;
        }
        CurvaClass.ProcessTypePoint(p, over, refer);
    }

    private static List<CPointF> Points(string field)
    {
        // A field name that is not there makes GetField return null, and the test then fails with
        // an exception.
        return (List<CPointF>)typeof(CurvaClass).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    private static void Same(float[] xy, List<CPointF> points)
    {
        Assert.Equal(xy.Length / 2, points.Count);
        for (int i = 0; i < points.Count; i++)
        {
            // Coordinates are compared to 2 decimal places.
            Assert.Equal(xy[2 * i], points[i].X, 2);
            Assert.Equal(xy[2 * i + 1], points[i].Y, 2);
        }
    }

    [Fact]
    public void AbLineGivesTheNearestParallelMovedToTheRightOfAb()
    {
        Record(StartLine, OverLine, Pos, 0, 0, 0, 100);
        Assert.True(CurvaClass.IsLineABLoad());
        // 1.2 widths (14.4 m) east of a line run north: the nearest parallel is number 1, at x =
        // W, extended from y -50 to 150.
        Drive(1.2f * W, 50, 0);
        Assert.True(CurvaClass.NewChangeOfSegment);
        Assert.Equal(1, CurvaClass.ParallelGuieAbsolute);
        CPointF a = CurvaClass.SegmentPointA, b = CurvaClass.SegmentPointB;
        Same(new[] { W, -50, W, 150 }, new List<CPointF> { a, b });
        Assert.Equal(0f, CurvaClass.SegmentTrajectoryG, 3);
        Assert.Equal(0f, CurvaClass.SegmentTrajectoryR, 3);
        // As MainForm hands the segment to the light bar: the machine is 0.2 widths right of it.
        _Gps.Gps.LoadNewRect(a, b, CurvaClass.SegmentTrajectoryG, CurvaClass.SegmentTrajectoryR);
        _Gps.Gps.UpdateDistanceToRectAB0(new CPointF(1.2f * W, 50));
        // 14.4 m less the 12 m of parallel 1 leaves 2.4 m, 0.2 widths.
        Assert.Equal(0.2 * W, _Gps.Gps.DistanciaBar, 3);
    }

    [Fact]
    public void CrossingToTheNextParallelRaisesTheChangeOnce()
    {
        // Recorded southward, so the right of A→B is the west, and the parallels to the west count
        // up.
        Record(StartLine, OverLine, Pos, 0, 100, 0, 0);
        Drive(-0.3f * W, 50, 180);
        Assert.True(CurvaClass.NewChangeOfSegment);
        CurvaClass.NewChangeOfSegment = false;
        int raised = 0;
        // x goes from -3.6 to -9.6 in 0.5 m steps and passes half a width (-6 m), where parallel 1
        // at x = -12 becomes the nearest; the change must be raised at that one step only.
        for (float x = -0.3f * W; x >= -0.8f * W; x -= 0.5f)
        {
            Drive(x, 50, 180);
            if (CurvaClass.NewChangeOfSegment)
            {
                raised++;
                CurvaClass.NewChangeOfSegment = false;
            }
        }
        Assert.Equal(1, raised);
        Assert.Equal(1, CurvaClass.ParallelGuieAbsolute);
        Assert.Equal(-W, CurvaClass.SegmentPointA.X, 3);
    }

    [Fact]
    public void CurveGivesItsNearestSegmentAndParallelsAndChangesSegmentWhenLeftBehind()
    {
        CurvaClass.ModoGuia = TypeCuves.CurvedList;
        // Two segments: north from (0, 0) to (0, 50), then north-east to (50, 100).
        Record(Start, Over, Pos, 0, 0, 0, 50, 50, 100);
        Assert.True(CurvaClass.IsLineCurveLoad());
        Assert.False(CurvaClass.IsLineCurveIdentyLoad());
        // Just east of x = -W, heading south, beside the first segment: parallel -1 to the west,
        // from y -50 to 100 after the 50 m extensions.
        Drive(-W + 0.3f, 20, 180);
        Assert.True(CurvaClass.IsLineCurveIdentyLoad());
        Assert.True(CurvaClass.NewChangeOfSegment);
        Assert.Equal(-1, CurvaClass.ParallelGuieAbsolute);
        Same(new[] { -W, -50, -W, 100 }, new List<CPointF> { CurvaClass.SegmentPointA, CurvaClass.SegmentPointB });
        // On its parallel, driven either way: the segment stays.
        CurvaClass.CheckIfInCurveReference();
        Assert.True(CurvaClass.IsLineCurveIdentyLoad());
        // Two widths right of the second segment, past the first one's end: dropped, then found.
        float d = 2 * W / (float)Math.Sqrt(2);
        // d puts the point two widths to the right of the second segment's middle, (25, 75),
        // measured square to its 45° heading.
        Drive(25 + d, 75 - d, 45);
        CurvaClass.CheckIfInCurveReference();
        Assert.False(CurvaClass.IsLineCurveIdentyLoad());
        CurvaClass.NewChangeOfSegment = false;
        Drive(25 + d, 75 - d, 45);
        Assert.True(CurvaClass.NewChangeOfSegment);
        Assert.Equal(2, CurvaClass.ParallelGuieAbsolute);
        Assert.Equal(45f, CurvaClass.SegmentTrajectoryG, 3);
        float e = 50 / (float)Math.Sqrt(2);
        // e is 50 m along the 45° heading: the found segment is the second one moved (d, -d) and
        // extended e each way.
        Same(new[] { d - e, 50 - d - e, 50 + d + e, 100 - d + e }, new List<CPointF> { CurvaClass.SegmentPointA, CurvaClass.SegmentPointB });
    }

    [Fact]
    public void RecordingAddsTurnsMovesTheLastPointOnStraightsAndIgnoresShortStepsAndJumps()
    {
        // Pressed with no Drive before it, so the heading is the one the constructor's state
        // leaves.
        CurvaClass.ProcessTypePoint(new CPointF(0, 0), Start, Pos);
        Drive(0, 1, 0);         // closer than the minimum
        Drive(0, 10, 0);        // added
        Drive(0, 20, 0);        // straight: the last point moves
        Drive(0, 30, 0);
        Drive(0, 100, 0);       // a jump
        Drive(0.3f, 40, 0);     // off the line less than 0.5 m, turning less than 3 degrees: moves too
        Drive(10, 45, 60);      // a turn
        Assert.True(CurvaClass.IsProcessCurve);
        CurvaClass.ProcessTypePoint(new CPointF(20, 45), Over, Pos);
        Assert.False(CurvaClass.IsProcessCurve);
        // Kept: the start, (0.3, 40) which replaced the 10, 20 and 30 points, the turn at (10, 45)
        // and the over point; (0, 1) and the jump to (0, 100) left no point.
        Same(new[] { 0, 0, 0.3f, 40, 10, 45, 20, 45 }, Points("curva"));
    }

    [Fact]
    public void SquareHeadlandGivesAreaAndPerimeterAndNegSectionShiftsItHalfAWidthLeft()
    {
        // A closed square, clockwise from the origin: 1 ha and a 400 m perimeter.
        Record(StartHead, OverHead, TypeReferToGenerateCurve.ReferToZero, 0, 0, 0, 100, 100, 100, 100, 0, 0, 0);
        Assert.False(CurvaClass.IsProcessHead);
        Assert.Equal(1.0, CurvaClass.Hectareas, 4);
        Assert.Equal(400.0, CurvaClass.Perimetro, 2);
        Record(StartHead, OverHead, TypeReferToGenerateCurve.ReferToNegSection, 0, 0, 0, 100, 100, 100, 100, 0, 0, 0);
        // Each side moves half a width (6 m) to the left of travel, which is outward on a
        // clockwise loop, and the corners are cut.
        Same(new[] { -6f, 0, -6, 100, 5, 106, 100, 106, 106, 95, 106, 0, 95, -6, 0, -6 }, Points("head"));
        // The 112 m square minus its cut corners: three triangles with legs 11 and 6 (33 m² each)
        // and the starting corner with legs 6 and 6 (18 m²).
        Assert.Equal((112.0 * 112 - 3 * 33 - 18) / 10000, CurvaClass.Hectareas, 4);
    }

    [Fact]
    public void CancelledRecordingsLeaveThePreviousGuides()
    {
        Record(StartLine, OverLine, Pos, 0, 0, 0, 100);
        Record(Start, Over, Pos, 0, 0, 0, 50, 50, 100);
        Record(StartHead, OverHead, TypeReferToGenerateCurve.ReferToZero, 0, 0, 0, 100, 100, 100, 100, 0, 0, 0);
        // One line, one headland and one curve recording, each started and then cancelled, must
        // leave the guides recorded above.
        CurvaClass.ProcessTypePoint(new CPointF(50, 0), StartLine, Pos);
        CurvaClass.ProcessTypePoint(new CPointF(50, 0), StartHead, Pos);
        Drive(50, 20, 0);
        CurvaClass.CancelProcessLoadCurve();
        CurvaClass.CancelProcessLoadHead();
        CurvaClass.ProcessTypePoint(new CPointF(50, 0), Start, Pos);
        Drive(50, 20, 0);
        CurvaClass.CancelProcessLoadCurve();
        Assert.False(CurvaClass.IsProcessLine || CurvaClass.IsProcessCurve || CurvaClass.IsProcessHead);
        Same(new float[] { 0, 0, 0, 100 }, new List<CPointF> { CurvaClass.GetPointA(), CurvaClass.GetPointB() });
        Same(new float[] { 0, 0, 0, 50, 50, 100 }, Points("curva"));
        Assert.Equal(1.0, CurvaClass.Hectareas, 4);
        Assert.Empty(Points("curvaProceso"));
    }

    [Fact]
    public void GuidesSurviveSaveAndLoadInAnyCulture()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // de-DE writes a comma as the decimal sign, so saving and loading must still give 0.5 and
        // 100.25.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Record(StartLine, OverLine, Pos, 0.5f, 0, 0.5f, 100.25f);
            Record(Start, Over, Pos, 0, 0, 0, 50, 50, 100);
            Record(StartHead, OverHead, TypeReferToGenerateCurve.ReferToZero, 0, 0, 0, 100, 100, 100, 100, 0, 0, 0);
            Assert.True(File.Exists(Path.Combine(dir, "MapApplication", "job.crv")));
            // ClearAllList empties everything, so the values checked afterward can only come from
            // the file.
            CurvaClass.ClearAllList();
            Assert.False(CurvaClass.IsLineABLoad() || CurvaClass.IsLineCurveLoad());
            Assert.Equal(0.0, CurvaClass.Hectareas);
            CurvaClass.LoadListsFromFile("job");
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
        Same(new[] { 0.5f, 0, 0.5f, 100.25f }, new List<CPointF> { CurvaClass.GetPointA(), CurvaClass.GetPointB() });
        Same(new float[] { 0, 0, 0, 50, 50, 100 }, Points("curva"));
        Assert.Equal(1.0, CurvaClass.Hectareas, 4);
        Assert.Equal(400.0, CurvaClass.Perimetro, 2);
        // The AB line is made the guide again, so driving one width east of it raises a segment
        // change.
        CurvaClass.LoadLineGuie();
        Drive(0.5f + W, 50, 0);
        Assert.True(CurvaClass.NewChangeOfSegment);
        // Loading a job with no file leaves no guides and no area.
        CurvaClass.LoadListsFromFile("missing");
        Assert.False(CurvaClass.IsLineABLoad() || CurvaClass.IsLineCurveLoad());
        Assert.Equal(0.0, CurvaClass.Hectareas);
    }

    [Fact]
    public void DrawingTheGuidesPaintsThemInTheViewport()
    {
        using (Form form = new Form())
        {
            form.ClientSize = new Size(200, 200);
            form.Show();
            OpenGl.OpenGlAux(form, Color.White);
            OpenGl.EstablecerTamañoPantalla(0, 0, 200, 200);
            // Distance 100 / tan 30° gives a half-height of 100 m for the 60° view, so scale = 100
            // px / 100 m = 1: world (x, y) falls at pixel (100 + x - 50, 100 - y + 50), covering
            // -50 to 150 m.
            OpenGl.MoveCamara(50, 50, 100 / (float)Math.Tan(Math.PI / 6), 0);
            CurvaClass.GuieLineColor = CurvaClass.GuieCurveColor = CurvaClass.GuieHeadColor = CurvaClass.GuieParallelColor = Color.Blue;
            CurvaClass.GuieLineAnchoLine = CurvaClass.GuieCurveAnchoLine = CurvaClass.GuieHeadAnchoLine = CurvaClass.GuieParallelAnchoLine = 3;
            Record(Start, Over, Pos, 70, 10, 70, 40, 90, 60);
            Record(StartHead, OverHead, TypeReferToGenerateCurve.ReferToZero, 0, 0, 0, 100, 100, 100, 100, 0, 0, 0);
            Record(StartLine, OverLine, Pos, 20, 0, 20, 100);
            // A curve recording left open with a current point at (25, 130), for the drawing of
            // the curve in progress; the check also sets the three parallels, using the heading
            // left by the last Drive.
            CurvaClass.ProcessTypePoint(new CPointF(0, 130), Start, Pos);
            CurvaClass.PointCurrentRelative = new CPointF(25, 130);
            CurvaClass.CheckChangeSegemntAndThreeParallel();
            AssertDraws(CurvaClass.DrawGuieLine, 10, 50, 20, 50);
            AssertDraws(CurvaClass.DrawGuieCurve, 60, 25, 70, 25, 80, 50);
            AssertDraws(CurvaClass.DrawGuieHead, 50, 50, 50, 0, 100, 50);
            // Beside the line at x = 20, its parallels at 8 and 32 are drawn; x 26 between them
            // stays White.
            AssertDraws(CurvaClass.DrawThreeParalell, 26, 140, 8, 140, 20, 140, 32, 140);
            AssertDraws(CurvaClass.DrawCurveInProcess, 10, 120, 12, 130);
        }
    }

    /// <summary>
    /// One frame with the draw call: pixels at the world points are painted, the first point is not.
    /// </summary>
    private static void AssertDraws(Action draw, float offX, float offY, params float[] on)
    {
        OpenGl.OpenModelView();
        draw();
        OpenGl.CloseModelView();
        // The first pair is a point that must stay White; it shows the frame was cleared and not
        // painted over everywhere.
        Assert.Equal(Color.White.ToArgb(), Pixel(offX, offY));
        for (int i = 0; i < on.Length; i += 2)
        {
            Assert.NotEqual(Color.White.ToArgb(), Pixel(on[i], on[i + 1]));
        }
    }

    private static int Pixel(float x, float y)
    {
        PointF s = OpenGl.ToScreen(new PointF(x, y));
        // Frame is the bitmap just closed; the screen point is truncated to a whole pixel.
        return OpenGl.Frame.GetPixel((int)s.X, (int)s.Y).ToArgb();
    }
}

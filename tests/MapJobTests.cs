/*
 * Drives the static map engine MapJob, the grid Malla, the flags Bandera and the machine MachineFP
 * directly, reading their private static lists through reflection. Positions are metres from the
 * job's reference point, fed one at a time through PointCurrentRelative; MapJob records strips
 * only while PlayMapeo is true, so tests toggle it to start, pause and close strips. Because all
 * engine state is static, each MapJob test starts with NewJob to set the same settings and a fresh
 * job in the test's folder. The last test renders into OpenGl.Frame and checks which pixels are
 * not white.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TypesPoint;
using Xunit;
using _Banderas;
using _MachinesFP;
using _Malla;
using _MapJob;
using _OpenGL;

/// <summary>
/// The GPS engine's map (MapJob), grid (Malla), flags (Bandera) and machine (MachineFP), driven
/// the way MainForm and the map browser drive them, in a folder of the test's.
/// </summary>
public class MapJobTests : IDisposable
{
    private readonly string dir = Ui.TempDir();

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// MainForm's settings for a 12 m boom (three 4 m sections), then a new job "job".
    /// </summary>
    private static void NewJob(string path, bool sections)
    {
        // Pausing first keeps the setting changes and CreateNewWork from recording into a job left
        // running by another test.
        MapJob.PlayMapeo = false;
        MapJob.PathWorks = path;
        MapJob.WidthWork = 12;
        MapJob.ZoomGeneral = 28;
        MapJob.FactorAjusteDiscriminacion = 1;
        MapJob.DistanceMinimumTwoPoint = 1;
        MapJob.DistanceMaximumTwoPoint = 30;
        MapJob.DesDistanceRectToPoint = 0.2f;
        MapJob.DesAngular = 2;
        // A section switches off only with more than 50 % of it on worked ground; the sections
        // test keeps one at exactly half on.
        MapJob.SectionsOverPorcent = 50;
        MapJob.SectionsUpdateArrays(3, new double[] { 4, 4, 4, 9 });
        MapJob.SectionsToUse = sections;
        // The job file is still created; the file test checks it exists right after CreateNewWork.
        MapJob.EnableSaveToFile = false;
        MapJob.EnableAllScreen = false;
        MapJob.CreateNewWork("job", new CPointF(-58.5f, -34.6f));
        // Cleared so each test sees only its own additions.
        MapJob.NewDataWasAdded = false;
    }

    /// <summary>
    /// The machine's points from (x0, y0) to (x1, y1), about 1 m apart.
    /// </summary>
    private static void Drive(float x0, float y0, float x1, float y1)
    {
        // n is the rounded length, at least 1: (0, 0) to (0, 100) gives n = 100 and 101 points 1 m
        // apart, both ends included; a zero-length call still sends two equal points.
        int n = Math.Max(1, (int)Math.Round(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0))));
        for (int i = 0; i <= n; i++)
        {
            MapJob.PointCurrentRelative = new CPointF(x0 + (x1 - x0) * i / n, y0 + (y1 - y0) * i / n);
        }
    }

    private static T Private<T>(Type type, string field)
    {
        // Reads a private static field by name; if the field is renamed GetField returns null and
        // this throws.
        return (T)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    private static IList Strips()
    {
        return Private<IList>(typeof(MapJob), "strips");
    }

    private static List<PointF> Edge(int strip, string side)
    {
        return Ui.Get<List<PointF>>(Strips()[strip], side);
    }

    /// <summary>
    /// Where the strip's right edge ends, north-south.
    /// </summary>
    private static double Last(int strip)
    {
        List<PointF> right = Edge(strip, "Right");
        return right[right.Count - 1].Y;
    }

    private static void Near(float x, float y, PointF p)
    {
        Assert.True(Math.Abs(p.X - x) < 0.01 && Math.Abs(p.Y - y) < 0.01, p.ToString());
    }

    [Fact]
    public void APassAndBackRecordTwoStripsOfTheWidthThatTheBoxFits()
    {
        NewJob(dir, false);
        MapJob.PointCurrentRelative = new CPointF(0, 0);
        MapJob.PlayMapeo = true;
        Drive(0, 0, 0, 100);
        MapJob.PlayMapeo = false;
        // Moved 4 m east while paused, so the way back becomes a second strip.
        Drive(0, 100, 4, 100);
        MapJob.PlayMapeo = true;
        Drive(4, 100, 4, 50);
        // Two thirds of the boom lie on the first pass: its one flag is off, but without sections
        // the boom records all the same.
        Assert.Equal(new[] { false }, MapJob.GetSectionsActiveV0());
        Drive(4, 50, 4, 0);
        MapJob.PlayMapeo = false;

        Assert.True(MapJob.NewDataWasAdded);
        Assert.Equal(2, MapJob.DiscrPolygonAll);
        Assert.Equal(4, MapJob.CountPointMap());
        // The first strip, heading north, spans x -6 to 6; heading south, the second has its left
        // edge at 4 + 6 = 10 and its right at -2. Being straight, each keeps two cross-sections:
        // four points in all.
        Near(-6, 0, Edge(0, "Left")[0]);
        Near(6, 100, Edge(0, "Right")[1]);
        Near(10, 100, Edge(1, "Left")[0]);
        Near(-2, 0, Edge(1, "Right")[1]);
        // Guide type 0, offset 0, and the bounding box x -6..10, y 0..100, whose centre (2, 50) is
        // the shape's central point.
        Assert.Equal(new double[] { 0, 0, -6, 10, 0, 100 }, Header(), new Tolerance());
        Near(2, 50, new PointF(MapJob.PointCentralUtmShape.X, MapJob.PointCentralUtmShape.Y));
    }

    private class Tolerance : IEqualityComparer<double>
    {
        public bool Equals(double a, double b) { return Math.Abs(a - b) < 0.01; }

        public int GetHashCode(double a) { return 0; }
    }

    [Fact]
    public void AStraightStretchMovesTheLastCrossSectionABendAddsOneAcrossTheNewHeading()
    {
        NewJob(dir, false);
        MapJob.PointCurrentRelative = new CPointF(0, 0);
        MapJob.PlayMapeo = true;
        Drive(0, 0, 0, 10);
        Drive(0, 10, 10, 20);
        // The straight north stretch moves its last cross-section; the bend at (0, 10) adds one
        // and the diagonal's end another: three.
        Assert.Equal(3, MapJob.CountPointMap());
        // 0.14 m off the line but turning 7 degrees: added.
        MapJob.PointCurrentRelative = new CPointF(10.9f, 20.7f);
        MapJob.PlayMapeo = false;

        // The line from (10, 20) heads 45 degrees and the new point lies |20.7 - 10.9 - 10| / √2 ≈
        // 0.14 m off it, under DesDistanceRectToPoint 0.2, but the turn exceeds DesAngular 2.
        // Cross-section 2 lies across 45 degrees: 6 / √2 ≈ 4.243 on each axis.
        Assert.Equal(4, MapJob.CountPointMap());
        Near(-6, 10, Edge(0, "Left")[1]);
        Near(10 - 4.243f, 20 + 4.243f, Edge(0, "Left")[2]);
        Near(10 + 4.243f, 20 - 4.243f, Edge(0, "Right")[2]);
    }

    [Fact]
    public void SectionsOverThePassTurnOffOnTheWayBackAndOnlyActiveOnesRecord()
    {
        NewJob(dir, true);
        MapJob.PointCurrentRelative = new CPointF(0, 0);
        MapJob.PlayMapeo = true;
        Drive(0, 0, 0, 100);
        // Each section its own strip, still in process; none switched itself off.
        Assert.Equal(new[] { true, true, true }, MapJob.GetSectionsActiveV0());

        // Back southward 6 m over, without a pause: the right section (x 0..4) lies on the pass,
        // the middle one (x 4..8) half (not more), the left one (x 8..12) not at all.
        Drive(0, 100, 6, 100);
        Drive(6, 100, 6, 80);
        // Only flag 2 is off; the middle section's 2 m of 4 on the pass is 50 %, not over
        // SectionsOverPorcent.
        Assert.Equal(new[] { true, true, false }, MapJob.GetSectionsActiveV0());
        Drive(6, 80, 6, 10);
        MapJob.PlayMapeo = false;
        // The right section's strip ended on the pass; the other two recorded the way back.
        Assert.Equal(3, MapJob.DiscrPolygonAll);
        // Strip 0 ends at y 97, just after turning onto the pass; strips 1 and 2 run to y 10,
        // where the drive ends.
        Assert.Equal(new double[] { 97, 10, 10 }, new double[] { Last(0), Last(1), Last(2) }, new Tolerance());
        Assert.True(MapJob.SectionsAnyActive);

        // Only the strips near the machine are tested.
        MapJob.PointCurrentRelative = new CPointF(2000, 0);
        // UpdateDiscriminate counts the strips near the machine in DiscrPolygonActives: none 2000
        // m away, all three at (0, 40).
        MapJob.UpdateDiscriminate();
        Assert.Equal(0, MapJob.DiscrPolygonActives);
        MapJob.PointCurrentRelative = new CPointF(0, 40);
        MapJob.UpdateDiscriminate();
        Assert.Equal(3, MapJob.DiscrPolygonActives);
        // Recording is paused, yet the flags still follow the ground: on the first pass at x 0 all
        // three sections lie on worked area.
        Drive(0, 40, 0, 50);
        Assert.Equal(new[] { false, false, false }, MapJob.GetSectionsActiveV0());
        Assert.False(MapJob.SectionsAnyActive);
    }

    [Fact]
    public void AJumpOrAPauseEndsTheStrip()
    {
        NewJob(dir, false);
        MapJob.PointCurrentRelative = new CPointF(0, 0);
        MapJob.PlayMapeo = true;
        Drive(0, 0, 0, 20);
        // A strip in process is not counted until a jump or pause closes it.
        Assert.Equal(0, MapJob.DiscrPolygonAll);
        // 50 m from the last point, over DistanceMaximumTwoPoint 30: the strip closes with its
        // last cross-section at y 20 and a new one starts at y 70.
        MapJob.PointCurrentRelative = new CPointF(0, 70);
        Assert.Equal(1, MapJob.DiscrPolygonAll);
        Near(-6, 20, Edge(0, "Left")[1]);
        Drive(0, 70, 0, 90);
        MapJob.PlayMapeo = false;
        Assert.Equal(2, MapJob.DiscrPolygonAll);
        Near(-6, 70, Edge(1, "Left")[0]);

        // Paused, nothing is recorded.
        Drive(0, 90, 0, 120);
        // Two straight strips of two cross-sections each.
        Assert.Equal(4, MapJob.CountPointMap());
    }

    private static double[] Header()
    {
        MainFileHeaderData h = MapJob.MainFileHeader;
        return new double[] { h.TypeGuie, h.OffsetSimulator, h.BoundingBoxXmin, h.BoundingBoxXmax, h.BoundingBoxYmin, h.BoundingBoxYmax };
    }

    private static string Dump()
    {
        string s = "";
        foreach (object strip in Strips())
        {
            // Each strip's left then right edge points through PointF.ToString, strips ended by
            // "|", so two dumps compare exact coordinates.
            s += string.Join(" ", Ui.Get<List<PointF>>(strip, "Left")) + string.Join(" ", Ui.Get<List<PointF>>(strip, "Right")) + "|";
        }
        return s;
    }

    [Fact]
    public void TheJobFileGivesBackTheStripsHeaderAndReference()
    {
        string works = Path.Combine(dir, "works");
        string file = Path.Combine(works, "job.any");
        NewJob(works, false);
        Assert.True(File.Exists(file));
        MapJob.PointCurrentRelative = new CPointF(0, 0);
        MapJob.PlayMapeo = true;
        Drive(0, 0, 0, 10);
        MapJob.PlayMapeo = false;
        // Pausing and resuming closed the first strip; the second, still in process, covers the
        // bend and the straight.
        MapJob.PlayMapeo = true;
        Drive(0, 10, 10, 20);
        Drive(10, 20, 10, 40);
        MapJob.MainFileHeader.TypeGuie = (int)TypeCuves.Head;
        MapJob.MainFileHeader.OffsetSimulator = 37;
        long empty = new FileInfo(file).Length;
        MapJob.SaveListsToFileV1(false);
        // Saving with false leaves the file at its length from CreateNewWork, though one strip is
        // already closed.
        Assert.Equal(empty, new FileInfo(file).Length);
        // The strip in process is saved too.
        MapJob.SaveListsToFileV1(true);
        MapJob.PlayMapeo = false;
        string strips = Dump();
        int count = MapJob.CountPointMap();
        double[] header = Header();

        MapJob.ClearAllLists();
        Assert.Equal(0, MapJob.CountPointMap());
        Assert.True(MapJob.LoadListsFromFileV1("job"));
        Assert.Equal(strips, Dump());
        Assert.Equal(count, MapJob.CountPointMap());
        Assert.Equal(header, Header());
        Assert.Equal((int)TypeCuves.Head, MapJob.MainFileHeader.TypeGuie);
        // The reference point given to CreateNewWork comes back from the file.
        Assert.Equal(new CPointF(-58.5f, -34.6f), MapJob.PointReference);

        Assert.False(MapJob.LoadListsFromFileV1("missing"));
        // A header line followed by a line that does not parse: loading returns false and leaves
        // no points.
        File.WriteAllText(Path.Combine(works, "bad.any"), "MapJob V1\n1 2 x\n");
        Assert.False(MapJob.LoadListsFromFileV1("bad"));
        Assert.Equal(0, MapJob.CountPointMap());

        // ClearAllLists keeps the file (and the guide type), CloseMap forgets it.
        MapJob.LoadListsFromFileV1("job");
        MapJob.ClearAllLists();
        File.Delete(file);
        // Saving after ClearAllLists writes the file again, with no points and the guide type
        // still Head.
        MapJob.SaveListsToFileV1(true);
        Assert.True(MapJob.LoadListsFromFileV1("job"));
        Assert.Equal(0, MapJob.CountPointMap());
        Assert.Equal((int)TypeCuves.Head, MapJob.MainFileHeader.TypeGuie);
        MapJob.CloseMap();
        File.Delete(file);
        // After CloseMap, saving writes no file.
        MapJob.SaveListsToFileV1(true);
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void TheCapacityFlagRisesAtTheLimitAndClearingLowersIt()
    {
        NewJob(dir, false);
        MapJob.PointCurrentRelative = new CPointF(0, 0);
        MapJob.PlayMapeo = true;
        // A zigzag: every point turns, so each adds a cross-section.
        for (int i = 1; i < 199999; i++)
        {
            MapJob.PointCurrentRelative = new CPointF(i % 2, i);
        }
        // i from 1 to 199998 plus the start point (0, 0) makes 199999 points, one short of the
        // limit.
        Assert.Equal(199999, MapJob.CountPointMap());
        Assert.False(MapJob.LimitCapacityReached);
        // Point 200000 raises the flag.
        MapJob.PointCurrentRelative = new CPointF(1, 199999);
        Assert.True(MapJob.LimitCapacityReached);
        MapJob.ClearAllLists();
        Assert.False(MapJob.LimitCapacityReached);
    }

    [Fact]
    public void AFlagAddedSavedAndLoadedComesBack()
    {
        Bandera.PathWorks = dir;
        Bandera.CreateNewWork("job");
        Assert.True(File.Exists(Path.Combine(dir, "job.flg")));
        // The test holds this one list object, so the asserts after ClearListBanderas and
        // LoadFromFile1 see their effect only because both change it in place.
        List<CPointF> flags = Private<List<CPointF>>(typeof(Bandera), "banderas");
        Assert.Empty(flags);
        Bandera.SumarBandera(new CPointF(12.5f, -3.25f));
        Bandera.SaveToFile1("job");
        Bandera.ClearListBanderas();
        Assert.Empty(flags);
        Bandera.LoadFromFile1("job");
        Assert.Equal(new[] { new CPointF(12.5f, -3.25f) }, flags);
        // A job without a flag file has none.
        Bandera.LoadFromFile1("other");
        Assert.Empty(flags);
    }

    [Fact]
    public void TheGridRecentresOnlyPastItsCheckDistance()
    {
        Malla.SizeMalla = 550;
        Malla.SizeSquare = 9;
        Malla.FactorCheckDistance = 0.3f;
        // Forced, the centre snaps to the nearest multiple of SizeSquare 9 on each axis: 4 rounds
        // to 0 and -5 to -9.
        Malla.CheckPoint(new CPointF(4, -5), true);
        Assert.Equal(new CPointF(0, -9), Private<CPointF>(typeof(Malla), "centre"));
        // Recentring needs more than 0.3 × 550 = 165 m from the centre; 160 m is under it.
        Malla.CheckPoint(new CPointF(160, -9), false);
        Assert.Equal(new CPointF(0, -9), Private<CPointF>(typeof(Malla), "centre"));
        // 170 m is over it: 170 / 9 ≈ 18.9 rounds to 19, so x 171.
        Malla.CheckPoint(new CPointF(170, -9), false);
        Assert.Equal(new CPointF(171, -9), Private<CPointF>(typeof(Malla), "centre"));
        // Forced, a point only 6 m away still recentres: 177 / 9 ≈ 19.7 gives 180.
        Malla.CheckPoint(new CPointF(177, -9), true);
        Assert.Equal(new CPointF(180, -9), Private<CPointF>(typeof(Malla), "centre"));
    }

    /// <summary>
    /// Draws a frame; asserts the world point (x, y) was painted and nothing outside the world
    /// box x0..x1, y0..y1 (camera heading 0).
    /// </summary>
    private static void PaintsOnly(Action draw, float x, float y, float x0, float y0, float x1, float y1)
    {
        OpenGl.OpenModelView();
        draw();
        OpenGl.CloseModelView();
        Bitmap frame = OpenGl.Frame;
        // (x0, y1) is taken as the box's top-left on screen and (x1, y0) as its bottom-right, with
        // a 2 pixel margin on each side.
        PointF a = OpenGl.ToScreen(new PointF(x0, y1));
        PointF b = OpenGl.ToScreen(new PointF(x1, y0));
        for (int i = 0; i < frame.Width; i++)
        {
            for (int j = 0; j < frame.Height; j++)
            {
                if (frame.GetPixel(i, j).ToArgb() != Color.White.ToArgb())
                {
                    Assert.True(i >= a.X - 2 && i <= b.X + 2 && j >= a.Y - 2 && j <= b.Y + 2, i + "," + j);
                }
            }
        }
        PointF p = OpenGl.ToScreen(new PointF(x, y));
        Assert.NotEqual(Color.White.ToArgb(), frame.GetPixel((int)p.X, (int)p.Y).ToArgb());
    }

    [Fact]
    public void MapGridFlagsAndMachinePaintWhereTheyAreAndNowhereElse()
    {
        using (Form form = new Form())
        {
            form.ClientSize = new Size(200, 200);
            form.Show();
            OpenGl.OpenGlAux(form, Color.White);
            // A 100 by 100 pixel viewport.
            OpenGl.EstablecerTamañoPantalla(0, 0, 100, 100);
            OpenGl.OffsetMachineY = 0;
            // 100 m across the viewport: 1 pixel a metre.
            OpenGl.MoveCamara(0, 0, 86.6f, 0);

            NewJob(dir, false);
            MapJob.ColorNoOverlap = Color.Green;
            MapJob.Alfa = 1;
            MapJob.PointCurrentRelative = new CPointF(0, -20);
            MapJob.PlayMapeo = true;
            Drive(0, -20, 0, 20);
            MapJob.PlayMapeo = false;
            // The strip runs from y -20 to 20 and, 12 m wide, covers x -6 to 6.
            PaintsOnly(() => MapJob.DrawAllPolygones(0), 0, 0, -6, -20, 6, 20);

            Malla.SizeMalla = 40;
            Malla.SizeSquare = 10;
            Malla.ColorLine = Color.Black;
            Malla.AlfaLine = 1;
            // (1, 1) snaps the centre to (0, 0), so the 40 m grid spans -20..20 with lines every
            // 10 m; (10, 5) lies on a line and (5, 5), inside a square, stays white.
            Malla.CheckPoint(new CPointF(1, 1), true);
            PaintsOnly(Malla.Draw, 10, 5, -20, -20, 20, 20);
            PointF middle = OpenGl.ToScreen(new PointF(5, 5));
            Assert.Equal(Color.White.ToArgb(), OpenGl.Frame.GetPixel((int)middle.X, (int)middle.Y).ToArgb());

            Bandera.ClearListBanderas();
            Bandera.SumarBandera(new CPointF(30, 30));
            Bandera.FactorScale = 0.1f;
            Bandera.ColorMastil = Color.Black;
            Bandera.ColorBanderin = Color.Red;
            Bandera.ColorBase = Color.Brown;
            Bandera.AlfaMastil = Bandera.AlfaBanderin = Bandera.AlfaBase = 1;
            // A flag at (30, 30) drawn at scale 0.1 must stay within 5 m of it, with (30, 31.5)
            // painted.
            PaintsOnly(() => Bandera.DrawFlag(0), 30, 31.5f, 25, 25, 35, 35);

            MachineFP.AnchoLabor = 12;
            MachineFP.ColorTractor = Color.Green;
            MachineFP.ColorTriangle = Color.Yellow;
            MachineFP.ColorBar = Color.Red;
            MachineFP.AlfaTractor = MachineFP.AlfaTriangle = MachineFP.AlfaBar = 1;
            // The machine at (-30, -30), heading 90, with a 12 m boom, must stay within 7 m of it,
            // with (-27.5, -30) painted.
            PaintsOnly(() => MachineFP.DrawMachine(-30, -30, 90), -27.5f, -30, -37, -37, -23, -23);
        }
    }
}

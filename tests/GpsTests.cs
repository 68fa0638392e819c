/*
 * Unit tests for the static GPS engine, the NMEA checksum helpers, the registry settings, the lot
 * and track-log files and the curve machine. Each test builds NMEA sentences with checksums
 * computed here and feeds them through the Gps.ProcessMsn* methods, then reads back the engine's
 * static fields. Gps keeps its reference, filters, offsets and corrections between calls and
 * between tests, so tests that depend on them call Fresh first. Tests that change the culture, the
 * registry or the disk put them back in finally blocks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using _CurveMachine;
using _FuncionesRS232;
using _Gps;
using _InfoExtraShp;
using _MapCsv;
using BackInfoV10;
using TypesPoint;
using Xunit;

/// <summary>
/// The GPS engine as MainForm drives it, the settings and the curve machine.
/// </summary>
public class GpsTests
{
    /// <summary>
    /// Numbers written into sentences use this culture, so the decimal separator is always a point
    /// whatever culture a test sets.
    /// </summary>
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>A sentence with its checksum, computed here.</summary>
    private static string Nmea(string body)
    {
        // The checksum is the XOR of every character between '$' and '*', as two uppercase hex
        // digits; for a body of just "A" that is 0x41, written "41". It is computed apart from
        // CFuncionesRS232.
        return "$" + body + "*" + body.Aggregate(0, (x, c) => x ^ c).ToString("X2");
    }

    /// <summary>
    /// Latitude comes as ddmm.mmmm and longitude as dddmm.mmmm, so "4030.0000" is 40 degrees 30
    /// minutes, 40.5 degrees. The hemispheres are fixed at N and W, the status at A.
    /// </summary>
    private static string Rmc(string lat, string lon, double knots, double course)
    {
        return Nmea("GPRMC,101530.00,A," + lat + ",N," + lon + ",W," + knots.ToString(Inv) + "," + course.ToString(Inv) + ",050624,,,A");
    }

    /// <summary>Reference 40.5 N 3.5 W, no averaging, offsets or corrections.</summary>
    private static void Fresh(float umbral)
    {
        // With a count of 1, each sentence sets speed and heading by itself, with no average.
        Gps.SpeedAverageCount = 1;
        Gps.GradesAverageCount = 1;
        // The speed-zero filter is on only for a positive threshold.
        Gps.FiltroSpeedCeroEnable = umbral > 0;
        Gps.SpeedUmbralMin = umbral;
        Gps.PointOffsetAntenaX = 0;
        Gps.PointOffsetAntenaY = 0;
        // Clearing the offsets, the accumulated correction and the speed-edge delta leaves
        // positions as computed from the sentence alone.
        Gps.CorrectionAcum = new CPointF();
        Gps.PointSpeedEdgeDelta = new CPointF();
        // X is longitude and Y latitude, with west negative, so 3.5 W is -3.5.
        Gps.PointReferenceGrade = new CPointF(-3.5f, 40.5f);
    }

    /// <summary>
    /// Each axis is checked on its own, so the allowed region is a square, not a circle.
    /// </summary>
    private static void Near(float x, float y, CPointF p, double tolerance)
    {
        Assert.InRange(p.X, x - tolerance, x + tolerance);
        Assert.InRange(p.Y, y - tolerance, y + tolerance);
    }

    [Fact]
    public void SentencesSetSpeedHeadingTimeFixAndHdop()
    {
        Fresh(0);
        // The trailing carriage return is how a sentence arrives from the port.
        Gps.ProcessMsnRMC(Rmc("4030.0000", "00330.0000", 10, 45.5) + "\r");
        Assert.True(Gps.IsSignAvailable);
        // 10 knots times 1.852 gives 18.52 km/h.
        Assert.Equal(18.52, Gps.Speed, 3);
        Assert.Equal(45.5, Gps.Grados, 6);
        Assert.Equal(new[] { 2024, 6, 5, 10, 15, 30 }, new[] { Gps.TimeAnio, Gps.TimeMes, Gps.TimeDia, Gps.TimeHora, Gps.TimeMin, Gps.TimeSeg });
        Near(-3.5f, 40.5f, Gps.PointCurrentGradesAbolute, 1e-5);

        // A GGA quality of 4 gives "RTK"; its HDOP field, 0.8, is taken.
        Gps.ProcessMsnGGA(Nmea("GNGGA,101530.00,4030.0000,N,00330.0000,W,4,12,0.8,650.0,M,51.0,M,1.0,0000"));
        Assert.Equal("RTK", Gps.TypeSignAvailable);
        Assert.Equal(12, Gps.NumberOfGpsUsed);
        Assert.Equal("0.8", Gps.HorizontalDilutionPresicion);
        // GSA carries PDOP, HDOP and VDOP at its end; the HDOP, 0.9, replaces the one from GGA.
        Gps.ProcessMsnGSA(Nmea("GNGSA,A,3,01,02,,,,,,,,,,,1.6,0.9,1.3"));
        Assert.Equal("0.9", Gps.HorizontalDilutionPresicion);

        // Averages: speeds as numbers, courses as angles (350 and 10 give 0, not 180).
        Gps.SpeedAverageCount = 2;
        Gps.GradesAverageCount = 2;
        Gps.ProcessMsnVTG(Nmea("GPVTG,350.0,T,348.0,M,5.4,N,10.0,K,A"));
        Gps.ProcessMsnVTG(Nmea("GPVTG,10.0,T,8.0,M,10.8,N,20.0,K,A"));
        // The VTG km/h fields, 10 and 20, average to 15.
        Assert.Equal(15, Gps.Speed, 3);
        // The course average is 0 or 360; adding 180 moves either one into a range that holds
        // both.
        Assert.InRange((Gps.Grados + 180) % 360, 179.999, 180.001);

        // A void fix and an empty VTG drop the signal but leave the last speed, 15, in place.
        Gps.ProcessMsnRMC(Nmea("GPRMC,101531.00,V,,,,,,,050624,,,N"));
        Gps.ProcessMsnVTG(Nmea("GPVTG,,,,,,,,,N"));
        Assert.False(Gps.IsSignAvailable);
        Assert.Equal(15, Gps.Speed, 3);
        // A GGA with quality 1 brings the signal back.
        Gps.ProcessMsnGGA(Nmea("GPGGA,101532.00,4030.0000,N,00330.0000,W,1,07,1.2,650.0,M,51.0,M,,"));
        Assert.True(Gps.IsSignAvailable);
    }

    [Fact]
    public void ChecksumsTellRightFromWrongAndMalformedSentencesThrow()
    {
        const string rmc = "$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W*6A";
        // Extract reads the hex digits after '*', while Generar computes them from the sentence's
        // characters.
        Assert.Equal(0x6A, CFuncionesRS232.ChecksumNMEAExtract(rmc + "\r"));
        Assert.Equal("6A", CFuncionesRS232.ChecksumNMEAGenerar(rmc + "\r"));
        string wrong = rmc.Replace("022.4", "023.4");
        // One digit changed changes the computed sum, so it no longer matches the one written.
        Assert.NotEqual(CFuncionesRS232.ChecksumNMEAExtract(wrong), byte.Parse(CFuncionesRS232.ChecksumNMEAGenerar(wrong), NumberStyles.HexNumber));
        Assert.ThrowsAny<Exception>(() => CFuncionesRS232.ChecksumNMEAExtract("$GPRMC,123519,A,4807.038,N"));

        // A cut-short sentence, a hemisphere other than N/S, or a non-numeric quality field each
        // throw.
        Assert.ThrowsAny<Exception>(() => Gps.ProcessMsnRMC(Nmea("GPRMC,123519,A,4807.038,N")));
        Assert.ThrowsAny<Exception>(() => Gps.ProcessMsnRMC(Rmc("4030.0000", "00330.0000", 5, 0).Replace(",N,", ",Q,")));
        Assert.ThrowsAny<Exception>(() => Gps.ProcessMsnGGA(Nmea("GPGGA,123519,4807.038,N,01131.000,E,x,08,0.9")));
    }

    [Fact]
    public void FixesComeOutInMetresRelativeToTheReference()
    {
        // Expected: UTM zone 30 by the Krueger series, computed apart.
        Fresh(0);
        // The reference point itself maps to the origin.
        Gps.ProcessMsnRMC(Rmc("4030.0000", "00330.0000", 5, 0));
        Near(0, 0, Gps.PointCurrentUtmRelativeFiltered, 0.01);
        // 0.06 minutes north is 0.001 degrees, about 111 m. The small X comes from grid
        // convergence: 3.5 W is half a degree off the central meridian of zone 30, at 3 W.
        Gps.ProcessMsnRMC(Rmc("4030.0600", "00330.0000", 5, 0));
        Near(0.629f, 111.000f, Gps.PointCurrentUtmRelativeFiltered, 0.03);
        // A smaller west longitude lies east, here about 84.7 m.
        Gps.ProcessMsnRMC(Rmc("4030.0000", "00329.9400", 5, 90));
        Near(84.734f, -0.480f, Gps.PointCurrentUtmRelativeFiltered, 0.03);

        // The last fix is 84.7 m from the reference, which is 0.0847 in the units
        // DistanceOutReference is given in. So 0.09 passes and 0.08 fails.
        Gps.DistanceOutReference = 0.09f;
        Gps.UpdatePointEach3Sencod();
        Assert.True(Gps.ReferenceDistanceOk);
        Gps.DistanceOutReference = 0.08f;
        Gps.UpdatePointEach3Sencod();
        Assert.False(Gps.ReferenceDistanceOk);

        // Heading east: the point 2 m ahead of the antenna and 1 m left of it; a correction subtracts.
        Gps.PointOffsetAntenaY = 2;
        Gps.PointOffsetAntenaX = -1;
        Gps.ProcessMsnRMC(Rmc("4030.0000", "00329.9400", 5, 90));
        Near(86.734f, 0.520f, Gps.PointCurrentUtmRelativeFiltered, 0.03);
        // Assigning Correction adds it to CorrectionAcum. Assigning the accumulator to itself then
        // doubles (0.5, -0.25) into (1, -0.5).
        Gps.Correction = new CPointF(0.5f, -0.25f);
        Gps.Correction = Gps.CorrectionAcum;
        Near(1, -0.5f, Gps.CorrectionAcum, 1e-6);
        // Without a new sentence, the filtered point already has the accumulated correction taken
        // off: (86.734 - 1, 0.520 + 0.5).
        Near(85.734f, 1.020f, Gps.PointCurrentUtmRelativeFiltered, 0.03);
    }

    [Fact]
    public void SpeedZeroFilterHoldsThePointAndTheTrackResumesWithoutAJump()
    {
        // A threshold of 2 km/h.
        Fresh(2);
        Gps.ProcessMsnRMC(Rmc("4030.0100", "00330.0000", 5, 0));
        CPointF held = Gps.PointCurrentUtmRelativeFiltered;

        // 0.5 and 0.3 knots, about 0.93 and 0.56 km/h, are below the threshold: the point is held
        // and the speed reads 0.
        Gps.ProcessMsnRMC(Rmc("4030.0110", "00330.0000", 0.5, 0));
        Gps.ProcessMsnRMC(Rmc("4030.0120", "00330.0020", 0.3, 0));
        Assert.Equal(held, Gps.PointCurrentUtmRelativeFiltered);
        Assert.Equal(0, Gps.Speed);

        // 5 knots is 9.26 km/h, above the threshold. The filtered point stays where it was held,
        // and the gap to the raw position is stored as PointSpeedEdgeDelta.
        Gps.ProcessMsnRMC(Rmc("4030.0130", "00330.0000", 5, 0));
        CPointF resume = Gps.ProcessPosition();
        Assert.Equal(held, Gps.PointCurrentUtmRelativeFiltered);
        Near(resume.X - held.X, resume.Y - held.Y, Gps.PointSpeedEdgeDelta, 1e-4);
        Assert.True(Gps.Speed > 9);

        Gps.ProcessMsnRMC(Rmc("4030.0230", "00330.0000", 5, 0));
        CPointF next = Gps.ProcessPosition();
        // Later fixes are shifted back by that delta, so the track carries on from the held point
        // without a jump.
        Near(held.X + next.X - resume.X, held.Y + next.Y - resume.Y, Gps.PointCurrentUtmRelativeFiltered, 1e-3);
    }

    [Fact]
    public void GuideDistanceIsSignedBySideAndTheCorrectionPutsTheTrackOnTheLine()
    {
        // A line north along x = 10: a point 3 m right of it gives +3 and one 3 m left gives -3.
        Gps.LoadNewRect(new CPointF(10, 0), new CPointF(10, 100), 0, 0);
        Gps.UpdateDistanceToRectAB0(new CPointF(13, 50));
        Assert.Equal(3, Gps.DistanciaBar, 4);
        Gps.UpdateDistanceToRectAB0(new CPointF(7, 50));
        Assert.Equal(-3, Gps.DistanciaBar, 4);
        // A line heading east, with the point 4 m south, that is right of A to B, gives +4.
        Gps.LoadNewRect(new CPointF(0, 0), new CPointF(100, 0), 90, (float)(Math.PI / 2));
        Gps.UpdateDistanceToRectAB0(new CPointF(50, -4));
        Assert.Equal(4, Gps.DistanciaBar, 4);
        // A heading of 10 degrees and one of 190 degrees, which point opposite ways, give opposite
        // SignBar values.
        Gps.Grados = 10;
        Gps.GetSignDirection();
        Assert.True(Gps.SignBar);
        Gps.Grados = 190;
        Gps.GetSignDirection();
        Assert.False(Gps.SignBar);
        // When A and B coincide, the distance is NaN.
        Gps.LoadNewRect(new CPointF(5, 5), new CPointF(5, 5), 0, 0);
        Gps.UpdateDistanceToRectAB0(new CPointF(0, 0));
        Assert.True(double.IsNaN(Gps.DistanciaBar));

        // MainForm.ApplyCorrection: a vector right of A->B, DistanciaBar long.
        Fresh(0);
        Gps.ProcessMsnRMC(Rmc("4030.0000", "00330.0000", 5, 0));
        // The fix at the reference sits 5 m right of the line at x = -5.
        Gps.LoadNewRect(new CPointF(-5, -50), new CPointF(-5, 50), 0, 0);
        Gps.UpdateDistanceToRectAB0(Gps.PointCurrentUtmRelativeFiltered);
        Assert.Equal(5, Gps.DistanciaBar, 2);
        double grados = _GeometryGuaja.GeometryGua.GetRadianFromTwoPoint(Gps.GuiePointA, Gps.GuiePointB) + Math.PI / 2;
        // Sine gives X and cosine gives Y, so the angle counts from grid north. The correction,
        // taken off later fixes, moves the machine 5 m onto the line.
        Gps.Correction = new CPointF((float)(Gps.DistanciaBar * Math.Sin(grados)), (float)(Gps.DistanciaBar * Math.Cos(grados)));
        Gps.ProcessMsnRMC(Rmc("4030.0000", "00330.0000", 5, 0));
        Gps.UpdateDistanceToRectAB0(Gps.PointCurrentUtmRelativeFiltered);
        Assert.Equal(0, Gps.DistanciaBar, 2);
    }

    [Fact]
    public void SimulatorFileIsReadRewoundAndItsPositionReported()
    {
        string dir = Ui.TempDir();
        try
        {
            // Two RMC lines with a GSA between them: the simulator file.
            string[] lines = { Rmc("4030.0000", "00330.0000", 5, 0), Nmea("GPGSA,A,3,01,02,,,,,,,,,,,1.6,0.9,1.3"), Rmc("4030.0010", "00330.0000", 5, 0) };
            string file = Path.Combine(dir, "FLOW", "1.txt");
            Directory.CreateDirectory(Path.Combine(dir, "FLOW"));
            File.WriteAllLines(file, lines);
            Gps.PathWorks = dir + "/";
            // A missing file makes the load return false; an existing one resets the message
            // counter.
            Assert.False(Gps.LoadFileForSimulator("FLOW\\2", true));
            Gps.SimulatorMsnCount = 7;
            Assert.True(Gps.LoadFileForSimulator("FLOW\\1", true));
            Assert.Equal(0, Gps.SimulatorMsnCount);

            Assert.Equal(lines[0], Gps.StreamReaderSimulator.ReadLine());
            Assert.Equal(lines[1], Gps.StreamReaderSimulator.ReadLine());
            long position, length;
            Gps.GetInfoStreamSimulator(out position, out length);
            Assert.Equal(new FileInfo(file).Length, length);
            // The reader buffers, so after two lines the position can be anywhere up to the whole
            // length.
            Assert.InRange(position, 1, length);

            Gps.SimulatorMsnCount = 2;
            Gps.SimulatorEventEndFile = true;
            // Reset rewinds to the start and clears the counter and the end-of-file flag.
            Gps.ResetSimulator();
            Gps.GetInfoStreamSimulator(out position, out length);
            Assert.Equal(0, position);
            Assert.Equal(0, Gps.SimulatorMsnCount);
            Assert.False(Gps.SimulatorEventEndFile);
            Assert.Equal(lines[0], Gps.StreamReaderSimulator.ReadLine());
        }
        finally
        {
            // The reader is disposed so the folder can be deleted.
            Gps.StreamReaderSimulator.Dispose();
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void SettingsSurviveTheRegistryInAnyCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        string paths = BackInfo.PathWorks;
        try
        {
            // With decimal commas, values such as 18.5 must still read back the same.
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            BackInfo.AnchoLabor = 18.5;
            BackInfo.PortAntenaNumber = "COM7";
            BackInfo.SectionsLength = new[] { 2.5, 3 };
            BackInfo.TypeOfGuie = TypeCuves.CurvedList;
            BackInfo.PathWorks = "/kept";
            BackInfo.SaveToRegistry();

            // Factory values first, so whatever matches afterwards came from the registry.
            BackInfo.ValoresFabrica();
            BackInfo.GetInfoFromRegistry();
            Assert.Equal(18.5, BackInfo.AnchoLabor);
            // The port saved through PortAntenaNumber reads back through PortAntenaNumberEx.
            Assert.Equal("COM7", BackInfo.PortAntenaNumberEx);
            Assert.Equal(new[] { 2.5, 3 }, BackInfo.SectionsLength);
            Assert.Equal(TypeCuves.CurvedList, BackInfo.TypeOfGuie);
            Assert.Equal("/kept", BackInfo.PathWorks);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            BackInfo.PathWorks = paths;
            BackInfo.ValoresFabrica();
            BackInfo.SaveToRegistry();
        }
    }

    [Fact]
    public void LoteVariosAndTheTrackLogSurviveWriteAndRead()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        string dir = Ui.TempDir();
        string folder = Path.Combine(dir, "MapApplication");
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            InfoExtra info = new InfoExtra(folder);
            info.Lote.Hectareas = 12.5;
            info.Lote.Tiempo = 3.25;
            info.Lote.SpeedMaxima = 14.75;
            info.Lote.Fertilizante = 250.5;
            // Lot and Varios are saved as separate files under the same job name and read back by
            // a new instance.
            info.SaveLote("job");
            info.Varios.CorrectionAcum = new CPointF(1.5f, -2.25f);
            info.Varios.PointSpeedEdgeDelta = new CPointF(0.125f, 3);
            info.SaveVarios("job");

            InfoExtra other = new InfoExtra(folder);
            other.GetLoteFromFile("job");
            other.GetVariosFromFile("job");
            Assert.Equal(new[] { 12.5, 3.25, 14.75, 250.5 }, new[] { other.Lote.Hectareas, other.Lote.Tiempo, other.Lote.SpeedMaxima, other.Lote.Fertilizante });
            Assert.Equal(new CPointF(1.5f, -2.25f), other.Varios.CorrectionAcum);
            Assert.Equal(new CPointF(0.125f, 3), other.Varios.PointSpeedEdgeDelta);
            // For a job with no lot file, the hectares read 0.
            info.GetLoteFromFile("none");
            Assert.Equal(0, info.Lote.Hectareas);

            MapCsv csv = new MapCsv(Path.Combine(dir, "csv"));
            string file = Path.Combine(dir, "csv", "job.csv");
            csv.CreateNewWork("job");
            csv.AddLine("x,y");
            csv.AddLine("1,2");
            csv.CloseFile();
            // OpenFile appends to the existing log.
            csv.OpenFile("job");
            csv.AddLine("3,4");
            csv.CloseFile();
            Assert.Equal(new[] { "x,y", "1,2", "3,4" }, File.ReadAllLines(file));
            // CreateNewWork on an existing job starts its file again, empty.
            csv.CreateNewWork("job");
            csv.CloseFile();
            Assert.Empty(File.ReadAllLines(file));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void CurveMachineGivesThePointBehindTheAntennaAlongThePath()
    {
        CurveMachine.Reset();
        // The point is sought 4.5 m behind the antenna along the path, with 0.5 m as
        // DistanceToAdd.
        CurveMachine.DistanceAntToBotalon = 4.5f;
        CurveMachine.DistanceToAdd = 0.5f;
        double r = 30 * Math.PI / 180;
        CPointF p = new CPointF();
        for (int k = 0; k <= 12; k++)
        {
            // Points 1 m apart along a 30 degree heading; sine gives X.
            p = new CPointF((float)(10 + k * Math.Sin(r)), (float)(20 + k * Math.Cos(r)));
            CurveMachine.UpdatePoint(p, 30);
            // The result is ready only from k = 5, the first point where the path, 5 m, reaches
            // 4.5 m.
            Assert.Equal(k >= 5, CurveMachine.ResuCurveRedy);
        }
        // The result lies 4.5 m back from the last point along the same heading.
        Near((float)(p.X - 4.5 * Math.Sin(r)), (float)(p.Y - 4.5 * Math.Cos(r)), CurveMachine.ResuPoint, 0.01);
        Assert.Equal(30, CurveMachine.ResuAngle, 2);
    }
}

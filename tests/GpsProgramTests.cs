using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BackInfoV10;
using TypesPoint;
using _Gps;
using _MapJob;
using Xunit;

/// <summary>
/// The GPS program (006_part). Without an SD card key MainForm refuses and closes: the first test
/// sees that. The others begin behind that check: they call the refused form's own handlers and
/// timer tick, as its buttons, timer and GPS port would.
/// </summary>
public class GpsProgramTests : IDisposable
{
    private static readonly string Works = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MapApplication");
    private static readonly CultureInfo Culture = CultureInfo.CurrentCulture;
    private MainForm form;
    private int segundo;

    public GpsProgramTests()
    {
        Dispose();
        // An RMC taken every other tick: the periodic key check (every 51 ticks, closing at the
        // fourth) then leaves each test room for a hundred fixes.
        BackInfo.TimerRMCandVTG = 1;
        BackInfo.SaveToRegistry();
    }

    public void Dispose()
    {
        if (form != null)
        {
            Ui.Answering(() => Ui.Call(form, "CloseJob"));
            Ui.Get<Timer>(form, "timerMain").Enabled = false;
        }
        foreach (var field in typeof(WorkState).GetFields())
        {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        if (Directory.Exists(Works))
        {
            Directory.Delete(Works, true);
        }
        BackInfo.ValoresFabrica();
        BackInfo.SaveToRegistry();
        CultureInfo.CurrentCulture = Culture;
    }

    /// <summary>
    /// MainForm as its licence check leaves it, with its timer stopped; the dialogs it showed.
    /// </summary>
    private List<string> Start()
    {
        // A program just started has no reference yet.
        Gps.PointReferenceGrade = new CPointF();
        var shown = Ui.Answering(() => form = new MainForm(), "OK", "OK", "OK", "OK", "OK");
        Ui.Get<Timer>(form, "timerMain").Enabled = false;
        return shown;
    }

    /// <summary>
    /// Timer ticks; any dialog they open fails the test.
    /// </summary>
    private void Tick(int count)
    {
        Assert.Empty(Ui.Answering(() =>
        {
            for (int i = 0; i < count; i++)
            {
                Ui.Call(form, "TimerTick", null, EventArgs.Empty);
            }
        }));
    }

    /// <summary>
    /// A button's handler, answering its dialogs. Handlers that end with the timer started (maps,
    /// settings) get it stopped again: the test ticks it itself.
    /// </summary>
    private List<string> Press(string handler, params object[] answers)
    {
        var shown = Ui.Answering(() => Ui.Call(form, handler, null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)), answers);
        Ui.Get<Timer>(form, "timerMain").Enabled = false;
        return shown;
    }

    /// <summary>
    /// An RMC fix x, y metres from 33 S 63 W (on its UTM zone's central meridian, so grid north is
    /// true north) at 10 km/h, taken in as the GPS port takes it, then the two ticks that process it.
    /// </summary>
    private void Fix(double x, double y, double course)
    {
        double lat = 33 - y / 110904.4, lon = 63 - x / 93453.2;
        segundo++;
        string body = string.Format(CultureInfo.InvariantCulture, "GPRMC,1200{0:00}.00,A,{1:00}{2:00.000000},S,{3:000}{4:00.000000},W,5.40,{5:0.0},141226,,,A",
            segundo % 60, Math.Floor(lat), (lat - Math.Floor(lat)) * 60, Math.Floor(lon), (lon - Math.Floor(lon)) * 60, course);
        object gps = Ui.Get<object>(form, "gpsState");
        Ui.Set(gps, "LastRmcSentence", "$" + body + "*" + _FuncionesRS232.CFuncionesRS232.ChecksumNMEAGenerar("$" + body + "*"));
        Ui.Set(gps, "RmcPending", true);
        Ui.Set(gps, "SignalUpdated", true);
        Tick(2);
    }

    /// <summary>
    /// Drives from a to b with a fix every 10 m.
    /// </summary>
    private void Drive(double x0, double y0, double x1, double y1)
    {
        double course = (Math.Atan2(x1 - x0, y1 - y0) * 180 / Math.PI + 360) % 360;
        int n = (int)Math.Ceiling(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) / 10);
        for (int i = 1; i <= n; i++)
        {
            Fix(x0 + (x1 - x0) * i / n, y0 + (y1 - y0) * i / n, course);
        }
    }

    /// <summary>
    /// The program behind its check, fixes at (0, 0), and play pressed: a new job, mapping.
    /// </summary>
    private List<string> Begin(int fixes = 1)
    {
        Start();
        Gps.IsSignAvailable = true;
        for (int i = 0; i < fixes; i++)
        {
            Fix(0, 0, 0);
        }
        var shown = Press("buttonPlay_MouseDown", "Yes");
        // The job's reference is taken at play: the next fix is (0, 0).
        for (int i = 0; i < fixes; i++)
        {
            Fix(0, 0, 0);
        }
        return shown;
    }

    private static string Shown(Control key)
    {
        return Ui.Get<string>(key, key is _TeclaFP.TeclaFP ? "datoText" : "textCentro");
    }

    [Fact]
    public void WithoutACardTheProgramRefusesAndCloses()
    {
        var shown = Start();
        Assert.Equal(new[] { Ui.Message(36, 37), Ui.Message(13, 128), Ui.Message(13, 14), "SelectDSK: DSK" }, shown);
        Assert.True(form.IsDisposed);

        string card = Ui.TempDir();
        try
        {
            BackInfo.DriveSD = card;
            BackInfo.SaveToRegistry();
            Assert.Equal(new[] { Ui.Message(36, 37), Ui.Message(13, 129), Ui.Message(13, 14), "SelectDSK: DSK" }, Start());
            Assert.True(form.IsDisposed);
        }
        finally
        {
            Directory.Delete(card, true);
        }
    }

    [Fact]
    public void SimulatorFileMovesTheMachine()
    {
        Start();
        BackInfo.TypeAntena = 5;
        Ui.Call(form, "LoadSettings");
        Assert.True(WorkState.SimulatorMode);
        WorkState.PlayEnabled = true;
        Tick(2 * 10);
        Assert.InRange(WorkState.CurrentPoint.Y, 9 * 3.2, 10 * 3.4);
        // Grid north and true north differ by about 1.4 degrees there.
        Assert.InRange(WorkState.CurrentPoint.X, 0, 1.5);
        Assert.InRange(WorkState.CurrentAngle, -1, 1);
    }

    [Fact]
    public void PlayMakesANamedJobThatMapsAndStopSavesIt()
    {
        // A device set up in Spanish, with decimal commas.
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        // Sixteen fixes before play run past the three-second position check while there is no
        // reference yet; as many after play run past MainForm's reference check.
        Assert.Equal(new[] { Ui.Message(16, 24) }, Begin(16));
        string job = mensajes.GetMsn(39) + "00";
        Assert.Equal(job, BackInfo.FileToJob);
        Assert.True(WorkState.IsPlaying);
        // The area key shows the tank level meanwhile.
        Press("keyArea_Click");
        Press("keyArea_Click");
        // Pressed between fixes, the display reads no signal; a GGA fix would bring it back.
        Gps.IsSignAvailable = true;
        Drive(0, 0, 0, 60);
        int cross = MapJob.CountPointMap();
        Assert.InRange(MapJob.MainFileHeader.BoundingBoxYmax - MapJob.MainFileHeader.BoundingBoxYmin, 59, 61);
        Assert.InRange(MapJob.MainFileHeader.BoundingBoxXmax - MapJob.MainFileHeader.BoundingBoxXmin, 11.9, 12.1);

        Ui.Call(form, "PauseMapping");
        Tick(11);
        Assert.True(MapJob.LoadListsFromFileV1(job));
        Assert.Equal(cross, MapJob.CountPointMap());
        _InfoExtraShp.InfoExtra lote = new _InfoExtraShp.InfoExtra(Works);
        lote.GetLoteFromFile(job);
        Assert.True(lote.Lote.Hectareas > 0);
        Assert.Equal(Ui.Get<float>(form, "workedArea"), lote.Lote.Hectareas);

        Press("buttonPlay_MouseDown");
        Assert.False(WorkState.IsPlaying);
        Tick(11);
        string[] log = File.ReadAllLines(Path.Combine(Works, job + ".csv"));
        Assert.Equal(new[] { "x,y,time,kmh,ancho,Dosis", "x,y,time,kmh,ancho,L/Ha" }, new[] { log[0], log[1] });
        Assert.True(log.Length > 2);
        Assert.StartsWith("-63.0", log[2]);
        Assert.Equal(6, log[2].Split(',').Length);
    }

    [Fact]
    public void ASettingsChangeThatCannotReopenTheJobLeavesItsFileAsSaved()
    {
        BackInfo.DistanceOutReference = 0.05;
        BackInfo.TimerSaveMapshp = 1;
        BackInfo.SaveToRegistry();
        Begin();
        Drive(0, 0, 0, 40);
        Press("buttonPlay_MouseDown");
        Tick(2);
        string any = Path.Combine(Works, BackInfo.FileToJob + ".any");
        string saved = File.ReadAllText(any);
        // 100 m from the job's reference, over the 50 m allowed: the job can't be opened again.
        Fix(0, 100, 0);
        Action<Form> ok = dialog => ((SettingsForm)dialog).buttonOK.PerformClick();
        Assert.Equal(Ui.Message(25, 286), Press("buttonConfig_MouseDown", ok, "OK")[1]);
        Assert.False(WorkState.JobOpen);
        Tick(4);
        Assert.Equal(saved, File.ReadAllText(any));
    }

    [Fact]
    public void AbLineGivesParallelsTheLightBarAndTheCorrection()
    {
        Begin();
        Press("buttonGuide_MouseDown");
        Drive(0, 0, 0, 100);
        Press("buttonGuide_MouseDown");
        Assert.True(_Curvas.CurvaClass.IsLineABLoad());

        // 1.2 widths east: parallel 1, the machine 2.4 m right of it, to be steered left.
        Drive(14.4, 100, 14.4, 180);
        ControlBarLight.ControlBarLight bar = Ui.Get<ControlBarLight.ControlBarLight>(form, "controlBarLight");
        Assert.Equal("1", Shown(Ui.Get<Control>(form, "keyParallel")));
        Assert.InRange(bar.Distancia, 230, 250);
        Assert.True(bar.Direccion);
        Assert.InRange(double.Parse(Shown(Ui.Get<Control>(form, "guideArrow")), CultureInfo.InvariantCulture), 2.35, 2.45);
        Assert.False(Ui.Get<FlechaGuiasFP.FlechaFP1>(form, "guideArrow").DirectionArrow);

        // The correction puts the track on the line.
        Assert.Empty(Press("buttonCorrect_Click"));
        Fix(14.4, 190, 0);
        Assert.InRange(WorkState.CurrentPoint.X, 11.9, 12.1);
        Assert.InRange(Math.Abs(Gps.DistanciaBar), 0, 0.1);

        // A flag where the machine is, saved with the job.
        Assert.Empty(Press("buttonFlag_Click"));
        Assert.Single(File.ReadAllLines(Path.Combine(Works, BackInfo.FileToJob + ".flg")), l => l.Length > 0);
    }

    [Fact]
    public void SettingsDialogsSaveWhatLoadSettingsApplies()
    {
        Begin();
        Assert.Equal(new[] { Ui.Message(16, 59) }, Press("buttonConfig_MouseDown", "OK"));
        Press("buttonPlay_MouseDown");
        Press("buttonOtherConfig_Click", (Action<Form>)(dialog =>
        {
            ((CheckBox)((SettingsForm)dialog).Editores["FilterSpeedZeroEnable"]).Checked = false;
            ((SettingsForm)dialog).buttonOK.PerformClick();
        }));
        Assert.False(Gps.FiltroSpeedCeroEnable);
        Press("buttonConfig_MouseDown", (Action<Form>)(dialog =>
        {
            var editores = ((SettingsForm)dialog).Editores;
            editores["AnchoLabor"].Text = "18";
            ((ComboBox)editores["TypeOfGuie"]).SelectedItem = "CurvedList";
            ((SettingsForm)dialog).buttonOK.PerformClick();
        }));
        Assert.Equal(18f, Ui.Get<float>(form, "workWidth"));
        Assert.Equal(TypeCuves.CurvedList, Ui.Get<TypeCuves>(form, "guideMode"));
        Assert.True(WorkState.JobOpen);


        // A curve: north then east; the machine one width west of its first leg is on parallel -1.
        Press("buttonGuide_MouseDown");
        Drive(0, 0, 0, 60);
        Drive(0, 60, 60, 60);
        Press("buttonGuide_MouseDown");
        Assert.True(_Curvas.CurvaClass.IsLineCurveLoad());
        Drive(-13, 0, -13, 30);
        Assert.Equal("-1", Shown(Ui.Get<Control>(form, "keyParallel")));
        Assert.InRange(Gps.DistanciaBar, 4.9, 5.1);
    }

    [Fact]
    public void HeadlandGivesItsHectaresAndPerimeter()
    {
        Begin();
        string[] lines = null;
        var shown = Press("buttonHead_MouseDown", "Yes", "Directo");
        Assert.Equal(new[] { Ui.Message(58, 62), "Head: " + mensajes.GetMsn(214) }, shown);
        Drive(0, 0, 0, 100);
        Drive(0, 100, 100, 100);
        Drive(100, 100, 100, 0);
        Drive(100, 0, 0, 0);
        Press("buttonHead_MouseDown", (Action<Form>)(info =>
        {
            lines = new[] { Ui.Get<Label>(info, "labelHectareas").Text, Ui.Get<Label>(info, "labelPerimetro").Text };
            info.Close();
        }));
        Assert.Equal("Superficie: 1.00 ha", lines[0]);
        Assert.StartsWith("Perímetro: 399.", lines[1]);
    }

    [Fact]
    public void DoseTankAndCountersKeysTakeTheirValues()
    {
        Start();
        Press("buttonDoseLiters_Click");
        Assert.Equal("L/m", Ui.Get<string>(Ui.Get<Control>(form, "keyDose"), "unit1Text"));
        Action<Form> enter150 = d => { ((CMensajesFP.CEnterValue)d).TextIn.Text = "150"; ((CMensajesFP.CEnterValue)d).ButtonOK.PerformClick(); };
        Action<Form> enterText = d => { ((CMensajesFP.CEnterValue)d).TextIn.Text = "many"; ((CMensajesFP.CEnterValue)d).ButtonOK.PerformClick(); };
        Assert.Equal(new[] { "CEnterValue: " + mensajes.GetMsn(41) }, Press("pictureBoxDose_Click", enter150));
        Assert.Equal(150f, BackInfo.VariDosisManual);
        Assert.Equal(Ui.Message(6, 7), Press("pictureBoxDose_Click", enterText, "OK")[1]);
        Assert.Equal(150f, BackInfo.VariDosisManual);
        Press("keyDose_Click");
        Press("keyDose_Click");
        Assert.Equal("150", Shown(Ui.Get<Control>(form, "keyDose")));

        Press("keyArea_Click");
        Press("keyArea_Click");
        Press("keyArea_Event3Sec", (Action<Form>)(d => { ((CMensajesFP.CEnterValue)d).TextIn.Text = "300"; ((CMensajesFP.CEnterValue)d).ButtonOK.PerformClick(); }));
        Assert.Equal(300f, BackInfo.LevelTank);
        Assert.Equal(Ui.Message(25, 152), Press("keyArea_Event3Sec", enterText, "OK")[1]);
        Ui.Call(form, "UpdateDisplay", false);
        Assert.Equal("300", Shown(Ui.Get<Control>(form, "keyArea")));

        _InfoExtraShp.InfoExtra info = Ui.Get<_InfoExtraShp.InfoExtra>(form, "infoExtra");
        info.Lote.Fertilizante = 12345;
        Press("keyTime_Click");
        Press("keyTime_Click");
        Assert.Equal("12.345", Shown(Ui.Get<Control>(form, "keyTime")));
        Press("keyTime_Event3Sec", "Yes");
        Ui.Call(form, "UpdateDisplay", false);
        Assert.Equal("0", Shown(Ui.Get<Control>(form, "keyTime")));
    }

    [Fact]
    public void CameraOpensWithItsCloseBarOnTopAndCloses()
    {
        string camera = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CamaraFP5.exe");
        Start();
        Assert.Equal(new[] { Ui.Message(59, 54) }, Press("buttonCamera_Click", "OK"));
        Ui.MakeExe(camera, "class M { static void Main() { System.Threading.Thread.Sleep(60000); } }");
        try
        {
            // The refused form let its controls go: its own layout, built again, stacks them as
            // the program does, the section panel over the camera's close bar.
            Ui.Call(form, "InitializeComponent");
            Panel bar = Ui.Get<Panel>(form, "panelCamara");
            Press("buttonCamera_Click");
            Process process = Ui.Get<CWinceSpecial.CTalkBar>(form, "talkBar").Camara;
            Assert.False(process.HasExited);
            Assert.Equal(0, form.Controls.GetChildIndex(bar));
            Assert.Equal(Ui.Get<Control>(form, "panelCorteVirtual").Bounds, bar.Bounds);
            // The bar's own visibility: the form itself is never shown.
            Assert.True(Ui.Get<bool>(bar, "is_visible"));

            Press("buttonCloseCamera_Click");
            Assert.True(process.WaitForExit(10000));
            Assert.False(Ui.Get<bool>(bar, "is_visible"));
        }
        finally
        {
            File.Delete(camera);
        }
    }

    [Fact]
    public void ZoomStaysWithinItsBounds()
    {
        Start();
        for (int i = 0; i < 5; i++)
        {
            Press("buttonZoomIn_MouseDown");
        }
        Assert.Equal(80, BackInfo.Zoom);
        Assert.Equal(12f / 20 * 80, Ui.Get<float>(form, "zoomGeneral"), 3);
        for (int i = 0; i < 5; i++)
        {
            Press("buttonZoomOut_MouseDown");
        }
        Assert.Equal(46.8, BackInfo.Zoom);
    }

    [Fact]
    public void MapsButtonOpensTheBrowserAndTakesWhatItReports()
    {
        Begin();
        Press("buttonPlay_MouseDown");
        string job = BackInfo.FileToJob;
        // Leaving the browser without a choice reopens the job.
        Press("OpenMaps_Click", (Action<Form>)(browser => Ui.Click(browser, "buttonExit_Click")));
        Assert.True(WorkState.JobOpen);
        Assert.Equal(job, BackInfo.FileToJob);

        Press("OpenMaps_Click", (Action<Form>)(browser =>
            Ui.Call(browser, "buttonNew_MouseDown", null, null)), "Yes", (Action<Form>)(name =>
            {
                ((CMensajesFP.CCargarText)name).TextIn.Text = "campo";
                ((CMensajesFP.CCargarText)name).ButtonOK.PerformClick();
            }));
        Assert.Equal("campo", BackInfo.FileToJob);
        Assert.True(File.Exists(Path.Combine(Works, "campo.any")));
    }
}

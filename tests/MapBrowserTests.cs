/*
 * Opens the map browser SelectItemFP on a temporary folder holding two maps, lote1 and lote2, and
 * one non-map file, then presses its handlers and reads back its result properties, its list and
 * its figure controls. The constructor resets BackInfo to factory values, points its USB drive at
 * a folder that is never made and saves that to the registry; MakeMap writes each map through the
 * static MapJob and CurvaClass engines, so both maps share their settings. Dispose closes the
 * browser, deletes the folder and saves factory values again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BackInfoV10;
using TypesPoint;
using _Curvas;
using _MapJob;
using _SelectItemFP;
using Xunit;

/// <summary>
/// The map browser (001's SelectItemFP), opened on a folder of maps the test makes, as MainForm
/// opens it; what it reports is what MainForm then reads.
/// </summary>
public class MapBrowserTests : IDisposable
{
    private readonly string dir = Ui.TempDir();
    private readonly SelectItemFP browser;

    public MapBrowserTests()
    {
        BackInfo.ValoresFabrica();
        // The usb folder is never created; the export test's last message depends on that.
        BackInfo.DriveUSB = Path.Combine(dir, "usb");
        BackInfo.SaveToRegistry();
        MakeMap("lote1", 1.2, 0.5);
        MakeMap("lote2", 0.4, 0);
        // Not a map: the browser is given the ".any" extension, so this file must not appear among
        // the two items.
        File.WriteAllText(Path.Combine(dir, "notas.txt"), "");
        browser = new SelectItemFP(dir + "/", ".any", Images.MapsIcon(), false);
        browser.Show();
        Ui.Wait(100);
    }

    public void Dispose()
    {
        browser.Dispose();
        Directory.Delete(dir, true);
        BackInfo.ValoresFabrica();
        BackInfo.SaveToRegistry();
    }

    /// <summary>
    /// A map with a 30 m strip, a 100 m square headland (1 ha) and its worked figures.
    /// </summary>
    private void MakeMap(string name, double hectares, double hours)
    {
        // Both engines get the same 12 m width and 1 m to 30 m point spacing, so the strip and the
        // headland are built alike.
        MapJob.PathWorks = CurvaClass.PathWorks = dir;
        MapJob.WidthWork = CurvaClass.AnchoLabor = 12;
        MapJob.DistanceMinimumTwoPoint = CurvaClass.UmbralHeadDistanceToPointMin = 1;
        MapJob.DistanceMaximumTwoPoint = CurvaClass.UmbralHeadDistanceToPointMax = 30;
        MapJob.CreateNewWork(name, new CPointF(-63, -33));
        CurvaClass.CreateNewWork(name);
        MapJob.PlayMapeo = true;
        // A 30 m strip from (0, 0) to (0, 30) in 5 m steps, recorded only while PlayMapeo is true.
        for (int y = 0; y <= 30; y += 5)
        {
            MapJob.PointCurrentRelative = new CPointF(0, y);
        }
        MapJob.PlayMapeo = false;
        MapJob.SaveListsToFileV1(true);
        CurvaClass.ProcessTypePoint(new CPointF(0, 0), TypePointCuves.StartHead, TypeReferToGenerateCurve.ReferToZero);
        // Four sides of four points: side = (i - 1) / 4 picks the side and step = (i - 1) % 4 + 1
        // the quarter along it; i = 6 gives side 1, step 2, so (50, 100) at heading 90. The 100 m
        // sides give the 1 ha map figure.
        for (int i = 1; i <= 16; i++)
        {
            int side = (i - 1) / 4, step = (i - 1) % 4 + 1;
            float[] x = { 0, 25 * step, 100, 100 - 25 * step }, y = { 25 * step, 100, 100 - 25 * step, 0 };
            CurvaClass.PointCurrentRelative = new CPointF(x[side], y[side]);
            CurvaClass.Grados = side * 90;
            CurvaClass.CheckChangeSegemntAndThreeParallel();
        }
        CurvaClass.ProcessTypePoint(new CPointF(0, 0), TypePointCuves.OverHead, TypeReferToGenerateCurve.ReferToZero);
        _InfoExtraShp.InfoExtra info = new _InfoExtraShp.InfoExtra(dir);
        // Worked hectares and hours are stored in the lot data, apart from the traced strip, and
        // feed the worked, rate, coverage and overlap figures.
        info.Lote.Hectareas = hectares;
        info.Lote.Tiempo = hours;
        info.SaveLote(name);
    }

    private ListView List
    {
        get { return browser.listView1; }
    }

    private void Select(string name)
    {
        foreach (ListViewItem item in List.Items)
        {
            // Sets Selected on every item, so exactly the named one ends up selected.
            item.Selected = item.Text == name;
        }
    }

    private double Figure(string key)
    {
        // Reads the named figure control's "dato" string and parses it with the invariant culture.
        return double.Parse(Ui.Get<string>(Ui.Get<Control>(browser, key), "dato"), CultureInfo.InvariantCulture);
    }

    private System.Collections.Generic.List<string> Press(string handler, params object[] answers)
    {
        // Every handler gets a left-button MouseEventArgs at (0, 0), which also fits handlers
        // taking plain EventArgs.
        return Ui.Answering(() => Ui.Call(browser, handler, null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)), answers);
    }

    [Fact]
    public void ListsTheMapsAndShowsTheSelectedOnesFigures()
    {
        Assert.Equal(new[] { "lote1", "lote2" }, new[] { List.Items[0].Text, List.Items[1].Text });
        Assert.Equal(2, List.Items.Count);
        Select("lote1");
        // The work rate is 1.2 ha over 0.5 h = 2.4.
        Assert.Equal(1.0, Figure("keyMapHectares"), 2);
        Assert.Equal(1.2, Figure("keyHectaresWorked"), 6);
        Assert.Equal(2.4, Figure("keyWorkRate"), 6);
        // 120 % of the map worked: coverage is capped at 100 and the rest is overlap.
        Assert.Equal(100, Figure("keyCoverage"), 6);
        Assert.Equal(20, Figure("keyOverlap"), 1);
        Select("lote2");
        // With 0 hours the rate reads 0; 0.4 ha of the 1 ha map is 40 % coverage and no overlap.
        Assert.Equal(0, Figure("keyWorkRate"));
        Assert.Equal(40, Figure("keyCoverage"), 1);
        Assert.Equal(0, Figure("keyOverlap"));
    }

    [Fact]
    public void NewAsksANameRefusesAClashAndReportsNew()
    {
        Action<Form> lote1 = f => { ((CMensajesFP.CCargarText)f).TextIn.Text = "lote1"; f.Close(); };
        Action<Form> lote3 = f => { ((CMensajesFP.CCargarText)f).TextIn.Text = "lote3"; f.Close(); };
        // A clashing name: "Yes", the name form filled with "lote1", then message (31, 32) as the
        // third dialog; the state stays Inerte.
        Assert.Equal(Ui.Message(31, 32), Press("buttonNew_MouseDown", "Yes", lote1, "OK")[2]);
        Assert.Equal(GestionMapStates.Inerte, browser.ResuKeyGestionMap);
        // A free name takes only two steps, reports New with the name, and the browser hides.
        Assert.Equal(2, Press("buttonNew_MouseDown", "Yes", lote3).Count);
        Assert.Equal(GestionMapStates.New, browser.ResuKeyGestionMap);
        Assert.Equal("lote3", browser.NameNewMap);
        Assert.True(Ui.WaitFor(() => !browser.Visible, 2000));
    }

    [Fact]
    public void OpenAndExitReportWhatWasChosen()
    {
        Assert.Equal(new[] { Ui.Message(27, 34) }, Press("buttonOpen_MouseDown", "OK"));
        Select("lote2");
        // Declining leaves the state at Inerte.
        Press("buttonOpen_MouseDown", "No");
        Assert.Equal(GestionMapStates.Inerte, browser.ResuKeyGestionMap);
        Assert.Equal(new[] { Ui.Message(27, 33) }, Press("buttonOpen_MouseDown", "Yes"));
        Assert.Equal(GestionMapStates.Open, browser.ResuKeyGestionMap);
        Assert.Equal("lote2", browser.ItemSelected);
        // Exit keeps Open; from a plain visit it reports Inerte.
        Press("buttonExit_Click");
        Assert.Equal(GestionMapStates.Open, browser.ResuKeyGestionMap);
        browser.ResuKeyGestionMap = GestionMapStates.New;
        Press("buttonExit_Click");
        Assert.Equal(GestionMapStates.Inerte, browser.ResuKeyGestionMap);
        Assert.True(Ui.WaitFor(() => !browser.Visible, 2000));
    }

    [Fact]
    public void ResetClearsTheSelectedMapsWorkAndFigures()
    {
        Assert.Equal(new[] { Ui.Message(27, 34) }, Press("buttonReset_Click", "OK"));
        Select("lote1");
        // Reset shows message (27, 141) and asks (27, 139); afterwards lote1 has no points and
        // zero figures while lote2 keeps its points.
        Assert.Equal(new[] { Ui.Message(27, 141), Ui.Message(27, 139) }, Press("buttonReset_Click", "OK", "Yes"));
        Assert.Equal(0, Figure("keyHectaresWorked"));
        Assert.Equal(0, Figure("keyCoverage"));
        Assert.True(MapJob.LoadListsFromFileV1("lote1"));
        Assert.Equal(0, MapJob.CountPointMap());
        Assert.True(MapJob.LoadListsFromFileV1("lote2"));
        Assert.NotEqual(0, MapJob.CountPointMap());
    }

    [Fact]
    public void DeleteAllEmptiesTheFolderWhenConfirmed()
    {
        Press("buttonDeleteAll_MouseDown", "No");
        Assert.Equal(2, List.Items.Count);
        // The non-map file goes too: the folder ends with no files at all.
        Assert.Equal(new[] { Ui.Message(231, 28) }, Press("buttonDeleteAll_MouseDown", "Yes"));
        Assert.Empty(List.Items);
        Assert.Empty(Directory.GetFiles(dir));
    }

    [Fact]
    public void GuideTypeButtonsWriteTheMapsHeader()
    {
        Select("lote1");
        // Each guide choice is written into the selected map's file header, checked by reloading
        // the map.
        Ui.Get<RadioButton>(browser, "radioParallel").Checked = true;
        Assert.True(MapJob.LoadListsFromFileV1("lote1"));
        Assert.Equal((int)TypeCuves.Parallel, MapJob.MainFileHeader.TypeGuie);
        Ui.Get<RadioButton>(browser, "radioHead").Checked = true;
        Assert.True(MapJob.LoadListsFromFileV1("lote1"));
        Assert.Equal((int)TypeCuves.Head, MapJob.MainFileHeader.TypeGuie);
        Ui.Get<RadioButton>(browser, "radioFreeLine").Checked = true;
        Assert.True(MapJob.LoadListsFromFileV1("lote1"));
        Assert.Equal((int)TypeCuves.FreeLine, MapJob.MainFileHeader.TypeGuie);
    }

    [Fact]
    public void FullScreenNeedsOneMapAndTogglesTheList()
    {
        // Refused with no map chosen, the next click still enlarges.
        Assert.Equal(new[] { Ui.Message(27, 3) }, Ui.Answering(() => Ui.Click(browser, "SelectItemFP_Click"), "OK"));
        Select("lote1");
        Ui.Click(browser, "SelectItemFP_Click");
        Assert.False(List.Visible);
        // The map frame is 531 wide enlarged and 210 beside the list.
        Assert.Equal(531, _OpenGL.OpenGl.Frame.Width);
        Ui.Click(browser, "SelectItemFP_Click");
        Assert.True(List.Visible);
        Assert.Equal(210, _OpenGL.OpenGl.Frame.Width);
    }

    [Fact]
    public void RenameDeleteAndExportAskFirstAndNeedOneMap()
    {
        Assert.Equal(new[] { Ui.Message(27, 34) }, Press("buttonRename_Click", "OK"));
        Assert.Equal(new[] { Ui.Message(27, 3) }, Press("buttonDeleteOne_MouseDown", "OK"));
        Assert.Equal(new[] { Ui.Message(27, 3) }, Press("buttonExport_Click", "OK"));
        Select("lote1");
        Assert.Equal(new[] { Ui.Message(27, 140) }, Press("buttonRename_Click", "No"));
        Assert.Equal(new[] { Ui.Message(27, 28) }, Press("buttonDeleteOne_MouseDown", "No"));
        Assert.Equal(2, List.Items.Count);
        // Export enlarges the map first, then needs the USB folder.
        Assert.Empty(Press("buttonExport_Click"));
        Assert.False(List.Visible);
        Assert.Equal(new[] { Ui.Message(27, 133) }, Press("buttonExport_Click", "OK"));
    }
}

/*
 * Builds each control of the GPS screen with its layout set in code, renders it with DrawToBitmap,
 * and judges it mostly by pixel colours in chosen rectangles; a few checks read private fields by
 * name. Shot renders a fresh bitmap on every call, so a bitmap taken earlier stays as a reference.
 * At, Count and Same compare pixels, and In lists the points of a rectangle. Key builds a TeclaFP
 * whose text lines each have their own colour, so two keys differ only in what they show, and a
 * colour count tells which line was drawn.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FlechaGuiasFP;
using TypesPoint;
using Xunit;
using static System.Drawing.Color;
using _AreaPerimetral;
using _GetStringIdioma;
using _PanelCorteVirtual;
using _TeclaFP;
using _TeclaFPSimple;
using _TeclaFP_B_V1;
using _TeclasFPRo;
using Bar = ControlBarLight.ControlBarLight;

/// <summary>
/// The GPS screen's controls, set as MainForm and SelectItemFP set them, seen in their own bitmaps.
/// </summary>
public class ControlTests
{
    /// <summary>
    /// Every control here shares these bold fonts, so the same text renders the same pixels on two
    /// instances and Same can compare them.
    /// </summary>
    static Font F(float size) => new Font("Microsoft Sans Serif", size, FontStyle.Bold);
    static readonly Font Big = F(14), Small = F(8);
    /// <summary>
    /// One left-button press at (5, 5), used for both OnMouseDown and OnMouseUp.
    /// </summary>
    static readonly MouseEventArgs Press = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);

    static Bitmap Shot(Control c)
    {
        Bitmap b = new Bitmap(c.Width, c.Height);
        c.DrawToBitmap(b, c.ClientRectangle);
        return b;
    }

    /// <summary>
    /// Compares ToArgb values, not Color values: Color equality also compares names, so Color.Blue
    /// and the pixel GetPixel returns for it would not be equal.
    /// </summary>
    static void At(Color c, Control k, int x, int y) => Assert.Equal(c.ToArgb(), Shot(k).GetPixel(x, y).ToArgb());

    /// <summary>
    /// Walks the rectangle column by column; a rectangle of zero width or height gives no points.
    /// </summary>
    static Point[] In(Rectangle r) => (from x in Enumerable.Range(r.X, r.Width) from y in Enumerable.Range(r.Y, r.Height) select new Point(x, y)).ToArray();

    /// <summary>
    /// Counts pixels that match c exactly; anti-aliased edge pixels in blended shades are not
    /// counted.
    /// </summary>
    static int Count(Bitmap b, Rectangle r, Color c) => In(r).Count(p => b.GetPixel(p.X, p.Y).ToArgb() == c.ToArgb());

    // Whether a's pixels in r equal b's dx to the right.
    static bool Same(Bitmap a, Bitmap b, Rectangle r, int dx = 0) => In(r).All(p => a.GetPixel(p.X, p.Y) == b.GetPixel(p.X + dx, p.Y));

    /// <summary>
    /// Compares only a's client rectangle, so b must be at least as large as a.
    /// </summary>
    static bool Same(Control a, Control b) => Same(Shot(a), Shot(b), a.ClientRectangle);

    /// <summary>
    /// An 8×8 bitmap of one colour; set as a key background, it gives the pixel colour the tests
    /// check.
    /// </summary>
    static Bitmap Solid(Color c)
    {
        Bitmap b = new Bitmap(8, 8);
        Graphics.FromImage(b).Clear(c);
        return b;
    }

    /// <summary>
    /// Title1 is White, Dato1 Yellow, Dato0 Lime and Unit1 Magenta, so counting one colour shows
    /// whether that line was drawn.
    /// </summary>
    static TeclaFP Key(string title = "", string dato = "") => new TeclaFP
    {
        Size = new Size(65, 81), TimerSetMs = 2400D, Title1Text = title, DatoText = dato,
        Title1Color = White, Title1Font = Small, Title1OrigenY = 6, Dato1Color = Yellow, Dato1Font = Big, Dato1OrigenY = 30,
        Dato0Color = Lime, Dato0Font = Small, Dato0OrigenY = 61, Unit0Font = Small, Unit0OrigenY = 65,
        Unit1Color = Magenta, Unit1Font = Small, Unit1OrigenY = 65
    };

    /// <summary>
    /// Pressing shows ImageBack1 and releasing shows ImageBack0; losing mouse capture while pressed
    /// also brings back ImageBack0.
    /// </summary>
    [Fact]
    public void SimpleKeyShowsImageBack1WhilePressed()
    {
        TeclaFPSimple k = new TeclaFPSimple { Size = new Size(45, 45), ImageBack0 = Solid(Blue), ImageBack1 = Solid(Red) };
        At(Blue, k, 22, 22);
        Ui.Call(k, "OnMouseDown", Press);
        At(Red, k, 22, 22);
        Ui.Call(k, "OnMouseUp", Press);
        At(Blue, k, 22, 22);
        // A dialog opened by MouseDown takes the mouse: the key is up.
        Ui.Call(k, "OnMouseDown", Press);
        Ui.Call(k, "OnMouseCaptureChanged", EventArgs.Empty);
        At(Blue, k, 22, 22);
    }

    [Fact]
    public void KeyShowsTheSelectedItemItsUnitLineAndItsImage()
    {
        // area is what k should look like when its first item is selected: title "Area" and value
        // "12.3".
        TeclaFP k = Key(), area = Key("Area", "12.3");
        k.AddItem("Area", "1", "ha");
        k.AddItem("Tank", "2", "L");
        k.UpdateDato(0, "12.3");
        Assert.True(Same(k, area));
        k.RotateItem();
        // Updating item 1 with a new name replaces its title, so k then matches a key titled "Tank
        // level".
        k.UpdateDato(1, "Tank level", "500", "L");
        Assert.True(k.ItemIndex == 1 && Same(k, Key("Tank level", "500")));
        // With two items, a second rotation wraps back to index 0.
        k.RotateItem();
        Assert.True(k.ItemIndex == 0 && Same(k, area));
        // middle covers Dato1 (drawn from y 30) and bottom covers Dato0 and the units (from y 61
        // and 65), which ModoDisplay turns on in place of the Yellow value.
        Rectangle middle = new Rectangle(0, 25, 65, 35), bottom = new Rectangle(0, 60, 65, 21);
        Bitmap b = Shot(k);
        Assert.True(Count(b, middle, Yellow) > 0 && Count(b, bottom, Lime) + Count(b, bottom, Magenta) == 0);
        k.ModoDisplay = true;
        b = Shot(k);
        Assert.True(Count(b, middle, Yellow) == 0 && Count(b, bottom, Lime) > 0 && Count(b, bottom, Magenta) > 0);
        k.ImageBack1 = Solid(Navy);
        k.ImageBack2 = Solid(Olive);
        // SelectImage picks ImageBack2 over ImageBack1; (4, 40) lies on the left edge, clear of
        // the text.
        k.SelectImage = true;
        At(Olive, k, 4, 40);
        k.SelectImage = false;
        At(Navy, k, 4, 40);
    }

    [Fact]
    public void HeldKeyRaisesEvent3SecInsteadOfAClick()
    {
        TeclaFP k = Key();
        int held = 0, clicks = 0;
        k.Event3Sec += delegate { held++; };
        k.Click += delegate { clicks++; };
        // The loop runs twice, with hold 500 and then 3000 (the next step, 5500, ends it); setting
        // TimerCurrent ahead of Environment.TickCount stands for time passing while the key is
        // down.
        for (int hold = 500; hold <= 3000; hold += 2500)
        {
            Ui.Call(k, "OnMouseDown", Press);
            k.TimerCurrent = Environment.TickCount + hold;
            k.TimerCurrent = Environment.TickCount + hold;
            Ui.Call(k, "OnMouseUp", Press);
            Ui.Call(k, "OnClick", EventArgs.Empty);
        }
        // A later tick with no key down must raise nothing more: 500 ms is under TimerSetMs (2400)
        // and gives one click, 3000 ms gives one Event3Sec and no click.
        k.TimerCurrent = Environment.TickCount + 6000;
        Assert.Equal(1, held);
        Assert.Equal(1, clicks);
    }

    /// <summary>
    /// UTitleNum and UUnitNum pick entries from the message table in the language UIdioma; a -1
    /// with UTitleText or UUnitText given is drawn as that text.
    /// </summary>
    static TeclaFPB Fpb(int idioma, int title, string titleText, int unit, string unitText) => new TeclaFPB
    {
        Size = new Size(187, 52), UDatoFont = Big, UIdioma = idioma, URotuloHeight = 20,
        UTitleColor = Black, UTitleFont = Small, UTitleNum = title, UTitleText = titleText, UUnitColor = Black, UUnitFont = Small, UUnitNum = unit, UUnitText = unitText
    };

    [Fact]
    public void BrowserKeyTakesTitleAndUnitFromTheMessageTable()
    {
        TeclaFPB english = Fpb(1, 125, "", 126, "");
        // Entries 125 and 126 in English draw exactly like their strings passed in directly; in
        // language 0 they draw differently.
        Assert.True(Same(english, Fpb(1, -1, GetStringIdioma.GetString(1, 125), -1, GetStringIdioma.GetString(1, 126))));
        Assert.False(Same(english, Fpb(0, 125, "", 126, "")));
    }

    [Fact]
    public void MapKeyShowsTheJobNameAndScrollsALongOne()
    {
        TeclasFPRo k = new TeclasFPRo
        {
            Size = new Size(65, 81), Title1Color = White, Title1Font = Big, Title1OrigenY = 55,
            Title1Text = "maps", Dato1Color = Yellow, Dato1Font = Big, Dato1OrigenY = 55, RoteNameDeltaX = 5
        };
        Rectangle all = k.ClientRectangle;
        // With no DatoText the White title "maps" is drawn.
        Assert.True(Count(Shot(k), all, White) > 0);
        k.DatoText = "Job";
        Bitmap first = Shot(k);
        k.RotateNameMap();
        // A short name is drawn in Yellow, the title disappears, and rotating does not move the
        // name.
        Assert.True(Count(first, all, Yellow) > 0 && Count(first, all, White) == 0 && Same(first, Shot(k), all));
        k.DatoText = "Field by the river";
        first = Shot(k);
        k.RotateNameMap();
        // A long name moves left by RoteNameDeltaX per rotation: each pixel of the new shot equals
        // the old shot's pixel 5 px to its right.
        Assert.True(Same(Shot(k), first, new Rectangle(0, 0, 60, 81), 5));
        int steps = 1;
        // steps counts the rotation already made, so the name must come back to its first place
        // after 10 to 99 rotations, that is, 50 to 495 px of travel.
        for (; steps < 100 && !Same(Shot(k), first, all); steps++)
            k.RotateNameMap();
        Assert.InRange(steps, 10, 99);
    }

    [Fact]
    public void BarLightsTowardTheSideToSteer()
    {
        Bar bar = new Bar
        {
            Size = new Size(800, 33), CmPorLedFino = 15, ColorLed = Red, ColorLedCentro = Lime,
            CountAllLed = 25, MargenHorizontal = 5, EnabledGuia = true
        };
        Func<string> leds = () =>
        {
            Bitmap b = Shot(bar);
            // Samples the 25 LEDs at x = 20 + 31i on the middle row: 1 for Red, 2 for Lime (the
            // centre LED, index 12), 0 for off.
            return string.Concat(Enumerable.Range(0, 25).Select(i => b.GetPixel(20 + i * 31, 16)).Select(c => c.R == 255 ? 1 : c.G == 255 ? 2 : 0));
        };
        // Right of A->B travelling along it: steer left; 50 cm = 3 LEDs.
        bar.PaintBar(0.5, true);
        // 0.5 m at 15 cm per LED lights 3 LEDs (0.5 / 0.15 = 3.3); with true they are LEDs 9–11
        // left of the centre, with false 13–15 right of it.
        Assert.Equal("0000000001112000000000000", leds());
        bar.PaintBar(0.5, false);
        Assert.Equal("0000000000002111000000000", leds());
        // 9 m would need 60 LEDs, so only the 12 LEDs right of the centre light.
        bar.PaintBar(-9, true);
        Assert.Equal("0000000000002111111111111", leds());
        bar.EnabledGuia = false;
        Assert.Equal(new string('0', 25), leds());
    }

    [Fact]
    public void ArrowShowsTheDistanceAndTheSideToSteer()
    {
        FlechaFP1 f = new FlechaFP1
        {
            Size = new Size(226, 81), ImageArrowHeight = 34, ImageArrowWidth = 108, ImageArrowY = 8,
            MargenCentralArrow = 6, TextColor = White, TextFont = F(20), TextOrigenY = 45
        };
        // left and right are the two halves of the arrow band; below holds the distance text.
        Rectangle left = new Rectangle(0, 8, 113, 34), right = new Rectangle(113, 8, 113, 34), below = new Rectangle(0, 43, 226, 38);
        f.UpdateDrawInfo(0.25, true);
        Bitmap b = Shot(f);
        Assert.True(Count(b, left, White) > 1000 && Count(b, right, White) == 0 && Count(b, below, White) > 50);
        Assert.Equal("0.25", Ui.Get<string>(f, "textCentro"));
        f.UpdateDrawInfo(-0.25, true);
        Bitmap other = Shot(f);
        // Only the arrow half changes with the sign: the text for -0.25 matches the text for 0.25.
        Assert.True(Count(other, left, White) == 0 && Count(other, right, White) > 1000 && Same(b, other, below));
        f.UpdateDrawInfo(0, true);
        // At zero no arrow is drawn above y 42.
        Assert.Equal(0, Count(Shot(f), new Rectangle(0, 0, 226, 42), White));
    }

    [Fact]
    public void PerimeterShowsTheWalkedOutlineItsAreaAndLength()
    {
        AreaPerimetralFP a = new AreaPerimetralFP
        {
            Size = new Size(125, 151), ColorLine = Green, DatosFont = Big, PuntosFont = Small,
            PositionMachine = new Point(58, 73), ZoomGeneral = 2
        };
        // Three sides of a 100 m square, walked from (0, 0) to (100, 0): the area comes to 1 ha
        // and the length counts only the 300 m walked.
        foreach (CPointF p in new[] { new CPointF(0, 0), new CPointF(0, 100), new CPointF(100, 100), new CPointF(100, 0) })
            a.UpdateInfo(p, 180);
        Assert.Equal(1, Ui.Get<double>(a, "hectareas"), 6);
        Assert.Equal(300, Ui.Get<double>(a, "largo"), 6);
        // 2 m a pixel: the west side 50 px left of the machine, the north side 50 px above it.
        Bitmap b = Shot(a);
        // The machine is at the last point, (100, 0), drawn at pixel (58, 73); x = 0 is 100 m = 50
        // px to its left (pixel x 8) and y = 100 is 50 px above it (pixel y 23).
        Assert.True(Count(b, new Rectangle(5, 35, 6, 30), Green) > 10 && Count(b, new Rectangle(20, 20, 30, 6), Green) > 10);
        // Reset clears both the computed area and the drawn outline.
        a.Reset();
        Assert.Equal(0, Ui.Get<double>(a, "hectareas"));
        Assert.Equal(0, Count(Shot(a), a.ClientRectangle, Green));
    }

    [Fact]
    public void SectionsShowActiveAndInactiveBoxes()
    {
        PanelCorteVirtual p = new PanelCorteVirtual
        {
            Size = new Size(800, 37), BackColor = Gray, SectionMarginHor = 5, SectionMarginInter = 20, SectionPorcentTopWidthLess = 30,
            SectionTextFont = Big, SectionWidth = 70, SectionActiveColor = Lime, SectionNoActiveColor = Red, SectionCount = 3, SectionEnable = true
        };
        p.UpdateSections(new[] { true, false, true });
        Bitmap b = Shot(p);
        // The sampled x values step 90 px (a section width of 70 plus the 20 px gap) and x 100
        // lies on the Gray background before the boxes; sections 1 and 3 are active and drawn
        // Lime, section 2 is Red.
        Assert.Equal(new[] { Gray, Lime, Red, Lime }.Select(c => c.ToArgb()), new[] { 100, 283, 373, 463 }.Select(x => b.GetPixel(x, 30).ToArgb()));
        p.SectionEnable = false;
        // With SectionEnable off, the pixel at x 100 shows the inactive colour.
        p.UpdateSections(new[] { false });
        At(Red, p, 100, 30);
    }
}

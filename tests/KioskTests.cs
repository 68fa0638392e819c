/*
 * Drives the kiosk's splash screen (SplashForm) and admin screen (LauncherForm) by raising their
 * private event handlers through the Ui helpers, with small executables built by MakeModule at the
 * paths the screens start. A program counts as started once its ".ran" mark appears beside it,
 * which Ran polls for. The tests cover the splash's two images, tap zones and admin buttons that
 * start programs or report them missing, captions chosen by Idioma.txt, registry keys the delete
 * buttons remove, and the task-manager corner. Dispose removes every built program with its mark
 * and sets the language back to 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The kiosk launcher (005_part): its splash and admin screens, with module programs the test makes.
/// </summary>
public class KioskTests : IDisposable
{
    /// <summary>
    /// Folder of the running test assembly; module programs, Idioma.txt and the Logo images are all
    /// resolved against it, so the tests touch the same files the screens read.
    /// </summary>
    private static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
    private const string Settings = @"Software\VB and VBA Program Settings\";
    /// <summary>
    /// Every program path MakeModule built, so Dispose can remove each one and its mark even after
    /// a failed assert.
    /// </summary>
    private readonly List<string> made = new List<string>();

    public void Dispose()
    {
        foreach (string file in made)
        {
            File.Delete(file);
            File.Delete(file + ".ran");
        }
        // Written after every test because the caption test switches the language to 1.
        File.WriteAllText(Path.Combine(Base, "Idioma.txt"), "0\n");
    }

    /// <summary>
    /// A small managed module program that leaves a mark beside itself when it runs.
    /// </summary>
    private string MakeModule(string relativePath, string version)
    {
        string exe = Path.Combine(Base, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(exe));
        // The version attribute is what the admin screen's version labels show; Main writes its
        // mark at the program's own absolute path, embedded in the source as a verbatim string.
        Ui.MakeExe(exe, "[assembly: System.Reflection.AssemblyVersion(\"" + version + "\")] class M { static void Main() { System.IO.File.WriteAllText(@\"" + exe + ".ran\", \"ran\"); } }");
        made.Add(exe);
        return exe;
    }

    private static bool Ran(string exe)
    {
        // The program runs apart from the test, so its mark may appear later; this polls for up to
        // 10000 ms.
        return Ui.WaitFor(() => File.Exists(exe + ".ran"), 10000);
    }

    private static void Tap(SplashForm splash, int x, int y)
    {
        // Calls the splash's mouse-down handler directly with a left press at (x, y) in form
        // coordinates and a null sender; the tests use (200, 400), (600, 400), (400, 200), (400,
        // 50) and the corner (30, 450).
        Ui.Call(splash, "Intermedio_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
    }

    private static void Click(LauncherForm admin, string handler)
    {
        Ui.Click(admin, handler);
    }

    [Fact]
    public void SplashShowsTheFirstImageThenTheSecond()
    {
        string first = Path.Combine(Base, "Logo", "Portada.jpg");
        string second = Path.Combine(Base, "Logo", "Portada2.jpg");
        // Both images are written back from these bytes in the finally block, so Portada2.jpg ends
        // up holding what Portada.jpg held.
        byte[] blank = File.ReadAllBytes(first);
        try
        {
            SaveColour(first, Color.Red);
            SaveColour(second, Color.Blue);
            using (SplashForm splash = new SplashForm())
            {
                splash.Show();
                // The first image must show 300 ms after Show and the second 4500 ms after it,
                // which bounds when the splash swaps them.
                Ui.Wait(300);
                Assert.Equal(Color.Red.ToArgb(), Dominant(splash));
                Ui.Wait(4200);
                Assert.Equal(Color.Blue.ToArgb(), Dominant(splash));
            }
        }
        finally
        {
            File.WriteAllBytes(first, blank);
            File.WriteAllBytes(second, blank);
        }
    }

    private static void SaveColour(string path, Color colour)
    {
        // JPEG compression shifts the flat colour slightly; Dominant rounds that away.
        using (Bitmap image = new Bitmap(800, 480))
        {
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(colour);
            }
            image.Save(path, ImageFormat.Jpeg);
        }
    }

    /// <summary>
    /// The pure colour nearest to the middle of what the splash paints.
    /// </summary>
    private static int Dominant(Form form)
    {
        using (Bitmap shot = new Bitmap(form.Width, form.Height))
        {
            form.DrawToBitmap(shot, new Rectangle(0, 0, form.Width, form.Height));
            // (400, 240) is the middle of the 800 by 480 image; each channel is pushed to 0 or
            // 255, so a decoded red of (254, 0, 1) becomes (255, 0, 0), equal to
            // Color.Red.ToArgb().
            Color c = shot.GetPixel(400, 240);
            return Color.FromArgb(c.R > 128 ? 255 : 0, c.G > 128 ? 255 : 0, c.B > 128 ? 255 : 0).ToArgb();
        }
    }

    [Fact]
    public void ModuleZonesStartTheirProgramsOrSayTheyAreMissing()
    {
        using (SplashForm splash = new SplashForm())
        {
            // With no programs present, each of the three taps raises one dialog, answered "OK",
            // and each text must be message (58, 54).
            var missing = Ui.Answering(() =>
            {
                Tap(splash, 200, 400);
                Tap(splash, 600, 400);
                Tap(splash, 400, 200);
            }, "OK", "OK", "OK");
            string text = Ui.Message(58, 54);
            Assert.Equal(new[] { text, text, text }, missing);

            string logo = MakeModule(@"Logo/LogoMax.exe", "1.0.0.0");
            string bills = MakeModule(@"Facturacion/FacturaMaxMin.exe", "1.0.0.0");
            string contracts = MakeModule(@"Contratos/Contratos.exe", "1.0.0.0");
            // Once the three programs exist no dialog may appear, so no answers are given and the
            // returned list must be empty.
            Assert.Empty(Ui.Answering(() =>
            {
                Tap(splash, 200, 400);
                Tap(splash, 600, 400);
                Tap(splash, 400, 200);
            }));
            Assert.True(Ran(logo) && Ran(bills) && Ran(contracts));
            Assert.False(splash.Enabled);
        }
    }

    private static string GetText(int id)
    {
        // Looks up a text id with a first argument of 0; AdminTitle builds the expected caption
        // from it.
        return _GetStringIdioma.GetStringIdioma.GetString(0, id);
    }

    [Fact]
    public void AdminScreenShowsCaptionsInTheChosenLanguageAndModuleVersions()
    {
        MakeModule(@"Logo/LogoMax.exe", "2.3.4.5");
        MakeModule(@"Contratos/Contratos.exe", "3.1.0.0");
        using (LauncherForm admin = new LauncherForm())
        {
            Assert.StartsWith("Kiosco - Administración ( V ", admin.Text);
            Assert.Equal("Borrar datos", Ui.Get<Button>(admin, "ButtonKioscoDatos").Text);
            Assert.Equal("Entrar", Ui.Get<Button>(admin, "ButtonVisitas").Text);
            Assert.Equal("Volver", Ui.Get<Button>(admin, "ButtonEnterLogo").Text);
            Assert.Equal("2.3.4.5", Ui.Get<Label>(admin, "LabelVersionLogo").Text);
            // No FacturaMaxMin.exe is made in this test, so its label is empty while the other two
            // show the versions compiled in.
            Assert.Equal("", Ui.Get<Label>(admin, "LabelVersionFacturacion").Text);
            Assert.Equal("3.1.0.0", Ui.Get<Label>(admin, "LabelVersionVisitas").Text);
        }
        // Language 1 switches the same screen to English captions; Dispose writes 0 back.
        File.WriteAllText(Path.Combine(Base, "Idioma.txt"), "1\n");
        using (LauncherForm admin = new LauncherForm())
        {
            Assert.StartsWith("Kiosk - Administration ( V ", admin.Text);
            Assert.Equal("Settings", Ui.Get<Button>(admin, "ButtonCobrosConfig").Text);
            Assert.Equal("Delete data", Ui.Get<Button>(admin, "ButtonRegistro").Text);
        }
    }

    [Fact]
    public void AdminButtonsStartTheirModulesOrSayTheyAreMissing()
    {
        using (LauncherForm admin = new LauncherForm())
        {
            // The admin screen reports a missing program with message (58, 344), not the splash's
            // (58, 54).
            string missing = Ui.Message(58, 344);
            Assert.Equal(new[] { missing, missing, missing }, Ui.Answering(() =>
            {
                Click(admin, "ButtonEmpresaFacturacion_Click");
                Click(admin, "ButtonEmpresaConfiguracion_Click");
                Click(admin, "ButtonVisitas_Click");
            }, "OK", "OK", "OK"));

            string bills = MakeModule(@"Facturacion/FacturaMaxMin.exe", "1.0.0.0");
            string config = MakeModule(@"Facturacion/ConfigFactura.exe", "1.0.0.0");
            string visits = MakeModule(@"Visitas/VisitasAccess.exe", "1.0.0.0");
            Click(admin, "ButtonEmpresaFacturacion_Click");
            Click(admin, "ButtonEmpresaConfiguracion_Click");
            Click(admin, "ButtonVisitas_Click");
            Assert.True(Ran(bills) && Ran(config) && Ran(visits));
        }
    }

    [Fact]
    public void ContractsConfigurationEndsBothScreens()
    {
        string config = MakeModule(@"Contratos/Config.exe", "1.0.0.0");
        // Left outside a using block because the configuration button disposes the splash, as the
        // last assert checks.
        SplashForm splash = new SplashForm();
        splash.Show();
        // Tapping (400, 50) opens the admin screen; the Action<Form> answers that form by clicking
        // its configuration button, and each shown form is recorded as "type name: caption".
        var shown = Ui.Answering(() => Tap(splash, 400, 50),
            (Action<Form>)(admin => Ui.Click(admin, "ButtonCobrosConfig_Click")));
        Assert.Equal(new[] { "LauncherForm: " + AdminTitle() }, shown);
        Assert.True(Ran(config));
        Assert.True(splash.IsDisposed);
    }

    private static string AdminTitle()
    {
        // Text 341, " V ", the launcher assembly's version and ")"; with the Spanish captions,
        // text 341 is what precedes " V " in "Kiosco - Administración ( V ".
        return GetText(341) + " V " + typeof(LauncherForm).Assembly.GetName().Version + ")";
    }

    [Fact]
    public void BackButtonReturnsToTheSplash()
    {
        using (SplashForm splash = new SplashForm())
        {
            splash.Show();
            var shown = Ui.Answering(() => Tap(splash, 400, 50),
                (Action<Form>)(admin => Ui.Click(admin, "ButtonEnterLogo_Click")));
            Assert.Single(shown);
            Assert.False(splash.IsDisposed);
            Assert.True(splash.Visible);
        }
    }

    [Fact]
    public void DeleteDataButtonsAskThenDeleteTheirKeysOrReport()
    {
        // Creates the four keys under HKEY_USERS so every delete button has something to remove;
        // Close releases each handle at once.
        foreach (string key in new[] { "KioscoMax", "KioscoMaxDatosPista", "Logo", "VisitasMax" })
        {
            Registry.Users.CreateSubKey(Settings + key).Close();
        }
        using (LauncherForm admin = new LauncherForm())
        {
            // The data button raises two dialogs, answered "OK" then "Yes", and removes both kiosk
            // keys.
            Assert.Equal(2, Ui.Answering(() => Click(admin, "ButtonKioscoDatos_Click"), "OK", "Yes").Count);
            Assert.Null(Registry.Users.OpenSubKey(Settings + "KioscoMax"));
            Assert.Null(Registry.Users.OpenSubKey(Settings + "KioscoMaxDatosPista"));

            // Answering "No" must keep the key; only the "Yes" below deletes it.
            Ui.Answering(() => Click(admin, "ButtonRegistro_Click"), "No");
            Assert.NotNull(Registry.Users.OpenSubKey(Settings + "VisitasMax"));
            Ui.Answering(() => Click(admin, "ButtonRegistro_Click"), "Yes");
            Assert.Null(Registry.Users.OpenSubKey(Settings + "VisitasMax"));

            Ui.Answering(() => Click(admin, "ButtonKioscoReset_Click"), "Yes");
            Assert.Null(Registry.Users.OpenSubKey(Settings + "Logo"));
            // The Logo key is gone by now, so the confirmed second reset reports message (58, 343)
            // as its second dialog.
            var again = Ui.Answering(() => Click(admin, "ButtonKioscoReset_Click"), "Yes", "OK");
            Assert.Equal(Ui.Message(58, 343), again[1]);
        }
    }

    [Fact]
    public void ContractsButtonOpensTheLicenceFormWhichRefuses()
    {
        using (LauncherForm admin = new LauncherForm())
        {
            string said = null;
            // The label is read before "Cerrar" is pressed, while the licence form is still open.
            var shown = Ui.Answering(() => Click(admin, "ButtonCobrosContratos_Click"), (Action<Form>)(licence =>
            {
                said = Ui.Get<Label>(licence, "LabelLicense").Text;
                Ui.FindButton(licence, "Cerrar").PerformClick();
            }));
            Assert.Equal(new[] { "LicenseMax: Licencia" }, shown);
            Assert.Equal("Este programa no tiene licencia.", said);
        }
    }

    [Fact]
    public void BottomLeftCornerStartsTheTaskManagerShowsTheTaskBarAndEnds()
    {
        // The device's task manager: a module program of the test's stands at its place.
        string taskManager = MakeModule(@"TaskMgr/TaskMgr.exe", "1.0.0.0");
        // This local hides the field of the same name; it is true only when no TaskMgr.exe exists
        // under /Windows on the current drive, and then the test's program is copied there.
        bool made = !File.Exists("/Windows/TaskMgr.exe");
        if (made)
        {
            Directory.CreateDirectory("/Windows");
            File.Copy(taskManager, "/Windows/TaskMgr.exe");
        }
        try
        {
            SplashForm splash = new SplashForm();
            splash.Show();
            CWinceSpecial.CTalkBar talkBar = Ui.Get<CWinceSpecial.CTalkBar>(splash, "TalkBar");
            Assert.False(talkBar.TalkBarVisible);
            Tap(splash, 30, 450);
            // When a task manager already existed, its start cannot be observed, so only the task
            // bar and the disposed splash are checked.
            Assert.True(!made || Ran(taskManager));
            Assert.True(talkBar.TalkBarVisible);
            Assert.True(splash.IsDisposed);
        }
        finally
        {
            if (made)
            {
                // Removes the whole folder, but only when this test created it.
                Directory.Delete("/Windows", true);
            }
        }
    }
}

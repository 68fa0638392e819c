/*
 * Lists the map files in a works folder, previews the selected map in an OpenGL viewport with its
 * stored work figures, and lets the user pick a new map name or open, rename, reset, delete or
 * export a map. Selecting an item runs LoadMap. LoadMap fills the static MapJob and CurvaClass
 * state from the file, redraws through DrawMap, and derives rate, coverage and overlap from the
 * lot figures that InfoExtra reads. Viewport size, camera and drawing lists live in those shared
 * static classes, so ConfigureMap must run before any drawing, and LoadMap must run before DrawMap
 * can show a given map. Export and closing are spread over two timers: timerRefresh takes the
 * screenshot on a later tick, and timerClose closes the form after the controls are hidden. The
 * caller reads the result fields once the form has closed.
 */
namespace _SelectItemFP
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using _TeclaFP_B_V1;
    using _TeclaFPSimple;
    using _InfoExtraShp;
    using TypesPoint;
    using CMensajesFP;
    using BackInfoV10;
    using _MapJob;
    using _Curvas;
    using _OpenGL;
    using _GeometryGuaja;

    /// <summary>
    /// Map browser. It reports its outcome to the caller through ResuKeyGestionMap, ItemSelected,
    /// NameNewMap and IsSelectNewMap once it closes.
    /// </summary>
    public class SelectItemFP : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shown as the list's LargeImageList at 50 by 50 pixels; it holds only the image the
        /// constructor adds.
        /// </summary>
        private ImageList imageList;
        /// <summary>
        /// Item text is the file name without its extension. Every handler that acts on a map takes
        /// the name from the single selected item and joins it to pathWorks.
        /// </summary>
        public ListView listView1;
        private Panel panelButtons;
        /// <summary>
        /// Read-only figure tiles in panelInfo. They stay disabled until LoadMap enables them, and
        /// LoadMap sets UDato to the number shown.
        /// </summary>
        private TeclaFPB keyHectaresWorked;
        private TeclaFPB keyTime;
        private TeclaFPB keyMaxSpeed;
        private TeclaFPB keyWorkRate;
        /// <summary>
        /// Action buttons. New, Open, Delete and Exit sit in the right-hand column, while Reset and
        /// Rename sit in panelActions and are hidden in full screen.
        /// </summary>
        private TeclaFPSimple buttonNew;
        private TeclaFPSimple buttonDeleteMenu;
        private TeclaFPSimple buttonExit;
        private TeclaFPSimple buttonExport;
        private TeclaFPSimple buttonOpen;
        private TeclaFPB keyMapHectares;
        private TeclaFPB keyCoverage;
        private TeclaFPB keyOverlap;
        private TeclaFPB keyFertilizer;
        /// <summary>
        /// These choose the guide type stored in the map header. Their panel is disabled until the
        /// first LoadMap, so no change can be saved before a map is loaded.
        /// </summary>
        private RadioButton radioLine;
        private RadioButton radioParallel;
        private Panel panelGuideType;
        private TeclaFPSimple buttonSpare;
        private RadioButton radioHead;
        private RadioButton radioFreeLine;
        /// <summary>
        /// One-second timer. Its first tick draws the map; later ticks only act when an export is
        /// pending.
        /// </summary>
        private Timer timerRefresh;
        private TeclaFPSimple buttonReset;
        private TeclaFPSimple buttonRename;
        private Panel panelActions;
        private Panel panelInfo;
        /// <summary>
        /// 200 ms timer that closes the form once the blank screen has had a chance to paint.
        /// </summary>
        private Timer timerClose;
        private Panel panelDelete;
        private TeclaFPSimple buttonDeleteAll;
        private TeclaFPSimple buttonDeleteOne;
        /// <summary>
        /// Result for the caller: Inerte unless New or Open is chosen, or a rename is done.
        /// </summary>
        public GestionMapStates ResuKeyGestionMap;
        /// <summary>
        /// Set to true only by New, and only when the typed name does not clash with an existing
        /// map file; NameNewMap then holds that name.
        /// </summary>
        public bool IsSelectNewMap;
        public string NameNewMap;
        /// <summary>
        /// Written by Open, Rename and Reset. With state Open it names the map the caller should
        /// open.
        /// </summary>
        public string ItemSelected;
        /// <summary>
        /// Folder that FillList scans, the base for every map file path built here, and the value
        /// handed to MapJob.PathWorks.
        /// </summary>
        private string pathWorks;
        /// <summary>
        /// Compared with Path.GetExtension, which includes the leading dot, so this value must
        /// include it too to match. It is also appended directly when checking for name clashes.
        /// </summary>
        private string extension;
        /// <summary>
        /// Holds the lot figures of the last map passed to GetLoteFromFile. Reset zeroes them and
        /// saves them back.
        /// </summary>
        private InfoExtra infoExtra;
        /// <summary>
        /// Mirrors the header's TypeGuie after each LoadMap or radio change.
        /// </summary>
        private TypeCuves guideType;
        /// <summary>
        /// Set by export and consumed by the refresh timer, which takes the screenshot.
        /// </summary>
        private bool exportPending;
        /// <summary>
        /// Toggled by a click on the form background and by the first Export press. Export copies
        /// files only while this is true.
        /// </summary>
        private bool fullScreenMap;

        /// <summary>
        /// Raster operation passed to BitBlt. The uint base matches the native DWORD parameter.
        /// </summary>
        private enum TernaryRasterOperations : uint
        {
            /// <summary>
            /// SRCCOPY copies source pixels unchanged.
            /// </summary>
            SRCCOPY = 0x00CC0020
        }

        /// <summary>
        /// These calls are imported from coredll.dll and resolve only where that library is
        /// present.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, TernaryRasterOperations rop);

        /// <summary>
        /// Called with a null window handle, GetDC returns the DC for the whole screen.
        /// SaveScreenshot pairs each call with ReleaseDC.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("coredll.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Shows OK prompts and MostrarSiNo prompts chosen by language and two numeric ids. The
        /// bool from MostrarSiNo gates every delete, reset, rename, overwrite, new and open step.
        /// </summary>
        private Mensaje messages = new Mensaje();
        /// <summary>
        /// Makes the first refresh tick a one-time draw instead of an export check.
        /// </summary>
        private bool firstTick = true;
        /// <summary>
        /// Multiplies the fitted camera distance in DrawMap; values below 1 zoom in.
        /// </summary>
        public float FactorAjusteZoom = .9f;

        /// <summary>
        /// The image is added after InitializeComponent creates the image list, so it sits at index
        /// 0, which FillList assigns to every item. The registry read must come before ConfigureMap
        /// and the language keys, since both read BackInfo.
        /// </summary>
        public SelectItemFP(string fullPath, string extensionFile, System.Drawing.Image image, bool FileIsOpen)
        {
            // Built first from the works path so that LoadMap, which may run at the end of this
            // constructor, can read lot figures.
            infoExtra = new InfoExtra(fullPath);
            ResuKeyGestionMap = GestionMapStates.Inerte;
            pathWorks = fullPath;
            extension = extensionFile;
            // InitializeComponent creates imageList and the figure tiles, so it must come before
            // the image is added and before the language settings are applied.
            InitializeComponent();
            BackInfo.GetInfoFromRegistry();
            imageList.Images.Add(image);
            // Sizes the preview viewport and pushes the stored settings into MapJob and CurvaClass
            // before the first DrawMap or LoadMap below.
            ConfigureMap();
            // These override the language value of 1 set at design time.
            keyMapHectares.UIdioma = BackInfo.Idioma;
            keyCoverage.UIdioma = BackInfo.Idioma;
            keyOverlap.UIdioma = BackInfo.Idioma;
            keyFertilizer.UIdioma = BackInfo.Idioma;
            keyHectaresWorked.UIdioma = BackInfo.Idioma;
            keyWorkRate.UIdioma = BackInfo.Idioma;
            keyMaxSpeed.UIdioma = BackInfo.Idioma;
            keyTime.UIdioma = BackInfo.Idioma;
            // The map named by BackInfo.FileToJob is loaded and shown, but no list item is
            // selected for it, because the list is only filled later, in Load.
            if (FileIsOpen)
            {
                LoadMap(BackInfo.FileToJob);
            }
            else
            {
                // With no open file, whatever MapJob currently holds is drawn.
                DrawMap();
            }
        }

        /// <summary>
        /// Releases the designer container when it exists, then lets the base form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control. The 798 by 455 client area holds the list (x 0 to 316),
        /// panelActions in the lower part of x 316 to 531, panelInfo (x 531 to 722) and the button
        /// column (x 722 to 798). The hidden panelDelete overlaps panelInfo next to the delete
        /// button. radioLine is checked before its CheckedChanged handler is attached, so building
        /// the form saves nothing.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectItemFP));
            listView1 = new ListView();
            imageList = new ImageList();
            panelButtons = new Panel();
            buttonSpare = new TeclaFPSimple();
            buttonOpen = new TeclaFPSimple();
            buttonExport = new TeclaFPSimple();
            buttonDeleteMenu = new TeclaFPSimple();
            buttonNew = new TeclaFPSimple();
            buttonExit = new TeclaFPSimple();
            keyWorkRate = new TeclaFPB();
            keyMaxSpeed = new TeclaFPB();
            keyTime = new TeclaFPB();
            keyHectaresWorked = new TeclaFPB();
            keyMapHectares = new TeclaFPB();
            keyCoverage = new TeclaFPB();
            keyOverlap = new TeclaFPB();
            keyFertilizer = new TeclaFPB();
            radioLine = new RadioButton();
            radioParallel = new RadioButton();
            panelGuideType = new Panel();
            radioFreeLine = new RadioButton();
            radioHead = new RadioButton();
            timerRefresh = new Timer();
            buttonReset = new TeclaFPSimple();
            buttonRename = new TeclaFPSimple();
            panelActions = new Panel();
            panelInfo = new Panel();
            timerClose = new Timer();
            panelDelete = new Panel();
            buttonDeleteAll = new TeclaFPSimple();
            buttonDeleteOne = new TeclaFPSimple();
            panelButtons.SuspendLayout();
            panelGuideType.SuspendLayout();
            panelActions.SuspendLayout();
            panelInfo.SuspendLayout();
            panelDelete.SuspendLayout();
            SuspendLayout();
            listView1.BackColor = Color.White;
            listView1.Font = new Font(g.be(1629448842), 12F, FontStyle.Regular);
            listView1.LargeImageList = imageList;
            listView1.Location = new Point(0, 0);
            listView1.Name = g.be(1629448863);
            listView1.Size = new Size(316, 455);
            listView1.TabIndex = 0;
            listView1.SelectedIndexChanged += new EventHandler(listView1_SelectedIndexChanged);
            imageList.ImageSize = new Size(50, 50);
            panelButtons.BackColor = Color.White;
            panelButtons.Controls.Add(buttonSpare);
            panelButtons.Controls.Add(buttonOpen);
            panelButtons.Controls.Add(buttonExport);
            panelButtons.Controls.Add(buttonDeleteMenu);
            panelButtons.Controls.Add(buttonNew);
            panelButtons.Controls.Add(buttonExit);
            panelButtons.Location = new Point(722, 0);
            panelButtons.Name = g.be(1629448879);
            panelButtons.Size = new Size(76, 455);
            buttonSpare.BackColor = Color.FromArgb(255, 255, 192);
            buttonSpare.ImageBack0 = (Image)resources.GetObject(g.be(1629448886));
            buttonSpare.ImageBack1 = (Image)resources.GetObject(g.be(1629448918));
            buttonSpare.Location = new Point(3, 307);
            buttonSpare.Name = g.be(1629448950);
            buttonSpare.Size = new Size(70, 70);
            buttonSpare.TabIndex = 7;
            buttonSpare.Click += new EventHandler(buttonSpare_Click);
            buttonOpen.BackColor = Color.FromArgb(255, 255, 192);
            buttonOpen.ImageBack0 = (Image)resources.GetObject(g.be(1629448707));
            buttonOpen.ImageBack1 = (Image)resources.GetObject(g.be(1629448766));
            buttonOpen.Location = new Point(3, 79);
            buttonOpen.Name = g.be(1629448797);
            buttonOpen.Size = new Size(70, 70);
            buttonOpen.TabIndex = 6;
            buttonOpen.MouseDown += new MouseEventHandler(buttonOpen_MouseDown);
            buttonExport.BackColor = Color.FromArgb(255, 255, 192);
            buttonExport.ImageBack0 = (Image)resources.GetObject(g.be(1629448805));
            buttonExport.ImageBack1 = (Image)resources.GetObject(g.be(1629449116));
            buttonExport.Location = new Point(3, 231);
            buttonExport.Name = g.be(1629449143);
            buttonExport.Size = new Size(70, 70);
            buttonExport.TabIndex = 5;
            buttonExport.Click += new EventHandler(buttonExport_Click);
            buttonDeleteMenu.BackColor = Color.FromArgb(255, 255, 192);
            buttonDeleteMenu.ImageBack0 = (Image)resources.GetObject(g.be(1629449179));
            buttonDeleteMenu.ImageBack1 = (Image)resources.GetObject(g.be(1629448975));
            buttonDeleteMenu.Location = new Point(3, 155);
            buttonDeleteMenu.Name = g.be(1629448995);
            buttonDeleteMenu.Size = new Size(70, 70);
            buttonDeleteMenu.TabIndex = 3;
            buttonDeleteMenu.MouseDown += new MouseEventHandler(buttonDeleteMenu_MouseDown);
            buttonNew.BackColor = Color.FromArgb(255, 255, 192);
            buttonNew.ImageBack0 = (Image)resources.GetObject(g.be(1629449024));
            buttonNew.ImageBack1 = (Image)resources.GetObject(g.be(1629449086));
            buttonNew.Location = new Point(3, 3);
            buttonNew.Name = g.be(1629448348);
            buttonNew.Size = new Size(70, 70);
            buttonNew.TabIndex = 2;
            buttonNew.MouseDown += new MouseEventHandler(buttonNew_MouseDown);
            buttonExit.BackColor = Color.FromArgb(255, 255, 192);
            buttonExit.ImageBack0 = (Image)resources.GetObject(g.be(1629448359));
            buttonExit.ImageBack1 = (Image)resources.GetObject(g.be(1629448387));
            buttonExit.Location = new Point(3, 382);
            buttonExit.Name = g.be(1629448447);
            buttonExit.Size = new Size(70, 70);
            buttonExit.TabIndex = 4;
            buttonExit.Click += new EventHandler(buttonExit_Click);
            keyWorkRate.BackColor = Color.White;
            keyWorkRate.Enabled = false;
            keyWorkRate.Location = new Point(3, 401);
            keyWorkRate.Name = g.be(1629448196);
            keyWorkRate.Size = new Size(187, 52);
            keyWorkRate.TabIndex = 3;
            keyWorkRate.UDato = g.be(1629448234);
            keyWorkRate.UDatoColor = Color.Black;
            keyWorkRate.UDatoFont = new Font(g.be(1629448224), 18F, FontStyle.Bold);
            keyWorkRate.UIdioma = 1;
            keyWorkRate.UMargenDatoUnit = 10;
            keyWorkRate.URotuloColor = Color.FromArgb(128, 128, 255);
            keyWorkRate.URotuloHeight = 20;
            keyWorkRate.UTitleColor = Color.Black;
            keyWorkRate.UTitleFont = new Font(g.be(1629448224), 11F, FontStyle.Bold);
            keyWorkRate.UTitleNum = 125;
            keyWorkRate.UTitleText = g.be(1629448270);
            keyWorkRate.UUnitColor = Color.Black;
            keyWorkRate.UUnitFont = new Font(g.be(1629448261), 12F, FontStyle.Bold);
            keyWorkRate.UUnitNum = 126;
            keyWorkRate.UUnitText = g.be(1629448270);
            keyMaxSpeed.BackColor = Color.White;
            keyMaxSpeed.Enabled = false;
            keyMaxSpeed.Location = new Point(3, 344);
            keyMaxSpeed.Name = g.be(1629448281);
            keyMaxSpeed.Size = new Size(187, 52);
            keyMaxSpeed.TabIndex = 3;
            keyMaxSpeed.UDato = g.be(1629448234);
            keyMaxSpeed.UDatoColor = Color.Black;
            keyMaxSpeed.UDatoFont = new Font(g.be(1629448224), 18F, FontStyle.Bold);
            keyMaxSpeed.UIdioma = 1;
            keyMaxSpeed.UMargenDatoUnit = 10;
            keyMaxSpeed.URotuloColor = Color.FromArgb(128, 128, 255);
            keyMaxSpeed.URotuloHeight = 20;
            keyMaxSpeed.UTitleColor = Color.Black;
            keyMaxSpeed.UTitleFont = new Font(g.be(1629448224), 11F, FontStyle.Bold);
            keyMaxSpeed.UTitleNum = 123;
            keyMaxSpeed.UTitleText = g.be(1629448270);
            keyMaxSpeed.UUnitColor = Color.Black;
            keyMaxSpeed.UUnitFont = new Font(g.be(1629448261), 12F, FontStyle.Bold);
            keyMaxSpeed.UUnitNum = 124;
            keyMaxSpeed.UUnitText = g.be(1629448270);
            keyTime.BackColor = Color.White;
            keyTime.Enabled = false;
            keyTime.Location = new Point(3, 287);
            keyTime.Name = g.be(1629448288);
            keyTime.Size = new Size(187, 52);
            keyTime.TabIndex = 3;
            keyTime.UDato = g.be(1629448234);
            keyTime.UDatoColor = Color.Black;
            keyTime.UDatoFont = new Font(g.be(1629448224), 18F, FontStyle.Bold);
            keyTime.UIdioma = 1;
            keyTime.UMargenDatoUnit = 10;
            keyTime.URotuloColor = Color.FromArgb(128, 128, 255);
            keyTime.URotuloHeight = 20;
            keyTime.UTitleColor = Color.Black;
            keyTime.UTitleFont = new Font(g.be(1629448224), 11F, FontStyle.Bold);
            keyTime.UTitleNum = 121;
            keyTime.UTitleText = g.be(1629448270);
            keyTime.UUnitColor = Color.Black;
            keyTime.UUnitFont = new Font(g.be(1629448261), 12F, FontStyle.Bold);
            keyTime.UUnitNum = 122;
            keyTime.UUnitText = g.be(1629448270);
            keyHectaresWorked.BackColor = Color.White;
            keyHectaresWorked.Enabled = false;
            keyHectaresWorked.Location = new Point(3, 230);
            keyHectaresWorked.Name = g.be(1629448589);
            keyHectaresWorked.Size = new Size(187, 52);
            keyHectaresWorked.TabIndex = 3;
            keyHectaresWorked.UDato = g.be(1629448234);
            keyHectaresWorked.UDatoColor = Color.Black;
            keyHectaresWorked.UDatoFont = new Font(g.be(1629448224), 18F, FontStyle.Bold);
            keyHectaresWorked.UIdioma = 1;
            keyHectaresWorked.UMargenDatoUnit = 10;
            keyHectaresWorked.URotuloColor = Color.FromArgb(128, 128, 255);
            keyHectaresWorked.URotuloHeight = 20;
            keyHectaresWorked.UTitleColor = Color.Black;
            keyHectaresWorked.UTitleFont = new Font(g.be(1629448224), 11F, FontStyle.Bold);
            keyHectaresWorked.UTitleNum = 120;
            keyHectaresWorked.UTitleText = g.be(1629448270);
            keyHectaresWorked.UUnitColor = Color.Black;
            keyHectaresWorked.UUnitFont = new Font(g.be(1629448261), 12F, FontStyle.Bold);
            keyHectaresWorked.UUnitNum = 115;
            keyHectaresWorked.UUnitText = g.be(1629448270);
            keyMapHectares.BackColor = Color.White;
            keyMapHectares.Enabled = false;
            keyMapHectares.Location = new Point(3, 2);
            keyMapHectares.Name = g.be(1629448597);
            keyMapHectares.Size = new Size(187, 52);
            keyMapHectares.TabIndex = 7;
            keyMapHectares.UDato = g.be(1629448234);
            keyMapHectares.UDatoColor = Color.Black;
            keyMapHectares.UDatoFont = new Font(g.be(1629448224), 18F, FontStyle.Bold);
            keyMapHectares.UIdioma = 1;
            keyMapHectares.UMargenDatoUnit = 10;
            keyMapHectares.URotuloColor = Color.FromArgb(128, 128, 255);
            keyMapHectares.URotuloHeight = 20;
            keyMapHectares.UTitleColor = Color.Black;
            keyMapHectares.UTitleFont = new Font(g.be(1629448224), 11F, FontStyle.Bold);
            keyMapHectares.UTitleNum = 114;
            keyMapHectares.UTitleText = g.be(1629448270);
            keyMapHectares.UUnitColor = Color.Black;
            keyMapHectares.UUnitFont = new Font(g.be(1629448261), 12F, FontStyle.Bold);
            keyMapHectares.UUnitNum = 115;
            keyMapHectares.UUnitText = g.be(1629448270);
            keyCoverage.BackColor = Color.White;
            keyCoverage.Enabled = false;
            keyCoverage.Location = new Point(3, 59);
            keyCoverage.Name = g.be(1629448632);
            keyCoverage.Size = new Size(187, 52);
            keyCoverage.TabIndex = 8;
            keyCoverage.UDato = g.be(1629448662);
            keyCoverage.UDatoColor = Color.Black;
            keyCoverage.UDatoFont = new Font(g.be(1629448224), 18F, FontStyle.Bold);
            keyCoverage.UIdioma = 1;
            keyCoverage.UMargenDatoUnit = 10;
            keyCoverage.URotuloColor = Color.FromArgb(128, 128, 255);
            keyCoverage.URotuloHeight = 20;
            keyCoverage.UTitleColor = Color.Black;
            keyCoverage.UTitleFont = new Font(g.be(1629448224), 11F, FontStyle.Bold);
            keyCoverage.UTitleNum = 116;
            keyCoverage.UTitleText = g.be(1629448270);
            keyCoverage.UUnitColor = Color.Black;
            keyCoverage.UUnitFont = new Font(g.be(1629448261), 12F, FontStyle.Bold);
            keyCoverage.UUnitNum = -1;
            keyCoverage.UUnitText = g.be(1629448686);
            keyOverlap.BackColor = Color.White;
            keyOverlap.Enabled = false;
            keyOverlap.Location = new Point(3, 116);
            keyOverlap.Name = g.be(1629448678);
            keyOverlap.Size = new Size(187, 52);
            keyOverlap.TabIndex = 9;
            keyOverlap.UDato = g.be(1629448234);
            keyOverlap.UDatoColor = Color.Black;
            keyOverlap.UDatoFont = new Font(g.be(1629448224), 18F, FontStyle.Bold);
            keyOverlap.UIdioma = 1;
            keyOverlap.UMargenDatoUnit = 10;
            keyOverlap.URotuloColor = Color.FromArgb(128, 128, 255);
            keyOverlap.URotuloHeight = 20;
            keyOverlap.UTitleColor = Color.Black;
            keyOverlap.UTitleFont = new Font(g.be(1629448224), 11F, FontStyle.Bold);
            keyOverlap.UTitleNum = 117;
            keyOverlap.UTitleText = g.be(1629448270);
            keyOverlap.UUnitColor = Color.Black;
            keyOverlap.UUnitFont = new Font(g.be(1629448261), 12F, FontStyle.Bold);
            keyOverlap.UUnitNum = -1;
            keyOverlap.UUnitText = g.be(1629448686);
            keyFertilizer.BackColor = Color.White;
            keyFertilizer.Enabled = false;
            keyFertilizer.Location = new Point(3, 173);
            keyFertilizer.Name = g.be(1629448455);
            keyFertilizer.Size = new Size(187, 52);
            keyFertilizer.TabIndex = 10;
            keyFertilizer.UDato = g.be(1629448234);
            keyFertilizer.UDatoColor = Color.Black;
            keyFertilizer.UDatoFont = new Font(g.be(1629448224), 18F, FontStyle.Bold);
            keyFertilizer.UIdioma = 1;
            keyFertilizer.UMargenDatoUnit = 10;
            keyFertilizer.URotuloColor = Color.FromArgb(128, 128, 255);
            keyFertilizer.URotuloHeight = 20;
            keyFertilizer.UTitleColor = Color.Black;
            keyFertilizer.UTitleFont = new Font(g.be(1629448224), 11F, FontStyle.Bold);
            keyFertilizer.UTitleNum = 118;
            keyFertilizer.UTitleText = g.be(1629448270);
            keyFertilizer.UUnitColor = Color.Black;
            keyFertilizer.UUnitFont = new Font(g.be(1629448261), 12F, FontStyle.Bold);
            keyFertilizer.UUnitNum = 119;
            keyFertilizer.UUnitText = g.be(1629448270);
            radioLine.BackColor = Color.White;
            radioLine.Checked = true;
            radioLine.Font = new Font(g.be(1629448842), 12F, FontStyle.Bold);
            radioLine.Location = new Point(3, 3);
            radioLine.Name = g.be(1629448486);
            radioLine.Size = new Size(185, 20);
            radioLine.TabIndex = 11;
            radioLine.Text = g.be(1629448524);
            radioLine.CheckedChanged += new EventHandler(radioLine_CheckedChanged);
            radioParallel.BackColor = Color.White;
            radioParallel.Font = new Font(g.be(1629448842), 12F, FontStyle.Bold);
            radioParallel.Location = new Point(3, 31);
            radioParallel.Name = g.be(1629448536);
            radioParallel.Size = new Size(203, 20);
            radioParallel.TabIndex = 12;
            radioParallel.TabStop = false;
            radioParallel.Text = g.be(1629448562);
            radioParallel.CheckedChanged += new EventHandler(radioParallel_CheckedChanged);
            panelGuideType.BackColor = SystemColors.ActiveCaptionText;
            panelGuideType.Controls.Add(radioFreeLine);
            panelGuideType.Controls.Add(radioHead);
            panelGuideType.Controls.Add(radioLine);
            panelGuideType.Controls.Add(radioParallel);
            panelGuideType.Enabled = false;
            panelGuideType.Location = new Point(3, 3);
            panelGuideType.Name = g.be(1629449881);
            panelGuideType.Size = new Size(210, 117);
            radioFreeLine.BackColor = Color.White;
            radioFreeLine.Font = new Font(g.be(1629448842), 12F, FontStyle.Bold);
            radioFreeLine.Location = new Point(3, 87);
            radioFreeLine.Name = g.be(1629449912);
            radioFreeLine.Size = new Size(203, 20);
            radioFreeLine.TabIndex = 14;
            radioFreeLine.TabStop = false;
            radioFreeLine.Text = g.be(1629449950);
            radioFreeLine.CheckedChanged += new EventHandler(radioFreeLine_CheckedChanged);
            radioHead.BackColor = Color.White;
            radioHead.Font = new Font(g.be(1629448842), 12F, FontStyle.Bold);
            radioHead.Location = new Point(3, 61);
            radioHead.Name = g.be(1629449960);
            radioHead.Size = new Size(203, 20);
            radioHead.TabIndex = 13;
            radioHead.TabStop = false;
            radioHead.Text = g.be(1629449735);
            radioHead.CheckedChanged += new EventHandler(radioHead_CheckedChanged);
            timerRefresh.Interval = 1000;
            timerRefresh.Tick += new EventHandler(timerRefresh_Tick);
            buttonReset.BackColor = Color.FromArgb(255, 255, 192);
            buttonReset.ImageBack0 = (Image)resources.GetObject(g.be(1629449771));
            buttonReset.ImageBack1 = (Image)resources.GetObject(g.be(1629449795));
            buttonReset.Location = new Point(3, 125);
            buttonReset.Name = g.be(1629449851);
            buttonReset.Size = new Size(70, 70);
            buttonReset.TabIndex = 12;
            buttonReset.Click += new EventHandler(buttonReset_Click);
            buttonRename.BackColor = Color.FromArgb(255, 255, 192);
            buttonRename.ImageBack0 = (Image)resources.GetObject(g.be(1629450140));
            buttonRename.ImageBack1 = (Image)resources.GetObject(g.be(1629450167));
            buttonRename.Location = new Point(79, 125);
            buttonRename.Name = g.be(1629450222);
            buttonRename.Size = new Size(70, 70);
            buttonRename.TabIndex = 13;
            buttonRename.Click += new EventHandler(buttonRename_Click);
            panelActions.BackColor = Color.Navy;
            panelActions.Controls.Add(panelGuideType);
            panelActions.Controls.Add(buttonRename);
            panelActions.Controls.Add(buttonReset);
            panelActions.Location = new Point(316, 254);
            panelActions.Name = g.be(1629450226);
            panelActions.Size = new Size(215, 201);
            panelInfo.BackColor = Color.Navy;
            panelInfo.Controls.Add(keyMapHectares);
            panelInfo.Controls.Add(keyHectaresWorked);
            panelInfo.Controls.Add(keyFertilizer);
            panelInfo.Controls.Add(keyTime);
            panelInfo.Controls.Add(keyOverlap);
            panelInfo.Controls.Add(keyMaxSpeed);
            panelInfo.Controls.Add(keyCoverage);
            panelInfo.Controls.Add(keyWorkRate);
            panelInfo.Location = new Point(531, 0);
            panelInfo.Name = g.be(1629449991);
            panelInfo.Size = new Size(191, 455);
            timerClose.Interval = 200;
            timerClose.Tick += new EventHandler(timerClose_Tick);
            panelDelete.BackColor = Color.White;
            panelDelete.Controls.Add(buttonDeleteAll);
            panelDelete.Controls.Add(buttonDeleteOne);
            panelDelete.Location = new Point(575, 152);
            panelDelete.Name = g.be(1629450008);
            panelDelete.Size = new Size(148, 76);
            panelDelete.Visible = false;
            buttonDeleteAll.BackColor = Color.FromArgb(255, 255, 192);
            buttonDeleteAll.ImageBack0 = (Image)resources.GetObject(g.be(1629450017));
            buttonDeleteAll.ImageBack1 = (Image)resources.GetObject(g.be(1629450073));
            buttonDeleteAll.Location = new Point(75, 3);
            buttonDeleteAll.Name = g.be(1629450097);
            buttonDeleteAll.Size = new Size(70, 70);
            buttonDeleteAll.TabIndex = 5;
            buttonDeleteAll.MouseDown += new MouseEventHandler(buttonDeleteAll_MouseDown);
            buttonDeleteOne.BackColor = Color.FromArgb(255, 255, 192);
            buttonDeleteOne.ImageBack0 = (Image)resources.GetObject(g.be(1629449362));
            buttonDeleteOne.ImageBack1 = (Image)resources.GetObject(g.be(1629449418));
            buttonDeleteOne.Location = new Point(3, 3);
            buttonDeleteOne.Name = g.be(1629449442);
            buttonDeleteOne.Size = new Size(70, 70);
            buttonDeleteOne.TabIndex = 4;
            buttonDeleteOne.MouseDown += new MouseEventHandler(buttonDeleteOne_MouseDown);
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            BackColor = Color.White;
            ClientSize = new Size(798, 455);
            ControlBox = false;
            Controls.Add(panelDelete);
            Controls.Add(panelInfo);
            Controls.Add(panelActions);
            Controls.Add(panelButtons);
            Controls.Add(listView1);
            Name = g.be(1629449223);
            Text = g.be(1629449234);
            Load += new EventHandler(SelectItemFP_Load);
            Paint += new PaintEventHandler(SelectItemFP_Paint);
            Click += new EventHandler(SelectItemFP_Click);
            panelButtons.ResumeLayout(false);
            panelGuideType.ResumeLayout(false);
            panelActions.ResumeLayout(false);
            panelInfo.ResumeLayout(false);
            panelDelete.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void SelectItemFP_Load(object sender, EventArgs e)
        {
            // The list is filled here, after the constructor has run, so any map loaded in the
            // constructor appears before the list is populated.
            FillList();
            // The first tick, one second later, draws the map once and stops the timer.
            timerRefresh.Enabled = true;
        }

        /// <summary>
        /// Takes a map name without extension, loads that map into MapJob and CurvaClass, redraws
        /// it, syncs the guide-type radios and fills the eight figure tiles. Reset, Rename, Export,
        /// selection changes and the full-screen switch all rely on it to make MapJob hold the
        /// selected map.
        /// </summary>
        private void LoadMap(string name)
        {
            // Any exception ends the method with no message. Steps already done stay in effect, so
            // the tiles may be enabled while showing the previous map's figures.
            try
            {
                // The title joins the map name and the creation time of one of the map's files in
                // pathWorks. File.GetCreationTime does not throw for a missing file; it returns a
                // default time instead.
                this.Text = g.be(1629449273) + name + g.be(1629449310) + File.GetCreationTime(pathWorks + g.be(1629449300) + name + g.be(1629449324)).ToString() + g.be(1629449315);
                // The tiles are enabled before the load, so they stay enabled even if a later step
                // throws.
                keyMapHectares.Enabled = true;
                keyHectaresWorked.Enabled = true;
                keyCoverage.Enabled = true;
                keyOverlap.Enabled = true;
                keyFertilizer.Enabled = true;
                keyWorkRate.Enabled = true;
                keyMaxSpeed.Enabled = true;
                keyTime.Enabled = true;
                // The header and lists are loaded first. The guide-type switch and DrawMap below
                // read the header's TypeGuie, bounding box and central point.
                MapJob.LoadListsFromFileV1(name);
                // The configured working width and whole-screen mode are applied again after every
                // load, before drawing.
                MapJob.WidthWork = (float)BackInfo.AnchoLabor;
                MapJob.EnableAllScreen = true;
                CurvaClass.LoadListsFromFile(name);
                DrawMap();
                panelGuideType.Enabled = true;
                // The header must be read after LoadListsFromFileV1. Checking a radio button fires
                // its CheckedChanged handler, which writes the type back and calls
                // SaveListsToFileV1, so loading a map with one of those types also saves it.
                guideType = (TypeCuves)MapJob.MainFileHeader.TypeGuie;
                switch (guideType)
                {
                    // If the matching button is already checked, setting Checked again raises no
                    // event, so that case saves nothing. Values outside the four cases leave the
                    // radios unchanged.
                    case TypeCuves.Line:
                        radioLine.Checked = true;
                        break;
                    case TypeCuves.Parallel:
                        radioParallel.Checked = true;
                        break;
                    case TypeCuves.Head:
                        radioHead.Checked = true;
                        break;
                    case TypeCuves.FreeLine:
                        radioFreeLine.Checked = true;
                        break;
                }
                // Lot figures are read for the same name. Every number below is formatted with the
                // same format string.
                infoExtra.GetLoteFromFile(name);
                keyHectaresWorked.UDato = infoExtra.Lote.Hectareas.ToString(g.be(1629448234));
                keyTime.UDato = infoExtra.Lote.Tiempo.ToString(g.be(1629448234));
                keyMaxSpeed.UDato = infoExtra.Lote.SpeedMaxima.ToString(g.be(1629448234));
                double rate, coverage, overlap;
                // Hectares divided by time gives the work rate, e.g. 12 ha over 4 gives 3. A zero
                // time yields Infinity (or NaN for 0/0), which is shown as 0 instead.
                rate = infoExtra.Lote.Hectareas / infoExtra.Lote.Tiempo;
                if (double.IsInfinity(rate) || double.IsNaN(rate))
                {
                    rate = 0;
                }
                keyWorkRate.UDato = rate.ToString(g.be(1629448234));
                // TypeDosis selects one of two unit texts for the fertilizer tile before its value
                // is set.
                if (BackInfo.TypeDosis)
                {
                    keyFertilizer.UUnitText = g.be(1629449336);
                }
                else
                {
                    keyFertilizer.UUnitText = g.be(1629449329);
                }
                keyFertilizer.UDato = infoExtra.Lote.Fertilizante.ToString(g.be(1629448234));
                // The map's own area comes from CurvaClass, which was loaded above. It is the
                // denominator for coverage and overlap.
                keyMapHectares.UDato = CurvaClass.Hectareas.ToString(g.be(1629448234));
                // Coverage is worked area as a percent of the map's area, capped at 100. For
                // example, 30 ha worked on a 25 ha map gives 120, shown as 100. A map area of zero
                // makes the ratio Infinity or NaN, which is shown as 0.
                coverage = (infoExtra.Lote.Hectareas * 100) / CurvaClass.Hectareas;
                if (double.IsInfinity(coverage) || double.IsNaN(coverage))
                {
                    coverage = 0;
                }
                if (coverage > 100)
                {
                    coverage = 100;
                }
                keyCoverage.UDato = coverage.ToString(g.be(1629448234));
                // Overlap is the same ratio, but only the part above 100 counts: 120 shows 20, and
                // 100 or less shows 0. NaN fails the comparison and lands on 0; Infinity minus 100
                // stays Infinity and is reset by the check below.
                overlap = (infoExtra.Lote.Hectareas * 100) / CurvaClass.Hectareas;
                if (overlap > 100)
                {
                    overlap = overlap - 100;
                }
                else
                {
                    overlap = 0;
                }
                if (double.IsInfinity(overlap) || double.IsNaN(overlap))
                {
                    overlap = 0;
                }
                keyOverlap.UDato = overlap.ToString(g.be(1629448234));
            }
            catch
            {
            }
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection (count 0) leaves the previous map and figures on screen.
            if (listView1.SelectedIndices.Count == 1)
            {
                // Loading on selection keeps MapJob in step with the list. The radio handlers and
                // Reset then save into the selected map.
                LoadMap(listView1.Items[listView1.SelectedIndices[0]].Text);
            }
        }

        private void FillList()
        {
            ListViewItem item;
            // Only files directly in the folder are scanned, in the order Directory.GetFiles
            // returns them.
            string[] files = Directory.GetFiles(pathWorks);
            // Clearing the list also drops the selection, so actions that need one item ask again
            // until the user picks a map.
            listView1.Items.Clear();
            foreach (string file in files)
            {
                // Only an exact all-lower or all-upper match of the extension is listed;
                // mixed-case variants are skipped.
                if ((Path.GetExtension(file) == extension.ToLower()) || (Path.GetExtension(file) == extension.ToUpper()))
                {
                    item = new ListViewItem();
                    item.Text = Path.GetFileNameWithoutExtension(file);
                    item.BackColor = Color.Beige;
                    item.ImageIndex = 0;
                    listView1.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Shows or hides every direct child control and sets the matching background. Every call
        /// in this form passes false.
        /// </summary>
        private void ShowControls(bool visible)
        {
            foreach (Control control in Controls)
            {
                // Hiding every child control and switching to white is done just before closing
                // through timerClose.
                control.Visible = visible;
            }
            if (visible)
            {
                BackColor = Color.Navy;
            }
            else
            {
                BackColor = Color.White;
            }
        }

        /// <summary>
        /// Exit hides everything and closes after the timerClose delay. Any result other than Open
        /// is reset to Inerte.
        /// </summary>
        private void buttonExit_Click(object sender, EventArgs e)
        {
            // Open is kept so that a rename, which sets Open, still reports the renamed map to the
            // caller.
            if (ResuKeyGestionMap != GestionMapStates.Open)
            {
                ResuKeyGestionMap = GestionMapStates.Inerte;
            }
            ShowControls(false);
            timerClose.Enabled = true;
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            // Cleared first so that a declined overwrite leaves no screenshot pending for the
            // refresh timer.
            exportPending = false;
            // Export takes two presses. The first, outside full screen, enlarges and loads the
            // selected map. The second, in full screen, copies the files and queues the
            // screenshot.
            if (fullScreenMap)
            {
                // BackInfo.DriveUSB must exist as a directory; otherwise message 133 is shown and
                // nothing is copied.
                if (Directory.Exists(BackInfo.DriveUSB))
                {
                    if (listView1.SelectedIndices.Count == 1)
                    {
                        // target is built from DriveUSB and the item name. Each copy below appends
                        // the item name and a suffix to it.
                        string target = BackInfo.DriveUSB + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449300);
                        // This is the same path SaveScreenshot writes: the same base plus the same
                        // suffix. An earlier export of this map is therefore detected, and the
                        // user is asked before it is replaced.
                        if (File.Exists(BackInfo.DriveUSB + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449609)))
                        {
                            if (messages.MostrarSiNo(BackInfo.Idioma, 27, 135))
                            {
                                exportPending = true;
                                // The screenshot is not taken here. The refresh timer takes it on
                                // its next tick, after the enlarged map has had time to paint.
                                timerRefresh.Enabled = true;
                            }
                        }
                        else
                        {
                            exportPending = true;
                            timerRefresh.Enabled = true;
                        }
                        if (exportPending)
                        {
                            // Every companion file is optional; each one found is copied into the
                            // folder named after the map, overwriting any existing copy.
                            Directory.CreateDirectory(target);
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449628)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449628), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449628), true);
                            }
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449619)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449619), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449619), true);
                            }
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449638)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449638), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449638), true);
                            }
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449661)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449661), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449661), true);
                            }
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449648)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449648), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449648), true);
                            }
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449671)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449671), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449671), true);
                            }
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449690)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449690), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449690), true);
                            }
                            // This suffix is the one whose file LoadMap reads the creation time
                            // from.
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449324)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449324), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449324), true);
                            }
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449681)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449681), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449681), true);
                            }
                            if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449700)))
                            {
                                File.Copy(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449700), target + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449700), true);
                            }
                        }
                    }
                    else
                    {
                        messages.MostrarOK(BackInfo.Idioma, 27, 3);
                    }
                }
                else
                {
                    messages.MostrarOK(BackInfo.Idioma, 27, 133);
                }
            }
            else
            {
                // First press. It needs exactly one selected item; otherwise message 3 is shown
                // and the view stays as it is.
                if (listView1.SelectedIndices.Count == 1)
                {
                    fullScreenMap = true;
                    SetFullScreenMap(fullScreenMap);
                    // SetFullScreenMap has already loaded this same item, so the map is loaded a
                    // second time here.
                    LoadMap(listView1.Items[listView1.SelectedIndices[0]].Text);
                }
                else
                {
                    messages.MostrarOK(BackInfo.Idioma, 27, 3);
                }
            }
        }

        /// <summary>
        /// Captures the screen into a bitmap and saves it as a JPEG named fileName plus a fixed
        /// suffix. Exceptions, including those from Save, propagate to timerRefresh_Tick, which
        /// reports message 136.
        /// </summary>
        private void SaveScreenshot(string fileName)
        {
            // This copies the whole primary screen, not just this form, into a 16-bit RGB565
            // bitmap through the screen device context.
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            IntPtr screenDc = GetDC(IntPtr.Zero);
            // Width and height come from the primary screen's bounds, so the image has the
            // screen's size whatever the form's size.
            Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format16bppRgb565);
            Graphics graphics = Graphics.FromImage(bitmap);
            try
            {
                // GetHdc locks the Graphics. No drawing through graphics is allowed until
                // ReleaseHdc.
                IntPtr bitmapDc = graphics.GetHdc();
                BitBlt(bitmapDc, 0, 0, bounds.Width, bounds.Height, screenDc, 0, 0, TernaryRasterOperations.SRCCOPY);
                // The HDC must be released before the Graphics is disposed and before the bitmap
                // is saved.
                graphics.ReleaseHdc(bitmapDc);
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                // The screen DC obtained with a null window handle is released once the copy is
                // done, even when it fails.
                ReleaseDC(IntPtr.Zero, screenDc);
            }
            bitmap.Save(fileName + g.be(1629449609), ImageFormat.Jpeg);
            bitmap.Dispose();
        }

        /// <summary>
        /// Called once from the constructor. It binds OpenGl to this form and copies widths,
        /// colors, zoom and overlap settings from BackInfo into the static MapJob and CurvaClass
        /// state that every later draw uses.
        /// </summary>
        private void ConfigureMap()
        {
            // This form and a white color are passed to OpenGlAux before any viewport or camera
            // call.
            OpenGl.OpenGlAux(this, Color.White);
            // Preview viewport. SetFullScreenMap restores these same four values when leaving full
            // screen, so change both together.
            OpenGl.EstablecerTamañoPantalla(318, 210, 210, 210);
            OpenGl.OffsetMachineY = 0;
            // MapJob is given the same works folder that this form lists and builds paths from.
            MapJob.PathWorks = pathWorks;
            MapJob.WidthWork = (float)BackInfo.AnchoLabor;
            MapJob.ZoomGeneral = (float)BackInfo.Zoom;
            MapJob.ToReferenceToGps = false;
            // This BackInfo flag is shared state and stays set after this form closes.
            BackInfo.EnabledMapJob = true;
            MapJob.EnableSaveToFile = true;
            MapJob.DesDistanceRectToPoint = BackInfo.DesDistanceRectToPoint;
            MapJob.EnableAllScreen = true;
            // Colors are stored as strings in BackInfo and converted to ARGB integers here.
            MapJob.ColorNoOverlap = Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.ColorNoZolapado));
            MapJob.FactorOverlap = BackInfo.FactorSolapamiento;
            CurvaClass.GuieCurveAnchoLine = (float)BackInfo.GuiaCurvaAnchoLinea;
            CurvaClass.GuieCurveColor = Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.GuiaCurvaColorLinea));
            CurvaClass.GuieCurveZoomInfo = BackInfo.GuiaCurvaZoomInfo;
            CurvaClass.GuieHeadAnchoLine = (float)BackInfo.GuiaHeadAnchoLinea;
            CurvaClass.GuieHeadColor = Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.GuiaHeadColorLinea));
            CurvaClass.GuieHeadZoomInfo = BackInfo.GuiaHeadZoomInfo;
            CurvaClass.GuieLineAnchoLine = (float)BackInfo.GuiaLineaAnchoLinea;
            CurvaClass.GuieLineColor = Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.GuiaLineaColorLinea));
            CurvaClass.GuieLineZoomInfo = BackInfo.GuiaLineaZoomInfo;
            CurvaClass.GuieParallelAnchoLine = (float)BackInfo.GuiaParallelAnchoLinea;
            CurvaClass.GuieParallelColor = Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.GuiaParallelColorLinea));
            CurvaClass.GuieParallelZoomInfo = BackInfo.GuiaParallelZoomInfo;
            CurvaClass.AnchoLabor = (float)BackInfo.AnchoLabor;
        }

        /// <summary>
        /// Each handler acts only on the button becoming checked, so the one being unchecked does
        /// not write the type.
        /// </summary>
        private void radioLine_CheckedChanged(object sender, EventArgs e)
        {
            if (radioLine.Checked)
            {
                guideType = TypeCuves.Line;
                MapJob.MainFileHeader.TypeGuie = (int)guideType;
                // SaveListsToFileV1 writes whatever MapJob holds, which is the last map given to
                // LoadMap. A radio change therefore saves into the map shown on screen.
                MapJob.SaveListsToFileV1(false);
            }
        }

        private void radioParallel_CheckedChanged(object sender, EventArgs e)
        {
            if (radioParallel.Checked)
            {
                guideType = TypeCuves.Parallel;
                MapJob.MainFileHeader.TypeGuie = (int)guideType;
                // Same pattern as the Line handler: store the header type, then save.
                MapJob.SaveListsToFileV1(false);
            }
        }

        private void radioHead_CheckedChanged(object sender, EventArgs e)
        {
            if (radioHead.Checked)
            {
                guideType = TypeCuves.Head;
                MapJob.MainFileHeader.TypeGuie = (int)guideType;
                MapJob.SaveListsToFileV1(false);
            }
        }

        private void radioFreeLine_CheckedChanged(object sender, EventArgs e)
        {
            if (radioFreeLine.Checked)
            {
                guideType = TypeCuves.FreeLine;
                MapJob.MainFileHeader.TypeGuie = (int)guideType;
                MapJob.SaveListsToFileV1(false);
            }
        }

        /// <summary>
        /// The first tick draws once and stops the timer. Later ticks occur only after Export
        /// re-enables the timer, and then take the pending screenshot.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            if (firstTick)
            {
                DrawMap();
                firstTick = false;
                timerRefresh.Enabled = false;
            }
            else
            {
                // This runs only after the first tick has passed, because the first tick is spent
                // drawing the map once. The timer is stopped before capturing so that one export
                // gives one screenshot.
                if (exportPending)
                {
                    try
                    {
                        // The timer is stopped inside the try, so a failed capture does not retry
                        // on the next tick.
                        timerRefresh.Enabled = false;
                        // The selection is read at tick time, so the file is named after whatever
                        // item is selected when the timer fires.
                        SaveScreenshot(BackInfo.DriveUSB + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text);
                        messages.MostrarOK(BackInfo.Idioma, 27, 134);
                    }
                    catch
                    {
                        messages.MostrarOK(BackInfo.Idioma, 27, 136);
                    }
                }
            }
        }

        /// <summary>
        /// Needs one selected item. The user sees message 141 and then confirms with message 139
        /// before the map's lists and lot totals are wiped.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count == 1)
            {
                messages.MostrarOK(BackInfo.Idioma, 27, 141);
                if (messages.MostrarSiNo(BackInfo.Idioma, 27, 139))
                {
                    // The lists cleared here are those of the map loaded when the item was
                    // selected. They are saved before the totals are zeroed, and the reload then
                    // shows the zeroed figures.
                    ItemSelected = listView1.Items[listView1.SelectedIndices[0]].Text;
                    MapJob.ClearAllLists();
                    MapJob.SaveListsToFileV1(false);
                    infoExtra.Lote.Hectareas = 0;
                    infoExtra.Lote.SpeedMaxima = 0;
                    infoExtra.Lote.Fertilizante = 0;
                    infoExtra.Lote.Tiempo = 0;
                    // The zeroed lot is saved under the selected map's name, so the reload below
                    // reads zeros.
                    infoExtra.SaveLote(ItemSelected);
                    // With every figure zero, the work rate is 0/0, a NaN shown as 0, and coverage
                    // is 0 over the map area, giving 0 unless that area is also 0.
                    LoadMap(ItemSelected);
                }
            }
            else
            {
                messages.MostrarOK(BackInfo.Idioma, 27, 34);
            }
        }

        /// <summary>
        /// Asks for confirmation, then a new name, and moves each companion file of the selected
        /// map to that name. Afterwards it reports the new name to the caller as Open.
        /// </summary>
        private void buttonRename_Click(object sender, EventArgs e)
        {
            string oldName = string.Empty;
            if (listView1.SelectedIndices.Count == 1)
            {
                if (messages.MostrarSiNo(BackInfo.Idioma, 27, 140))
                {
                    oldName = listView1.Items[listView1.SelectedIndices[0]].Text;
                    // The dialog opens with the old name filled in, and the result is read from
                    // TextIn.Text after ShowDialog returns.
                    CCargarText input = new CCargarText(g.be(1629449723), oldName);
                    input.ShowDialog();
                    // The new name is rejected if a file with that name and the map extension
                    // already exists.
                    if (File.Exists(pathWorks + g.be(1629449300) + input.TextIn.Text + extension))
                    {
                        messages.MostrarOK(BackInfo.Idioma, 27, 32);
                    }
                    else
                    {
                        // Each companion file is moved only if present. The check uses the
                        // selected item's text, which is the same as oldName.
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449619)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449619), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449619));
                        }
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449638)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449638), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449638));
                        }
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449661)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449661), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449661));
                        }
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449648)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449648), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449648));
                        }
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449671)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449671), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449671));
                        }
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449690)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449690), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449690));
                        }
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449324)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449324), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449324));
                        }
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449681)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449681), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449681));
                        }
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449700)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449700), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449700));
                        }
                        if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449628)))
                        {
                            File.Move(pathWorks + g.be(1629449300) + oldName + g.be(1629449628), pathWorks + g.be(1629449300) + input.TextIn.Text + g.be(1629449628));
                        }
                        // The caller receives the new name with state Open, and Exit keeps that
                        // state.
                        ItemSelected = input.TextIn.Text;
                        ResuKeyGestionMap = GestionMapStates.Open;
                    }
                    input.Close();
                    // The list is rebuilt from disk so the renamed entry appears. LoadMap then
                    // shows the map named by ItemSelected.
                    FillList();
                    LoadMap(ItemSelected);
                }
            }
            else
            {
                messages.MostrarOK(BackInfo.Idioma, 27, 34);
            }
        }

        /// <summary>
        /// Positions the camera over the current map's centre at a distance that fits the header's
        /// bounding box, then draws the guides and polygons. It uses whatever MapJob and CurvaClass
        /// hold, so it must run after LoadMap to show the selected map.
        /// </summary>
        private void DrawMap()
        {
            // Abs makes the size independent of the order of min and max in the header.
            float width = (float)Math.Abs(MapJob.MainFileHeader.BoundingBoxXmax - MapJob.MainFileHeader.BoundingBoxXmin);
            float height = (float)Math.Abs(MapJob.MainFileHeader.BoundingBoxYmax - MapJob.MainFileHeader.BoundingBoxYmin);
            float size = width;
            if (height > width)
            {
                size = height;
            }
            // This distance fits the larger side of the bounding box into the perspective angle.
            // For example, 200 m with a 60 degree angle gives 100 / tan 30° = 173.2, and 155.9
            // after the 0.9 factor. An empty or single-point box gives a distance of 0.
            float distance = (float)(size / 2f / Math.Tan((double)(GeometryGua.ConvertGradesToRad(Util.AngulePerspective) / 2f)));
            // A factor below 1 moves the camera closer, so the map fills more of the view; Abs
            // keeps the distance positive.
            distance = Math.Abs(distance * FactorAjusteZoom);
            // The camera is centred on MapJob's central point, and the last argument is 0.
            OpenGl.MoveCamara(MapJob.PointCentralUtmShape.X, MapJob.PointCentralUtmShape.Y, distance, 0f);
            // Drawing happens only between OpenModelView and CloseModelView, and the polygons are
            // drawn after the three guide sets.
            OpenGl.OpenModelView();
            CurvaClass.DrawGuieCurve();
            CurvaClass.DrawGuieHead();
            CurvaClass.DrawGuieLine();
            MapJob.DrawAllPolygones(0f);
            OpenGl.CloseModelView();
        }

        private void buttonSpare_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switches the GL viewport between the full map area and the preview size, shows or hides
        /// the list and action controls to match, and reloads the selected map so it redraws at the
        /// new size.
        /// </summary>
        private void SetFullScreenMap(bool fullScreen)
        {
            if (fullScreen)
            {
                // Entering full screen needs one selected item. Without one the flag is turned
                // back off and message 3 is shown, so the next click tries again.
                if (listView1.SelectedIndices.Count == 1)
                {
                    listView1.Visible = false;
                    panelActions.Visible = false;
                    buttonReset.Visible = false;
                    buttonRename.Visible = false;
                    // Full screen gives the GL view the area of the list and the action panel; the
                    // map is reloaded to redraw at the new size.
                    OpenGl.EstablecerTamañoPantalla(0, 0, 531, 454);
                    LoadMap(listView1.Items[listView1.SelectedIndices[0]].Text);
                }
                else
                {
                    fullScreenMap = false;
                    messages.MostrarOK(BackInfo.Idioma, 27, 3);
                }
            }
            else
            {
                listView1.Visible = true;
                panelActions.Visible = true;
                buttonReset.Visible = true;
                buttonRename.Visible = true;
                // These are the same preview values ConfigureMap sets.
                OpenGl.EstablecerTamañoPantalla(318, 210, 210, 210);
                // Leaving full screen reloads only when an item is still selected; otherwise the
                // viewport is resized but nothing is reloaded.
                if (listView1.SelectedIndices.Count == 1)
                {
                    LoadMap(listView1.Items[listView1.SelectedIndices[0]].Text);
                }
            }
        }

        private void SelectItemFP_Click(object sender, EventArgs e)
        {
            // A click on the form background toggles between preview and full-screen map.
            fullScreenMap = !fullScreenMap;
            SetFullScreenMap(fullScreenMap);
        }

        private void SelectItemFP_Paint(object sender, PaintEventArgs e)
        {
            // The GL content is not kept by Windows Forms, so every repaint draws the map again.
            DrawMap();
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            Close();
            // Close is delayed by timerClose so that the hidden, blanked screen gets painted
            // first; both timers are stopped so they cannot fire after closing.
            timerRefresh.Enabled = false;
            timerClose.Enabled = false;
        }

        /// <summary>
        /// Shows or hides the two-button delete menu; each delete button hides it again.
        /// </summary>
        private void buttonDeleteMenu_MouseDown(object sender, MouseEventArgs e)
        {
            panelDelete.Visible = !panelDelete.Visible;
        }

        /// <summary>
        /// Deletes every companion file of the selected map after confirmation with message 28.
        /// With no selection it shows message 3 instead.
        /// </summary>
        private void buttonDeleteOne_MouseDown(object sender, MouseEventArgs e)
        {
            if (listView1.SelectedIndices.Count == 1)
            {
                if (messages.MostrarSiNo(BackInfo.Idioma, 27, 28))
                {
                    // Each companion file of the selected map is deleted only if present, then the
                    // list is rebuilt.
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449619)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449619));
                    }
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449638)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449638));
                    }
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449661)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449661));
                    }
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449648)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449648));
                    }
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449671)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449671));
                    }
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449690)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449690));
                    }
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449324)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449324));
                    }
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449681)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449681));
                    }
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449700)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449700));
                    }
                    if (File.Exists(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449628)))
                    {
                        File.Delete(pathWorks + g.be(1629449300) + listView1.Items[listView1.SelectedIndices[0]].Text + g.be(1629449628));
                    }
                    // FillList rebuilds the list, and the deleted map disappears once none of its
                    // files carry the listed extension.
                    FillList();
                }
            }
            else
            {
                messages.MostrarOK(BackInfo.Idioma, 27, 3);
            }
            // The delete menu closes whatever the outcome.
            panelDelete.Visible = false;
        }

        /// <summary>
        /// Needs no selection. After the confirmation prompt, ids 231 and 28, every file in the
        /// works folder is removed, including files this form does not list.
        /// </summary>
        private void buttonDeleteAll_MouseDown(object sender, MouseEventArgs e)
        {
            if (messages.MostrarSiNo(BackInfo.Idioma, 231, 28))
            {
                // Every file directly under the works folder is deleted, whatever its extension;
                // subfolders are left untouched.
                string[] files = Directory.GetFiles(pathWorks);
                foreach (string file in files)
                {
                    File.Delete(file);
                }
                FillList();
            }
            panelDelete.Visible = false;
        }

        /// <summary>
        /// Asks for confirmation, then for a name. If no map file with that name exists, it reports
        /// New with NameNewMap and closes; it creates no files itself.
        /// </summary>
        private void buttonNew_MouseDown(object sender, MouseEventArgs e)
        {
            if (messages.MostrarSiNo(BackInfo.Idioma, 27, 29))
            {
                // The name dialog opens empty, and the typed name is read from TextIn.Text after
                // ShowDialog returns.
                CCargarText input = new CCargarText(g.be(1629449498), string.Empty);
                input.ShowDialog();
                // A name that clashes with an existing map file keeps the screen open, and the
                // caller is not told of a new map.
                if (File.Exists(pathWorks + g.be(1629449300) + input.TextIn.Text + extension))
                {
                    messages.MostrarOK(BackInfo.Idioma, 31, 32);
                }
                else
                {
                    NameNewMap = input.TextIn.Text;
                    IsSelectNewMap = true;
                }
                input.Close();
                // Only a successful name sets the flag, so a clash leaves the form open with the
                // result unchanged.
                if (IsSelectNewMap)
                {
                    // The caller reads NameNewMap and this state once the form closes.
                    ResuKeyGestionMap = GestionMapStates.New;
                    ShowControls(false);
                    timerClose.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Needs one selected item. After confirmation with message 33, it reports that item as
        /// Open and closes after the timerClose delay; with no selection it shows message 34.
        /// </summary>
        private void buttonOpen_MouseDown(object sender, MouseEventArgs e)
        {
            if (listView1.SelectedIndices.Count == 1)
            {
                if (messages.MostrarSiNo(BackInfo.Idioma, 27, 33))
                {
                    // The caller opens ItemSelected after the delayed close.
                    ItemSelected = listView1.Items[listView1.SelectedIndices[0]].Text;
                    ResuKeyGestionMap = GestionMapStates.Open;
                    ShowControls(false);
                    timerClose.Enabled = true;
                }
            }
            else
            {
                messages.MostrarOK(BackInfo.Idioma, 27, 34);
            }
        }
    }
}

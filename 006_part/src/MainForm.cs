/*
 * Runs the main screen of a GPS field-mapping application on Windows CE. The constructor loads
 * registry settings, checks a key on the SD card and opens the GPS serial port; after that, a
 * single UI timer drives all periodic work. The serial DataReceived handler runs on a worker
 * thread and only stores the latest checksum-valid GGA, RMC, GSA and VTG sentences, with pending
 * flags, in gpsState. TimerTick takes them on the UI thread, feeds Gps and CurveMachine, adds up
 * area, time and product, saves the job and redraws through OpenGL, each at its own rate derived
 * from settings. Button handlers open, create and close jobs through LoadJob, CreateJob and
 * CloseJob, and around modal dialogs they call EnableTimerAndPort(false) so that no ticks or
 * serial data are handled while settings change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TypesPoint;
using BackInfoV10;
using _Gps;
using _MapJob;
using _CurveMachine;
using _Malla;

/// <summary>
/// Borderless form laid out at 800×480. All job and GPS state it touches lives in WorkState,
/// BackInfo, Gps, MapJob and the curve classes, so handlers here act on shared state rather than on
/// form fields.
/// </summary>
public sealed class MainForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Single UI timer whose Tick runs TimerTick. LoadSettings sets its Interval to
    /// BackInfo.TimerPatron milliseconds and derives most per-block tick limits from that value, so
    /// all the periodic work below runs on the UI thread.
    /// </summary>
    private System.Windows.Forms.Timer timerMain;
    /// <summary>
    /// LED light bar repainted from Gps.DistanciaBar and Gps.SignBar in TimerTick's bar block. Its
    /// guide is enabled only while both the connection latch and the Gps signal flag are true.
    /// </summary>
    private ControlBarLight.ControlBarLight controlBarLight;
    private _TeclaFP.TeclaFP keyGpsStatus;
    private _TeclaFP.TeclaFP keyHdop;
    private _TeclaFP.TeclaFP keyParallel;
    private _TeclaFP.TeclaFP keySpeed;
    private _TeclaFP.TeclaFP keyArea;
    private _TeclaFP.TeclaFP keyTime;
    private _TeclaFP.TeclaFP keyDose;
    /// <summary>
    /// Arrow display fed with the same distance and side as the light bar in each bar pass.
    /// </summary>
    private FlechaGuiasFP.FlechaFP1 guideArrow;
    private _TeclaFPSimple.TeclaFPSimple buttonConfig;
    private _TeclaFPSimple.TeclaFPSimple buttonClose;
    private _TeclaFPSimple.TeclaFPSimple buttonZoomOut;
    private _TeclaFPSimple.TeclaFPSimple buttonZoomIn;
    private _TeclaFPSimple.TeclaFPSimple buttonMaps;
    private _TeclaFPSimple.TeclaFPSimple buttonMenu;
    private _TeclaFPSimple.TeclaFPSimple buttonGuide;
    private _TeclaFPSimple.TeclaFPSimple buttonCorrect;
    private _TeclaFPSimple.TeclaFPSimple buttonHead;
    private _TeclaFPSimple.TeclaFPSimple buttonFlag;
    private _TeclaFPSimple.TeclaFPSimple buttonPlay;
    private _TeclaFPSimple.TeclaFPSimple buttonCamera;
    private System.Windows.Forms.Panel panelSettingGuie;
    private System.Windows.Forms.PictureBox pictureBoxDose;
    private System.Windows.Forms.Button buttonDoseLiters;
    private System.Windows.Forms.Button buttonDoseHectare;
    private System.Windows.Forms.PictureBox pictureBoxBack;
    private _TeclaFPSimple.TeclaFPSimple buttonGuideCancel;
    private System.Windows.Forms.Label labelStatus;
    private System.Windows.Forms.Label labelLat;
    private System.Windows.Forms.Label labelLon;
    /// <summary>
    /// Shows the open job's file name and rotates it in the sections pass; clicking it opens the
    /// map selection dialog.
    /// </summary>
    private _TeclasFPRo.TeclasFPRo keyMaps;
    private _TeclaFPSimple.TeclaFPSimple buttonHeadCancel;
    /// <summary>
    /// Perimeter view toggled by the head button. While it is visible, the zoom buttons change
    /// BackInfo.ZoomPerimetro instead of the map zoom.
    /// </summary>
    private _AreaPerimetral.AreaPerimetralFP areaPerimetral;
    private System.Windows.Forms.Button buttonOtherConfig;
    private System.Windows.Forms.Button buttonCloseCamera;
    private System.Windows.Forms.Panel panelCamara;
    private System.Windows.Forms.Button buttonSave;
    private System.Windows.Forms.Label labelStream;
    private System.Windows.Forms.Button btnLoadAll;
    private System.Windows.Forms.Button btnAdd;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.Button btnSimulator;
    private System.Windows.Forms.Button buttonRun;
    private System.Windows.Forms.Label labelSimulatorInfo;
    private System.Windows.Forms.Button buttonClear;
    private System.Windows.Forms.Panel panelAjustSet;
    private System.Windows.Forms.CheckBox checkContinua;
    private System.Windows.Forms.CheckBox checkAutoRef;
    private System.Windows.Forms.Button buttonCloseAjust;
    private System.Windows.Forms.CheckBox checkCorrect;
    /// <summary>
    /// GPS NMEA input. DataReceived is raised on a secondary thread, so the handler only records
    /// sentences under a lock on gpsState and TimerTick does the parsing on the UI thread.
    /// </summary>
    private System.IO.Ports.SerialPort serialPortGps;
    private System.Windows.Forms.Panel panelErrores;
    private System.Windows.Forms.Label labelPoints;
    private System.Windows.Forms.Label labelRate;
    private System.Windows.Forms.Label labelZoom;
    private System.Windows.Forms.Panel panelDatos;
    private System.Windows.Forms.Label labelTable;
    private System.Windows.Forms.Label labelErrors;
    /// <summary>
    /// Shows section on/off state from MapJob every sections pass; clicking it opens the adjust
    /// panel only in simulator mode.
    /// </summary>
    private _PanelCorteVirtual.PanelCorteVirtual panelCorteVirtual;
    private System.Windows.Forms.Label labelDate;
    private System.Windows.Forms.Label labelDeltaY;
    private System.Windows.Forms.Label labelDeltaX;
    /// <summary>
    /// Slide-to-confirm image for a guidance correction: MainForm_MouseDown shows it and
    /// pictureBoxCorrect_MouseMove applies or discards the correction and hides it.
    /// </summary>
    private System.Windows.Forms.PictureBox pictureBoxCorrect;

    /// <summary>
    /// Designer container; serialPortGps is created with it, so disposing the container in Dispose
    /// also disposes the port.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Variables

    /// <summary>
    /// TickCount at the last area integration. It is moved forward even when nothing accumulates,
    /// so time spent paused is not counted when recording resumes.
    /// </summary>
    private int lastDistanceTick = 0;

    //velocidad de ahorro 
    private float workedArea = 0;

    /// <summary>
    /// Tick of the previous draw pass, used only to compute the refresh rate shown on the
    /// diagnostic panel.
    /// </summary>
    private double lastDrawTick = 0;

    private static class DefaultValues
    {
        public static float DefaultLimit = 50f;
    }


    //modo de trabajo de las guias
    private TypeCuves guideMode = TypeCuves.NoGuie;



    /// <summary>
    /// Flips every blink pass; it selects the on/off icons for the flashing guide and head buttons.
    /// </summary>
    private bool blink = false;


    /// <summary>
    /// Shows localized message boxes chosen by pairs of numeric ids together with BackInfo.Idioma.
    /// </summary>
    CMensajesFP.Mensaje messageBox = null;


    _MapCsv.MapCsv mapCsv = null;
    _InfoExtraShp.InfoExtra infoExtra = null;



    /// <summary>
    /// Last GPS time shifted by BackInfo.HoraAjusteGPS. It goes into each CSV line and the date
    /// label, and keeps its previous value when the GPS fields cannot form a valid date.
    /// </summary>
    DateTime gpsDate;
    /// <summary>
    /// GPS time shifted by BackInfo.HoraAjusteDevice, used only to set the system clock.
    /// </summary>
    DateTime deviceDate;



    /// <summary>
    /// Mailbox between the serial thread and the UI timer. DataReceived stores the newest sentence
    /// of each type and sets its Pending flag, and TimerTick clears the flag and parses that
    /// sentence. Only the latest sentence of a type survives between timer passes.
    /// </summary>
    private sealed class GpsState
    {

        /// <summary>
        /// Connection latch. DataReceived sets SignalUpdated on every valid sentence, and
        /// UpdateDisplay copies that into SignalAvailable and clears it. SignalAvailable therefore
        /// turns false after one display pass (about a second) with no valid data.
        /// </summary>
        public bool SignalAvailable = true;
        public bool SignalUpdated = true;
        public string LastGgaSentence = null;
        public string LastGsaSentence = null;
        public string LastRmcSentence = null;
        public string LastVtgSentence = null;
        public bool GgaPending = false;
        public bool GsaPending = false;
        public bool RmcPending = false;
        public bool VtgPending = false;

        public bool IsBusy = false;
        public bool IsPaused = false;

        
        public bool IsEnabled = false;
        /// <summary>
        /// Counts exceptions thrown anywhere in the receive handler; shown as "Table:" on the
        /// diagnostic panel.
        /// </summary>
        public int ParseErrorCount = 0;
        public int RetryCount = 0;
        /// <summary>
        /// Counts lines whose checksum did not match; shown as "Errores:" on the diagnostic panel.
        /// </summary>
        public int ChecksumErrorCount = 0;
    }
    private GpsState gpsState = new GpsState();

    /// <summary>
    /// Per-block tick counters for TimerTick. Each block fires when its counter exceeds its limit
    /// and then resets the counter to zero, so a limit of N fires every N+1 ticks.
    /// </summary>
    private int counterBar = 0;
    private int counterDraw = 0;
    private int counterSave = 0;
    private int counterRmc = 0;
    private int blinkCount = 0;
    private int counterChecks = 0;
    /// <summary>
    /// Set by LoadSettings as 5000 / TimerPatron; the other limit fields below follow the same
    /// pattern with 3000, 1500, 1000, 500 and 300 ms.
    /// </summary>
    private int limitChecks = 0;
    private int counterClock = 0;
    private int limitClock = 0;
    private int counterNmea = 0;
    
    private int limitNmea = 0;


    private int counterSecond = 0;
    private int limitSecond = 0;
    private int counterBlink = 0;



    private int limitBlink = 0;

    private int counterSections = 0;
    private int limitSections = 0;


    public System.Drawing.Point LastMousePosition = new System.Drawing.Point();


    /// <summary>
    /// Helper used to hide the taskbar and cursor and to launch, place and close the external
    /// camera window.
    /// </summary>
    CWinceSpecial.CTalkBar talkBar = new CWinceSpecial.CTalkBar();

    /// <summary>
    /// These produce the card ID strings that ComputeKey and ComputeKeyV2 turn into expected key
    /// text.
    /// </summary>
    GetID_V01.GetID cardIdV1 = new GetID_V01.GetID();
    GetID_V02.GetID cardIdV2 = new GetID_V02.GetID();

    /// <summary>
    /// Ratio of the real screen to the 800×480 design size, filled in the constructor before
    /// ScaleToScreen uses it.
    /// </summary>
    private System.Drawing.SizeF screenScale = new System.Drawing.SizeF ();


    #region structure write system time register
    /// <summary>
    /// The field order matches the Win32 SYSTEMTIME layout of eight 16-bit values, which
    /// GetSystemTime and SetSystemTime read and write by reference.
    /// </summary>
    private struct SystemTime
    {
        public UInt16 Year;
        public UInt16 Month;
        public UInt16 DayOfWeek;

        public UInt16 Day;
        public UInt16 Hour;
        public UInt16 Minute;
        public UInt16 Second;
        public UInt16 Milliseconds;
    }

    /// <summary>
    /// coredll.dll is the Windows CE system library; these two entry points read and set the system
    /// clock in UTC.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "GetSystemTime")]
    private static extern void GetSystemTime(ref SystemTime time);


    [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "SetSystemTime")]
    private static extern UInt32 SetSystemTime(ref SystemTime time);
    #endregion
    /// <summary>
    /// When true, the constructor's card-key check and the periodic key-file check in TimerTick are
    /// both skipped.
    /// </summary>
    private bool skipKeyCheck = false;
    /// <summary>
    /// Set after the first SetSystemTime call completes, so the clock is written from GPS time once
    /// per run unless BackInfo.HoraToUpdateDevice asks again.
    /// </summary>
    private bool clockUpdated = false;
    /// <summary>
    /// Working width: the sum of the section lengths, or AnchoLabor when sections are not used. It
    /// scales area, zoom, grid size and machine drawing.
    /// </summary>
    private float workWidth = 0;

    /// <summary>
    /// Keeps the incomplete text after the last '\n' between DataReceived calls, so a sentence
    /// split across two reads is joined before parsing.
    /// </summary>
    private string serialBuffer = string.Empty;
    private int lastTimeTick = 0;
    /// <summary>
    /// Camera zoom, computed as workWidth / 20 × BackInfo.Zoom in LoadSettings and the zoom
    /// handlers.
    /// </summary>
    private float zoomGeneral = 0;
    /// <summary>
    /// Antenna type saved just before the configuration dialog opens. LoadSettings compares it with
    /// the new type to decide whether to reset the simulator stream.
    /// </summary>
    private int previousAntennaType = 0;

    #endregion

    /// <summary>
    /// Consumed by the one-second pass, which then calls Malla.CheckPoint with the reset flag
    /// instead of a normal check.
    /// </summary>
    private bool resetGridPending = false;


    /// <summary>
    /// Order matters here. InitializeComponent must create the controls before ScaleToScreen
    /// resizes them; registry settings must load before LoadSettings reads them; messageBox and
    /// infoExtra must exist before LoadSettings, which shows messages and copies infoExtra.Varios
    /// into Gps.
    /// </summary>
    public MainForm()
	{
        InitializeComponent();


        // With a 1024×600 screen this gives a height factor of 1.25 and a width factor of 1.28.
        screenScale.Height = (float)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 480;
        screenScale.Width = (float)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 800;
        ScaleToScreen();

        //Form Color and size
        panelSettingGuie.BringToFront();

        //hide mouse in Window, it's for touch screen
        talkBar.ShowCursorEx(false);
        // The taskbar and cursor are hidden because the form is used full screen on a touch panel.
        talkBar.Hide();
        System.Windows.Forms.Cursor.Hide();

        //Back Registry Info
        BackInfo.GetInfoFromRegistry();
        // A pending application update resets BackInfo to factory values and saves them once. The
        // flag is cleared first so the reset does not repeat on the next start.
        if (BackInfo.ToUpdateApplication)
        {
            BackInfo.ToUpdateApplication = false;
            BackInfo.ValoresFabrica();
            BackInfo.SaveToRegistry();
        }

        BackInfo.PathRunApplication = AppDomain.CurrentDomain.BaseDirectory;
        BackInfo.PathWorks = BackInfo.PathRunApplication + "/MapApplication";


        //messagebox
        messageBox = new CMensajesFP.Mensaje();

        // A missing port name or a zero speed falls back to COM3 at 19200 baud before anything
        // reads these values.
        if (BackInfo.PortAntenaNumber == string.Empty || BackInfo.PortAntenaNumber == null ||
            BackInfo.PortAntenaSpeed == 0)
        {
            BackInfo.PortAntenaNumber = "COM3";
            BackInfo.PortAntenaSpeed = 19200;
        }

        // Both file helpers take PathWorks, so it must be set on the line above first.
        infoExtra = new _InfoExtraShp.InfoExtra(BackInfo.PathWorks);
        mapCsv = new _MapCsv.MapCsv(BackInfo.PathWorks);

        
        //Button2 information
        keySpeed.AddItem(mensajes.GetMsn (38), mensajes.GetMsn (35),
            mensajes.GetMsn (36));

        // Each AddItem call adds one selectable item to the key, and ItemIndex later picks between
        // them in UpdateDisplay: for keyArea, item 0 is hectares and item 1 is the tank level; for
        // keyTime, time and applied product; for keyDose, live and manual dose.
        keyArea.AddItem(mensajes.GetMsn(30), mensajes.GetMsn(35), mensajes.GetMsn(152));
        keyArea.AddItem(mensajes.GetMsn(45), mensajes.GetMsn(64), mensajes.GetMsn(28));

        keyTime.AddItem(mensajes.GetMsn(9), mensajes.GetMsn(35), mensajes.GetMsn(171));
        keyTime.AddItem(mensajes.GetMsn(41), mensajes.GetMsn(64), mensajes.GetMsn(28));

        keyDose.AddItem(mensajes.GetMsn(212), mensajes.GetMsn(64), mensajes.GetMsn(63));
        keyDose.AddItem(mensajes.GetMsn(12), mensajes.GetMsn(64), mensajes.GetMsn(63));


        // LoadSettings configures the port, so EnableTimerAndPort must come after it to open the
        // port with the right name and speed and to start the timer.
        LoadSettings();
        EnableTimerAndPort(true);
        UpdateButtons();

        // Card key check. The SD folder must exist and the V1 card ID must validate. If FP7.ks
        // exists, validKey needs both CheckKeyV1 and the CheckKeyOld result; if FPZoom.exe also
        // exists, its CheckKeyV2 result replaces whatever the first test set. With neither file
        // present, validKey stays false.
        if (!skipKeyCheck)
        {
            bool sdExists = System.IO.Directory.Exists(BackInfo.DriveSD);
            bool keyFileExists = System.IO.File.Exists(BackInfo.DriveSD + "/FP7.ks");
            bool zoomFileExists = System.IO.File.Exists(BackInfo.DriveSD + "/FPZoom.exe");
            bool validKey = false;
            if (sdExists)
            {
                if (cardIdV1.CheckIDValided(BackInfo.DSK))
                {
                    if (keyFileExists)
                    {
                        bool actualizacion = CheckKeyV1();

                        CheckKeyOld_V00.CheckKeyOld check = new CheckKeyOld_V00.CheckKeyOld();
                        bool newClave = check.CheckKey(ReadFileFromSd("key.txt"));
                        if (actualizacion && newClave)
                        {
                            validKey = true;
                        }
                    }
                    if (zoomFileExists)
                    {
                        validKey = CheckKeyV2();
                    }
                }
                else
                {
                    messageBox.MostrarOK(BackInfo.Idioma, 13, 129);
                    validKey = false;
                }
            }
            else
            {
                messageBox.MostrarOK(BackInfo.Idioma, 13, 128);
                validKey = false;
            }

            // On failure the user is told, offered the DSK selection dialog, and any job is closed
            // before the form closes.
            if (!validKey)
            {
                messageBox.MostrarOK(BackInfo.Idioma, 13, 14);
                _SelectDSK.SelectDSK selectDsk = new _SelectDSK.SelectDSK();
                selectDsk.ShowDialog();
                selectDsk.Close();
                CloseJob();
                this.Close();
            }
        }
        else
        {
            messageBox.MostrarOK(BackInfo.Idioma, 10, 57);
        }
        timerMain.Enabled = true;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
	#region Windows Form Designer generated code
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.timerMain = new System.Windows.Forms.Timer();
        this.controlBarLight = new ControlBarLight.ControlBarLight();
        this.panelSettingGuie = new System.Windows.Forms.Panel();
        this.buttonDoseHectare = new System.Windows.Forms.Button();
        this.buttonDoseLiters = new System.Windows.Forms.Button();
        this.pictureBoxDose = new System.Windows.Forms.PictureBox();
        this.pictureBoxBack = new System.Windows.Forms.PictureBox();
        this.labelStatus = new System.Windows.Forms.Label();
        this.labelLat = new System.Windows.Forms.Label();
        this.labelLon = new System.Windows.Forms.Label();
        this.areaPerimetral = new _AreaPerimetral.AreaPerimetralFP();
        this.buttonOtherConfig = new System.Windows.Forms.Button();
        this.buttonCloseCamera = new System.Windows.Forms.Button();
        this.panelCamara = new System.Windows.Forms.Panel();
        this.labelSimulatorInfo = new System.Windows.Forms.Label();
        this.buttonSave = new System.Windows.Forms.Button();
        this.labelStream = new System.Windows.Forms.Label();
        this.btnLoadAll = new System.Windows.Forms.Button();
        this.btnAdd = new System.Windows.Forms.Button();
        this.btnSave = new System.Windows.Forms.Button();
        this.btnSimulator = new System.Windows.Forms.Button();
        this.buttonRun = new System.Windows.Forms.Button();
        this.buttonClear = new System.Windows.Forms.Button();
        this.panelAjustSet = new System.Windows.Forms.Panel();
        this.checkCorrect = new System.Windows.Forms.CheckBox();
        this.buttonCloseAjust = new System.Windows.Forms.Button();
        this.checkAutoRef = new System.Windows.Forms.CheckBox();
        this.checkContinua = new System.Windows.Forms.CheckBox();
        this.buttonHeadCancel = new _TeclaFPSimple.TeclaFPSimple();
        this.keyMaps = new _TeclasFPRo.TeclasFPRo();
        this.buttonGuideCancel = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonCamera = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonPlay = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonFlag = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonHead = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonCorrect = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonGuide = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonMenu = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonMaps = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonZoomIn = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonZoomOut = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonClose = new _TeclaFPSimple.TeclaFPSimple();
        this.buttonConfig = new _TeclaFPSimple.TeclaFPSimple();
        this.guideArrow = new FlechaGuiasFP.FlechaFP1();
        this.keyDose = new _TeclaFP.TeclaFP();
        this.keyTime = new _TeclaFP.TeclaFP();
        this.keyArea = new _TeclaFP.TeclaFP();
        this.keySpeed = new _TeclaFP.TeclaFP();
        this.keyParallel = new _TeclaFP.TeclaFP();
        this.keyHdop = new _TeclaFP.TeclaFP();
        this.keyGpsStatus = new _TeclaFP.TeclaFP();
        this.serialPortGps = new System.IO.Ports.SerialPort(this.components);
        this.panelErrores = new System.Windows.Forms.Panel();
        this.labelDeltaY = new System.Windows.Forms.Label();
        this.labelDeltaX = new System.Windows.Forms.Label();
        this.labelTable = new System.Windows.Forms.Label();
        this.labelErrors = new System.Windows.Forms.Label();
        this.labelZoom = new System.Windows.Forms.Label();
        this.labelRate = new System.Windows.Forms.Label();
        this.labelPoints = new System.Windows.Forms.Label();
        this.panelDatos = new System.Windows.Forms.Panel();
        this.panelCorteVirtual = new _PanelCorteVirtual.PanelCorteVirtual();
        this.labelDate = new System.Windows.Forms.Label();
        this.pictureBoxCorrect = new System.Windows.Forms.PictureBox();
        this.panelSettingGuie.SuspendLayout();
        this.panelCamara.SuspendLayout();
        this.panelAjustSet.SuspendLayout();
        this.panelErrores.SuspendLayout();
        this.panelDatos.SuspendLayout();
        this.SuspendLayout();
        // 
        // timerMain
        // 
        this.timerMain.Tick += new System.EventHandler(this.TimerTick);
        // 
        // controlBarLight
        // 
        this.controlBarLight.BackColor = System.Drawing.SystemColors.ControlText;
        this.controlBarLight.CmPorLedFino = 15;
        this.controlBarLight.ColorFondo = System.Drawing.Color.Black;
        this.controlBarLight.ColorLed = System.Drawing.Color.Red;
        this.controlBarLight.ColorLedCentro = System.Drawing.Color.GreenYellow;
        this.controlBarLight.CountAllLed = 25;
        this.controlBarLight.Direccion = true;
        this.controlBarLight.Distancia = 0;
        this.controlBarLight.EnabledGuia = true;
        this.controlBarLight.EnabledPaintDistanceDirection = true;
        this.controlBarLight.Location = new System.Drawing.Point(0, 0);
        this.controlBarLight.MargenHorizontal = 5;
        this.controlBarLight.MargenVertical = 8;
        this.controlBarLight.ModoTrabajoBarra = false;
        this.controlBarLight.Name = "controlBarLight1";
        this.controlBarLight.Size = new System.Drawing.Size(800, 33);
        this.controlBarLight.TabIndex = 30;
        // 
        // panelSettingGuie
        // 
        this.panelSettingGuie.Controls.Add(this.buttonDoseHectare);
        this.panelSettingGuie.Controls.Add(this.buttonDoseLiters);
        this.panelSettingGuie.Controls.Add(this.pictureBoxDose);
        this.panelSettingGuie.Controls.Add(this.pictureBoxBack);
        this.panelSettingGuie.Location = new System.Drawing.Point(732, 126);
        this.panelSettingGuie.Name = "panelSettingGuie";
        this.panelSettingGuie.Size = new System.Drawing.Size(65, 168);
        this.panelSettingGuie.Visible = false;
        // 
        // buttonDoseHectare
        // 
        this.buttonDoseHectare.BackColor = System.Drawing.Color.White;
        this.buttonDoseHectare.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
        this.buttonDoseHectare.ForeColor = System.Drawing.Color.Navy;
        this.buttonDoseHectare.Location = new System.Drawing.Point(5, 56);
        this.buttonDoseHectare.Name = "button1";
        this.buttonDoseHectare.Size = new System.Drawing.Size(55, 45);
        this.buttonDoseHectare.TabIndex = 2;
        this.buttonDoseHectare.Text = "Ha";
        this.buttonDoseHectare.Click += new System.EventHandler(this.buttonDoseHectare_Click);
        // 
        // buttonDoseLiters
        // 
        this.buttonDoseLiters.BackColor = System.Drawing.Color.White;
        this.buttonDoseLiters.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
        this.buttonDoseLiters.ForeColor = System.Drawing.Color.Navy;
        this.buttonDoseLiters.Location = new System.Drawing.Point(5, 5);
        this.buttonDoseLiters.Name = "button2";
        this.buttonDoseLiters.Size = new System.Drawing.Size(55, 45);
        this.buttonDoseLiters.TabIndex = 1;
        this.buttonDoseLiters.Text = "L";
        this.buttonDoseLiters.Click += new System.EventHandler(this.buttonDoseLiters_Click);
        // 
        // pictureBoxDose
        // 
        this.pictureBoxDose.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
        this.pictureBoxDose.Location = new System.Drawing.Point(5, 107);
        this.pictureBoxDose.Name = "pictureBox7";
        this.pictureBoxDose.Size = new System.Drawing.Size(55, 55);
        this.pictureBoxDose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.pictureBoxDose.Click += new System.EventHandler(this.pictureBoxDose_Click);
        // 
        // pictureBoxBack
        // 
        this.pictureBoxBack.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
        this.pictureBoxBack.Location = new System.Drawing.Point(0, 0);
        this.pictureBoxBack.Name = "pictureBox5";
        this.pictureBoxBack.Size = new System.Drawing.Size(65, 168);
        // 
        // labelStatus
        // 
        this.labelStatus.BackColor = System.Drawing.Color.Black;
        this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelStatus.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelStatus.Location = new System.Drawing.Point(4, 4);
        this.labelStatus.Name = "label5";
        this.labelStatus.Size = new System.Drawing.Size(164, 20);
        this.labelStatus.Text = "Status: No";
        // 
        // labelLat
        // 
        this.labelLat.BackColor = System.Drawing.Color.Black;
        this.labelLat.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelLat.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelLat.Location = new System.Drawing.Point(4, 26);
        this.labelLat.Name = "label1";
        this.labelLat.Size = new System.Drawing.Size(164, 20);
        this.labelLat.Text = "Lat: Null";
        // 
        // labelLon
        // 
        this.labelLon.BackColor = System.Drawing.Color.Black;
        this.labelLon.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelLon.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelLon.Location = new System.Drawing.Point(4, 48);
        this.labelLon.Name = "label3";
        this.labelLon.Size = new System.Drawing.Size(164, 20);
        this.labelLon.Text = "Lon: Null";
        // 
        // areaPerimetral
        // 
        this.areaPerimetral.BackColor = System.Drawing.Color.White;
        this.areaPerimetral.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.areaPerimetral.ColorLine = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(229)))), ((int)(((byte)(177)))));
        this.areaPerimetral.DatosColor = System.Drawing.Color.Black;
        this.areaPerimetral.DatosFont = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
        this.areaPerimetral.Distancia = 0;
        this.areaPerimetral.DistanciaY = 122;
        this.areaPerimetral.Grades = 0;
        this.areaPerimetral.Hectareas = 0;
        this.areaPerimetral.HectareasY = 105;
        this.areaPerimetral.Location = new System.Drawing.Point(621, 131);
        this.areaPerimetral.Name = "areaPerimetralFP1";
        this.areaPerimetral.PositionMachine = new System.Drawing.Point(58, 73);
        this.areaPerimetral.PuntosColor = System.Drawing.Color.LightGray;
        this.areaPerimetral.PuntosFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
        this.areaPerimetral.PuntosX = 0;
        this.areaPerimetral.PuntosY = 0;
        this.areaPerimetral.Size = new System.Drawing.Size(125, 151);
        this.areaPerimetral.TabIndex = 282;
        this.areaPerimetral.Visible = false;
        this.areaPerimetral.ZoomGeneral = 1D;
        // 
        // buttonOtherConfig
        // 
        this.buttonOtherConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonOtherConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.buttonOtherConfig.Location = new System.Drawing.Point(3, 377);
        this.buttonOtherConfig.Name = "button4";
        this.buttonOtherConfig.Size = new System.Drawing.Size(45, 45);
        this.buttonOtherConfig.TabIndex = 283;
        this.buttonOtherConfig.Text = "Cfg";
        this.buttonOtherConfig.Click += new System.EventHandler(this.buttonOtherConfig_Click);
        // 
        // buttonCloseCamera
        // 
        this.buttonCloseCamera.BackColor = System.Drawing.Color.Gray;
        this.buttonCloseCamera.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
        this.buttonCloseCamera.ForeColor = System.Drawing.Color.Black;
        this.buttonCloseCamera.Location = new System.Drawing.Point(3, 4);
        this.buttonCloseCamera.Name = "button6";
        this.buttonCloseCamera.Size = new System.Drawing.Size(793, 30);
        this.buttonCloseCamera.TabIndex = 292;
        this.buttonCloseCamera.Text = "Cerrar";
        this.buttonCloseCamera.Click += new System.EventHandler(this.buttonCloseCamera_Click);
        // 
        // panelCamara
        // 
        this.panelCamara.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.panelCamara.Controls.Add(this.buttonCloseCamera);
        this.panelCamara.Location = new System.Drawing.Point(0, 443);
        this.panelCamara.Name = "panelCamara";
        this.panelCamara.Size = new System.Drawing.Size(800, 37);
        this.panelCamara.Visible = false;
        // 
        // labelSimulatorInfo
        // 
        this.labelSimulatorInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
        this.labelSimulatorInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.labelSimulatorInfo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelSimulatorInfo.Location = new System.Drawing.Point(637, 461);
        this.labelSimulatorInfo.Name = "labelSimulatorInfo";
        this.labelSimulatorInfo.Size = new System.Drawing.Size(158, 16);
        this.labelSimulatorInfo.Text = "        Null";
        // 
        // buttonSave
        // 
        this.buttonSave.Location = new System.Drawing.Point(590, 386);
        this.buttonSave.Name = "button5";
        this.buttonSave.Size = new System.Drawing.Size(102, 47);
        this.buttonSave.TabIndex = 290;
        this.buttonSave.Text = "Save";
        this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
        // 
        // labelStream
        // 
        this.labelStream.BackColor = System.Drawing.Color.Black;
        this.labelStream.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelStream.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelStream.Location = new System.Drawing.Point(4, 70);
        this.labelStream.Name = "label4";
        this.labelStream.Size = new System.Drawing.Size(164, 20);
        this.labelStream.Text = "Stream :  0/0";
        // 
        // btnLoadAll
        // 
        this.btnLoadAll.Location = new System.Drawing.Point(648, 133);
        this.btnLoadAll.Name = "btnLoadAll";
        this.btnLoadAll.Size = new System.Drawing.Size(45, 45);
        this.btnLoadAll.TabIndex = 298;
        this.btnLoadAll.Text = "L";
        this.btnLoadAll.Click += new System.EventHandler(this.btnLoadAll_Click);
        // 
        // btnAdd
        // 
        this.btnAdd.Location = new System.Drawing.Point(648, 184);
        this.btnAdd.Name = "btnAdd";
        this.btnAdd.Size = new System.Drawing.Size(45, 45);
        this.btnAdd.TabIndex = 299;
        this.btnAdd.Text = "A";
        this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
        // 
        // btnSave
        // 
        this.btnSave.Location = new System.Drawing.Point(648, 235);
        this.btnSave.Name = "btnSave";
        this.btnSave.Size = new System.Drawing.Size(45, 45);
        this.btnSave.TabIndex = 308;
        this.btnSave.Text = "S";
        this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
        // 
        // btnSimulator
        // 
        this.btnSimulator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.btnSimulator.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.btnSimulator.Location = new System.Drawing.Point(597, 184);
        this.btnSimulator.Name = "btnSimulator";
        this.btnSimulator.Size = new System.Drawing.Size(45, 45);
        this.btnSimulator.TabIndex = 317;
        this.btnSimulator.Text = "Sin";
        this.btnSimulator.Visible = false;
        this.btnSimulator.Click += new System.EventHandler(this.btnSimulator_Click);
        // 
        // buttonRun
        // 
        this.buttonRun.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonRun.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.buttonRun.Location = new System.Drawing.Point(597, 235);
        this.buttonRun.Name = "buttonRun";
        this.buttonRun.Size = new System.Drawing.Size(45, 45);
        this.buttonRun.TabIndex = 318;
        this.buttonRun.Text = "r I";
        this.buttonRun.Visible = false;
        this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
        // 
        // buttonClear
        // 
        this.buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.buttonClear.Location = new System.Drawing.Point(597, 133);
        this.buttonClear.Name = "button3";
        this.buttonClear.Size = new System.Drawing.Size(45, 45);
        this.buttonClear.TabIndex = 327;
        this.buttonClear.Text = "Clear";
        this.buttonClear.Visible = false;
        this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
        // 
        // panelAjustSet
        // 
        this.panelAjustSet.BackColor = System.Drawing.SystemColors.ControlDark;
        this.panelAjustSet.Controls.Add(this.checkCorrect);
        this.panelAjustSet.Controls.Add(this.buttonCloseAjust);
        this.panelAjustSet.Controls.Add(this.checkAutoRef);
        this.panelAjustSet.Controls.Add(this.checkContinua);
        this.panelAjustSet.Location = new System.Drawing.Point(294, 355);
        this.panelAjustSet.Name = "panelAJustSet";
        this.panelAjustSet.Size = new System.Drawing.Size(223, 81);
        this.panelAjustSet.Visible = false;
        // 
        // checkCorrect
        // 
        this.checkCorrect.Location = new System.Drawing.Point(3, 55);
        this.checkCorrect.Name = "checkCorrect";
        this.checkCorrect.Size = new System.Drawing.Size(169, 20);
        this.checkCorrect.TabIndex = 3;
        this.checkCorrect.Text = "Correct";
        this.checkCorrect.CheckStateChanged += new System.EventHandler(this.checkCorrect_CheckStateChanged);
        // 
        // buttonCloseAjust
        // 
        this.buttonCloseAjust.Location = new System.Drawing.Point(180, 38);
        this.buttonCloseAjust.Name = "button8";
        this.buttonCloseAjust.Size = new System.Drawing.Size(40, 40);
        this.buttonCloseAjust.TabIndex = 2;
        this.buttonCloseAjust.Text = "x";
        this.buttonCloseAjust.Click += new System.EventHandler(this.buttonCloseAjust_Click);
        // 
        // checkAutoRef
        // 
        this.checkAutoRef.Location = new System.Drawing.Point(3, 29);
        this.checkAutoRef.Name = "checkAutoRef";
        this.checkAutoRef.Size = new System.Drawing.Size(169, 20);
        this.checkAutoRef.TabIndex = 1;
        this.checkAutoRef.Text = "Ulltime Ref";
        this.checkAutoRef.CheckStateChanged += new System.EventHandler(this.checkAutoRef_CheckStateChanged);
        // 
        // checkContinua
        // 
        this.checkContinua.Location = new System.Drawing.Point(3, 3);
        this.checkContinua.Name = "checkContinua";
        this.checkContinua.Size = new System.Drawing.Size(194, 20);
        this.checkContinua.TabIndex = 0;
        this.checkContinua.Text = "Simulator Cicle Full";
        this.checkContinua.CheckStateChanged += new System.EventHandler(this.checkContinua_CheckStateChanged);
        // 
        // buttonHeadCancel
        // 
        this.buttonHeadCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonHeadCancel.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonPointG.ImageBack0")));
        this.buttonHeadCancel.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonPointG.ImageBack1")));
        this.buttonHeadCancel.Location = new System.Drawing.Point(648, 337);
        this.buttonHeadCancel.Name = "ButtonPointG";
        this.buttonHeadCancel.Size = new System.Drawing.Size(45, 45);
        this.buttonHeadCancel.TabIndex = 275;
        this.buttonHeadCancel.Visible = false;
        this.buttonHeadCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonHeadCancel_MouseDown);
        // 
        // keyMaps
        // 
        this.keyMaps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.keyMaps.Dato0Color = System.Drawing.Color.White;
        this.keyMaps.Dato0Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyMaps.Dato0OrigenY = 65;
        this.keyMaps.Dato1Color = System.Drawing.Color.White;
        this.keyMaps.Dato1Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
        this.keyMaps.Dato1OrigenY = 55;
        this.keyMaps.DatoText = "dato 1";
        this.keyMaps.EnabledTurnText = false;
        this.keyMaps.ImageAux = null;
        this.keyMaps.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_Ro1.ImageBack1")));
        this.keyMaps.ImageBack2 = ((System.Drawing.Image)(resources.GetObject("tecla_Ro1.ImageBack2")));
        this.keyMaps.ImageRoteName = ((System.Drawing.Image)(resources.GetObject("tecla_Ro1.ImageRoteName")));
        this.keyMaps.ImageRoteNameY = 0;
        this.keyMaps.Location = new System.Drawing.Point(145, 2);
        this.keyMaps.MargenInterTexts = 0;
        this.keyMaps.ModoDisplay = false;
        this.keyMaps.Name = "tecla_Ro1";
        this.keyMaps.RoteNameDeltaX = 5;
        this.keyMaps.SelectImage = false;
        this.keyMaps.Size = new System.Drawing.Size(65, 81);
        this.keyMaps.TabIndex = 268;
        this.keyMaps.Title1Color = System.Drawing.Color.White;
        this.keyMaps.Title1Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
        this.keyMaps.Title1OrigenY = 55;
        this.keyMaps.Title1Text = "maps";
        this.keyMaps.Unit0Color = System.Drawing.Color.White;
        this.keyMaps.Unit0Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyMaps.Unit0OrigenY = 65;
        this.keyMaps.Unit0Text = "1 ";
        this.keyMaps.Unit1Color = System.Drawing.Color.White;
        this.keyMaps.Unit1Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyMaps.Unit1OrigenY = 65;
        this.keyMaps.Unit1Text = "clics";
        this.keyMaps.Click += new System.EventHandler(this.OpenMaps_Click);
        // 
        // buttonGuideCancel
        // 
        this.buttonGuideCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonGuideCancel.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonGuieCancel.ImageBack0")));
        this.buttonGuideCancel.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonGuieCancel.ImageBack1")));
        this.buttonGuideCancel.Location = new System.Drawing.Point(648, 286);
        this.buttonGuideCancel.Name = "ButtonGuieCancel";
        this.buttonGuideCancel.Size = new System.Drawing.Size(45, 45);
        this.buttonGuideCancel.TabIndex = 264;
        this.buttonGuideCancel.Visible = false;
        this.buttonGuideCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonGuideCancel_MouseDown);
        // 
        // buttonCamera
        // 
        this.buttonCamera.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonCamera.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonExit.ImageBack0")));
        this.buttonCamera.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonExit.ImageBack1")));
        this.buttonCamera.Location = new System.Drawing.Point(750, 388);
        this.buttonCamera.Name = "ButtonExit";
        this.buttonCamera.Size = new System.Drawing.Size(45, 45);
        this.buttonCamera.TabIndex = 259;
        this.buttonCamera.Click += new System.EventHandler(this.buttonCamera_Click);
        // 
        // buttonPlay
        // 
        this.buttonPlay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonPlay.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonCurveClear.ImageBack0")));
        this.buttonPlay.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonCurveClear.ImageBack1")));
        this.buttonPlay.Location = new System.Drawing.Point(699, 388);
        this.buttonPlay.Name = "ButtonCurveClear";
        this.buttonPlay.Size = new System.Drawing.Size(45, 45);
        this.buttonPlay.TabIndex = 243;
        this.buttonPlay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonPlay_MouseDown);
        // 
        // buttonFlag
        // 
        this.buttonFlag.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonFlag.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonCurvadosA.ImageBack0")));
        this.buttonFlag.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonCurvadosA.ImageBack1")));
        this.buttonFlag.Location = new System.Drawing.Point(750, 337);
        this.buttonFlag.Name = "ButtonCurvadosA";
        this.buttonFlag.Size = new System.Drawing.Size(45, 45);
        this.buttonFlag.TabIndex = 242;
        this.buttonFlag.Click += new System.EventHandler(this.buttonFlag_Click);
        // 
        // buttonHead
        // 
        this.buttonHead.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonHead.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonCurveClosed.ImageBack0")));
        this.buttonHead.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonCurveClosed.ImageBack1")));
        this.buttonHead.Location = new System.Drawing.Point(699, 337);
        this.buttonHead.Name = "ButtonCurveClosed";
        this.buttonHead.Size = new System.Drawing.Size(45, 45);
        this.buttonHead.TabIndex = 241;
        this.buttonHead.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonHead_MouseDown);
        // 
        // buttonCorrect
        // 
        this.buttonCorrect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonCorrect.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonCurveLine.ImageBack0")));
        this.buttonCorrect.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonCurveLine.ImageBack1")));
        this.buttonCorrect.Location = new System.Drawing.Point(750, 286);
        this.buttonCorrect.Name = "ButtonCurveLine";
        this.buttonCorrect.Size = new System.Drawing.Size(45, 45);
        this.buttonCorrect.TabIndex = 225;
        this.buttonCorrect.Click += new System.EventHandler(this.buttonCorrect_Click);
        // 
        // buttonGuide
        // 
        this.buttonGuide.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
        this.buttonGuide.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonGuie.ImageBack0")));
        this.buttonGuide.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonGuie.ImageBack1")));
        this.buttonGuide.Location = new System.Drawing.Point(699, 286);
        this.buttonGuide.Name = "ButtonGuie";
        this.buttonGuide.Size = new System.Drawing.Size(45, 45);
        this.buttonGuide.TabIndex = 209;
        this.buttonGuide.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonGuide_MouseDown);
        // 
        // buttonMenu
        // 
        this.buttonMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonMenu.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonModoGuia1.ImageBack0")));
        this.buttonMenu.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonModoGuia1.ImageBack1")));
        this.buttonMenu.Location = new System.Drawing.Point(750, 235);
        this.buttonMenu.Name = "ButtonModoGuia1";
        this.buttonMenu.Size = new System.Drawing.Size(45, 45);
        this.buttonMenu.TabIndex = 208;
        this.buttonMenu.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonMenu_MouseDown);
        // 
        // buttonMaps
        // 
        this.buttonMaps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonMaps.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("ButtonModoGuia.ImageBack0")));
        this.buttonMaps.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("ButtonModoGuia.ImageBack1")));
        this.buttonMaps.Location = new System.Drawing.Point(699, 235);
        this.buttonMaps.Name = "ButtonModoGuia";
        this.buttonMaps.Size = new System.Drawing.Size(45, 45);
        this.buttonMaps.TabIndex = 207;
        this.buttonMaps.Visible = false;
        this.buttonMaps.Click += new System.EventHandler(this.OpenMaps_Click);
        // 
        // buttonZoomIn
        // 
        this.buttonZoomIn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonZoomIn.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("Teclas_Fp1.ImageBack0")));
        this.buttonZoomIn.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("Teclas_Fp1.ImageBack1")));
        this.buttonZoomIn.Location = new System.Drawing.Point(750, 184);
        this.buttonZoomIn.Name = "tecla_FP16";
        this.buttonZoomIn.Size = new System.Drawing.Size(45, 45);
        this.buttonZoomIn.TabIndex = 191;
        this.buttonZoomIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonZoomIn_MouseDown);
        // 
        // buttonZoomOut
        // 
        this.buttonZoomOut.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonZoomOut.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("tecla_FP8.ImageBack0")));
        this.buttonZoomOut.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_FP8.ImageBack1")));
        this.buttonZoomOut.Location = new System.Drawing.Point(750, 133);
        this.buttonZoomOut.Name = "tecla_FP8";
        this.buttonZoomOut.Size = new System.Drawing.Size(45, 45);
        this.buttonZoomOut.TabIndex = 175;
        this.buttonZoomOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonZoomOut_MouseDown);
        // 
        // buttonClose
        // 
        this.buttonClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonClose.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("tecla_FP9.ImageBack0")));
        this.buttonClose.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_FP9.ImageBack1")));
        this.buttonClose.Location = new System.Drawing.Point(699, 133);
        this.buttonClose.Name = "tecla_FP9";
        this.buttonClose.Size = new System.Drawing.Size(45, 45);
        this.buttonClose.TabIndex = 159;
        this.buttonClose.Visible = false;
        this.buttonClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonClose_MouseDown);
        // 
        // buttonConfig
        // 
        this.buttonConfig.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.buttonConfig.ImageBack0 = ((System.Drawing.Image)(resources.GetObject("tecla_FP1.ImageBack0")));
        this.buttonConfig.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_FP1.ImageBack1")));
        this.buttonConfig.Location = new System.Drawing.Point(699, 184);
        this.buttonConfig.Name = "tecla_FP1";
        this.buttonConfig.Size = new System.Drawing.Size(45, 45);
        this.buttonConfig.TabIndex = 143;
        this.buttonConfig.Visible = false;
        this.buttonConfig.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonConfig_MouseDown);
        // 
        // guideArrow
        // 
        this.guideArrow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.guideArrow.DirectionArrow = false;
        this.guideArrow.ImageArrowHeight = 34;
        this.guideArrow.ImageArrowLeft = ((System.Drawing.Image)(resources.GetObject("guia1.ImageArrowLeft")));
        this.guideArrow.ImageArrowRight = ((System.Drawing.Image)(resources.GetObject("guia1.ImageArrowRight")));
        this.guideArrow.ImageArrowWidth = 108;
        this.guideArrow.ImageArrowY = 8;
        this.guideArrow.ImageBack = ((System.Drawing.Image)(resources.GetObject("guia1.ImageBack")));
        this.guideArrow.Location = new System.Drawing.Point(287, 2);
        this.guideArrow.MargenCentralArrow = 6;
        this.guideArrow.Name = "guia1";
        this.guideArrow.PaintDueArrow = false;
        this.guideArrow.Size = new System.Drawing.Size(226, 81);
        this.guideArrow.TabIndex = 128;
        this.guideArrow.TextCentro = "0.00";
        this.guideArrow.TextColor = System.Drawing.Color.White;
        this.guideArrow.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold);
        this.guideArrow.TextOrigenY = 45;
        // 
        // keyDose
        // 
        this.keyDose.BackColor = System.Drawing.Color.DimGray;
        this.keyDose.Dato0Color = System.Drawing.Color.White;
        this.keyDose.Dato0Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
        this.keyDose.Dato0OrigenY = 61;
        this.keyDose.Dato1Color = System.Drawing.Color.White;
        this.keyDose.Dato1Font = new System.Drawing.Font("Microsoft Sans Serif", 20F);
        this.keyDose.Dato1OrigenY = 30;
        this.keyDose.DatoText = "100";
        this.keyDose.EnabledTurnText = false;
        this.keyDose.ImageAux = ((System.Drawing.Image)(resources.GetObject("tecla_FP4.ImageAux")));
        this.keyDose.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_FP4.ImageBack1")));
        this.keyDose.ImageBack2 = ((System.Drawing.Image)(resources.GetObject("tecla_FP4.ImageBack2")));
        this.keyDose.Location = new System.Drawing.Point(732, 2);
        this.keyDose.MargenInterTexts = 1;
        this.keyDose.ModoDisplay = false;
        this.keyDose.Name = "tecla_FP4";
        this.keyDose.SelectImage = false;
        this.keyDose.Size = new System.Drawing.Size(65, 81);
        this.keyDose.TabIndex = 94;
        this.keyDose.TimerSetMs = 2400D;
        this.keyDose.Title1Color = System.Drawing.Color.White;
        this.keyDose.Title1Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
        this.keyDose.Title1OrigenY = 6;
        this.keyDose.Title1Text = "Variable";
        this.keyDose.Unit0Color = System.Drawing.Color.White;
        this.keyDose.Unit0Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyDose.Unit0OrigenY = 65;
        this.keyDose.Unit0Text = "1 ";
        this.keyDose.Unit1Color = System.Drawing.Color.White;
        this.keyDose.Unit1Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyDose.Unit1OrigenY = 65;
        this.keyDose.Unit1Text = "L/M";
        this.keyDose.Event3Sec += new System.EventHandler(this.keyDose_Event3Sec);
        this.keyDose.Click += new System.EventHandler(this.keyDose_Click);
        // 
        // keyTime
        // 
        this.keyTime.BackColor = System.Drawing.Color.DimGray;
        this.keyTime.Dato0Color = System.Drawing.Color.White;
        this.keyTime.Dato0Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
        this.keyTime.Dato0OrigenY = 61;
        this.keyTime.Dato1Color = System.Drawing.Color.White;
        this.keyTime.Dato1Font = new System.Drawing.Font("Microsoft Sans Serif", 16F);
        this.keyTime.Dato1OrigenY = 30;
        this.keyTime.DatoText = "hola";
        this.keyTime.EnabledTurnText = false;
        this.keyTime.ImageAux = ((System.Drawing.Image)(resources.GetObject("tecla_FP3.ImageAux")));
        this.keyTime.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_FP3.ImageBack1")));
        this.keyTime.ImageBack2 = null;
        this.keyTime.Location = new System.Drawing.Point(661, 2);
        this.keyTime.MargenInterTexts = 1;
        this.keyTime.ModoDisplay = false;
        this.keyTime.Name = "tecla_FP3";
        this.keyTime.SelectImage = false;
        this.keyTime.Size = new System.Drawing.Size(65, 81);
        this.keyTime.TabIndex = 93;
        this.keyTime.TimerSetMs = 2400D;
        this.keyTime.Title1Color = System.Drawing.Color.White;
        this.keyTime.Title1Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
        this.keyTime.Title1OrigenY = 6;
        this.keyTime.Title1Text = "Variable";
        this.keyTime.Unit0Color = System.Drawing.Color.White;
        this.keyTime.Unit0Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyTime.Unit0OrigenY = 65;
        this.keyTime.Unit0Text = "1 ";
        this.keyTime.Unit1Color = System.Drawing.Color.White;
        this.keyTime.Unit1Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyTime.Unit1OrigenY = 65;
        this.keyTime.Unit1Text = "L/M";
        this.keyTime.Event3Sec += new System.EventHandler(this.keyTime_Event3Sec);
        this.keyTime.Click += new System.EventHandler(this.keyTime_Click);
        // 
        // keyArea
        // 
        this.keyArea.BackColor = System.Drawing.Color.DimGray;
        this.keyArea.Dato0Color = System.Drawing.Color.White;
        this.keyArea.Dato0Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
        this.keyArea.Dato0OrigenY = 61;
        this.keyArea.Dato1Color = System.Drawing.Color.White;
        this.keyArea.Dato1Font = new System.Drawing.Font("Microsoft Sans Serif", 16F);
        this.keyArea.Dato1OrigenY = 30;
        this.keyArea.DatoText = "hola";
        this.keyArea.EnabledTurnText = false;
        this.keyArea.ImageAux = ((System.Drawing.Image)(resources.GetObject("tecla_FP2.ImageAux")));
        this.keyArea.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_FP2.ImageBack1")));
        this.keyArea.ImageBack2 = null;
        this.keyArea.Imagenes = null;
        this.keyArea.Location = new System.Drawing.Point(590, 2);
        this.keyArea.MargenInterTexts = 1;
        this.keyArea.ModoDisplay = false;
        this.keyArea.Name = "tecla_FP2";
        this.keyArea.SelectImage = false;
        this.keyArea.Size = new System.Drawing.Size(65, 81);
        this.keyArea.TabIndex = 92;
        this.keyArea.TimerSetMs = 2400D;
        this.keyArea.Title1Color = System.Drawing.Color.White;
        this.keyArea.Title1Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
        this.keyArea.Title1OrigenY = 6;
        this.keyArea.Title1Text = "Areas";
        this.keyArea.Unit0Color = System.Drawing.Color.White;
        this.keyArea.Unit0Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyArea.Unit0OrigenY = 65;
        this.keyArea.Unit0Text = "1 ";
        this.keyArea.Unit1Color = System.Drawing.Color.White;
        this.keyArea.Unit1Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyArea.Unit1OrigenY = 65;
        this.keyArea.Unit1Text = "Ha";
        this.keyArea.Event3Sec += new System.EventHandler(this.keyArea_Event3Sec);
        this.keyArea.Click += new System.EventHandler(this.keyArea_Click);
        // 
        // keySpeed
        // 
        this.keySpeed.BackColor = System.Drawing.Color.DimGray;
        this.keySpeed.Dato0Color = System.Drawing.Color.White;
        this.keySpeed.Dato0Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
        this.keySpeed.Dato0OrigenY = 61;
        this.keySpeed.Dato1Color = System.Drawing.Color.White;
        this.keySpeed.Dato1Font = new System.Drawing.Font("Microsoft Sans Serif", 20F);
        this.keySpeed.Dato1OrigenY = 30;
        this.keySpeed.DatoText = "0.00";
        this.keySpeed.EnabledTurnText = false;
        this.keySpeed.ImageAux = ((System.Drawing.Image)(resources.GetObject("tecla_Fp.ImageAux")));
        this.keySpeed.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_Fp.ImageBack1")));
        this.keySpeed.ImageBack2 = null;
        this.keySpeed.Imagenes = null;
        this.keySpeed.Location = new System.Drawing.Point(519, 2);
        this.keySpeed.MargenInterTexts = 1;
        this.keySpeed.ModoDisplay = false;
        this.keySpeed.Name = "tecla_Fp";
        this.keySpeed.SelectImage = false;
        this.keySpeed.Size = new System.Drawing.Size(65, 81);
        this.keySpeed.TabIndex = 91;
        this.keySpeed.TimerSetMs = 2400D;
        this.keySpeed.Title1Color = System.Drawing.Color.White;
        this.keySpeed.Title1Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
        this.keySpeed.Title1OrigenY = 6;
        this.keySpeed.Title1Text = "Speed";
        this.keySpeed.Unit0Color = System.Drawing.Color.White;
        this.keySpeed.Unit0Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keySpeed.Unit0OrigenY = 65;
        this.keySpeed.Unit0Text = "1 ";
        this.keySpeed.Unit1Color = System.Drawing.Color.White;
        this.keySpeed.Unit1Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keySpeed.Unit1OrigenY = 65;
        this.keySpeed.Unit1Text = "Km/h";
        this.keySpeed.Click += new System.EventHandler(this.keySpeed_Click);
        // 
        // keyParallel
        // 
        this.keyParallel.BackColor = System.Drawing.Color.DimGray;
        this.keyParallel.Dato0Color = System.Drawing.Color.White;
        this.keyParallel.Dato0Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
        this.keyParallel.Dato0OrigenY = 61;
        this.keyParallel.Dato1Color = System.Drawing.Color.White;
        this.keyParallel.Dato1Font = new System.Drawing.Font("Microsoft Sans Serif", 20F);
        this.keyParallel.Dato1OrigenY = 30;
        this.keyParallel.DatoText = "0.00";
        this.keyParallel.EnabledTurnText = false;
        this.keyParallel.ImageAux = ((System.Drawing.Image)(resources.GetObject("tecla_FP6.ImageAux")));
        this.keyParallel.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_FP6.ImageBack1")));
        this.keyParallel.ImageBack2 = null;
        this.keyParallel.Location = new System.Drawing.Point(216, 2);
        this.keyParallel.MargenInterTexts = 1;
        this.keyParallel.ModoDisplay = false;
        this.keyParallel.Name = "tecla_FP6";
        this.keyParallel.SelectImage = false;
        this.keyParallel.Size = new System.Drawing.Size(65, 81);
        this.keyParallel.TabIndex = 74;
        this.keyParallel.TimerSetMs = 2400D;
        this.keyParallel.Title1Color = System.Drawing.Color.White;
        this.keyParallel.Title1Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
        this.keyParallel.Title1OrigenY = 6;
        this.keyParallel.Title1Text = "Grados";
        this.keyParallel.Unit0Color = System.Drawing.Color.White;
        this.keyParallel.Unit0Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyParallel.Unit0OrigenY = 65;
        this.keyParallel.Unit0Text = "1 ";
        this.keyParallel.Unit1Color = System.Drawing.Color.White;
        this.keyParallel.Unit1Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyParallel.Unit1OrigenY = 70;
        this.keyParallel.Unit1Text = "º";
        this.keyParallel.Click += new System.EventHandler(this.keyParallel_Click);
        // 
        // keyHdop
        // 
        this.keyHdop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.keyHdop.Dato0Color = System.Drawing.Color.White;
        this.keyHdop.Dato0Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
        this.keyHdop.Dato0OrigenY = 61;
        this.keyHdop.Dato1Color = System.Drawing.Color.White;
        this.keyHdop.Dato1Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
        this.keyHdop.Dato1OrigenY = 56;
        this.keyHdop.DatoText = "DMS";
        this.keyHdop.EnabledTurnText = false;
        this.keyHdop.ImageAux = null;
        this.keyHdop.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_FP5.ImageBack1")));
        this.keyHdop.ImageBack2 = ((System.Drawing.Image)(resources.GetObject("tecla_FP5.ImageBack2")));
        this.keyHdop.Location = new System.Drawing.Point(74, 2);
        this.keyHdop.MargenInterTexts = 1;
        this.keyHdop.ModoDisplay = false;
        this.keyHdop.Name = "tecla_FP5";
        this.keyHdop.SelectImage = false;
        this.keyHdop.Size = new System.Drawing.Size(65, 81);
        this.keyHdop.TabIndex = 72;
        this.keyHdop.TimerSetMs = 2400D;
        this.keyHdop.Title1Color = System.Drawing.Color.White;
        this.keyHdop.Title1Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
        this.keyHdop.Title1OrigenY = 55;
        this.keyHdop.Title1Text = "Lat";
        this.keyHdop.Unit0Color = System.Drawing.Color.White;
        this.keyHdop.Unit0Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyHdop.Unit0OrigenY = 65;
        this.keyHdop.Unit0Text = "1 ";
        this.keyHdop.Unit1Color = System.Drawing.Color.White;
        this.keyHdop.Unit1Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyHdop.Unit1OrigenY = 65;
        this.keyHdop.Unit1Text = "º\' \"";
        this.keyHdop.Click += new System.EventHandler(this.keyHdop_Click);
        // 
        // keyGpsStatus
        // 
        this.keyGpsStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.keyGpsStatus.Dato0Color = System.Drawing.Color.White;
        this.keyGpsStatus.Dato0Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
        this.keyGpsStatus.Dato0OrigenY = 61;
        this.keyGpsStatus.Dato1Color = System.Drawing.Color.White;
        this.keyGpsStatus.Dato1Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
        this.keyGpsStatus.Dato1OrigenY = 56;
        this.keyGpsStatus.DatoText = "DMS";
        this.keyGpsStatus.EnabledTurnText = false;
        this.keyGpsStatus.ImageAux = null;
        this.keyGpsStatus.ImageBack1 = ((System.Drawing.Image)(resources.GetObject("tecla_FP7.ImageBack1")));
        this.keyGpsStatus.ImageBack2 = ((System.Drawing.Image)(resources.GetObject("tecla_FP7.ImageBack2")));
        this.keyGpsStatus.Location = new System.Drawing.Point(3, 2);
        this.keyGpsStatus.MargenInterTexts = 1;
        this.keyGpsStatus.ModoDisplay = false;
        this.keyGpsStatus.Name = "tecla_FP7";
        this.keyGpsStatus.SelectImage = false;
        this.keyGpsStatus.Size = new System.Drawing.Size(65, 81);
        this.keyGpsStatus.TabIndex = 58;
        this.keyGpsStatus.TimerSetMs = 2400D;
        this.keyGpsStatus.Title1Color = System.Drawing.Color.White;
        this.keyGpsStatus.Title1Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
        this.keyGpsStatus.Title1OrigenY = 55;
        this.keyGpsStatus.Title1Text = "Lat";
        this.keyGpsStatus.Unit0Color = System.Drawing.Color.White;
        this.keyGpsStatus.Unit0Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyGpsStatus.Unit0OrigenY = 65;
        this.keyGpsStatus.Unit0Text = "1 ";
        this.keyGpsStatus.Unit1Color = System.Drawing.Color.White;
        this.keyGpsStatus.Unit1Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.keyGpsStatus.Unit1OrigenY = 65;
        this.keyGpsStatus.Unit1Text = "º\' \"";
        this.keyGpsStatus.Click += new System.EventHandler(this.keyGpsStatus_Click);
        // 
        // serialPortGps
        // 
        this.serialPortGps.Handshake = System.IO.Ports.Handshake.XOnXOff;
        this.serialPortGps.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPortGps_DataReceived);
        // 
        // panelErrores
        // 
        this.panelErrores.Controls.Add(this.labelDeltaY);
        this.panelErrores.Controls.Add(this.labelDeltaX);
        this.panelErrores.Controls.Add(this.labelTable);
        this.panelErrores.Controls.Add(this.labelErrors);
        this.panelErrores.Controls.Add(this.labelZoom);
        this.panelErrores.Controls.Add(this.labelRate);
        this.panelErrores.Controls.Add(this.labelPoints);
        this.panelErrores.Controls.Add(this.labelStatus);
        this.panelErrores.Controls.Add(this.labelLat);
        this.panelErrores.Controls.Add(this.labelLon);
        this.panelErrores.Controls.Add(this.labelStream);
        this.panelErrores.Location = new System.Drawing.Point(3, 123);
        this.panelErrores.Name = "panelErrores";
        this.panelErrores.Size = new System.Drawing.Size(173, 250);
        // 
        // labelDeltaY
        // 
        this.labelDeltaY.BackColor = System.Drawing.Color.Black;
        this.labelDeltaY.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelDeltaY.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelDeltaY.Location = new System.Drawing.Point(4, 224);
        this.labelDeltaY.Name = "label10";
        this.labelDeltaY.Size = new System.Drawing.Size(164, 20);
        this.labelDeltaY.Text = "Del y: 0";
        // 
        // labelDeltaX
        // 
        this.labelDeltaX.BackColor = System.Drawing.Color.Black;
        this.labelDeltaX.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelDeltaX.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelDeltaX.Location = new System.Drawing.Point(4, 202);
        this.labelDeltaX.Name = "label11";
        this.labelDeltaX.Size = new System.Drawing.Size(164, 20);
        this.labelDeltaX.Text = "Del x: 0";
        // 
        // labelTable
        // 
        this.labelTable.BackColor = System.Drawing.Color.Black;
        this.labelTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelTable.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelTable.Location = new System.Drawing.Point(4, 180);
        this.labelTable.Name = "label16";
        this.labelTable.Size = new System.Drawing.Size(164, 20);
        this.labelTable.Text = "Table: 4096";
        // 
        // labelErrors
        // 
        this.labelErrors.BackColor = System.Drawing.Color.Black;
        this.labelErrors.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelErrors.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelErrors.Location = new System.Drawing.Point(4, 158);
        this.labelErrors.Name = "label14";
        this.labelErrors.Size = new System.Drawing.Size(164, 20);
        this.labelErrors.Text = "Errores: 0";
        // 
        // labelZoom
        // 
        this.labelZoom.BackColor = System.Drawing.Color.Black;
        this.labelZoom.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelZoom.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelZoom.Location = new System.Drawing.Point(4, 136);
        this.labelZoom.Name = "label6";
        this.labelZoom.Size = new System.Drawing.Size(164, 20);
        this.labelZoom.Text = "Zoom: 0";
        // 
        // labelRate
        // 
        this.labelRate.BackColor = System.Drawing.Color.Black;
        this.labelRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelRate.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelRate.Location = new System.Drawing.Point(4, 114);
        this.labelRate.Name = "label8";
        this.labelRate.Size = new System.Drawing.Size(164, 20);
        this.labelRate.Text = "Rate (Hz): 0";
        // 
        // labelPoints
        // 
        this.labelPoints.BackColor = System.Drawing.Color.Black;
        this.labelPoints.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
        this.labelPoints.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.labelPoints.Location = new System.Drawing.Point(4, 92);
        this.labelPoints.Name = "label12";
        this.labelPoints.Size = new System.Drawing.Size(164, 20);
        this.labelPoints.Text = "Puntos : 0";
        // 
        // panelDatos
        // 
        this.panelDatos.BackColor = System.Drawing.Color.Black;
        this.panelDatos.Controls.Add(this.keyGpsStatus);
        this.panelDatos.Controls.Add(this.keyHdop);
        this.panelDatos.Controls.Add(this.keyParallel);
        this.panelDatos.Controls.Add(this.keySpeed);
        this.panelDatos.Controls.Add(this.keyArea);
        this.panelDatos.Controls.Add(this.keyTime);
        this.panelDatos.Controls.Add(this.keyDose);
        this.panelDatos.Controls.Add(this.guideArrow);
        this.panelDatos.Controls.Add(this.keyMaps);
        this.panelDatos.Location = new System.Drawing.Point(0, 33);
        this.panelDatos.Name = "panelDatos";
        this.panelDatos.Size = new System.Drawing.Size(800, 85);
        // 
        // panelCorteVirtual
        // 
        this.panelCorteVirtual.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.panelCorteVirtual.Location = new System.Drawing.Point(0, 443);
        this.panelCorteVirtual.Name = "panelCorteVirtual1";
        this.panelCorteVirtual.SectionActiveColor = System.Drawing.Color.Black;
        this.panelCorteVirtual.SectionCount = 5;
        this.panelCorteVirtual.SectionEnable = true;
        this.panelCorteVirtual.SectionMarginHor = 5;
        this.panelCorteVirtual.SectionMarginInter = 20;
        this.panelCorteVirtual.SectionNoActiveColor = System.Drawing.Color.Red;
        this.panelCorteVirtual.SectionPorcentTopWidthLess = 30;
        this.panelCorteVirtual.SectionTextColor = System.Drawing.Color.Black;
        this.panelCorteVirtual.SectionTextFont = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold);
        this.panelCorteVirtual.SectionWidth = 70;
        this.panelCorteVirtual.Size = new System.Drawing.Size(800, 37);
        this.panelCorteVirtual.TabIndex = 331;
        this.panelCorteVirtual.Click += new System.EventHandler(this.panelCorteVirtual_Click);
        // 
        // labelDate
        // 
        this.labelDate.BackColor = System.Drawing.Color.White;
        this.labelDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        this.labelDate.Location = new System.Drawing.Point(3, 425);
        this.labelDate.Name = "labelDate";
        this.labelDate.Size = new System.Drawing.Size(140, 16);
        this.labelDate.Text = "Null";
        // 
        // pictureBoxCorrect
        // 
        this.pictureBoxCorrect.BackColor = System.Drawing.Color.Navy;
        this.pictureBoxCorrect.Image = ((System.Drawing.Image)(resources.GetObject("er.Image")));
        this.pictureBoxCorrect.Location = new System.Drawing.Point(268, 202);
        this.pictureBoxCorrect.Name = "pictureBox6";
        this.pictureBoxCorrect.Size = new System.Drawing.Size(270, 140);
        this.pictureBoxCorrect.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.pictureBoxCorrect.Visible = false;
        this.pictureBoxCorrect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxCorrect_MouseMove);
        // 
        // MainForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(800, 480);
        this.ControlBox = false;
        this.Controls.Add(this.panelSettingGuie);
        this.Controls.Add(this.pictureBoxCorrect);
        this.Controls.Add(this.labelDate);
        this.Controls.Add(this.panelDatos);
        this.Controls.Add(this.panelErrores);
        this.Controls.Add(this.panelAjustSet);
        this.Controls.Add(this.labelSimulatorInfo);
        this.Controls.Add(this.buttonClear);
        this.Controls.Add(this.buttonRun);
        this.Controls.Add(this.btnSimulator);
        this.Controls.Add(this.btnSave);
        this.Controls.Add(this.btnAdd);
        this.Controls.Add(this.btnLoadAll);
        this.Controls.Add(this.buttonSave);
        this.Controls.Add(this.buttonOtherConfig);
        this.Controls.Add(this.buttonHeadCancel);
        this.Controls.Add(this.buttonGuideCancel);
        this.Controls.Add(this.buttonCamera);
        this.Controls.Add(this.buttonPlay);
        this.Controls.Add(this.buttonFlag);
        this.Controls.Add(this.buttonHead);
        this.Controls.Add(this.buttonCorrect);
        this.Controls.Add(this.buttonGuide);
        this.Controls.Add(this.buttonMenu);
        this.Controls.Add(this.buttonMaps);
        this.Controls.Add(this.buttonZoomIn);
        this.Controls.Add(this.buttonZoomOut);
        this.Controls.Add(this.buttonClose);
        this.Controls.Add(this.buttonConfig);
        this.Controls.Add(this.controlBarLight);
        this.Controls.Add(this.areaPerimetral);
        this.Controls.Add(this.panelCorteVirtual);
        this.Controls.Add(this.panelCamara);
        this.ForeColor = System.Drawing.Color.White;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "MapProcess";
        this.Closed += new System.EventHandler(this.MainForm_Closed);
        this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
        this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
        this.panelSettingGuie.ResumeLayout(false);
        this.panelCamara.ResumeLayout(false);
        this.panelAjustSet.ResumeLayout(false);
        this.panelErrores.ResumeLayout(false);
        this.panelDatos.ResumeLayout(false);
        this.ResumeLayout(false);

    }
	#endregion
    #region  Initializated GPS

    /// <summary>
    /// Both tick baselines are reset so that time and area adding-up starts now rather than
    /// counting the idle interval. Recording is then switched on in WorkState, MapJob and Gps
    /// together.
    /// </summary>
    private void StartMapping()
    {
        lastTimeTick = System.Environment.TickCount;
        lastDistanceTick = System.Environment.TickCount;
        WorkState.IsPlaying = true;
        MapJob.PlayMapeo = true;
        Gps.PlayMapeo = true;

        UpdateButtons();
    }

    /// <summary>
    /// Only a change from playing to paused schedules a save, and only when BackInfo.EnabledMapJob
    /// is set. MapJob and Gps stop recording in any case, and PlayEnabled is kept so section-driven
    /// auto play can restart recording.
    /// </summary>
    private void PauseMapping()
    {
        if (WorkState.IsPlaying)
        {
            WorkState.IsPlaying = false;
            if (BackInfo.EnabledMapJob)
            {
                WorkState.SavePending = true;
            }
        }

        MapJob.PlayMapeo = false;
        Gps.PlayMapeo = false;

        UpdateButtons();

    }

    /// <summary>
    /// Unlike PauseMapping, this also clears PlayEnabled, which stops the section-driven auto start
    /// in TimerTick. It schedules a save unconditionally; the one-second pass writes it if a job is
    /// open.
    /// </summary>
    private void StopMapping()
    {
        lastTimeTick = System.Environment.TickCount;
        WorkState.IsPlaying = false;
        WorkState.PlayEnabled = false;
        MapJob.PlayMapeo = false;
        Gps.PlayMapeo = false;

        WorkState.SavePending = true;

        UpdateButtons();
    }
    #endregion
    #region Botones Principales
    /// <summary>
    /// Play Mapeo
    /// </summary>
    private void PlayMapping()
    {
        // In manual seed-speed mode nothing changes here except the button icons.
        if (!BackInfo.SeedSpeedModoManual)
        {
            // The conditions require a connection and a position signal but no open job, and curve
            // readiness is not checked. Without an open job the user is asked whether to create
            // one named by GetNewJobName; declining leaves play disabled. A new job also resets
            // both warning flags.
            lastTimeTick = System.Environment.TickCount;
            //pregunta por si existe el archivo para ejecutar la captura de puntos
            WorkState.PlayEnabled = CheckConditions(false, false, true, true, true);
            if (WorkState.PlayEnabled)
            {
                if (!WorkState.JobOpen)
                {
                    if (messageBox.MostrarSiNo(BackInfo.Idioma, 16, 24))
                    {
                        CreateJob(GetNewJobName ());
                        lastDistanceTick = System.Environment.TickCount;
                        WorkState.ReferenceWarned = false;
                        WorkState.CapacityWarned = false;
                    }
                    else
                    {
                        WorkState.PlayEnabled = false;
                    }
                }
            }
            // With automatic play/stop on, recording is not started here; TimerTick's sections
            // pass starts and pauses it as sections turn on and off. Otherwise recording follows
            // PlayEnabled at once.
            if (!BackInfo.PlayStopAutoEnable)
            {
                WorkState.IsPlaying = WorkState.PlayEnabled;
                MapJob.PlayMapeo = WorkState.PlayEnabled;
                Gps.PlayMapeo = WorkState.PlayEnabled;
            }

        }

        UpdateButtons();
    }
    #endregion
    /// <summary>
    /// Multiplies the form size by the screen ratios and calls Scale on each top-level control.
    /// TeclaFPSimple buttons then have Left, Top, Height and Width multiplied again by the same
    /// factors.
    /// </summary>
    private void ScaleToScreen()
    {
        this.Width = (int)(this.Width * screenScale.Width);
        this.Height = (int)(this.Height * screenScale.Height);

        foreach (Control control in Controls)
        {
            control.Scale(screenScale);
            if (control is _TeclaFPSimple.TeclaFPSimple)
            {
                ((_TeclaFPSimple.TeclaFPSimple)control).Left = (int)(((_TeclaFPSimple.TeclaFPSimple)control).Left * screenScale.Width);
                ((_TeclaFPSimple.TeclaFPSimple)control).Top = (int)(((_TeclaFPSimple.TeclaFPSimple)control).Top * screenScale.Height);

                ((_TeclaFPSimple.TeclaFPSimple)control).Height = (int)(((_TeclaFPSimple.TeclaFPSimple)control).Height * screenScale.Height);
                ((_TeclaFPSimple.TeclaFPSimple)control).Width = (int)(((_TeclaFPSimple.TeclaFPSimple)control).Width * screenScale.Width);
            }
        }
    }


    /// <summary>
    /// Each block below runs when its own counter passes its limit, so one timer drives several
    /// rates. With TimerPatron 100 ms, limitSecond is 10 and that block runs every 11 ticks, about
    /// 1.1 s. The RMC, save, bar and draw blocks count ticks against BackInfo values directly
    /// instead. Blocks run in source order, so a position set by the RMC block reaches the bar and
    /// draw blocks in the same tick.
    /// </summary>
    private void TimerTick(object sender, System.EventArgs e)
    {
        counterRmc++;
        // RMC/VTG pass: every TimerRMCandVTG + 1 ticks the current position and heading are
        // refreshed, from the simulator file or from the sentences stored by DataReceived.
        if (counterRmc > BackInfo.TimerRMCandVTG)
        {
            counterRmc = 0;
            // In simulator mode the connection flags are forced on and, while play is enabled, one
            // RMC's worth of file data is consumed per pass. Sentences from the serial port are
            // not parsed in this branch.
            if (Gps.SimulatorEnable)
            {
                gpsState.SignalAvailable = true;
                gpsState.SignalUpdated = true;
                Gps.IsSignAvailable = true;

                if (WorkState.PlayEnabled)
                {
                    SimulatorReadNext();
                    //into timer
                    WorkState.CurrentPoint = Gps.PointCurrentUtmRelativeFiltered;
                    WorkState.CurrentAngle = (float)Gps.Grados;
                }
            }
            else
            {
                // A pending RMC is parsed only while Gps reports a signal. With a boom offset
                // (UseCurveMachine), the position comes from CurveMachine once it has a result;
                // until then only the angle is updated and CurrentPoint keeps its previous value.
                if (gpsState.RmcPending && Gps.IsSignAvailable)
                {
                    gpsState.RmcPending = false;
                    Gps.ProcessMsnRMC(gpsState.LastRmcSentence);
                    if (WorkState.UseCurveMachine)
                    {
                        CurveMachine.UpdatePoint(Gps.PointCurrentUtmRelativeFiltered, (float)Gps.Grados);
                        if (CurveMachine.ResuCurveRedy)
                        {
                            WorkState.CurrentPoint = CurveMachine.ResuPoint;
                            WorkState.CurrentAngle = CurveMachine.ResuAngle;
                        }
                        else // NO Redy NMEA Original
                        {
                            WorkState.CurrentAngle = (float)Gps.Grados;
                        }
                    }
                    else
                    {
                        WorkState.CurrentPoint = Gps.PointCurrentUtmRelativeFiltered;
                        WorkState.CurrentAngle = (float)Gps.Grados;
                    }
                }
                // VTG is parsed whenever one is pending, with or without a position signal.
                if (gpsState.VtgPending)
                {
                    gpsState.VtgPending = false;
                    Gps.ProcessMsnVTG(gpsState.LastVtgSentence);
                }
            }
        }

        // Sections pass, about every 300 ms: rotates the map name, repaints section states and, in
        // automatic mode, starts or pauses recording.
        counterSections++;
        if (counterSections > limitSections)
        {
            counterSections = 0;

            keyMaps.RotateNameMap();
            panelCorteVirtual.UpdateSections(MapJob.GetSectionsActiveV0());
            if (BackInfo.PlayStopAutoEnable)
            {
                if (WorkState.PlayEnabled)
                {

                    // Recording starts when any section turns on while idle and pauses when all
                    // are off while recording; both need PlayEnabled, which only the play button
                    // sets.
                    if (MapJob.SectionsAnyActive && !WorkState.IsPlaying)
                    {
                        StartMapping();
                    }
                    if (!MapJob.SectionsAnyActive && WorkState.IsPlaying)
                    {
                        PauseMapping();
                    }

                }
            }


        }

        // Blink pass, about every 500 ms: flips blink, re-arms the correction slide, refreshes
        // diagnostics and flashes the active guide and head icons.
        counterBlink++;
        if (counterBlink > limitBlink)
        {
            counterBlink = 0;


            blink = !blink;
            // blinkCount is zeroed when the correction slide closes. CorrectionReady returns once
            // it exceeds 3, which takes four blink passes; with TimerPatron 100 that is 4 × 6
            // ticks, about 2.4 s.
            if (!WorkState.CorrectionReady)
            {
                blinkCount++;
                if (blinkCount > 3)
                {
                    WorkState.CorrectionReady = true;
                }
            }

            // The diagnostic labels are only updated while the manufacturer info panel is enabled;
            // LoadSettings shows or hides that panel from the same flag.
            if (BackInfo.EnableInfoFabricante)
            {
            labelStatus.Text = "Status: " + WorkState.CurrentAngle.ToString("F");
            labelLat.Text = "Lat: " + WorkState.CurrentPoint.Y.ToString("F");
            labelLon.Text = "Lon: " + WorkState.CurrentPoint.X.ToString("F");

            labelStream.Text = "Stream :  " + MapJob.DiscrPolygonActives + "/" + MapJob.DiscrPolygonAll;

            labelPoints.Text = "Puntos : " + MapJob.CountPointMap();

            labelZoom.Text = "Zoom: " + BackInfo.Zoom.ToString("F");

            labelErrors.Text = "Errores: " + gpsState.ChecksumErrorCount.ToString();
            labelTable.Text = "Table: " + gpsState.ParseErrorCount.ToString();

            labelDeltaX.Text = "Del x: " + Gps.PointSpeedEdgeDelta.X.ToString("F");
            labelDeltaY.Text = "Del y: " + Gps.PointSpeedEdgeDelta.Y.ToString("F");
            }
            // The guide button flashes while a curve or AB line is being recorded; the head button
            // flashes while a headland is recorded and a job is open.
            if (_Curvas.CurvaClass.IsProcessCurve || _Curvas.CurvaClass.IsProcessLine)
            {
                if (blink)
                    buttonGuide.ImageBack0 = Images.GuideBlinkOn();
                else
                    buttonGuide.ImageBack0 = Images.GuideBlinkOff();
            }

            if (_Curvas.CurvaClass.IsProcessHead && WorkState.JobOpen)
            {
                if (blink)
                    buttonHead.ImageBack0 = Images.HeadIdle();
                else
                    buttonHead.ImageBack0 = Images.HeadActive();
            }


            // Feeds the current tick to the three keys that raise Event3Sec.
            keyArea.TimerCurrent = System.Environment.TickCount;
            keyTime.TimerCurrent = System.Environment.TickCount;
            keyDose.TimerCurrent = System.Environment.TickCount;
        }
        counterSecond++;
        // One-second pass: area and product totals, CSV track, pending saves, grid, simulator
        // progress, maximum speed and perimeter updates.
        if (counterSecond > limitSecond)
        {
            counterSecond = 0;

            #region Ahorro fertilizante
            // Area and product are added up only while the GPS has a signal, recording is on and a
            // job is open.
            if (Gps.IsSignAvailable && WorkState.IsPlaying && WorkState.JobOpen)
            {
                int timeCurrent = System.Environment.TickCount - lastDistanceTick;
                lastDistanceTick = System.Environment.TickCount;

                float t = (float)timeCurrent / 1000;
                // Speed is in km/h and width in metres, so dividing by 36000 turns km/h·s·m into
                // hectares (÷3.6 to m/s, ÷10000 to ha). For example, 1.1 s at 10 km/h with a 6 m
                // width adds 1.1 × 10 × 6 / 36000 ≈ 0.00183 ha.
                float distanceMeters = (t * Gps.Speed * workWidth) / 36000;


                workedArea += distanceMeters;

                // Product applied is area × manual dose; it is added to the lot total and taken
                // from the tank level, which is held at zero rather than going negative.
                float fertilizante = distanceMeters * BackInfo.VariDosisManual;
                infoExtra.Lote.Fertilizante += fertilizante;

                BackInfo.LevelTank -= fertilizante;
                if (BackInfo.LevelTank < 0)
                    BackInfo.LevelTank = 0;
            }
            else
            {
                // While not adding up, the baseline follows the clock so that the idle time is not
                // counted when recording resumes.
                lastDistanceTick = System.Environment.TickCount;
            }
            #endregion
            #region Escritura seguimiento de puntos
            // One CSV line is written per pass, and only after MapJob has added new data.
            // Coordinates and numbers use the invariant culture, so the decimal separator is '.'
            // and never clashes with the comma delimiter.
            if (WorkState.JobOpen && MapJob.NewDataWasAdded)
            {
                MapJob.NewDataWasAdded = false;

                System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
                string x = Gps.PointCurrentGradesAbolute.X.ToString("F5", invariant);
                string y = Gps.PointCurrentGradesAbolute.Y.ToString("F5", invariant);
                mapCsv.AddLine(x + "," + y + "," + gpsDate.ToString() + "," + Gps.Speed.ToString("F3", invariant) + "," + BackInfo.AnchoLabor.ToString("F3", invariant) + "," + BackInfo.VariDosisManual.ToString("F3", invariant));
            }
            #endregion
            #region reset Lote manual
            // Performs the save requested by play/stop, warnings or the save counter. In simulator
            // mode the number of RMC sentences played is stored in the header, so LoadJob can
            // later resume the file at the same point through SeekSimulator.
            if (WorkState.SavePending && WorkState.JobOpen)
            {
                WorkState.SavePending = false;

                if (WorkState.SimulatorMode)
                {
                    MapJob.MainFileHeader.OffsetSimulator = Gps.SimulatorMsnCount;
                }
                MapJob.SaveListsToFileV1(true);

                infoExtra.SaveLote(BackInfo.FileToJob);

                infoExtra.Varios.CorrectionAcum = Gps.CorrectionAcum;
                infoExtra.Varios.PointSpeedEdgeDelta = Gps.PointSpeedEdgeDelta;
                infoExtra.SaveVarios(BackInfo.FileToJob);

            }
            #endregion

            // A pending grid reset is used once and then cleared; otherwise the grid only checks
            // the current point.
            if (resetGridPending)
            {
                resetGridPending = false;
                Malla.CheckPoint(WorkState.CurrentPoint,true);
            }
            else
            {
                Malla.CheckPoint(WorkState.CurrentPoint,false);
            }

            //Controlar que se impresione una sola vez al jerachizar el programa
            if (WorkState.CameraMovePending)
            {
                // Moves the external camera window to the top 800×442 area once after
                // buttonCamera_Click launched it.
                talkBar.CamaraMoveWindow(0, 0, 800, 442);
                WorkState.CameraMovePending = false;
            }

            // The false argument selects the compact value-only text; clicks pass true to show
            // labels and units.
            UpdateDisplay(false);

            if (WorkState.SimulatorMode)
            {
                long position, length;
                Gps.GetInfoStreamSimulator(out position, out length);
                // Progress is the read position as a percentage of the stream length: position
                // 25000 of 100000 shows "Playing 25%...".
                int percent = (int)((position * 100) / length);

                labelSimulatorInfo.Text = "Playing " + percent.ToString("D") + "%...";
                // When the file has wrapped in continuous mode, the job is restarted from the
                // first RMC with zeroed totals, recording on and a grid reset pending.
                if (BackInfo.SimulatorContinue && Gps.SimulatorEventEndFile)
                {
                    Gps.SimulatorEventEndFile = false;
                    SimulatorReadFirstRmc();
                    MapJob.CloseMap();
                    infoExtra.Lote.Fertilizante = 0;
                    infoExtra.Lote.Tiempo = 0;
                    workedArea = 0;
                    StartMapping();
                    resetGridPending = true;

                    UpdateButtons();
                }
            }

            if (WorkState.IsPlaying)
            {
                if (Gps.Speed > infoExtra.Lote.SpeedMaxima)
                {
                    infoExtra.Lote.SpeedMaxima = Gps.Speed;
                }
            }
            // The perimeter view only advances above 1 km/h.
            if (areaPerimetral.Visible)
            {
                if (Gps.Speed > 1)
                {
                    areaPerimetral.UpdateInfo(WorkState.CurrentPoint, WorkState.CurrentAngle);
                }
            }
            if (guideMode == TypeCuves.CurvedList)
            {
                _Curvas.CurvaClass.CheckIfInCurveReference();

            }

        }
        counterNmea++;
        // NMEA pass, about every 1.6 s: pending GGA and GSA sentences are parsed here, at a slower
        // rate than RMC.
        if (counterNmea > limitNmea)
        {
            counterNmea = 0;

            if (WorkState.JobOpen)
            {
                Gps.GetSignDirection();
            }

            if (gpsState.GgaPending)
            {
                gpsState.GgaPending = false;
                Gps.ProcessMsnGGA(gpsState.LastGgaSentence);
            }
            if (gpsState.GsaPending)
            {
                gpsState.GsaPending = false;
                Gps.ProcessMsnGSA(gpsState.LastGsaSentence);
            }
        }
        counterClock++;
        // Clock pass, about every 3 s: date label, polygon discrimination, system clock and
        // Gps.UpdatePointEach3Sencod.
        if (counterClock > limitClock)
        {
            counterClock = 0;
            if (Gps.IsSignAvailable)
            {
                // The DateTime constructor throws on out-of-range fields, such as month 0 before
                // any time has been received; the empty catch keeps the previous gpsDate.
                try
                {
                    gpsDate = new DateTime(Gps.TimeAnio, Gps.TimeMes, Gps.TimeDia, Gps.TimeHora, Gps.TimeMin, Gps.TimeSeg);
                    gpsDate = gpsDate.AddHours(BackInfo.HoraAjusteGPS);
                }
                catch
                {
                }
                labelDate.Text = gpsDate.Day.ToString() + "/" + gpsDate.Month.ToString() + "/" + gpsDate.Year.ToString() + "-" + gpsDate.Hour.ToString("D2") + ":" + gpsDate.Minute.ToString("D2") + ":" + gpsDate.Second.ToString("D2");
            }
            else
            {
                labelDate.Text = "Null";
            }

            // The discrimination update only runs while a job is open and recording.
            if (WorkState.JobOpen && WorkState.IsPlaying)
            {
                MapJob.UpdateDiscriminate();
            }

            //escritura en el reloj
            if (((!clockUpdated) && Gps.IsSignAvailable) || BackInfo.HoraToUpdateDevice)
            {
                // HoraToUpdateDevice is cleared before the attempt, so a requested update is tried
                // once. The automatic update repeats every clock pass until SetSystemTime has been
                // called without an exception.
                BackInfo.HoraToUpdateDevice = false;

                SystemTime timeNew = new SystemTime();
                try
                {
                    deviceDate = new DateTime(Gps.TimeAnio, Gps.TimeMes, Gps.TimeDia, Gps.TimeHora, Gps.TimeMin, Gps.TimeSeg);
                    deviceDate = deviceDate.AddHours(BackInfo.HoraAjusteDevice);

                    // GetSystemTime fills the structure first, so DayOfWeek keeps the value it
                    // returned and only the date and time fields are replaced.
                    GetSystemTime(ref timeNew);

                    timeNew.Year = System.Convert.ToUInt16(deviceDate.Year);
                    timeNew.Month = System.Convert.ToUInt16(deviceDate.Month);

                    timeNew.Day = System.Convert.ToUInt16(deviceDate.Day);
                    timeNew.Hour = System.Convert.ToUInt16(deviceDate.Hour);
                    timeNew.Minute = System.Convert.ToUInt16(deviceDate.Minute);
                    timeNew.Second = System.Convert.ToUInt16(deviceDate.Second);
                    timeNew.Milliseconds = System.Convert.ToUInt16(0);

                    SetSystemTime(ref timeNew);

                    clockUpdated = true;
                }
                catch
                {
                }


            }

            Gps.UpdatePointEach3Sencod();
        }
        counterChecks++;
        // Checks pass, about every 5 s: reference-distance and capacity warnings, key-file
        // presence and the work-time counter.
        if (counterChecks > limitChecks)
        {
            counterChecks = 0;

            if (WorkState.JobOpen && WorkState.IsPlaying)
            {
                // Each warning stops recording in MapJob and Gps and schedules a save, but leaves
                // WorkState.IsPlaying set. The warned flag keeps it from repeating until
                // PlayMapping creates a new job and clears the flag.
                if (!Gps.ReferenceDistanceOk && !WorkState.ReferenceWarned)
                {
                    WorkState.SavePending = true;
                    MapJob.PlayMapeo = false;
                    Gps.PlayMapeo = false;
                    messageBox.MostrarOK(BackInfo.Idioma, 20, 168);
                    WorkState.ReferenceWarned = true;
                }
                if (MapJob.LimitCapacityReached && !WorkState.CapacityWarned)
                {
                    WorkState.SavePending = true;
                    MapJob.PlayMapeo = false;
                    Gps.PlayMapeo = false;
                    messageBox.MostrarOK(BackInfo.Idioma, 20, 132);
                    WorkState.CapacityWarned = true;
                }
            }

            // Four consecutive checks with neither key file present close the form; with
            // TimerPatron 100 a check runs every 51 ticks, so this takes about 20 s. Finding
            // either file resets the count.
            bool _fp7 = System.IO.File.Exists(BackInfo.DriveSD + "/FP7.ks");
            bool _fpZoom = System.IO.File.Exists(BackInfo.DriveSD + "/FPZoom.exe");
            if (!skipKeyCheck)
            {
                if ((!_fp7) && (!_fpZoom)) // No hay llave
                {
                    WorkState.MissingKeyCount++;


                    if (WorkState.MissingKeyCount > 3)
                    {

                        this.timerMain.Enabled = false;
                        messageBox.MostrarOK(BackInfo.Idioma, 13, 14);
                        CloseJob();
                        this.Close();
                    }
                }
                else
                {
                    WorkState.MissingKeyCount = 0;
                }
            }

            #region Cronometro de area trabajada

            // Elapsed milliseconds are converted to hours: 5100 ms adds 5100 / 3600000 ≈ 0.00142 h
            // to the lot time.
            if (Gps.IsSignAvailable && WorkState.IsPlaying && WorkState.JobOpen)
            {
                int timeCurrent = System.Environment.TickCount - lastTimeTick;
                lastTimeTick = System.Environment.TickCount;
                double factorHoraMS = timeCurrent / (double)3600000;
                infoExtra.Lote.Tiempo += factorHoraMS;
            }

            #endregion

        }
        // A save is scheduled every TimerSaveMapshp + 1 ticks while a job is open.
        counterSave++;
        if (counterSave > BackInfo.TimerSaveMapshp)
        {
            counterSave = 0;
            if (WorkState.JobOpen)
            {
                WorkState.SavePending = true;
            }
        }
        counterBar++;
        // Bar pass: distance to the guide is recomputed for the current point; NaN or infinite
        // distances are shown as 0 so the bar and arrow always get a finite value.
        if (counterBar > BackInfo.TimerBar)
        {
            counterBar = 0;
            Gps.UpdateDistanceToRectAB0(WorkState.CurrentPoint);
            controlBarLight.EnabledGuia = gpsState.SignalAvailable && Gps.IsSignAvailable;
            if (double.IsNaN(Gps.DistanciaBar) || double.IsInfinity(Gps.DistanciaBar))
                Gps.DistanciaBar = 0;
            controlBarLight.PaintBar(Gps.DistanciaBar, Gps.SignBar);
            guideArrow.UpdateDrawInfo(Gps.DistanciaBar, Gps.SignBar);
        }
        counterDraw++;
        // Draw pass, every TimerShp + 1 ticks: camera, map layers, machine and a form refresh.
        if (counterDraw > BackInfo.TimerShp)
        {
            counterDraw = 0;


            if (BackInfo.EnableInfoFabricante)
            {
                // Rate is 1000 / elapsed ms, so 250 ms between draws shows 4 Hz.
                double elapsed = System.Environment.TickCount - lastDrawTick;
                lastDrawTick = System.Environment.TickCount;
                labelRate.Text = "Rate (Hz): " + (System.Math.Round(1000 / elapsed, 2) ) + " TabUL: ";
            }


                

            #region DRAW

            // The camera follows the current point, zoom and heading. OpenModelView here is paired
            // with CloseModelView after the machine is drawn, and everything in between is drawn
            // in that view.
            _OpenGL.OpenGl.MoveCamara(WorkState.CurrentPoint.X, WorkState.CurrentPoint.Y, zoomGeneral, WorkState.CurrentAngle);
            _OpenGL.OpenGl.OpenModelView();


            if (WorkState.JobOpen) //Hay trabajo activo
            {
                #region Posicionamiento del nuevo punto
                //Seguimiento por la guia de la curva
				if (WorkState.UseCurveMachine)
				{
                    // With a boom offset, MapJob and the curve class only receive positions once
                    // CurveMachine has a result, so nothing is recorded from the raw antenna
                    // point.
                    if (CurveMachine.ResuCurveRedy)
                    {
                        MapJob.PointCurrentRelative = WorkState.CurrentPoint ;

                        _Curvas.CurvaClass.PointCurrentRelative = WorkState.CurrentPoint;
                        _Curvas.CurvaClass.Grados = WorkState.CurrentAngle;
                    }
				}
				else
				{
                    MapJob.PointCurrentRelative = WorkState.CurrentPoint;
                    _Curvas.CurvaClass.PointCurrentRelative = WorkState.CurrentPoint;
                    _Curvas.CurvaClass.Grados = WorkState.CurrentAngle;
				}
                #endregion

                #region Guias
                Gps.UpdateDistanceToRectAB0(WorkState.CurrentPoint);

                #region Change segemnt

                // When the guide moves to a new segment, its two points and trajectories are
                // loaded into Gps so later distance-to-line results refer to that segment.
                _Curvas.CurvaClass.CheckChangeSegemntAndThreeParallel();
                if (_Curvas.CurvaClass.NewChangeOfSegment)
                {
                    _Curvas.CurvaClass.NewChangeOfSegment = false;
                    Gps.LoadNewRect(_Curvas.CurvaClass.SegmentPointA, _Curvas.CurvaClass.SegmentPointB, _Curvas.CurvaClass.SegmentTrajectoryG, _Curvas.CurvaClass.SegmentTrajectoryR);
                }

                #endregion

                #region Draw Mapas

                // Layers are drawn in this order: grid, coverage polygons, curve being recorded,
                // parallels, headland, curve guide, line guide, flags.
                Malla.Draw();

                MapJob.DrawAllPolygones(WorkState.CurrentAngle);

                _Curvas.CurvaClass.DrawCurveInProcess();

                _Curvas.CurvaClass.DrawThreeParalell();

                _Curvas.CurvaClass.DrawGuieHead();

                _Curvas.CurvaClass.DrawGuieCurve();
                _Curvas.CurvaClass.DrawGuieLine();
                

                _Banderas.Bandera.DrawFlag(WorkState.CurrentAngle);
                #endregion
                
                #endregion
            }

            // The machine is drawn even without an open job, so the position is visible before
            // mapping.
            _MachinesFP.MachineFP.DrawMachine(WorkState.CurrentPoint.X, WorkState.CurrentPoint.Y, WorkState.CurrentAngle);


            _OpenGL.OpenGl.CloseModelView();

            #endregion

            //Do it allways 
            this.Refresh();
        }
    }
    #region Cambio Tarea Dosis y Área

    /// <summary>
    /// Refreshes the status keys. evento is true from key clicks and dose buttons, giving texts
    /// with title and unit; the timer passes false for value-only text.
    /// </summary>
    private void UpdateDisplay(bool evento)
    {
        // Latch step under the same lock DataReceived uses: SignalAvailable takes whether any
        // valid sentence arrived since the last call, and the update flag is cleared for the next
        // interval.
        System.Threading.Monitor.Enter(gpsState);
        gpsState.SignalAvailable = gpsState.SignalUpdated;
        gpsState.SignalUpdated = false;
        System.Threading.Monitor.Exit(gpsState);
        keyGpsStatus.SelectImage = gpsState.SignalAvailable;

        if (gpsState.SignalAvailable)
        {
            if (Gps.IsSignAvailable)
            {
                keyGpsStatus.UpdateDato(-1, Gps.TypeSignAvailable + "        Sat = " + Gps.NumberOfGpsUsed);
            }
            else
            {
                keyGpsStatus.UpdateDato(-1, "Sat = " + Gps.NumberOfGpsUsed);
            }
        }
        else
        {
            // With no data arriving, Gps.IsSignAvailable is also cleared, which stops the timer
            // blocks that need a signal.
            keyGpsStatus.UpdateDato(-1, "No Connect");
            Gps.IsSignAvailable = false;
        }
        keyHdop.UpdateDato(-1, Gps.HorizontalDilutionPresicion);

        keyParallel.UpdateDato(-1, _Curvas.CurvaClass.ParallelGuieAbsolute.ToString());

        if (!keySpeed.ModoDisplay)
            keySpeed.UpdateDato(0, Gps.Speed.ToString("F2"), "");
        else
            keySpeed.UpdateDato(0, Gps.Speed.ToString("F2"), "Km/h");

        // The lot's hectares are taken from workedArea here, so a save after this call stores the
        // current area.
        infoExtra.Lote.Hectareas = workedArea;
        switch (keyArea.ItemIndex)
        {
            case 0:
                keyArea.UpdateDato(0, infoExtra.Lote.Hectareas.ToString("F2"));
                break;
            case 1:
                if (evento)
                {
                    if (BackInfo.TypeDosis)
                    {
                        keyArea.UpdateDato(1, mensajes.GetMsn(95), BackInfo.LevelTank.ToString("F0"), mensajes.GetMsn(105));
                    }
                    else
                    {
                        keyArea.UpdateDato(1, mensajes.GetMsn(89), BackInfo.LevelTank.ToString("F0"), mensajes.GetMsn(94));
                    }
                }
                else
                {
                    keyArea.UpdateDato(1, BackInfo.LevelTank.ToString("F0"));
                }
                break;
        }

        int h = 0;
        double m = 0;
        switch (keyTime.ItemIndex)
        {
            case 0:
                // Hours are split into whole hours and minutes: 1.75 h shows "1:45".
                h = (int)infoExtra.Lote.Tiempo;
                m = (float)infoExtra.Lote.Tiempo;
                m -= h;
                m *= 60;
                if (!keyTime.ModoDisplay)
                    keyTime.UpdateDato(0, (h.ToString() + ":" + m.ToString("F0")), "");
                else
                    keyTime.UpdateDato(0, (h.ToString() + ":" + m.ToString("F0")), mensajes.GetMsn(111));
                break;
            case 1:
                m = (float)infoExtra.Lote.Fertilizante;
                // Above 9999 the amount is shown in thousands with three decimals: 12500 shows
                // "12.500" with the larger unit text.
                if (m > 9999)
                {
                    m /= 1000;
                    if (BackInfo.TypeDosis)
                        keyTime.UpdateDato(1, m.ToString("F3"), mensajes.GetMsn(107));
                    else
                        keyTime.UpdateDato(1, m.ToString("F3"), mensajes.GetMsn(137));
                }
                else
                {
                    if (BackInfo.TypeDosis)
                        keyTime.UpdateDato(1, m.ToString("F0"), mensajes.GetMsn(105));
                    else
                        keyTime.UpdateDato(1, m.ToString("F0"), mensajes.GetMsn(94));

                }
                break;
        }

        switch (keyDose.ItemIndex)
        {
            case 0:
                float dosis = 0;
                // The live dose shows 0 at or below 0.1 km/h, otherwise the manual dose setting.
                if (Gps.Speed > (float)0.1)
                {
                    dosis = BackInfo.VariDosisManual;
                }
                if (evento)
                {
                    if (BackInfo.TypeDosis)
                        keyDose.UpdateDato(0, mensajes.GetMsn(34), dosis.ToString("F0"), mensajes.GetMsn(64));
                    else
                        keyDose.UpdateDato(0, mensajes.GetMsn(34), dosis.ToString("F0"), mensajes.GetMsn(63));
                }
                else
                {
                    keyDose.UpdateDato(0, dosis.ToString("F0"));
                }

                break;
            case 1:
                if (evento)
                {
                    if (BackInfo.TypeDosis)
                        keyDose.UpdateDato(1, mensajes.GetMsn(58), BackInfo.VariDosisManual.ToString("F0"), mensajes.GetMsn(64));
                    else
                        keyDose.UpdateDato(1, mensajes.GetMsn(58), BackInfo.VariDosisManual.ToString("F0"), mensajes.GetMsn(63));
                }
                else
                {
                    keyDose.UpdateDato(1, BackInfo.VariDosisManual.ToString("F0"));
                }
                break;
        }
    }
    #endregion
    /// <summary>
    /// Records the last pointer position on the form.
    /// </summary>
    private void MainForm_MouseMove(object sender, MouseEventArgs e)
    {
        LastMousePosition.X = e.X;
        LastMousePosition.Y = e.Y;
    }

    /// <summary>
    /// Sets button icons from state. Guide icon follows guideMode, and NoGuie leaves it unchanged.
    /// Play icon: in manual seed mode it is active or disabled by PlayEnabled; otherwise it is
    /// disabled without a job, and with a job it shows active while recording, ready when enabled
    /// but idle in automatic mode, or stopped.
    /// </summary>
    private void UpdateButtons()
    {
        switch (guideMode)
        {
            case TypeCuves.ABLinedGuieSegment:
                buttonGuide.ImageBack0 = Images.GuideSegment();
                break;
            case TypeCuves.CurvedList:
                buttonGuide.ImageBack0 = Images.GuideCurve();
                break;
            case TypeCuves.ABlined:
                buttonGuide.ImageBack0 = Images.GuideLine();
                break;
        }

        if (BackInfo.SeedSpeedModoManual)
        {
            if (WorkState.PlayEnabled)
            {
                buttonPlay.ImageBack0 = Images.PlayActive();
            }
            else
            {
                buttonPlay.ImageBack0 = Images.PlayDisabled();
            }
        }
        else
        {
            if (WorkState.JobOpen)
            {
                if (BackInfo.PlayStopAutoEnable)
                {
                    if (WorkState.PlayEnabled)
                    {
                        if (WorkState.IsPlaying)
                        {
                            buttonPlay.ImageBack0 = Images.PlayActive();
                        }
                        else
                        {
                            buttonPlay.ImageBack0 = Images.PlayReady();
                        }
                    }
                    else
                    {
                        buttonPlay.ImageBack0 = Images.PlayStopped();
                    }
                }
                else
                {
                    if (WorkState.IsPlaying)
                    {
                        buttonPlay.ImageBack0 = Images.PlayActive();
                    }
                    else
                    {
                        buttonPlay.ImageBack0 = Images.PlayStopped();
                    }
                }
            }
            else
            {
                buttonPlay.ImageBack0 = Images.PlayDisabled();
            }
        }

        keyMaps.SelectImage = WorkState.JobOpen;
        if (WorkState.JobOpen)
        {
            keyMaps.DatoText = BackInfo.FileToJob;
        }
        else
        {
            keyMaps.DatoText = "";
        }

        // The selected dose unit button is shown in green and the dose key unit text matches it.
        if (BackInfo.TypeDosis)
        {
            buttonDoseHectare.ForeColor = System.Drawing.Color.Green;
            buttonDoseLiters.ForeColor = System.Drawing.Color.Navy;
            keyDose.Unit1Text = mensajes.GetMsn(64);
        }
        else
        {
            buttonDoseHectare.ForeColor = System.Drawing.Color.Navy;
            buttonDoseLiters.ForeColor = System.Drawing.Color.Green;
            keyDose.Unit1Text = mensajes.GetMsn(63);
        }

        // The test Run button mirrors Gps.PlayMapeo.
        if (Gps.PlayMapeo)
        {
            buttonRun.Text = "Pause";
        }
        else
        {
            buttonRun.Text = "Run I";
        }
    }


    #region Calculo de variables de equipo
    /// <summary>
    /// Pushes BackInfo settings into Gps, MapJob, the curve, machine, flag and grid classes and
    /// into controls, and derives the timer limits. It runs at start-up and after each dialog that
    /// can change settings.
    /// </summary>
    private void LoadSettings()
    {
        if (BackInfo.SectionsToUse)
        {
            // With sections, the width is their sum: three sections of 3 m give 9 m.
            workWidth = 0;
            for (int i = 0; i < BackInfo.SectionsCount; i++)
            {
                workWidth += (float)BackInfo.SectionsLength[i];
            }
        }
        else
        {
            workWidth = (float)BackInfo.AnchoLabor;
        }

        // Zoom is held between 46.8 and 80; a stored 30 becomes 46.8 and 95 becomes 80.
        if (BackInfo.Zoom < 46)
        {
            BackInfo.Zoom = 46.8;
        }
        if (BackInfo.Zoom > 80)
        {
            BackInfo.Zoom = 80.0;
        }
        // For a 20 m width and zoom 50 this gives 20 / 20 × 50 = 50.
        zoomGeneral = (float)((workWidth / 20f) * BackInfo.Zoom);
        _OpenGL.OpenGl.OpenGlAux(this, System.Drawing.Color.White);
        _OpenGL.OpenGl.EstablecerTamañoPantalla(0, 39, 800, 340);
        _OpenGL.OpenGl.OffsetMachineY = -7;


        // Port name and speed are set here while the port is closed: the constructor has not
        // opened it yet, and the dialog handlers close it before calling LoadSettings. SerialPort
        // rejects a PortName change on an open port.
        serialPortGps.PortName = BackInfo.PortAntenaNumberEx;
        serialPortGps.BaudRate = BackInfo.PortAntenaSpeedEx;
        
        buttonOtherConfig.Visible = BackInfo.EnableKeyOtherConf;
        buttonSave.Visible = BackInfo.EnableInfoSaveFile;
        btnLoadAll.Visible = BackInfo.EnableInfoSaveFile;
        btnAdd.Visible = BackInfo.EnableInfoSaveFile;
        btnSave.Visible = BackInfo.EnableInfoSaveFile;
        panelErrores.Visible = BackInfo.EnableInfoFabricante;

        // The antenna offset is taken as an absolute value capped at 10 and written back: -12
        // becomes 10 here and in BackInfo. Above 0.1 the CurveMachine path is used for positions.
        float antennaOffset = (float)System.Math.Abs(BackInfo.OffsetAntenaY);
        if (antennaOffset > 10)
        {
            antennaOffset = 10;
            BackInfo.OffsetAntenaY = 10;
        }
        CurveMachine.DistanceAntToBotalon = antennaOffset;
        CurveMachine.DistanceToAdd = 0.5f;
        WorkState.UseCurveMachine = false;
		if (antennaOffset > 0.1f)
		{
            WorkState.UseCurveMachine = true;
		}
		


        Gps.AnchoLabor = workWidth;
        Gps.SpeedAverageCount = BackInfo.SpeedAverageCount;
        Gps.GradesAverageCount = BackInfo.GradesAverageCount;
        Gps.Apertura = BackInfo.iApertura;
        Gps.PathWorks = BackInfo.PathRunApplication;

        Gps.FiltroSpeedCeroEnable = BackInfo.FilterSpeedZeroEnable;
        Gps.SpeedUmbralMin = (float)BackInfo.SpeedUmbralMin;
        int antennaType = BackInfo.TypeAntena;
        // Antenna types 5 and above select simulator playback of the file "FLOW\\" plus type − 4,
        // so type 6 plays "FLOW\\2". The stream is reset only when the type changed since the
        // configuration dialog opened.
        if (antennaType >= 5)
        {
            bool reset = false;
            if (previousAntennaType != antennaType)
            {
                reset = true;
            }

            Gps.SimulatorAutoRef = BackInfo.SimulatorAutoRef;
            checkContinua.Checked = BackInfo.SimulatorContinue;
            checkAutoRef.Checked = BackInfo.SimulatorAutoRef;


            antennaType = antennaType - 4;

            //Load simulator

            if (Gps.LoadFileForSimulator("FLOW\\" + antennaType.ToString(), reset))
            {
                labelSimulatorInfo.Visible = true;
                WorkState.SimulatorMode = true;
                SimulatorReadFirstRmc();
            }
            else
            {
                // If the file cannot be loaded, simulator mode is switched off and live input is
                // used.
                messageBox.MostrarOK(BackInfo.Idioma, 15, 169);
                labelSimulatorInfo.Visible = false;
                WorkState.SimulatorMode = false;
                Gps.SimulatorEnable = false;

            }
        }
        else
        {
            labelSimulatorInfo.Visible = false;
            WorkState.SimulatorMode = false;
            Gps.SimulatorEnable = false;
            // Leaving simulator mode disposes any open simulator stream.
            if (Gps.StreamReaderSimulator != null)
            {
                Gps.StreamReaderSimulator.Dispose();
            }
        }
        Gps.DistanceOutReference = (float)BackInfo.DistanceOutReference;

        Gps.PointOffsetAntenaX = 0;
        Gps.PointOffsetAntenaY = 0;

        // Correction state comes from the last lot data loaded into infoExtra, so Gps keeps
        // earlier corrections across reloads.
        Gps.CorrectionAcum = infoExtra.Varios.CorrectionAcum;
        Gps.PointSpeedEdgeDelta = infoExtra.Varios.PointSpeedEdgeDelta;


        // Without a guide mode, the AB line is used.
        if (guideMode == TypeCuves.NoGuie)
            guideMode = TypeCuves.ABlined;

        #region Manejo de listas de MapJob

        MapJob.PathWorks = BackInfo.PathWorks;
        MapJob.WidthWork = workWidth;
        MapJob.ZoomGeneral = zoomGeneral;

        MapJob.ToReferenceToGps = BackInfo.ShpJobToReferenceToGps;
        MapJob.DesDistanceRectToPoint = BackInfo.DesDistanceRectToPoint;
        MapJob.DistanceMinimumTwoPoint = BackInfo.DistanceMinimumTwoPoint;
        MapJob.DistanceMaximumTwoPoint = BackInfo.DistanceMaximumTwoPoint;
        MapJob.ColorNoOverlap = System.Drawing.Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.ColorNoZolapado));
        MapJob.ColorPolygonInProcess = System.Drawing.Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.ColorPalygonInProcess));
        MapJob.FactorOverlap = BackInfo.FactorSolapamiento;
        MapJob.FactorAjusteDiscriminacion = (float)BackInfo.FactorAjusteDiscriminacion;
        MapJob.EnableAllScreen = false;
        MapJob.Alfa = BackInfo.MapShpAlfa;
        MapJob.TypeOfZolapamiento = BackInfo.TypeOfZolapamiento;
        MapJob.DesAngular = (float)BackInfo.DesAngular;

        MapJob.SoftTurnFactor = BackInfo.SoftTurnFactor;
        MapJob.SoftTurnCount = BackInfo.SoftTurnCount;

        MapJob.SectionsOverPorcent = BackInfo.SectionsOverPorcent;

        MapJob.SectionsUpdateArrays(BackInfo.SectionsCount, BackInfo.SectionsLength);
        MapJob.SectionsToUse = BackInfo.SectionsToUse;
        MapJob.SectionsEnablePaint = BackInfo.SectionsEnablePaint;
        #endregion

        #region Instancia de curvaClass
        _Curvas.CurvaClass.PathWorks = BackInfo.PathWorks;
        _Curvas.CurvaClass.AnchoLabor = workWidth;

        _Curvas.CurvaClass.GuieCurveAnchoLine = (float)BackInfo.GuiaCurvaAnchoLinea;
        _Curvas.CurvaClass.GuieCurveColor = System.Drawing.Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.GuiaCurvaColorLinea));
        _Curvas.CurvaClass.GuieCurveZoomInfo = BackInfo.GuiaCurvaZoomInfo;

        _Curvas.CurvaClass.GuieHeadAnchoLine = (float)BackInfo.GuiaHeadAnchoLinea ;
        _Curvas.CurvaClass.GuieHeadColor = System.Drawing.Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.GuiaHeadColorLinea));
        _Curvas.CurvaClass.GuieHeadZoomInfo = BackInfo.GuiaHeadZoomInfo;

        _Curvas.CurvaClass.GuieLineAnchoLine = (float)BackInfo.GuiaLineaAnchoLinea;
        _Curvas.CurvaClass.GuieLineColor = System.Drawing.Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.GuiaLineaColorLinea));
        _Curvas.CurvaClass.GuieLineZoomInfo = BackInfo.GuiaLineaZoomInfo;

        _Curvas.CurvaClass.GuieParallelAnchoLine = (float)BackInfo.GuiaParallelAnchoLinea;
        _Curvas.CurvaClass.GuieParallelColor = System.Drawing.Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.GuiaParallelColorLinea));
        _Curvas.CurvaClass.GuieParallelZoomInfo = BackInfo.GuiaParallelZoomInfo;

        _Curvas.CurvaClass.UmbralCurveDistanceToRect = BackInfo.UmbralCurveDistanceToRect;
        _Curvas.CurvaClass.UmbralCurveDistanceToPointMin = BackInfo.UmbralCurveDistanceToPointMin;
        _Curvas.CurvaClass.UmbralCurveDistanceToPointMax = BackInfo.UmbralCurveDistanceToPointMax;
        _Curvas.CurvaClass.UmbralCurveGradesToRect = BackInfo.UmbralCurveGradesToRect;

        _Curvas.CurvaClass.UmbralHeadDistanceToRect = BackInfo.UmbralHeadDistanceToRect ;
        _Curvas.CurvaClass.UmbralHeadDistanceToPointMin = BackInfo.UmbralHeadDistanceToPointMin ;
        _Curvas.CurvaClass.UmbralHeadDistanceToPointMax = BackInfo.UmbralHeadDistanceToPointMax;
        _Curvas.CurvaClass.UmbralHeadGradesToRect = BackInfo.UmbralHeadGradesToRect ;

        _Curvas.CurvaClass.GuieCorrectionA = BackInfo.GuieCorrectionA;
        _Curvas.CurvaClass.GuieCorrectionB = BackInfo.GuieCorrectionB;
        _Curvas.CurvaClass.ModoGuia = guideMode;
        
        _Curvas.CurvaClass.ExtendGuie = (float)BackInfo.ExtendRectaAB;
        _Curvas.CurvaClass.GuieModoA = BackInfo.GuieModoA ;
        _Curvas.CurvaClass.GuieModoB = BackInfo.GuieModoB ;
        _Curvas.CurvaClass.GuieModoC = BackInfo.GuieModoC ;

        _Curvas.CurvaClass.ControlDoubleA = BackInfo.GuieControlDoubleA;
        _Curvas.CurvaClass.ControlDoubleB = BackInfo.GuieControlDoubleB;
        _Curvas.CurvaClass.ControlDoubleC = BackInfo.GuieControlDoubleC;
        #endregion

        #region Manejo Class machineFP
        _MachinesFP.MachineFP.AnchoLabor = workWidth;

        _MachinesFP.MachineFP.ColorTractor = System.Drawing.Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.MachineColorTractor));
        _MachinesFP.MachineFP.ColorTriangle = System.Drawing.Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.MachineColorTriangle));
        _MachinesFP.MachineFP.ColorBar = System.Drawing.Color.FromArgb(BackInfo.ConvertStringColorToInt(BackInfo.MachineColorBar));

        _MachinesFP.MachineFP.AlfaTractor = BackInfo.MachineAlfaTractor;
        _MachinesFP.MachineFP.AlfaTriangle = BackInfo.MachineAlfaTriangle;
        _MachinesFP.MachineFP.AlfaBar = BackInfo.MachineAlfaBar;
        #endregion

        #region Manejo de Class Bar Gia
        controlBarLight.CmPorLedFino = BackInfo.iCmPorLedF;
        controlBarLight.ModoTrabajoBarra = BackInfo.ModoTrabajoBarra;
        #endregion

        #region Manejo de banderas
        _Banderas.Bandera.PathWorks = BackInfo.PathWorks;
        _Banderas.Bandera.FactorScale = 0.1f;
        _Banderas.Bandera.AlfaBanderin = 0.7f;
        _Banderas.Bandera.AlfaBase = 0.7f;
        _Banderas.Bandera.AlfaMastil = 0.7f;
        _Banderas.Bandera.ColorBanderin = System.Drawing.Color.Red;
        _Banderas.Bandera.ColorMastil = System.Drawing.Color.Black;
        _Banderas.Bandera.ColorBase = System.Drawing.Color.Brown;

        #endregion

        #region Area Perimetral

        // The perimeter view zoom is the map zoom divided by the width.
        areaPerimetral.AnchoLabor = workWidth;
        areaPerimetral.ZoomGeneral = BackInfo.Zoom / workWidth;
        areaPerimetral.ColorLine = MapJob.ColorNoOverlap;
        areaPerimetral.BringToFront();

        #endregion


        #region Malla

        Malla.SizeMalla = 550;
        // Grid squares scale with width: 20 m gives 15 × 20 / 20 = 15.
        Malla.SizeSquare = (15f * workWidth) / 20f;
        Malla.ColorLine = System.Drawing.Color.Black;
        Malla.AlfaLine = 0.3f;
        Malla.FactorCheckDistance = 0.3f;

        #endregion


        #region Corte Virtual
        panelCorteVirtual.SectionEnable = BackInfo.SectionsToUse;
        panelCorteVirtual.SectionCount = BackInfo.SectionsCount;
        panelCorteVirtual.BackColor = System.Drawing.Color.FromArgb(27, 40, 56);
        panelCorteVirtual.SectionActiveColor = System.Drawing.Color.FromArgb(0, 255, 51);
        panelCorteVirtual.SectionNoActiveColor = System.Drawing.Color.FromArgb(255, 0, 51);

        #endregion

        #region Fast Run Mapas
        // With TimerPatron 100 the limits are 50, 30, 15, 10, 5 and 3 ticks, so the checks, clock,
        // NMEA, second, blink and sections passes run about every 5.1, 3.1, 1.6, 1.1, 0.6 and 0.4
        // s.
        timerMain.Interval = BackInfo.TimerPatron;

        limitChecks = 5000 / BackInfo.TimerPatron;
        limitClock = 3000 / BackInfo.TimerPatron;

        limitNmea = 1500 / BackInfo.TimerPatron;

        limitSecond = 1000 / BackInfo.TimerPatron;
        limitBlink = 500 / BackInfo.TimerPatron;
        limitSections = 300 / BackInfo.TimerPatron;


        #endregion
    }
    #endregion

    /// <summary>
    /// Toggles between value-only and labelled display for this key.
    /// </summary>
    private void keyParallel_Click(object sender, System.EventArgs e)
    {
        keyParallel.ModoDisplay = !keyParallel.ModoDisplay;
    }

    private void keySpeed_Click(object sender, System.EventArgs e)
    {
        keySpeed.ModoDisplay = !keySpeed.ModoDisplay;
    }

    /// <summary>
    /// Click cycle: on item 0 the first click turns on the labelled display and the next click
    /// calls RotateItem; on item 1 a click turns the labelled display off and calls RotateItem. The
    /// display is refreshed in labelled form after each click.
    /// </summary>
    private void keyArea_Click(object sender, System.EventArgs e)
    {
        if (keyArea.ItemIndex == 0)
        {
            if (keyArea.ModoDisplay)
            {
                keyArea.RotateItem();
            }
            else
            {
                keyArea.ModoDisplay = true;
            }
        }
        else
        {
            keyArea.ModoDisplay = false;
            keyArea.RotateItem();
        }
        UpdateDisplay(true);
    }

    /// <summary>
    /// Same click cycle as keyArea_Click, here between work time and applied product.
    /// </summary>
    private void keyTime_Click(object sender, System.EventArgs e)
    {
        if (keyTime.ItemIndex == 0)
        {
            if (keyTime.ModoDisplay)
            {
                keyTime.RotateItem();
            }
            else
            {
                keyTime.ModoDisplay = true;
            }
        }
        else
        {
            keyTime.ModoDisplay = false;
            keyTime.RotateItem();
        }
        UpdateDisplay(true);
    }

    /// <summary>
    /// The three menu buttons are shown and hidden together; buttonMenu_MouseDown uses
    /// buttonMaps.Visible as the menu state.
    /// </summary>
    private void HideMenu()
    {
        buttonConfig.Visible = false;
        buttonMaps.Visible = false;
        buttonClose.Visible = false;
    }
    private void ShowMenu()
    {
        buttonConfig.Visible = true;
        buttonMaps.Visible = true;
        buttonClose.Visible = true;
    }

    /// <summary>
    /// carga todos los datos para trabajar
    /// </summary>
    /// <param name="path"></param>
    private void LoadJob(string path, bool process, TypesPoint.TypeCuves oldGuie)
    {
        // Opens an existing job: lists, reference point, guides, lot totals, flags and CSV track.
        // process with oldGuie lets a guide type chosen in configuration replace the one stored in
        // the header. If the current position lies too far from the job's reference, the job is
        // dropped and the lists are cleared.
        BackInfo.FileToJob = path;

        WorkState.ListsLoaded = MapJob.LoadListsFromFileV1(BackInfo.FileToJob);


        // The file's reference replaces the current one, and ProcessPosition then gives the
        // position relative to it.
        Gps.PointReferenceGrade = MapJob.PointReference;

        TypesPoint.CPointF acum = Gps.ProcessPosition();


        bool noError = true;
        // The limit is DistanceOutReference × 1000 on either axis: a setting of 5 rejects any
        // offset above 5000.
        if ((System.Math.Abs(acum.Y) > BackInfo.DistanceOutReference * 1000) ||
            (System.Math.Abs(acum.X) > BackInfo.DistanceOutReference * 1000))
        {
            noError = false;
            // The reference is moved to the current position so later work is not measured from
            // the rejected job's origin.
            Gps.SetPointReference();
        }
        if (noError)
        {
            if (process)
            {
                // Only configuration reloads pass process true; the header's guide type is then
                // overwritten when the configured type differs from the type before the dialog.
                if (oldGuie != BackInfo.TypeOfGuie)
                {
                    MapJob.MainFileHeader.TypeGuie = (int)BackInfo.TypeOfGuie;
                }
            }
            // The header's stored integer is converted back to the guide mode, and the matching
            // curve or line guide is loaded.
            guideMode = (TypesPoint.TypeCuves)MapJob.MainFileHeader.TypeGuie;

            _Curvas.CurvaClass.LoadListsFromFile(BackInfo.FileToJob);
            _Curvas.CurvaClass.ModoGuia = guideMode;
            switch (guideMode)
            {
                case TypesPoint.TypeCuves.CurvedList:
                case TypeCuves.ABLinedGuieSegment:
                    _Curvas.CurvaClass.LoadCurveGuie();
                    break;
                case TypesPoint.TypeCuves.ABlined:
                    _Curvas.CurvaClass.LoadLineGuie();
                    break;
            }

            #region loat data Lote ShpExtra
            infoExtra.GetLoteFromFile(BackInfo.FileToJob);
            infoExtra.GetVariosFromFile(BackInfo.FileToJob);

            Gps.CorrectionAcum = infoExtra.Varios.CorrectionAcum;
            Gps.PointSpeedEdgeDelta = infoExtra.Varios.PointSpeedEdgeDelta;
            #endregion
            // The area total restarts from the saved lot value, so adding-up continues where the
            // job stopped.
            workedArea = (float)infoExtra.Lote.Hectareas;

            _Banderas.Bandera.LoadFromFile1(BackInfo.FileToJob);


            Malla.CheckPoint(WorkState.CurrentPoint,true);

            mapCsv.OpenFile(BackInfo.FileToJob);

            WorkState.JobOpen = true;
            // In simulator mode, playback resumes after the number of RMC sentences stored at the
            // last save.
            if (WorkState.SimulatorMode) // ModoSimulator
            {
                SeekSimulator(MapJob.MainFileHeader.OffsetSimulator);
            }

            MapJob.UpdateDiscriminate();

            CurveMachine.Reset();
        }
        else
        {
            WorkState.JobOpen = false;
            ClearJob();
            messageBox.MostrarOK(BackInfo.Idioma, 25, 286);
        }
    }
    /// <summary>
    /// Creates a new job at the current position. The reference point is set first because MapJob
    /// stores it in the new file; then each component creates its files and the lot data is reset
    /// and saved.
    /// </summary>
    private void CreateJob(string path)
    {
        workedArea = 0;

        BackInfo.FileToJob = path;

        Gps.SetPointReference();
        MapJob.CreateNewWork(BackInfo.FileToJob, Gps.PointReferenceGrade);


        _Curvas.CurvaClass.CreateNewWork(BackInfo.FileToJob);
        _Banderas.Bandera.CreateNewWork(BackInfo.FileToJob);

        #region create lote shpExtra


        
        infoExtra.ResetLote();

        infoExtra.SaveLote(BackInfo.FileToJob);
        #endregion

        Malla.CheckPoint(WorkState.CurrentPoint, true);
        mapCsv.CreateNewWork(BackInfo.FileToJob);
        // Two header lines are written to the CSV: a generic one, then one whose dose column names
        // the selected unit.
        mapCsv.AddLine("x,y,time,kmh,ancho,Dosis");

        if (BackInfo.TypeDosis)
            mapCsv.AddLine("x,y,time,kmh,ancho,L/Ha");
        else
            mapCsv.AddLine("x,y,time,kmh,ancho,L/m");

        WorkState.JobOpen = true;

        CurveMachine.Reset();
    }

    /// <summary>
    /// Clears the in-memory lists and area only; files are not touched.
    /// </summary>
    private void ClearJob()
    {
        workedArea = 0;

        MapJob.ClearAllLists();
        _Curvas.CurvaClass.ClearAllList();
        _Banderas.Bandera.ClearListBanderas();
    }
    /// <summary>
    /// Returns the message-39 prefix with the first two-digit index that has no .any file: if 00
    /// and 01 exist, the result ends in 02. From 100 on, the index has three digits.
    /// </summary>
    private string GetNewJobName ()
    {
        string perfil = mensajes.GetMsn (101);
        bool existeFile;
        int i = 0;
        bool searching = true;
        while (searching)
        {
            perfil = mensajes.GetMsn(39) + i.ToString("D2");
            existeFile = System.IO.File.Exists(BackInfo.PathWorks + "/" + perfil + ".any");
            if (!existeFile)
            {
                break;
            }
            i++;
        }
        return perfil;
    }

    /// <summary>
    /// Same click cycle as keyArea_Click, here between live and manual dose.
    /// </summary>
    private void keyDose_Click(object sender, System.EventArgs e)
    {
        if (keyDose.ItemIndex == 0)
        {
            if (keyDose.ModoDisplay)
            {
                keyDose.RotateItem();
            }
            else
            {
                keyDose.ModoDisplay = true;
            }
        }
        else
        {
            keyDose.ModoDisplay = false;
            keyDose.RotateItem();
        }
        UpdateDisplay(true);
    }
    /// <summary>
    /// se ha seleccionado el ingreso de dosis con liquido en l/m
    /// </summary>
    private void buttonDoseLiters_Click(object sender, System.EventArgs e)
    {
        // TypeDosis false selects the per-metre unit; the refreshes update the labels and the
        // highlighted unit button.
        panelSettingGuie.Visible = false;
        BackInfo.TypeDosis = false;
        UpdateDisplay(true);
        UpdateButtons();
    }
    /// <summary>
    /// Se ha seleccionado para ingresar el tipo de dosis de producto en liquido/Ha
    /// </summary>
    private void buttonDoseHectare_Click(object sender, System.EventArgs e)
    {
        // TypeDosis true selects the per-hectare unit.
        panelSettingGuie.Visible = false;
        BackInfo.TypeDosis = true;
        UpdateDisplay(true);
        UpdateButtons();
    }
    /// <summary>
    /// agregar punto de viraje
    /// </summary>
    private void buttonFlag_Click(object sender, System.EventArgs e)
    {
        // The conditions require an open job. The flag is added at the current point and the flag
        // file is rewritten at once.
        if (CheckConditions(false, false, false, !WorkState.UseCurveMachine, true))
        {
            _Banderas.Bandera.SumarBandera(WorkState.CurrentPoint);
            _Banderas.Bandera.SaveToFile1(BackInfo.FileToJob);
        }
    }

    private void keyHdop_Click(object sender, System.EventArgs e)
    {

    }

    private void MainForm_Closed(object sender, System.EventArgs e)
    {
    }
    /// <summary>
    /// Viualizar la cámara
    /// </summary>
    private void buttonCamera_Click(object sender, System.EventArgs e)
    {

        try
        {
            // The camera program is launched only if it is next to the application, and the
            // timer's next one-second pass moves its window. Any launch exception shows a message
            // instead.
            if (System.IO.File.Exists(BackInfo.PathRunApplication + "/CamaraFP5.exe"))
            {
                talkBar.CamaraOpen(BackInfo.PathRunApplication + "/CamaraFP5.exe");
                WorkState.CameraMovePending = true;
                panelCamara.Visible = true;
                panelCamara.BringToFront();
            }
            else
            {
                messageBox.MostrarOK(BackInfo.Idioma, 59, 54);
            }

        }
        catch
        {
            messageBox.MostrarOK(BackInfo.Idioma, 69, 70);
        }



    }

    /// <summary>
    /// Cargar nuevo mapa
    /// </summary>
    private void OpenMaps_Click(object sender, System.EventArgs e)
    {

        // Map selection is refused while recording. The timer and port stop and the current job is
        // closed (and saved) before the list is shown, so the dialog sees the files as written.
        if (!WorkState.IsPlaying)
        {
            // Remembers whether a job was open so that choosing no action can reopen it.
            bool tempo = WorkState.JobOpen;
            EnableTimerAndPort(false);
            CloseJob();
            _SelectItemFP.SelectItemFP itemC = new _SelectItemFP.SelectItemFP(BackInfo.PathWorks, ".any", Images.MapsIcon(), tempo);
            itemC.ShowDialog();
            _SelectItemFP.GestionMapStates keyTask = itemC.ResuKeyGestionMap;
            string newName = itemC.NameNewMap;
            string itemSelected = itemC.ItemSelected;
            itemC.Close();

            // Settings are reapplied before a job opens because LoadJob and CreateJob rely on the
            // width, zoom and simulator state set there.
            LoadSettings();
            MapJob.EnableAllScreen = false;
            MapJob.ZoomGeneral = zoomGeneral;

            switch (keyTask)
            {
                case _SelectItemFP.GestionMapStates.New:
                    if (CheckConditions(false, false, true, true, true))
                    {
                        CreateJob(newName);
                    }
                    break;
                case _SelectItemFP.GestionMapStates.Open:
                    if (CheckConditions(false, false, true, true, true))
                    {
                        LoadJob(itemSelected,false,TypeCuves.NoGuie);
                    }
                    break;
                case _SelectItemFP.GestionMapStates.Inerte:
                    // With no action chosen, the previous job is reopened if there was one;
                    // otherwise the lists are cleared.
                    if (tempo)
                    {
                        if (CheckConditions(false, false, true, true, true))
                        {
                            LoadJob(BackInfo.FileToJob, false, TypeCuves.NoGuie);
                        }
                    }
                    else
                    {
                        ClearJob();
                    }
                    break;
            }
            // Positions are synced again so the first draw after the dialog uses the current
            // point.
            MapJob.PointCurrentRelative = WorkState.CurrentPoint;

            _Curvas.CurvaClass.PointCurrentRelative = WorkState.CurrentPoint;
            _Curvas.CurvaClass.Grados = WorkState.CurrentAngle;


            buttonMenu.ImageBack0 = Images.MenuClosed();
            UpdateButtons();

            EnableTimerAndPort(true);

        }
        else
        {
            messageBox.MostrarOK(BackInfo.Idioma, 16, 59);
        }

    }

    /// <summary>
    /// Checks the preconditions for an action and shows the first failing reason. Capacity is
    /// checked on its own, so its message can appear together with one from the chain that follows:
    /// connection, then position signal, then open job, then either the guide check or the curve
    /// check.
    /// </summary>
    private bool CheckConditions(bool allowNoConnection, bool allowNoSignal, bool allowNoJob, bool allowCurveNotReady, bool skipGuideCheck)
    {
        bool ok = true;
        if (MapJob.LimitCapacityReached)
        {
            messageBox.MostrarOK(BackInfo.Idioma, 20, 132);
            ok = false;
        }

        if (!(gpsState.SignalAvailable || allowNoConnection))
        {
            messageBox.MostrarOK(BackInfo.Idioma, 20, 21);
            ok = false;
        }
        else
        {
            if (!(Gps.IsSignAvailable || allowNoSignal))
            {
                messageBox.MostrarOK(BackInfo.Idioma, 20, 22);
                ok = false;
            }
            else
            {

                if (!(WorkState.JobOpen || allowNoJob))
                {
                    messageBox.MostrarOK(BackInfo.Idioma, 16, 63);
                    ok = false;
                }
                else
                {
                    // skipGuideCheck true skips the loaded-guide check and tests CurveMachine
                    // readiness instead; allowCurveNotReady only matters on that path.
                    if (!skipGuideCheck)
                    {
                        if (guideMode == TypeCuves.ABlined)
                        {
                            if (!_Curvas.CurvaClass.IsLineABLoad())
                            {
                                messageBox.MostrarOK(BackInfo.Idioma, 198, 199);
                                ok = false;
                            }
                        }
                        else
                        {
                            if (guideMode == TypeCuves.CurvedList || guideMode == TypeCuves.ABLinedGuieSegment)
                            {
                                if (!(_Curvas.CurvaClass.IsLineCurveLoad() || _Curvas.CurvaClass.IsLineCurveIdentyLoad()))
                                {
                                    messageBox.MostrarOK(BackInfo.Idioma, 198, 199);
                                    ok = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!CurveMachine.ResuCurveRedy && !allowCurveNotReady)
                        {
                            messageBox.MostrarOK(BackInfo.Idioma, 16, 223);
                            ok = false;
                        }
                    }
                }
            }
        }
        return ok;
    }

    /// <summary>
    /// dosis
    /// </summary>
    private void pictureBoxDose_Click(object sender, System.EventArgs e)
    {
        // Asks for a new manual dose with a prompt that matches the unit. The entry must parse as
        // a whole number: "2.5" fails and shows a message, leaving the dose unchanged. The
        // settings panel closes whatever the result.
        string msg;
        if (BackInfo.TypeDosis)
        {
            msg = mensajes.GetMsn(38);
        }
        else
        {
            msg = mensajes.GetMsn(41);
        }
        CMensajesFP.CEnterValue d = new CMensajesFP.CEnterValue(msg, BackInfo.VariDosisManual.ToString());
        d.ShowDialog();
        if (d.Resu)
        {
            try
            {
                BackInfo.VariDosisManual = System.Convert.ToInt32(d.ResuValue);
            }
            catch
            {
                messageBox.MostrarOK(BackInfo.Idioma, 6, 7);
            }
        }

        d.Close();
        panelSettingGuie.Visible = false;
    }

    /// <summary>
    /// Reads the SD file one byte per character, so each byte becomes the character with that code.
    /// Any error returns the text "null", which CheckKeyV1 and CheckKeyV2 test for.
    /// </summary>
    private string ReadFileFromSd(string q)
    {
        try
        {
            using (System.IO.BinaryReader Reader = new System.IO.BinaryReader(System.IO.File.OpenRead(BackInfo.DriveSD + "/" + q)))
            {
                string mensaje = string.Empty;
                while (Reader.BaseStream.Position < Reader.BaseStream.Length)
                {
                    byte read = Reader.ReadByte();
                    mensaje += (char)read;
                }
                Reader.Close();
                return mensaje;
            }

        }
        catch
        {
            return "null";
        }
    }

    /// <summary>
    /// Produces one digit per input character, so the output is as long as the input. Each position
    /// combines its character and the next one with characters 1 and 2 of the input, truncated to a
    /// byte; the first decimal digit of that byte is appended. An input shorter than three
    /// characters throws and returns "null".
    /// </summary>
    private string ComputeKey(string clavePrivada)
    {
        try
        {
            string KK = string.Empty;
            for (int i = 0; i < clavePrivada.Length; i++)
            {
                // Characters 1 and 2 are the same for every position; a zero byte is replaced so
                // the multiplier and offset are not zero.
                byte valor1 = (byte)clavePrivada[1];
                if (valor1 == 0) valor1 = 5;

                byte valor2 = (byte)clavePrivada[2];
                if (valor2 == 0) valor2 = 3;

                byte valorfinal = 1;

                // The last position has no next character and always contributes "1".
                if (i < clavePrivada.Length - 1)
                    valorfinal = (byte)(((byte)clavePrivada[i] + (byte)clavePrivada[i + 1]) * valor1 + valor2);

                KK += string.Format("{0}", valorfinal)[0];

            }
            return KK;
        }
        catch
        {
            return "null";
        }
    }

    /// <summary>
    /// Works on the first 20 characters; a shorter input throws and returns "null". The bytes are
    /// permuted by position, XORed with the input, and each adjacent pair then becomes one digit,
    /// giving a 20-character result.
    /// </summary>
    private string ComputeKeyV2(string mensaje)
    {
        #region
        try
        {
            string KKCalculated = string.Empty;
            byte[] cdata = new byte[20];
            byte[] cdata2 = new byte[20];
            byte[] cdataInvert = new byte[20];
            //Message
            for (int i = 0; i < 20; i++)
            {
                cdata[i] = (byte)mensaje[i];
                cdata2[i] = (byte)mensaje[i];
                cdataInvert[i] = (byte)mensaje[i];
            }
            //Swap inverse
            for (int i = 0; i < 20; i++)
            {
                // The paired position depends on the byte value times its index, modulo 20. Both
                // positions are written, so later iterations can overwrite earlier swaps.
                int _pos = ((cdata[i] * i) % 20);
                cdataInvert[_pos] = cdata[i];
                cdataInvert[i] = cdata[_pos];

            }
            //Add inverse
            for (int i = 0; i < 20; i++)
            {
                cdataInvert[i] = (byte)(cdataInvert[i] ^ cdata[i]);
            }
            //calculate key
            for (int i = 0; i < 20; i++)
            {
                // These factors only use fixed positions, so they are the same for every output
                // digit.
                byte factor1 = cdata[0];
                byte factor2 = cdataInvert[1];
                byte factor3 = (byte)(cdataInvert[2] ^ cdataInvert[3]);
                byte factor4 = (byte)(cdataInvert[4] * cdataInvert[5]);
                byte factor5 = cdataInvert[7];

                byte factorfinal = 0;

                // The last position keeps factorfinal 0 and contributes "0".
                if (i < (20 - 1))
                {
                    factorfinal = (byte)(((byte)(cdataInvert[i] + cdataInvert[i + 1]) * factor1 + factor2));
                    factorfinal += (byte)((factor3)+factor4 + factor5);
                }


                KKCalculated += string.Format("{0}", factorfinal)[0];

            }
            return KKCalculated;
        }
        catch
        {
            return "null";
        }
        #endregion
    }


    /// <summary>
    /// Matches only when neither side is the "null" error text and both strings are equal.
    /// </summary>
    private bool CheckKeyV1()
    {
        #region
        string k3 = ComputeKey(cardIdV1.GetStringCardID(BackInfo.DSK));

        string kxx = ReadFileFromSd("key.txt");


        if (kxx != "null" && k3 != "null")
        {
            if (k3 == kxx)
                return true;
            else
                return false;

        }
        else
            return false;
        #endregion
    }
    /// <summary>
    /// Same comparison, using the second card ID reader and FP7.ks.
    /// </summary>
    private bool CheckKeyV2()
    {
        #region
        string k4 = ComputeKeyV2(cardIdV2.GetStringCardID(BackInfo.DSK));
        string kxx = ReadFileFromSd("FP7.ks");

        if (kxx != "null" && k4 != "null")
        {
            if (k4 == kxx)
                return true;
            else
                return false;
        }
        else
            return false;
        #endregion
    }
    /// <summary>
    /// Refused while recording. BackInfo is saved before the dialog so it starts from current
    /// values, and reloaded and saved again afterwards; an open job is then reopened with the new
    /// settings.
    /// </summary>
    private void buttonOtherConfig_Click(object sender, System.EventArgs e)
    {
        if (!WorkState.IsPlaying)
        {
            EnableTimerAndPort(false);
            BackInfo.SaveToRegistry();
            OtherConfigurations.ConfigurationMain set = new OtherConfigurations.ConfigurationMain();
            set.ShowDialog();
            set.Close();

            LoadSettings();
            BackInfo.SaveToRegistry();

            if (WorkState.JobOpen == true)
            {
                LoadJob(BackInfo.FileToJob, false, TypeCuves.NoGuie);
            }
            else
            {
                ClearJob();
            }

            EnableTimerAndPort(true);

        }
        else
        {
            messageBox.MostrarOK(BackInfo.Idioma, 16, 59);
        }


    }
    /// <summary>
    /// Starts or stops the timer together with the GPS port, so ticks never run against a closed
    /// port during dialogs.
    /// </summary>
    private void EnableTimerAndPort(bool b)
    {
        timerMain.Enabled = b;
        if (b)
        {
            try
            {
                // Up to ten attempts are made to open the port. The input buffer is discarded
                // after opening so stale bytes are not parsed. An exception ends the attempts and
                // shows a message.
                for (int i = 0; i < 10; i++)
                {
                    if (!serialPortGps.IsOpen)
                    {
                        serialPortGps.Open();
                        serialPortGps.DiscardInBuffer();
                    }
                    if (serialPortGps.IsOpen)
                        break;

                }
            }
            catch
            {
                messageBox.MostrarOK(BackInfo.Idioma, 36, 37);
            }


        }
        else
        {
            // Pending input is discarded before closing.
            try
            {
                if (serialPortGps.IsOpen)
                {
                    serialPortGps.DiscardInBuffer();
                    serialPortGps.Close();
                }
            }
            catch
            {
                messageBox.MostrarOK(BackInfo.Idioma, 36, 150);
            }
        }
    }
    private void keyGpsStatus_Click(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// finalizar cámara
    /// </summary>
    private void buttonCloseCamera_Click(object sender, System.EventArgs e)
    {
        talkBar.CamaraClose();
        panelCamara.Visible = false;
    }

    /// <summary>
    /// Guardar archivo
    /// </summary>
    private void buttonSave_Click(object sender, System.EventArgs e)
    {
        // Saves and closes the current job through CloseJob.
        CloseJob();
    }

    /// <summary>
    /// Recargar los datos del archivo
    /// </summary>
    private void btnLoadAll_Click(object sender, System.EventArgs e)
    {
        // Reloads the job's lists from its file.
        WorkState.ListsLoaded = MapJob.LoadListsFromFileV1(BackInfo.FileToJob);
    }

    private void btnSave_Click(object sender, System.EventArgs e)
    {


    }


    /// <summary>
    /// Test control: toggles only Gps.PlayMapeo, leaving WorkState and MapJob unchanged.
    /// </summary>
    private void buttonRun_Click(object sender, System.EventArgs e)
    {
        Gps.PlayMapeo = !Gps.PlayMapeo;
        if (Gps.PlayMapeo)
        {
            buttonRun.Text = "Pause";
        }
        else
        {
            buttonRun.Text = "Run";
        }
    }

    private void btnSimulator_Click(object sender, System.EventArgs e)
    {
        Gps.ResetSimulator();
        buttonRun.Text = "Run";

    }

    /// <summary>
    /// Test control: closes the map, zeroes the lot totals and pauses, which schedules a save when
    /// recording was on.
    /// </summary>
    private void buttonClear_Click(object sender, System.EventArgs e)
    {
        MapJob.CloseMap();
        workedArea = 0;

        infoExtra.Lote.Hectareas = 0;
        infoExtra.Lote.SpeedMaxima = 0;
        infoExtra.Lote.Fertilizante = 0;
        infoExtra.Lote.Tiempo = 0;

        PauseMapping();
    }

    /// <summary>
    /// Simulator options are written straight into BackInfo, which is saved with the other
    /// settings.
    /// </summary>
    private void checkContinua_CheckStateChanged(object sender, System.EventArgs e)
    {
        BackInfo.SimulatorContinue = checkContinua.Checked;
    }

    private void checkAutoRef_CheckStateChanged(object sender, System.EventArgs e)
    {
        Gps.SimulatorAutoRef = checkAutoRef.Checked;
        BackInfo.SimulatorAutoRef = Gps.SimulatorAutoRef;
    }

    private void buttonCloseAjust_Click(object sender, System.EventArgs e)
    {
        panelAjustSet.Visible = false;
    }

    /// <summary>
    /// Shows or hides the three test buttons.
    /// </summary>
    private void checkCorrect_CheckStateChanged(object sender, System.EventArgs e)
    {
        buttonRun.Visible = checkCorrect.Checked;
        btnSimulator.Visible = checkCorrect.Checked;
        buttonClear.Visible = checkCorrect.Checked;
    }

    /// <summary>
    /// Registry settings are saved even with no job open. When a job is open, the map, lot data,
    /// correction state and CSV are written and closed before the lists are cleared.
    /// </summary>
    private void CloseJob()
    {
        BackInfo.SaveToRegistry();
        if (WorkState.JobOpen)
        {
            WorkState.JobOpen = false;


            Gps.ReferenceActive = false;
            MapJob.CloseMap();

            infoExtra.SaveLote(BackInfo.FileToJob);
            infoExtra.Varios.CorrectionAcum = Gps.CorrectionAcum;
            infoExtra.Varios.PointSpeedEdgeDelta = Gps.PointSpeedEdgeDelta;
            infoExtra.SaveVarios(BackInfo.FileToJob);
            mapCsv.CloseFile();
        }
        ClearJob();
        HideMenu();

        buttonMenu.ImageBack0 = Images.MenuClosed();
        UpdateButtons();
    }


    /// <summary>
    /// Leaving this empty skips the default background fill, so Refresh repaints without first
    /// clearing to BackColor.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    /// <summary>
    ///  Start RMS reception.
    /// </summary>
    private void serialPortGps_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
    {
        // Reads all waiting bytes, adds them to serialBuffer and handles every complete line. Any
        // exception is counted as a parse error and the rest of that read is dropped.
        try
        {
            string msn = string.Empty;
            string data = string.Empty;
            int length = serialPortGps.BytesToRead;
            byte[] buffer = new byte[length];
            //Read do array
            serialPortGps.Read(buffer, 0, length);
            // NMEA is ASCII, so UTF-8 decoding keeps the text as sent.
            data = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);

            serialBuffer += data;

            // If serialBuffer holds "A\nB\n$GP", lines A and B are handled and "$GP" stays in the
            // buffer for the next read; with no '\n' yet, everything stays buffered.
            string[] datosFinal = serialBuffer.Split('\n');
            if (datosFinal.Length > 1)
            {
                serialBuffer = datosFinal[datosFinal.Length - 1];
                for (int i = 0; i < datosFinal.Length - 1; i++)
                {
                    // Lines of 10 characters or fewer are ignored.
                    if (datosFinal[i].Length > 10)
                    {
                        #region Comprobar checksum match
                        // The checksum carried in the line is compared with one computed over the
                        // line, after parsing the computed hex text to a byte.
                        byte cs = _FuncionesRS232.CFuncionesRS232.ChecksumNMEAExtract(datosFinal[i]);
                        if (cs == byte.Parse(
                            _FuncionesRS232.CFuncionesRS232.ChecksumNMEAGenerar(datosFinal[i]), System.Globalization.NumberStyles.HexNumber))
                        #endregion
                        {
                            // The lock matches UpdateDisplay's, so the connection flags are not
                            // copied halfway through an update.
                            System.Threading.Monitor.Enter(gpsState);

                            gpsState.SignalAvailable = true;
                            gpsState.SignalUpdated = true;
                            #region Separar tramas
                            // Characters 3 to 5 give the sentence type after any two-letter
                            // talker: "$GPRMC,..." and "$GNRMC,..." both give "RMC". Other types
                            // are ignored.
                            msn = datosFinal[i].Substring(3, 3);
                            if (msn == "GGA")
                            {
                                gpsState.LastGgaSentence = datosFinal[i];
                                gpsState.GgaPending = true;
                            }
                            if (msn == "RMC")
                            {
                                gpsState.LastRmcSentence = datosFinal[i];
                                gpsState.RmcPending = true;
                            }
                            if (msn == "GSA")
                            {
                                gpsState.LastGsaSentence = datosFinal[i];
                                gpsState.GsaPending = true;
                            }
                            if (msn == "VTG")
                            {
                                gpsState.LastVtgSentence = datosFinal[i];
                                gpsState.VtgPending = true;
                            }
                            #endregion
                            System.Threading.Monitor.Exit(gpsState);
                        }
                        else // No hubo match de checksum
                        {
                            gpsState.ChecksumErrorCount++;
                        }
                    }
                }

            }
        }
        catch
        {
            gpsState.ParseErrorCount++;
        }
    }

    /// <summary>
    /// Saves the job's lists to file.
    /// </summary>
    private void btnAdd_Click(object sender, System.EventArgs e)
    {
        MapJob.SaveListsToFileV1(true);
    }

    /// <summary>
    /// Replays the simulator file from the start, parsing RMC sentences until SimulatorMsnCount
    /// reaches messageCount or the file ends. Only RMC sentences are counted, as in
    /// SimulatorReadNext, so a stored count of 120 resumes after the 120th RMC.
    /// </summary>
    private void SeekSimulator(int messageCount)
    {
        if (Gps.StreamReaderSimulator != null)
        {
            Gps.ResetSimulator();

            string m = string.Empty;
            string msn = string.Empty;

            while (m != null && Gps.SimulatorMsnCount < messageCount)
            {
                m = Gps.StreamReaderSimulator.ReadLine();
                if (m != string.Empty && m != null)
                {
                    #region Comprobar checksum match
                    byte cs = _FuncionesRS232.CFuncionesRS232.ChecksumNMEAExtract(m);
                    if (cs == byte.Parse(
                        _FuncionesRS232.CFuncionesRS232.ChecksumNMEAGenerar(m), System.Globalization.NumberStyles.HexNumber))
                    #endregion
                    {
                        msn = m.Substring(3, 3);
                        if (msn == "RMC")
                        {
                            gpsState.LastRmcSentence = m;
                            Gps.ProcessMsnRMC(gpsState.LastRmcSentence);

                            Gps.SimulatorMsnCount++;
                        }
                    }
                }
                resetGridPending = true;
            }
        }
    }
    /// <summary>
    /// Reads up to the first valid RMC, parses it and makes it the reference point, so a restarted
    /// playback begins at the file's origin.
    /// </summary>
    private void SimulatorReadFirstRmc()
    {

        if (Gps.StreamReaderSimulator != null)
        {
            string m = string.Empty;
            string msn = string.Empty;
            byte cs;
            while (m != null && msn != "RMC")
            {
                m = Gps.StreamReaderSimulator.ReadLine();
                if (m != string.Empty && m != null)
                {
                    cs = _FuncionesRS232.CFuncionesRS232.ChecksumNMEAExtract(m);
                    if (cs == byte.Parse(
                        _FuncionesRS232.CFuncionesRS232.ChecksumNMEAGenerar(m), System.Globalization.NumberStyles.HexNumber))
                    {
                        msn = m.Substring(3, 3);
                        if (msn == "RMC")
                        {
                            gpsState.LastRmcSentence = m;
                            Gps.ProcessMsnRMC(gpsState.LastRmcSentence);
                            Gps.SetPointReference();
                            resetGridPending = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads lines until the next valid RMC, parsing GGA and GSA found on the way, so each timer
    /// pass advances one position.
    /// </summary>
    private void SimulatorReadNext()
    {
        if (Gps.StreamReaderSimulator != null)
        {
            string m = string.Empty;
            string msn = string.Empty;

            byte cs;

            while (m != null && msn != "RMC") //msn != mensaje deseado
            {
                m = Gps.StreamReaderSimulator.ReadLine();
                if (m != string.Empty && m != null)
                {
                    cs = _FuncionesRS232.CFuncionesRS232.ChecksumNMEAExtract(m);
                    if (cs == byte.Parse(
                        _FuncionesRS232.CFuncionesRS232.ChecksumNMEAGenerar(m), System.Globalization.NumberStyles.HexNumber))
                    {
                        msn = m.Substring(3, 3);
                        if (msn == "GGA")
                        {
                            gpsState.LastGgaSentence = m;
                            Gps.ProcessMsnGGA(gpsState.LastGgaSentence);
                        }

                        if (msn == "RMC")
                        {
                            gpsState.LastRmcSentence = m;
                            Gps.ProcessMsnRMC(gpsState.LastRmcSentence);

                            // With auto reference on, the first RMC after a reset becomes the
                            // reference point.
                            if (BackInfo.SimulatorAutoRef && Gps.SimulatorMsnCount == 0)
                            {
                                Gps.SetPointReference();
                                resetGridPending = true;

                            }

                            Gps.SimulatorMsnCount++;
                        }

                        if (msn == "GSA")
                        {
                            gpsState.LastGsaSentence = m;
                            Gps.ProcessMsnGSA(gpsState.LastGsaSentence);
                        }
                    }
                }
            }

            // At end of file in continuous mode, the stream is rewound and the end event is set;
            // TimerTick's one-second pass then restarts the job.
            if (m == null) // se cumplio el simulador
            {
                if (BackInfo.SimulatorContinue)
                {
                    Gps.SimulatorEventEndFile = true;
                    Gps.StreamReaderSimulator.BaseStream.Position = 0;
                    Gps.SimulatorMsnCount = 0;
                }
            }
        }

    }

    /// <summary>
    /// A press strictly inside x 288–516, y 197–336 opens the correction slide, provided the job
    /// and guide conditions pass and the slide has re-armed.
    /// </summary>
    private void MainForm_MouseDown(object sender, MouseEventArgs e)
    {
        System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(287, 196, 230, 141);

        if (e.X > rectangle.X && e.X < (rectangle.X + rectangle.Width) &&
            e.Y > rectangle.Y && e.Y < (rectangle.Y + rectangle.Height))
        {
            if (CheckConditions(false, false, false, !WorkState.UseCurveMachine, false))
            {
                if (WorkState.CorrectionReady)
                {
                    pictureBoxCorrect.Enabled = true;
                    pictureBoxCorrect.Visible = true;
                    pictureBoxCorrect.BringToFront();
                }


            }
        }
    }

    /// <summary>
    /// panel ajustes
    /// </summary>
    private void panelCorteVirtual_Click(object sender, System.EventArgs e)
    {
        // The adjust panel is only offered in simulator mode.
        if (WorkState.SimulatorMode)
        {
            panelAjustSet.Visible = true;
        }
    }

    /// <summary>
    /// guia de distanc
    /// </summary>
    private void buttonCorrect_Click(object sender, System.EventArgs e)
    {
        // Applies the current guide distance as a correction at once, without the slide.
        if (CheckConditions(false, false, false, !WorkState.UseCurveMachine, false))
        {
            this.ApplyCorrection((float)Gps.DistanciaBar);
        }
    }

    /// <summary>
    /// Moving into the right half of the image applies the correction; any movement hides the slide
    /// and restarts the re-arm countdown in the blink pass.
    /// </summary>
    private void pictureBoxCorrect_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (e.X > pictureBoxCorrect.Width / 2)
        {

            this.ApplyCorrection((float)Gps.DistanciaBar);
        }
        pictureBoxCorrect.Enabled = false;
        pictureBoxCorrect.Visible = false;
        blinkCount = 0;
        WorkState.CorrectionReady = false;
    }

    /// <summary>
    /// Turns the signed distance into an X/Y offset at right angles to the guide: a quarter turn is
    /// added to the angle returned for A→B, then sine and cosine split the distance. If that angle
    /// is 0, the offset is (distance, 0). The same offset goes to Gps and CurveMachine.
    /// </summary>
    private void ApplyCorrection( float distance)
    {
        // With a boom offset, CurveMachine is told to use the GPS heading.
        if (WorkState.UseCurveMachine)
        {
            CurveMachine.ToUsedGradeGps = true;
        }

        if (guideMode == TypeCuves.ABlined)
        {
            double grados = _GeometryGuaja.GeometryGua.GetRadianFromTwoPoint(_Curvas.CurvaClass.GetPointA(), _Curvas.CurvaClass.GetPointB()) + System.Math.PI / 2;
            float pdx = (float)(distance * System.Math.Sin(grados));
            float pdy = (float)(distance * System.Math.Cos(grados));

            Gps.Correction = new TypesPoint.CPointF(pdx, pdy);
            CurveMachine.CorrectLine(pdx, pdy);
        }
        else
        {
            if (guideMode == TypeCuves.CurvedList || guideMode == TypeCuves.ABLinedGuieSegment)
            {
                double grados = _GeometryGuaja.GeometryGua.GetRadianFromTwoPoint(Gps.GuiePointA, Gps.GuiePointB) + System.Math.PI / 2;
                float pdx = (float)(distance * System.Math.Sin(grados));
                float pdy = (float)(distance * System.Math.Cos(grados));

                Gps.Correction = new TypesPoint.CPointF(pdx, pdy);

                CurveMachine.CorrectLine(pdx, pdy);
            }
        }
    }



    /// <summary>
    /// Toggles the menu buttons, using buttonMaps.Visible as the current state.
    /// </summary>
    private void buttonMenu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (buttonMaps.Visible)
        {
            HideMenu();
            buttonMenu.ImageBack0 = Images.MenuClosed();
        }
        else
        {
            ShowMenu();
            buttonMenu.ImageBack0 = Images.MenuOpen();
        }


    }

    /// <summary>
    /// Refused while recording. The timer and port stop and the job is saved and closed before the
    /// configuration dialog. Afterwards, settings are reloaded from the registry and the job is
    /// reopened.
    /// </summary>
    private void buttonConfig_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        try
        {
            if (!WorkState.IsPlaying)
            {
                bool jobWasOpen = WorkState.JobOpen;
                TypeCuves tipoGuiaOld = guideMode;
                EnableTimerAndPort(false);
                CloseJob();
                // Saved so LoadSettings can tell whether the antenna type changed and reset the
                // simulator stream.
                previousAntennaType = BackInfo.TypeAntena;

                _ConfigPulve.ConfigPulve c = new _ConfigPulve.ConfigPulve("FLOW");
                c.ShowDialog();
                c.Dispose();
                c.Close();

                // Update variables BackInfo y de antena
                BackInfo.GetInfoFromRegistry();
                LoadSettings();

                // CloseJob cleared JobOpen, so the value from before the dialog is restored to
                // choose between reopening and clearing.
                WorkState.JobOpen = jobWasOpen;
                if (WorkState.JobOpen == true)
                {

                    // process true with the old guide type lets a guide type changed in the dialog
                    // be written into the job header.
                    LoadJob(BackInfo.FileToJob, true, tipoGuiaOld);
                }
                else
                {
                    ClearJob();
                }
                UpdateButtons();

                HideMenu();


                // An update request or the ToRunGpsCar flag closes the form after saving settings,
                // with CancelClose cleared.
                if (BackInfo.ToUpdateApplication)
                {
                    BackInfo.SaveToRegistry();
                    WorkState.CancelClose = false;
                    this.Close();


                }

                if (BackInfo.ToRunGpsCar)
                {
                    BackInfo.ToRunGpsCar = false;
                    BackInfo.SaveToRegistry();
                    WorkState.CancelClose = false;
                    this.Close();
                }
                EnableTimerAndPort(true);
            }
            else
            {
                messageBox.MostrarOK(BackInfo.Idioma, 16, 59);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// With the perimeter view shown, its zoom value is divided by 1.3. Otherwise the map zoom
    /// grows by 1.3, capped at 80: 60 becomes 78, and the next press gives 80.
    /// </summary>
    private void buttonZoomIn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (areaPerimetral.Visible)
        {
            BackInfo.ZoomPerimetro /= 1.3;
            areaPerimetral.ZoomGeneral = BackInfo.ZoomPerimetro;
        }
        else
        {
            BackInfo.Zoom *= 1.3;
            if (BackInfo.Zoom > 80)
            {
                BackInfo.Zoom = 80;
            }
            zoomGeneral = (float)((workWidth / 20f) * BackInfo.Zoom);
            MapJob.ZoomGeneral = zoomGeneral;
        }
    }

    /// <summary>
    /// The opposite steps: the map zoom is divided by 1.3 with a floor of 46.8 (60 becomes 46.15,
    /// raised to 46.8).
    /// </summary>
    private void buttonZoomOut_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (areaPerimetral.Visible)
        {
            BackInfo.ZoomPerimetro *= 1.3;
            areaPerimetral.ZoomGeneral = BackInfo.ZoomPerimetro;
        }
        else
        {
            BackInfo.Zoom /= 1.3;
            if (BackInfo.Zoom < 46)
            {
                BackInfo.Zoom = 46.8;
            }

            zoomGeneral = (float)((workWidth / 20f) * BackInfo.Zoom);
            MapJob.ZoomGeneral = zoomGeneral;
        }
    }

    /// <summary>
    /// Refused while recording. The job is saved before the confirmation, so the data is written
    /// even if the user then cancels.
    /// </summary>
    private void buttonClose_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (!WorkState.IsPlaying)
        {
            if (WorkState.JobOpen)
            {
                MapJob.SaveListsToFileV1(true);

                infoExtra.Varios.CorrectionAcum = Gps.CorrectionAcum;
                infoExtra.Varios.PointSpeedEdgeDelta = Gps.PointSpeedEdgeDelta;
                infoExtra.SaveVarios(BackInfo.FileToJob);

            }
            BackInfo.SaveToRegistry();

            if (messageBox.MostrarSiNo(BackInfo.Idioma, 58, 8))
            {
                CloseJob();
                this.Close();
            }
        }
        else
        {
            messageBox.MostrarOK(BackInfo.Idioma, 25, 227);
        }
    }

    #region Curvas
    /// <summary>
    /// agregar una nueva curva o modificar la esctualmente hecha.
    /// </summary>
    private void buttonGuide_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        // The first press starts recording a curve or AB line at the current point and shows the
        // cancel button; the second press completes it at the current point. The guide type is
        // stored in the job header and BackInfo.
        if (CheckConditions(false, false, false, !WorkState.UseCurveMachine, true))
        {
            switch (guideMode)
            {
                case TypeCuves.CurvedList:
                case TypesPoint.TypeCuves.ABLinedGuieSegment:
                    if (!_Curvas.CurvaClass.IsProcessCurve)
                    {
                        buttonGuideCancel.Visible = true;
                        _Curvas.CurvaClass.ProcessTypePoint(WorkState.CurrentPoint, TypePointCuves.Start, TypeReferToGenerateCurve.ReferToPosSection);
                    }
                    else
                    {
                        buttonGuideCancel.Visible = false;
                        _Curvas.CurvaClass.ProcessTypePoint(WorkState.CurrentPoint, TypePointCuves.Over, TypeReferToGenerateCurve.ReferToPosSection);
                    }
                    break;
                case TypeCuves.ABlined:
                    if (!_Curvas.CurvaClass.IsProcessLine)
                    {
                        buttonGuideCancel.Visible = true;
                        _Curvas.CurvaClass.ProcessTypePoint(WorkState.CurrentPoint, TypesPoint.TypePointCuves.StartLine, TypeReferToGenerateCurve.ReferToPosSection);
                    }
                    else
                    {
                        _Curvas.CurvaClass.ProcessTypePoint(WorkState.CurrentPoint, TypesPoint.TypePointCuves.OverLine, TypeReferToGenerateCurve.ReferToPosSection);
                        buttonGuideCancel.Visible = false;

                    }
                    break;
            }
            MapJob.MainFileHeader.TypeGuie = (int)guideMode;
            BackInfo.TypeOfGuie = guideMode;

        }
        UpdateButtons();
    }

    /// <summary>
    /// The head button hides and resets the perimeter view when it is showing. Otherwise, with no
    /// headland in progress, it asks whether to start one, and a no answer shows the perimeter view
    /// instead. With a headland in progress, it completes it and shows its area and perimeter.
    /// </summary>
    private void buttonHead_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        TypeReferToGenerateCurve refer = TypeReferToGenerateCurve.ReferToPosSection;
        //crear cabecera de curva
        if (CheckConditions(false, false, false, !WorkState.UseCurveMachine, true))
        {
            if (areaPerimetral.Visible)
            {
                areaPerimetral.Visible = false;
                areaPerimetral.Reset();
                buttonHead.ImageBack0 = Images.HeadIdle();
            }
            else
            {
                if (!_Curvas.CurvaClass.IsProcessHead)
                {
                    if (messageBox.MostrarSiNo(BackInfo.Idioma, 58, 62))
                    {
                        string cabecera = string.Empty;
                        // Idioma values other than 0 to 3 leave the text empty.
                        switch (BackInfo.Idioma)
                        {
                            case 0:
                                cabecera = mensajes.GetMsn(214);

                                break;
                            case 1:
                                cabecera = mensajes.GetMsn(250);
                                break;
                            case 2:
                                cabecera = mensajes.GetMsn(159);
                                break;
                            case 3:
                                cabecera = mensajes.GetMsn(200);
                                break;
                        }

                        Head cabeceraChoose = new Head(cabecera);
                        cabeceraChoose.ShowDialog();
                        // The dialog's dir choice selects whether the headland is built from zero
                        // or from the negative section side.
                        if (cabeceraChoose.dir)//Directo
                        {
                            refer = TypeReferToGenerateCurve.ReferToZero;
                        }
                        else
                        {
                            refer = TypeReferToGenerateCurve.ReferToNegSection;
                        }
                        cabeceraChoose.Dispose();
                        buttonHeadCancel.Visible = true;
                        _Curvas.CurvaClass.ProcessTypePoint(WorkState.CurrentPoint, TypesPoint.TypePointCuves.StartHead, refer);
                    }
                    else
                    {
                        areaPerimetral.Visible = true;
                        buttonHead.ImageBack0 = Images.HeadActive();
                    }
                }
                else
                {
                    // Completing the headland uses the default reference and shows its area and
                    // perimeter with texts chosen by language.
                    _Curvas.CurvaClass.ProcessTypePoint(WorkState.CurrentPoint, TypesPoint.TypePointCuves.OverHead, refer);
                    buttonHead.ImageBack0 = Images.HeadIdle();
                    buttonHeadCancel.Visible = false;
                    string titl = string.Empty;
                    string hec = string.Empty;
                    string per = string.Empty;

                    switch (BackInfo.Idioma)
                    {
                        case 0:
                            titl = mensajes.GetMsn(254);
                            hec = mensajes.GetMsn(253) + _Curvas.CurvaClass.Hectareas.ToString("F2") + mensajes.GetMsn(252);
                            per = mensajes.GetMsn(251) + _Curvas.CurvaClass.Perimetro.ToString("F2") + mensajes.GetMsn(249);
                            break;
                        case 1:
                            titl = mensajes.GetMsn(214);
                            hec = mensajes.GetMsn(253) + _Curvas.CurvaClass.Hectareas.ToString("F2") + mensajes.GetMsn(252);
                            per = mensajes.GetMsn(213) + _Curvas.CurvaClass.Perimetro.ToString("F2") + mensajes.GetMsn(249);
                            break;
                        case 2:
                            titl = mensajes.GetMsn(124);
                            hec = mensajes.GetMsn(253) + _Curvas.CurvaClass.Hectareas.ToString("F2") + mensajes.GetMsn(252);
                            per = mensajes.GetMsn(130) + _Curvas.CurvaClass.Perimetro.ToString("F2") + mensajes.GetMsn(124);
                            break;
                        case 3:
                            titl = mensajes.GetMsn(125);
                            hec = mensajes.GetMsn(146) + _Curvas.CurvaClass.Hectareas.ToString("F2") + mensajes.GetMsn(128);
                            per = mensajes.GetMsn(127) + _Curvas.CurvaClass.Perimetro.ToString("F2") + mensajes.GetMsn(124);
                            break;
                    }

                    cabeceraInfo1 c = new cabeceraInfo1(titl, hec, per);
                    c.ShowDialog();
                    c.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// iniciar o detener el mapeo
    /// </summary>
    private void buttonPlay_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        // Toggles between stop and play based on PlayEnabled rather than IsPlaying, so in
        // automatic mode a press while enabled but idle stops it.
        if (WorkState.PlayEnabled)
        {
            StopMapping();
        }
        else
        {
            PlayMapping();
        }

    }
    /// <summary>
    /// cancelar la curvatura de las guias o la linea
    /// </summary>
    private void buttonGuideCancel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        // Restores the guide icon for the current mode and discards the curve or line being
        // recorded.
        buttonGuideCancel.Visible = false;
        switch (guideMode)
        {
            case TypeCuves.CurvedList:
                buttonGuide.ImageBack0 = Images.GuideCurve();
                break;
            case TypeCuves.ABLinedGuieSegment:
                buttonGuide.ImageBack0 = Images.GuideSegment();
                break;
            case TypeCuves.ABlined:
                buttonGuide.ImageBack0 = Images.GuideLine();
                break;
        }
        _Curvas.CurvaClass.CancelProcessLoadCurve();
    }

    /// <summary>
    /// cancelar el proceso de cabecera-
    /// </summary>
    private void buttonHeadCancel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        // Discards the headland being recorded and restores the head button.
        _Curvas.CurvaClass.CancelProcessLoadHead();
        buttonHeadCancel.Visible = false;
        buttonHead.ImageBack0 = Images.HeadIdle();
    }
    #endregion

    /// <summary>
    /// A long press on the dose key opens the dose unit and value panel.
    /// </summary>
    private void keyDose_Event3Sec(object sender, System.EventArgs e)
    {
        panelSettingGuie.Visible = true;
        panelSettingGuie.BringToFront();
    }

    private void keyArea_Event3Sec(object sender, System.EventArgs e)
    {
        if (keyArea.ItemIndex == 1)
        {
            CMensajesFP.CEnterValue d = new CMensajesFP.CEnterValue(mensajes.GetMsn(97), BackInfo.LevelTank.ToString("F0"));
            d.ShowDialog();

            if (d.Resu)
            {
                try
                {
                    // The tank level must parse as a number from 0 to 65535: "70000" or "abc"
                    // shows a message and keeps the previous level.
                    BackInfo.LevelTank = System.Convert.ToUInt16(d.ResuValue);
                }
                catch
                {
                    messageBox.MostrarOK(BackInfo.Idioma, 25, 152);
                }
            }
        }

    }

    /// <summary>
    /// A long press on the product item asks before zeroing product, time and area; the area total
    /// reaches the lot data at the next UpdateDisplay.
    /// </summary>
    private void keyTime_Event3Sec(object sender, System.EventArgs e)
    {
        if (keyTime.ItemIndex == 1)
        {
            if (messageBox.MostrarSiNo(BackInfo.Idioma, 58, 19))
            {
                infoExtra.Lote.Fertilizante = 0;
                infoExtra.Lote.Tiempo = 0;
                workedArea = 0;
            }
        }
    }
}

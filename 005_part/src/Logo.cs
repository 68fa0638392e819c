/*
 * Runs a borderless splash form that paints one of two cover images and turns mouse clicks inside
 * fixed screen rectangles into actions: starting module executables under the application's base
 * directory, opening the launcher form, or starting the task manager and closing. Both forms read
 * a language code from the first line of Idioma.txt and pass it to every GetStringIdioma and
 * Mensaje call. The launcher form shows the versions of module executables found on disk, starts
 * other executables and deletes registry trees. It reports back through restartRequested, which
 * the splash form reads after ShowDialog returns to decide whether to close itself and so end
 * Application.Run.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using CMensajesFP;
using CWinceSpecial;
using _GetStringIdioma;
using _LicenseMaxDll;


/// <summary>
/// Shown modally from SplashForm's top strip; closing it hands control back to that handler.
/// </summary>
public sealed class LauncherForm : System.Windows.Forms.Form
{
	
	private IContainer components;
	
	private Button ButtonEnterLogo;
	
	private Panel PanelEmpresa;
	
	private Label LabelTextEmpresa;
	
	private Button ButtonEmpresaFacturacion;
	
	private Label LabelTextKiosko;
	
	private Panel PanelKiosko;
	
	private Panel PanelCobros;
	
	private Panel PanelVisitas;
	
	private Button ButtonKioscoReset;
	
	private Button ButtonKioscoDatos;
	
	private Button ButtonEmpresaConfiguracion;
	
	private Button ButtonCobrosConfig;
	
	private Button ButtonCobrosContratos;
	
	private Label LabelVersionLogo;
	
	private Label LabelVersionFacturacion;
	
	private Label LabelVersionVisitas;
	
	
	/// <summary>
	/// Base directory of the running application; every module path is built by appending a
	/// backslash-prefixed subfolder and file name to it.
	/// </summary>
	private string Empresa;
	
	
	/// <summary>
	/// Stays 0 when Idioma.txt is empty, because the parse is skipped on a null first line.
	/// </summary>
	private int IDIOMA;
	
	
	private Mensaje Error = new Mensaje();
	
	/// <summary>
	/// Set only by ButtonCobrosConfig_Click just before it closes the form; SplashForm reads it
	/// after ShowDialog returns.
	/// </summary>
	public Boolean restartRequested;
	
	private string TextoVisitas = string.Empty;
	
	
	/// <summary>
	/// Stacks four 790-pixel-wide navy panels at Y 7, 102, 197 and 296, with the exit button below
	/// at Y 384; most button texts set here are placeholders that the constructor overwrites.
	/// </summary>
	private void InitializeComponent()
	{
		this.ButtonEnterLogo = new System.Windows.Forms.Button();
		this.PanelEmpresa = new System.Windows.Forms.Panel();
		this.ButtonKioscoDatos = new System.Windows.Forms.Button();
		this.ButtonEmpresaFacturacion = new System.Windows.Forms.Button();
		this.LabelTextEmpresa = new System.Windows.Forms.Label();
		this.PanelKiosko = new System.Windows.Forms.Panel();
		this.LabelVersionFacturacion = new System.Windows.Forms.Label();
		this.ButtonKioscoReset = new System.Windows.Forms.Button();
		this.ButtonEmpresaConfiguracion = new System.Windows.Forms.Button();
		this.LabelTextKiosko = new System.Windows.Forms.Label();
		this.PanelCobros = new System.Windows.Forms.Panel();
		this.LabelVersionVisitas = new System.Windows.Forms.Label();
		this.ButtonCobrosContratos = new System.Windows.Forms.Button();
		this.ButtonCobrosConfig = new System.Windows.Forms.Button();
		this.PanelVisitas = new System.Windows.Forms.Panel();
		this.LabelVersionLogo = new System.Windows.Forms.Label();
		this.ButtonRegistro = new System.Windows.Forms.Button();
		this.ButtonVisitas = new System.Windows.Forms.Button();
		this.LabelVisitas = new System.Windows.Forms.Label();
		this.PanelEmpresa.SuspendLayout();
		this.PanelKiosko.SuspendLayout();
		this.PanelCobros.SuspendLayout();
		this.PanelVisitas.SuspendLayout();
		this.SuspendLayout();
		// 
		// ButtonEnterLogo
		// 
		this.ButtonEnterLogo.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ButtonEnterLogo.Location = new System.Drawing.Point(3, 384);
		this.ButtonEnterLogo.Name = "ButtonEnterLogo";
		this.ButtonEnterLogo.Size = new System.Drawing.Size(792, 68);
		this.ButtonEnterLogo.TabIndex = 0;
		this.ButtonEnterLogo.Text = "ButtonEnterLogo";
		this.ButtonEnterLogo.Click += new System.EventHandler(this.ButtonEnterLogo_Click);
		// 
		// PanelEmpresa
		// 
		this.PanelEmpresa.BackColor = System.Drawing.Color.Navy;
		this.PanelEmpresa.Controls.Add(this.LabelVersionLogo);
		this.PanelEmpresa.Controls.Add(this.ButtonKioscoDatos);
		this.PanelEmpresa.Controls.Add(this.ButtonEmpresaFacturacion);
		this.PanelEmpresa.Controls.Add(this.LabelTextEmpresa);
		this.PanelEmpresa.Location = new System.Drawing.Point(4, 7);
		this.PanelEmpresa.Name = "PanelEmpresa";
		this.PanelEmpresa.Size = new System.Drawing.Size(790, 90);
		// 
		// ButtonKioscoDatos
		// 
		this.ButtonKioscoDatos.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ButtonKioscoDatos.Location = new System.Drawing.Point(286, 18);
		this.ButtonKioscoDatos.Name = "ButtonKioscoDatos";
		this.ButtonKioscoDatos.Size = new System.Drawing.Size(243, 55);
		this.ButtonKioscoDatos.TabIndex = 2;
		this.ButtonKioscoDatos.Text = "Datos";
		this.ButtonKioscoDatos.Click += new System.EventHandler(this.ButtonKioscoDatos_Click);
		// 
		// ButtonEmpresaFacturacion
		// 
		this.ButtonEmpresaFacturacion.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ButtonEmpresaFacturacion.Location = new System.Drawing.Point(535, 18);
		this.ButtonEmpresaFacturacion.Name = "ButtonEmpresaFacturacion";
		this.ButtonEmpresaFacturacion.Size = new System.Drawing.Size(243, 55);
		this.ButtonEmpresaFacturacion.TabIndex = 1;
		this.ButtonEmpresaFacturacion.Text = "Entrar";
		this.ButtonEmpresaFacturacion.Click += new System.EventHandler(this.ButtonEmpresaFacturacion_Click);
		// 
		// LabelTextEmpresa
		// 
		this.LabelTextEmpresa.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.LabelTextEmpresa.ForeColor = System.Drawing.Color.White;
		this.LabelTextEmpresa.Location = new System.Drawing.Point(3, 24);
		this.LabelTextEmpresa.Name = "LabelTextEmpresa";
		this.LabelTextEmpresa.Size = new System.Drawing.Size(245, 33);
		this.LabelTextEmpresa.Text = "Facturación";
		// 
		// PanelKiosko
		// 
		this.PanelKiosko.BackColor = System.Drawing.Color.Navy;
		this.PanelKiosko.Controls.Add(this.LabelVersionFacturacion);
		this.PanelKiosko.Controls.Add(this.ButtonKioscoReset);
		this.PanelKiosko.Controls.Add(this.ButtonEmpresaConfiguracion);
		this.PanelKiosko.Controls.Add(this.LabelTextKiosko);
		this.PanelKiosko.Location = new System.Drawing.Point(4, 102);
		this.PanelKiosko.Name = "PanelKiosko";
		this.PanelKiosko.Size = new System.Drawing.Size(790, 90);
		// 
		// LabelVersionFacturacion
		// 
		this.LabelVersionFacturacion.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.LabelVersionFacturacion.ForeColor = System.Drawing.Color.White;
		this.LabelVersionFacturacion.Location = new System.Drawing.Point(3, 65);
		this.LabelVersionFacturacion.Name = "LabelVersionFacturacion";
		this.LabelVersionFacturacion.Size = new System.Drawing.Size(100, 27);
		this.LabelVersionFacturacion.Text = "V 10.0.0.0";
		// 
		// ButtonKioscoReset
		// 
		this.ButtonKioscoReset.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ButtonKioscoReset.Location = new System.Drawing.Point(286, 18);
		this.ButtonKioscoReset.Name = "ButtonKioscoReset";
		this.ButtonKioscoReset.Size = new System.Drawing.Size(243, 55);
		this.ButtonKioscoReset.TabIndex = 3;
		this.ButtonKioscoReset.Text = "Datos";
		this.ButtonKioscoReset.Click += new System.EventHandler(this.ButtonKioscoReset_Click);
		// 
		// ButtonEmpresaConfiguracion
		// 
		this.ButtonEmpresaConfiguracion.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ButtonEmpresaConfiguracion.Location = new System.Drawing.Point(535, 18);
		this.ButtonEmpresaConfiguracion.Name = "ButtonEmpresaConfiguracion";
		this.ButtonEmpresaConfiguracion.Size = new System.Drawing.Size(243, 55);
		this.ButtonEmpresaConfiguracion.TabIndex = 1;
		this.ButtonEmpresaConfiguracion.Text = "Entrar";
		this.ButtonEmpresaConfiguracion.Click += new System.EventHandler(this.ButtonEmpresaConfiguracion_Click);
		// 
		// LabelTextKiosko
		// 
		this.LabelTextKiosko.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.LabelTextKiosko.ForeColor = System.Drawing.Color.White;
		this.LabelTextKiosko.Location = new System.Drawing.Point(3, 16);
		this.LabelTextKiosko.Name = "LabelTextKiosko";
		this.LabelTextKiosko.Size = new System.Drawing.Size(164, 39);
		this.LabelTextKiosko.Text = "Configuración";
		// 
		// PanelCobros
		// 
		this.PanelCobros.BackColor = System.Drawing.Color.Navy;
		this.PanelCobros.Controls.Add(this.ButtonCobrosContratos);
		this.PanelCobros.Controls.Add(this.ButtonCobrosConfig);
		this.PanelCobros.Location = new System.Drawing.Point(4, 296);
		this.PanelCobros.Name = "PanelCobros";
		this.PanelCobros.Size = new System.Drawing.Size(790, 83);
		// 
		// LabelVersionVisitas
		// 
		this.LabelVersionVisitas.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.LabelVersionVisitas.ForeColor = System.Drawing.Color.White;
		this.LabelVersionVisitas.Location = new System.Drawing.Point(3, 63);
		this.LabelVersionVisitas.Name = "LabelVersionVisitas";
		this.LabelVersionVisitas.Size = new System.Drawing.Size(100, 27);
		this.LabelVersionVisitas.Text = "V 10.0.0.0";
		// 
		// ButtonCobrosContratos
		// 
		this.ButtonCobrosContratos.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ButtonCobrosContratos.Location = new System.Drawing.Point(393, 14);
		this.ButtonCobrosContratos.Name = "ButtonCobrosContratos";
		this.ButtonCobrosContratos.Size = new System.Drawing.Size(385, 55);
		this.ButtonCobrosContratos.TabIndex = 3;
		this.ButtonCobrosContratos.Text = "Exportar contratos";
		this.ButtonCobrosContratos.Click += new System.EventHandler(this.ButtonCobrosContratos_Click);
		// 
		// ButtonCobrosConfig
		// 
		this.ButtonCobrosConfig.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ButtonCobrosConfig.Location = new System.Drawing.Point(3, 14);
		this.ButtonCobrosConfig.Name = "ButtonCobrosConfig";
		this.ButtonCobrosConfig.Size = new System.Drawing.Size(385, 55);
		this.ButtonCobrosConfig.TabIndex = 2;
		this.ButtonCobrosConfig.Text = "Configuración";
		this.ButtonCobrosConfig.Click += new System.EventHandler(this.ButtonCobrosConfig_Click);
		// 
		// PanelVisitas
		// 
		this.PanelVisitas.BackColor = System.Drawing.Color.Navy;
		this.PanelVisitas.Controls.Add(this.LabelVersionVisitas);
		this.PanelVisitas.Controls.Add(this.ButtonRegistro);
		this.PanelVisitas.Controls.Add(this.ButtonVisitas);
		this.PanelVisitas.Controls.Add(this.LabelVisitas);
		this.PanelVisitas.Location = new System.Drawing.Point(4, 197);
		this.PanelVisitas.Name = "PanelVisitas";
		this.PanelVisitas.Size = new System.Drawing.Size(790, 90);
		// 
		// LabelVersionLogo
		// 
		this.LabelVersionLogo.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.LabelVersionLogo.ForeColor = System.Drawing.Color.White;
		this.LabelVersionLogo.Location = new System.Drawing.Point(3, 63);
		this.LabelVersionLogo.Name = "LabelVersionLogo";
		this.LabelVersionLogo.Size = new System.Drawing.Size(100, 27);
		this.LabelVersionLogo.Text = "V 10.0.0.0";
		// 
		// ButtonRegistro
		// 
		this.ButtonRegistro.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ButtonRegistro.Location = new System.Drawing.Point(286, 18);
		this.ButtonRegistro.Name = "ButtonRegistro";
		this.ButtonRegistro.Size = new System.Drawing.Size(243, 55);
		this.ButtonRegistro.TabIndex = 4;
		this.ButtonRegistro.Text = "Datos";
		this.ButtonRegistro.Click += new System.EventHandler(this.ButtonRegistro_Click);
		// 
		// ButtonVisitas
		// 
		this.ButtonVisitas.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ButtonVisitas.Location = new System.Drawing.Point(535, 18);
		this.ButtonVisitas.Name = "ButtonVisitas";
		this.ButtonVisitas.Size = new System.Drawing.Size(243, 55);
		this.ButtonVisitas.TabIndex = 1;
		this.ButtonVisitas.Text = "Entrar";
		this.ButtonVisitas.Click += new System.EventHandler(this.ButtonVisitas_Click);
		// 
		// LabelVisitas
		// 
		this.LabelVisitas.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.LabelVisitas.ForeColor = System.Drawing.Color.White;
		this.LabelVisitas.Location = new System.Drawing.Point(3, 18);
		this.LabelVisitas.Name = "LabelVisitas";
		this.LabelVisitas.Size = new System.Drawing.Size(164, 35);
		this.LabelVisitas.Text = "Visitas";
		// 
		// LauncherForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.ClientSize = new System.Drawing.Size(798, 455);
		this.ControlBox = false;
		this.Controls.Add(this.PanelVisitas);
		this.Controls.Add(this.PanelKiosko);
		this.Controls.Add(this.PanelEmpresa);
		this.Controls.Add(this.ButtonEnterLogo);
		this.Controls.Add(this.PanelCobros);
		this.Name = "Pantalla";
		this.Text = "Kiosko";
		this.PanelEmpresa.ResumeLayout(false);
		this.PanelKiosko.ResumeLayout(false);
		this.PanelCobros.ResumeLayout(false);
		this.PanelVisitas.ResumeLayout(false);
		this.ResumeLayout(false);
	}
	private Button ButtonRegistro;
	private Button ButtonVisitas;
	private Label LabelVisitas;
	
	
	public LauncherForm()
	{
		
		// Must run first, because the lines below overwrite the texts of controls it creates.
		InitializeComponent();
		
		
		Empresa = AppDomain.CurrentDomain.BaseDirectory;
		
		
		// Opening the reader throws if Idioma.txt is missing, before the try; the finally only
		// guarantees disposal once the file is open, even when parsing throws.
		System.IO.StreamReader sr = new StreamReader(Empresa + @"\Idioma.txt");
		string linetxt;
		try
		{
			
			if ((linetxt = sr.ReadLine()) != null)
			{
				// Throws FormatException when the first line is not an integer, which aborts
				// construction of the form.
				IDIOMA = System.Convert.ToInt32(linetxt);
			}
		}
		finally
		{
			
			sr.Dispose();
		}
		
		this.Text = GetStringIdioma.GetString(IDIOMA, 341) + @" V " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + @")";
		
		
		this.ButtonKioscoDatos.Text = GetStringIdioma.GetString(IDIOMA, 338);
		this.ButtonKioscoReset.Text = GetStringIdioma.GetString(IDIOMA, 338);
		this.ButtonRegistro.Text = GetStringIdioma.GetString(IDIOMA, 338);
		
		
		TextoVisitas = GetStringIdioma.GetString(IDIOMA, 339);
		
		
		this.ButtonEmpresaFacturacion.Text = GetStringIdioma.GetString(IDIOMA, 101);
		this.ButtonEmpresaConfiguracion.Text = GetStringIdioma.GetString(IDIOMA, 101);
		this.ButtonVisitas.Text = GetStringIdioma.GetString(IDIOMA, 101);
		
		
		this.ButtonEnterLogo.Text = GetStringIdioma.GetString(IDIOMA, 340);
		
		this.ButtonCobrosConfig.Text = GetStringIdioma.GetString(IDIOMA, 345);
		
		
		string modulo_logo = Empresa + @"\Logo";
		string modulo_facturacion = Empresa + @"\Facturacion";
		string modulo_contratos = Empresa + @"\Contratos";
		
		
		if (File.Exists(modulo_logo + @"\LogoMax.exe"))
		{
			LabelVersionLogo.Text = System.Reflection.Assembly.LoadFrom(modulo_logo + @"\LogoMax.exe").GetName().Version.ToString();
		}
		else
		{
			LabelVersionLogo.Text = @"";
		}
		
		
		if (File.Exists(modulo_facturacion + @"\FacturaMaxMin.exe"))
		{
			LabelVersionFacturacion.Text = System.Reflection.Assembly.LoadFrom(modulo_facturacion + @"\FacturaMaxMin.exe").GetName().Version.ToString();
		}
		else
		{
			LabelVersionFacturacion.Text = @"";
		}
		
		
		if (File.Exists(modulo_contratos + @"\Contratos.exe"))
		{
			LabelVersionVisitas.Text = System.Reflection.Assembly.LoadFrom(modulo_contratos + @"\Contratos.exe").GetName().Version.ToString();
		}
		else
		{
			LabelVersionVisitas.Text = @"";
		}
	}
	
	protected override void Dispose(Boolean disposing)
	{
		if (disposing && components != null)
		{
			
			components.Dispose();
		}
		
		base.Dispose(disposing);
	}
	
	
	private void ButtonEnterLogo_Click(object sender, EventArgs e)
	{
		
		// restartRequested is still false here, so SplashForm stays open after the dialog returns.
		this.Close();
	}
	
	private void ButtonVisitas_Click(object sender, EventArgs e)
	{
		
		// Each launch handler checks that the file exists, starts it without waiting, and calls
		// Close, which releases this Process object but leaves the started program running.
		string Prog = Empresa + @"\Visitas\VisitasAccess.exe";
		Boolean FileExist;
		
		FileExist = System.IO.File.Exists(Prog);
		
		if (FileExist)
		{
			System.Diagnostics.Process LlamarProceso = new System.Diagnostics.Process();
			
			
			LlamarProceso.StartInfo.FileName = Prog;
			
			
			LlamarProceso.Start();
			
			LlamarProceso.Close();
		}
		else
		{
			
			// Shown when the executable is absent; nothing is started in that case.
			Error.MostrarOK(IDIOMA, 58, 344);
			
		}
	}
	
	private void ButtonEmpresaFacturacion_Click(object sender, EventArgs e)
	{
		
		string Prog = Empresa + @"\Facturacion\FacturaMaxMin.exe";
		Boolean FileExist;
		
		FileExist = System.IO.File.Exists(Prog);
		
		if (FileExist)
		{
			System.Diagnostics.Process LlamarProceso = new System.Diagnostics.Process();
			
			
			LlamarProceso.StartInfo.FileName = Prog;
			
			
			LlamarProceso.Start();
			
			LlamarProceso.Close();
		}
		else
		{
			
			Error.MostrarOK(IDIOMA, 58, 344);
			
		}
	}
	
	private void ButtonEmpresaConfiguracion_Click(object sender, EventArgs e)
	{
		
		// Same launch pattern as the other buttons, for ConfigFactura.exe in the Facturacion
		// folder.
		string Prog3 = Empresa + @"\Facturacion\ConfigFactura.exe";
		
		
		Boolean FileExist3;
		
		FileExist3 = System.IO.File.Exists(Prog3);
		
		if (FileExist3)
		{
			System.Diagnostics.Process LlamarProceso3 = new System.Diagnostics.Process();
			
			
			LlamarProceso3.StartInfo.FileName = Prog3;
			
			
			LlamarProceso3.Start();
			
			LlamarProceso3.Close();
		}
		else
		{
			
			Error.MostrarOK(IDIOMA, 58, 344);
			
		}
	}
	
	private void ButtonKioscoDatos_Click(object sender, EventArgs e)
	{
		
		// This message is always shown; the deletion below runs only if MostrarSiNo returns true.
		Error.MostrarOK(IDIOMA, 25, 342);
		
		if (Error.MostrarSiNo(IDIOMA, 25, 51) == true)
		{
			
			// Each tree is deleted in its own try, so a failure on the first tree, such as the key
			// not existing, shows message 343 and still lets the second deletion run.
			try
			{
				Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.Users;
				RegKey.DeleteSubKeyTree("Software\\VB and VBA Program Settings\\KioscoMax");
				RegKey.Close();
			}
			catch
			{
				Error.MostrarOK(IDIOMA, 58, 343);
			}
			
			
			try
			{
				Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.Users;
				RegKey.DeleteSubKeyTree("Software\\VB and VBA Program Settings\\KioscoMaxDatosPista");
				RegKey.Close();
			}
			catch
			{
				Error.MostrarOK(IDIOMA, 58, 343);
			}
		}
	}
	
	private void ButtonKioscoReset_Click(object sender, EventArgs e)
	{
		
		// Deletes a single tree, and only when MostrarSiNo returns true; any exception becomes
		// message 343.
		if (Error.MostrarSiNo(IDIOMA, 25, 51) == true)
		{
			
			try
			{
				Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.Users;
				RegKey.DeleteSubKeyTree("Software\\VB and VBA Program Settings\\Logo");
				RegKey.Close();
			}
			catch
			{
				Error.MostrarOK(IDIOMA, 58, 343);
			}
		}
	}
	
	private void ButtonRegistro_Click(object sender, EventArgs e)
	{
		
		if (Error.MostrarSiNo(IDIOMA, 25, 51) == true)
		{
			
			try
			{
				Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.Users;
				RegKey.DeleteSubKeyTree("Software\\VB and VBA Program Settings\\VisitasMax");
				RegKey.Close();
			}
			catch
			{
				Error.MostrarOK(IDIOMA, 58, 343);
			}
		}
	}
	
	private void ButtonCobrosConfig_Click(object sender, EventArgs e)
	{
		
		string Prog = Empresa + @"\Contratos\Config.exe";
		Boolean FileExist;
		
		FileExist = System.IO.File.Exists(Prog);
		
		// Unlike the other launch handlers, a missing file shows no message and leaves the form
		// open.
		if (FileExist)
		{
			System.Diagnostics.Process LlamarProceso = new System.Diagnostics.Process();
			
			
			LlamarProceso.StartInfo.FileName = Prog;
			
			
			LlamarProceso.Start();
			
			LlamarProceso.Close();
			
			// Setting the flag and closing makes SplashForm close itself too, once its ShowDialog
			// call returns.
			restartRequested = true;
			
			this.Close();
		}
	}
	
	private void ButtonCobrosContratos_Click(object sender, EventArgs e)
	{
		
		LicenseMax OpenForm = new LicenseMax(IDIOMA);
		// ShowDialog blocks here until the LicenseMax form is dismissed.
		OpenForm.ShowDialog();
		
		OpenForm.Close();
	}
}




public sealed class SplashForm : System.Windows.Forms.Form
{
	
	private IContainer components;
	
	private Label LabelVentana;
	
	private Timer timer1;
	
	private int IDIOMA;
	
	/// <summary>
	/// Chooses the painted image: true until the first timer tick, false afterwards.
	/// </summary>
	private Boolean Portada = true;
	
	
	private string Empresa;
	
	private Mensaje Error = new Mensaje();
	
	/// <summary>
	/// Hidden at construction and shown again only by the bottom-left corner click, just before the
	/// form closes.
	/// </summary>
	private CTalkBar TalkBar = new CTalkBar();
	
	public SplashForm()
	{
		
		TalkBar.Hide();
		
		
		InitializeComponent();
		
		
		// Replaces the 10000 ms set in InitializeComponent, so the first image stays up for 4
		// seconds.
		timer1.Interval = 4000;
		
		
		TalkBar.Hide();
		
		
		Empresa = AppDomain.CurrentDomain.BaseDirectory;
		
		
		System.IO.StreamReader sr = new StreamReader(Empresa + @"\Idioma.txt");
		string linetxt;
		try
		{
			
			if ((linetxt = sr.ReadLine()) != null)
			{
				IDIOMA = System.Convert.ToInt32(linetxt);
			}
		}
		finally
		{
			
			sr.Dispose();
		}
		
		timer1.Enabled = true;
	}
	
	protected override void Dispose(Boolean disposing)
	{
		if (disposing && components != null)
		{
			
			components.Dispose();
		}
		
		base.Dispose(disposing);
	}
	
	private void InitializeComponent()
	{
		this.LabelVentana = new System.Windows.Forms.Label();
		this.timer1 = new System.Windows.Forms.Timer();
		this.SuspendLayout();
		// 
		// LabelVentana
		// 
		this.LabelVentana.BackColor = System.Drawing.Color.White;
		this.LabelVentana.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.LabelVentana.Location = new System.Drawing.Point(111, 445);
		this.LabelVentana.Name = "LabelTextEmpresa";
		this.LabelVentana.Size = new System.Drawing.Size(594, 35);
		this.LabelVentana.Text = "Espere un momento por favor...";
		this.LabelVentana.Visible = false;
		// 
		// timer1
		// 
		this.timer1.Interval = 10000;
		this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
		// 
		// SplashForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.AutoScroll = true;
		this.BackColor = System.Drawing.SystemColors.ActiveBorder;
		this.ClientSize = new System.Drawing.Size(800, 480);
		this.ControlBox = false;
		this.Controls.Add(this.LabelVentana);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.Name = "Intermedio";
		this.Text = "Kiosko";
		this.Paint += new System.Windows.Forms.PaintEventHandler(this.Intermedio_Paint);
		this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Intermedio_MouseDown);
		this.ResumeLayout(false);
	}
	
	private void Intermedio_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
	{
		if (Portada == true)
		{
			// The image is read from disk on every repaint and disposed right after drawing; a
			// missing file makes the Bitmap constructor throw during painting.
			using (Bitmap image = new Bitmap(Empresa + @"/Logo/Portada.jpg"))
			{
				e.Graphics.DrawImage(image, 0, 0);
			}
		}
		else
		{
			using (Bitmap image = new Bitmap(Empresa + @"/Logo/Portada2.jpg"))
			{
				e.Graphics.DrawImage(image, 0, 0);
			}
		}
	}
	
	/// <summary>
	/// Creates the three module folders if needed, then hit-tests the click. The five rectangles do
	/// not overlap, so at most one action runs per click. For example, (200, 350) lies inside
	/// 77&lt;X&lt;343 and 307&lt;Y&lt;441 and starts LogoMax.exe.
	/// </summary>
	private void Intermedio_MouseDown(System.Object sender, MouseEventArgs e)
	{
		
		string Path = Empresa + @"\Logo";
		
		string PathFacturacion1 = Empresa + @"\Facturacion";
		string PathContratos = Empresa + @"\Contratos";
		
		
		if (!System.IO.Directory.Exists(Path))
		{
			System.IO.Directory.CreateDirectory(Path);
		}
		
		if (!System.IO.Directory.Exists(PathFacturacion1))
		{
			System.IO.Directory.CreateDirectory(PathFacturacion1);
		}
		
		if (!System.IO.Directory.Exists(PathContratos))
		{
			System.IO.Directory.CreateDirectory(PathContratos);
		}
		
		System.Diagnostics.Process LlamarProceso;
		LauncherForm PantallaEmpresa;
		System.Diagnostics.Process LlamarProceso0;
		System.Diagnostics.Process LlamarProceso1;
		System.Diagnostics.Process LlamarProceso2;
		
		Boolean FileExist;
		
		
		if ((e.X > 77) && (e.X < 343) && (e.Y > 307) && ((e.Y < 441)))
		{
			
			string Prog = Path + @"\LogoMax.exe";
			
			
			FileExist = System.IO.File.Exists(Prog);
			
			
			if (FileExist)
			{
				// Disables the form and shows the wait label; the timer's second branch reverses
				// both.
				LabelVentana.Visible = true;
				this.Enabled = false;
				timer1.Enabled = true;
				
				
				LlamarProceso = new System.Diagnostics.Process();
				
				
				LlamarProceso.StartInfo.FileName = Prog;
				
				
				LlamarProceso.Start();
				
				
				LlamarProceso.Close();
			}
			else
			{
				
				Error.MostrarOK(IDIOMA, 58, 54);
			}
		}
		
		
		if ((e.X > 448) && (e.X < 714) && (e.Y > 307) && ((e.Y < 441)))
		{
			
			string Prog = PathFacturacion1 + @"\FacturaMaxMin.exe";
			
			
			FileExist = System.IO.File.Exists(Prog);
			
			
			if (FileExist)
			{
				LabelVentana.Visible = true;
				this.Enabled = false;
				timer1.Enabled = true;
				
				
				LlamarProceso0 = new System.Diagnostics.Process();
				
				
				LlamarProceso0.StartInfo.FileName = Prog;
				
				
				LlamarProceso0.Start();
				
				
				LlamarProceso0.Close();
			}
			else
			{
				
				Error.MostrarOK(IDIOMA, 58, 54);
			}
		}
		
		
		if ((e.X > 273) && (e.X < 539) && (e.Y > 150) && ((e.Y < 284)))
		{
			
			string Prog = PathContratos + @"\Contratos.exe";
			
			
			FileExist = System.IO.File.Exists(Prog);
			
			
			if (FileExist)
			{
				LabelVentana.Visible = true;
				this.Enabled = false;
				timer1.Enabled = true;
				
				
				LlamarProceso1 = new System.Diagnostics.Process();
				
				
				LlamarProceso1.StartInfo.FileName = Prog;
				
				
				LlamarProceso1.Start();
				
				
				LlamarProceso1.Close();
			}
			else
			{
				
				Error.MostrarOK(IDIOMA, 58, 54);
			}
		}
		
		
		// The top strip opens the launcher modally; the flag is read before Close, and if it is
		// set this form closes, which ends Application.Run.
		if ((e.X > 133) && (e.X < 673) && (e.Y > 0) && ((e.Y < 98)))
		{
			
			PantallaEmpresa = new LauncherForm();
			
			
			PantallaEmpresa.ShowDialog();
			
			Boolean Reiniciar = PantallaEmpresa.restartRequested;
			
			PantallaEmpresa.Close();
			
			if (Reiniciar == true)
			{
				this.Close();
			}
		}
		
		
		// The bottom-left corner (X below 60, Y above 418) starts the task manager, shows TalkBar
		// and closes the splash form.
		if ((e.X < 60) && (e.Y > 418))
		{
			LlamarProceso2 = new System.Diagnostics.Process();
			
			LlamarProceso2.StartInfo.FileName = @"\Windows\TaskMgr.exe";
			
			
			LlamarProceso2.Start();
			
			LlamarProceso2.Close();
			
			
			TalkBar.Show();
			
			this.Close();
			
		}
	}
	
	/// <summary>
	/// Two-state timer. The first tick, after 4 s, switches to the second image, sets a 40000 ms
	/// interval and repaints. The next tick stops the timer and re-enables the form. A launch click
	/// inside the first 4 s therefore stays disabled for the whole next 40 s interval.
	/// </summary>
	private void timer1_Tick(object sender, EventArgs e)
	{
		
		if (Portada == true)
		{
			Portada = false;
			timer1.Interval = 40000;
			this.Refresh();
		}
		else
		{
			timer1.Enabled = false;
			LabelVentana.Visible = false;
			this.Enabled = true;
		}
	}
}


internal static class Program
{
	
	[MTAThread()]
	static void Main()
	{
		// The message loop ends when the splash form closes.
		System.Windows.Forms.Application.Run(new SplashForm());
	}
}

/*
 * Runs a two-list file picker: a timer watches two folders from AppPaths and, when a folder
 * appears or its button is pressed, loads its file names into the left list and makes it the copy
 * source. The add and remove buttons fill the right list. The copy button copies each listed file
 * into the program's folder while a progress bar counts them. The form also hides a window it
 * finds by class name and wraps power-state calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public sealed class MainForm : Form
{
	// Fields
	private IContainer components;
	private int taskBarHandle;
	/// <summary>
	/// True after a refresh has found the folder; the listing reloads only while this is false, not
	/// on every tick.
	/// </summary>
	private bool primaryFolderAvailable;
	private bool secondaryFolderAvailable;
	/// <summary>
	/// Folder the left list came from: the copy reads from it, and a vanishing folder clears the
	/// list only if it matches this.
	/// </summary>
	private string sourceDirectory;
	private ListBox sourceFileList;
	private ListBox selectedFileList;
	private Label titleLabel;
	private Timer refreshTimer;
	private PictureBox addAllButton;
	private PictureBox removeAllButton;
	private PictureBox copyFilesButton;
	private PictureBox removeButton;
	private PictureBox addButton;
	private PictureBox exitButton;
	private ProgressBar copyProgressBar;
	private Notifier notifier = new Notifier();
	public Button primaryFolderButton;
	public Button secondaryFolderButton;
	private string applicationDirectory;
	private static int deviceType = 0x101;
	private static int requiredAccess = 0;
	private static int transferMethod = 0;
	/// <summary>
	/// Static initializers run in text order, so the fields above are already set here; 0x101
	/// shifted 16 bits combined with 0x54 gives 0x1010054.
	/// </summary>
	private static int ioControlCode = ((deviceType << 0x10) | (requiredAccess << 14)) | 0x54 | transferMethod;

	// Methods
	public int PowerOff()
	{
		// Each power method passes no state name, one flag and options 0x1000, and returns the
		// call's result unchanged.
		return SetSystemPowerState(null, 0x20000, 0x1000);
	}

	public int Suspend()
	{
		return SetSystemPowerState(null, 0x200000, 0x1000);
	}

	public int Reset()
	{
		return SetSystemPowerState(null, 0x800000, 0x1000);
	}

	public int Idle()
	{
		return SetSystemPowerState(null, 0x100000, 0x1000);
	}

	/// <summary>
	/// The refresh timer ticks only through the message loop, so AppPaths.SetSourceFolders runs
	/// before the first folder refresh reads AppPaths.PrimaryFolder or AppPaths.SecondaryFolder.
	/// </summary>
	public MainForm()
	{
		this.InitializeComponent();
		this.InitializeWindowHandle();
		AppPaths.SetSourceFolders();
		// The destination folder for copies: the program's folder.
		this.applicationDirectory = AppDomain.CurrentDomain.BaseDirectory;
	}

	[DllImport("coredll.dll", EntryPoint="KernelIoControl")]
	private static extern bool KernelIoControl(int ioControlCode, IntPtr inBuffer, int inBufferSize, byte[] outBuffer, int outBufferSize, ref int bytesReturned);
	[DllImport("coredll.dll", EntryPoint="FindWindow")]
	private static extern int FindWindow(string className, string windowName);
	[DllImport("coredll.dll", EntryPoint="ShowWindow")]
	private static extern int ShowWindow(int windowHandle, int showCommand);
	[DllImport("coredll.dll", EntryPoint="SetSystemPowerState")]
	private static extern int SetSystemPowerState(string systemState, int stateFlags, int options);
	public void ShowWindowVisible()
	{
		ShowWindow(this.taskBarHandle, 1);
	}

	public void InitializeWindowHandle()
	{
		// The window is looked up by class name with an empty window name, then hidden at once;
		// ShowWindowVisible shows it again.
		this.taskBarHandle = FindWindow(StringTable.bh(-1596915934), string.Empty);
		ShowWindow(this.taskBarHandle, 0);
	}

	/// <summary>
	/// Unforced refreshes reload only a newly appeared folder; if both folders appear in one tick,
	/// the secondary loads last and its files win.
	/// </summary>
	private void RefreshTimer_Tick(object sender, EventArgs e)
	{
		this.RefreshPrimaryFolder(false);
		this.RefreshSecondaryFolder(false);
	}

	private void AddAllButton_Click(object sender, EventArgs e)
	{
		this.selectedFileList.Items.Clear();
		foreach (object item in this.sourceFileList.Items)
		{
			this.selectedFileList.Items.Add(item);
		}
	}

	private void RemoveAllButton_Click(object sender, EventArgs e)
	{
		this.selectedFileList.Items.Clear();
	}

	private void ClearSourceList_Click(object sender, EventArgs e)
	{
		this.sourceFileList.Items.Clear();
	}

	private void AddButton_Click(object sender, EventArgs e)
	{
		try
		{
			// With nothing selected, SelectedItem is null, which ListBox rejects, so the catch
			// shows a notice; adding the same file twice lists it twice.
			this.selectedFileList.Items.Add(this.sourceFileList.SelectedItem);
		}
		catch
		{
			this.notifier.Show(StringTable.bh(-1596915918), StringTable.bh(-1596915957));
		}
	}

	private void RemoveButton_Click(object sender, EventArgs e)
	{
		try
		{
			// With no selection, SelectedIndex is -1, so RemoveAt throws and the same notice is
			// shown.
			this.selectedFileList.Items.RemoveAt(this.selectedFileList.SelectedIndex);
		}
		catch
		{
			this.notifier.Show(StringTable.bh(-1596915918), StringTable.bh(-1596915957));
		}
	}

	private void CopyFilesButton_Click(object sender, EventArgs e)
	{
		if (this.selectedFileList.Items.Count != 0)
		{
			if (Directory.Exists(this.sourceDirectory))
			{
				// The bar counts files: with three selected and one failing, it stops at 2 of 3,
				// and the final notice still shows.
				this.copyProgressBar.Maximum = this.selectedFileList.Items.Count;
				this.copyProgressBar.Value = 0;
				foreach (string fileName in this.selectedFileList.Items)
				{
					try
					{
						// Copies from the folder loaded last, overwriting any file with the same
						// name in the program's folder.
						File.Copy(this.sourceDirectory + StringTable.bh(-1596915736) + fileName, this.applicationDirectory + StringTable.bh(-1596915736) + fileName, true);
						this.copyProgressBar.Value++;
					}
					catch
					{
						this.notifier.Show(StringTable.bh(-1596915728), StringTable.bh(-1596915761) + fileName);
					}
				}
				this.notifier.Show(StringTable.bh(-1596915728), StringTable.bh(-1596915747));
			}
			else
			{
				this.notifier.Show(StringTable.bh(-1596915728), StringTable.bh(-1596915785));
			}
		}
		else
		{
			this.notifier.Show(StringTable.bh(-1596915728), StringTable.bh(-1596915828));
		}
	}

	private void ExitButton_Click(object sender, EventArgs e)
	{
		base.Dispose();
		base.Close();
	}

	private void RefreshPrimaryFolder(bool force)
	{
		try
		{
			if (System.IO.Directory.Exists(AppPaths.PrimaryFolder))
			{
				if (force)
				{
					this.primaryFolderAvailable = false;
				}
				// A false flag, from an earlier absence or from force, reloads the listing and
				// makes this folder the copy source.
				if (!this.primaryFolderAvailable)
				{
					this.sourceDirectory = AppPaths.PrimaryFolder;
					string[] files = System.IO.Directory.GetFiles(AppPaths.PrimaryFolder);
					this.sourceFileList.Items.Clear();
					foreach (string file in files)
					{
						this.sourceFileList.Items.Add(System.IO.Path.GetFileName(file));
					}
					this.primaryFolderButton.Text = StringTable.bh(-1596916625);
					this.primaryFolderButton.Enabled = true;
				}
				this.primaryFolderAvailable = true;
			}
			else
			{
				// Acts only on the change from present to absent, so the button is disabled once.
				if (this.primaryFolderAvailable)
				{
					// The list is the other folder's when that was loaded last.
					if (this.sourceDirectory == AppPaths.PrimaryFolder)
					{
						this.sourceFileList.Items.Clear();
					}
					this.primaryFolderButton.Text = StringTable.bh(-1596916615);
					this.primaryFolderButton.Enabled = false;
				}
				this.primaryFolderAvailable = false;
			}
		}
		catch
		{
			// The flag keeps its old value, so a listing that keeps failing is retried, with a
			// notice, on each tick.
			this.sourceFileList.Items.Clear();
			this.primaryFolderButton.Text = StringTable.bh(-1596916615);
			this.primaryFolderButton.Enabled = false;
			this.notifier.Show(StringTable.bh(-1596916668), StringTable.bh(-1596916650));
		}
	}

	/// <summary>
	/// Mirrors RefreshPrimaryFolder with its own flag and button, sharing the list and
	/// sourceDirectory.
	/// </summary>
	private void RefreshSecondaryFolder(bool force)
	{
		try
		{
			if (System.IO.Directory.Exists(AppPaths.SecondaryFolder))
			{
				if (force)
				{
					this.secondaryFolderAvailable = false;
				}
				if (!this.secondaryFolderAvailable)
				{
					this.sourceDirectory = AppPaths.SecondaryFolder;
					string[] files = System.IO.Directory.GetFiles(AppPaths.SecondaryFolder);
					this.sourceFileList.Items.Clear();
					foreach (string file in files)
					{
						this.sourceFileList.Items.Add(System.IO.Path.GetFileName(file));
					}
					this.secondaryFolderButton.Text = StringTable.bh(-1596916675);
					this.secondaryFolderButton.Enabled = true;
				}
				this.secondaryFolderAvailable = true;
			}
			else
			{
				if (this.secondaryFolderAvailable)
				{
					if (this.sourceDirectory == AppPaths.SecondaryFolder)
					{
						this.sourceFileList.Items.Clear();
					}
					this.secondaryFolderButton.Text = StringTable.bh(-1596916732);
					this.secondaryFolderButton.Enabled = false;
				}
				this.secondaryFolderAvailable = false;
			}
		}
		catch
		{
			this.sourceFileList.Items.Clear();
			this.secondaryFolderButton.Text = StringTable.bh(-1596916732);
			this.secondaryFolderButton.Enabled = false;
			this.notifier.Show(StringTable.bh(-1596916720), StringTable.bh(-1596916650));
		}
	}

	private void PrimaryFolderButton_Click(object sender, EventArgs e)
	{
		// Forcing reloads an already seen folder, making it the list and copy source again.
		this.RefreshPrimaryFolder(true);
	}

	private void SecondaryFolderButton_Click(object sender, EventArgs e)
	{
		this.RefreshSecondaryFolder(true);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (this.components != null))
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The timer is enabled here, so ticks start once the message loop runs; the progress maximum
	/// set here is replaced at each copy.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
		this.sourceFileList = new ListBox();
		this.selectedFileList = new ListBox();
		this.titleLabel = new Label();
		this.refreshTimer = new Timer();
		this.addAllButton = new PictureBox();
		this.removeAllButton = new PictureBox();
		this.copyFilesButton = new PictureBox();
		this.removeButton = new PictureBox();
		this.addButton = new PictureBox();
		this.exitButton = new PictureBox();
		this.copyProgressBar = new ProgressBar();
		this.primaryFolderButton = new Button();
		this.secondaryFolderButton = new Button();
		base.SuspendLayout();
		this.sourceFileList.Font = new Font(StringTable.bh(-1596916123), 21f, FontStyle.Regular);
		this.sourceFileList.Location = new Point(3, 0x3b);
		this.sourceFileList.Name = StringTable.bh(-1596916509);
		this.sourceFileList.Size = new Size(0x121, 0x188);
		this.sourceFileList.TabIndex = 0;
		this.selectedFileList.Font = new Font(StringTable.bh(-1596916123), 21f, FontStyle.Regular);
		this.selectedFileList.Location = new Point(0x1fa, 0x3b);
		this.selectedFileList.Name = StringTable.bh(-1596916489);
		this.selectedFileList.Size = new Size(0x121, 0x188);
		this.selectedFileList.TabIndex = 1;
		this.titleLabel.BackColor = Color.Navy;
		this.titleLabel.Font = new Font(StringTable.bh(-1596916123), 18f, FontStyle.Regular);
		this.titleLabel.ForeColor = Color.White;
		this.titleLabel.Location = new Point(0x1fa, 4);
		this.titleLabel.Name = StringTable.bh(-1596916534);
		this.titleLabel.Size = new Size(0x121, 0x34);
		this.titleLabel.Text = StringTable.bh(-1596916519);
		this.titleLabel.TextAlign = ContentAlignment.TopCenter;
		this.refreshTimer.Enabled = true;
		this.refreshTimer.Interval = 500;
		this.refreshTimer.Tick += new EventHandler(this.RefreshTimer_Tick);
		this.addAllButton.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
		this.addAllButton.Image = (Image) resources.GetObject(StringTable.bh(-1596916178));
		this.addAllButton.Location = new Point(0x12a, 0x9a);
		this.addAllButton.Name = StringTable.bh(-1596916218);
		this.addAllButton.Size = new Size(0x45, 0x45);
		this.addAllButton.SizeMode = PictureBoxSizeMode.StretchImage;
		this.addAllButton.Click += new EventHandler(this.AddAllButton_Click);
		this.removeAllButton.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
		this.removeAllButton.Image = (Image) resources.GetObject(StringTable.bh(-1596916560));
		this.removeAllButton.Location = new Point(0x1af, 0x9a);
		this.removeAllButton.Name = StringTable.bh(-1596916600);
		this.removeAllButton.Size = new Size(0x45, 0x45);
		this.removeAllButton.SizeMode = PictureBoxSizeMode.StretchImage;
		this.removeAllButton.Click += new EventHandler(this.RemoveAllButton_Click);
		this.copyFilesButton.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
		this.copyFilesButton.Image = (Image) resources.GetObject(StringTable.bh(-1596916582));
		this.copyFilesButton.Location = new Point(0x12a, 0xe5);
		this.copyFilesButton.Name = StringTable.bh(-1596916366);
		this.copyFilesButton.Size = new Size(0xca, 0x4a);
		this.copyFilesButton.SizeMode = PictureBoxSizeMode.StretchImage;
		this.copyFilesButton.Click += new EventHandler(this.CopyFilesButton_Click);
		this.removeButton.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
		this.removeButton.Image = (Image) resources.GetObject(StringTable.bh(-1596916412));
		this.removeButton.Location = new Point(0x1af, 0x4f);
		this.removeButton.Name = StringTable.bh(-1596916388);
		this.removeButton.Size = new Size(0x45, 0x45);
		this.removeButton.SizeMode = PictureBoxSizeMode.StretchImage;
		this.removeButton.Click += new EventHandler(this.RemoveButton_Click);
		this.addButton.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
		this.addButton.Image = (Image) resources.GetObject(StringTable.bh(-1596916434));
		this.addButton.Location = new Point(0x12a, 0x4f);
		this.addButton.Name = StringTable.bh(-1596916474);
		this.addButton.Size = new Size(0x45, 0x45);
		this.addButton.SizeMode = PictureBoxSizeMode.StretchImage;
		this.addButton.Click += new EventHandler(this.AddButton_Click);
		this.exitButton.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
		this.exitButton.Image = (Image) resources.GetObject(StringTable.bh(-1596916456));
		this.exitButton.Location = new Point(0x15f, 0x15f);
		this.exitButton.Name = StringTable.bh(-1596916240);
		this.exitButton.Size = new Size(100, 100);
		this.exitButton.SizeMode = PictureBoxSizeMode.StretchImage;
		this.exitButton.Click += new EventHandler(this.ExitButton_Click);
		this.copyProgressBar.Location = new Point(0x12a, 0x135);
		this.copyProgressBar.Maximum = 0x21;
		this.copyProgressBar.Name = StringTable.bh(-1596916286);
		this.copyProgressBar.Size = new Size(0xca, 20);
		this.primaryFolderButton.Font = new Font(StringTable.bh(-1596916123), 22f, FontStyle.Regular);
		this.primaryFolderButton.Location = new Point(3, 4);
		this.primaryFolderButton.Name = StringTable.bh(-1596916265);
		this.primaryFolderButton.Size = new Size(0x8e, 0x34);
		this.primaryFolderButton.TabIndex = 0x19;
		this.primaryFolderButton.Text = StringTable.bh(-1596916615);
		this.primaryFolderButton.Click += new EventHandler(this.PrimaryFolderButton_Click);
		this.secondaryFolderButton.Font = new Font(StringTable.bh(-1596916123), 22f, FontStyle.Regular);
		this.secondaryFolderButton.Location = new Point(150, 4);
		this.secondaryFolderButton.Name = StringTable.bh(-1596916313);
		this.secondaryFolderButton.Size = new Size(0x8e, 0x34);
		this.secondaryFolderButton.TabIndex = 0x1a;
		this.secondaryFolderButton.Text = StringTable.bh(-1596916732);
		this.secondaryFolderButton.Click += new EventHandler(this.SecondaryFolderButton_Click);
		this.AutoScaleDimensions = new SizeF(96f, 96f);
		this.AutoScaleMode = AutoScaleMode.Dpi;
		this.AutoScroll = true;
		this.BackColor = Color.FromArgb(0xc0, 0xc0, 0xc0);
		this.ClientSize = new Size(0x31e, 0x1c7);
		this.ControlBox = false;
		this.Controls.Add(this.secondaryFolderButton);
		this.Controls.Add(this.primaryFolderButton);
		this.Controls.Add(this.copyProgressBar);
		this.Controls.Add(this.exitButton);
		this.Controls.Add(this.copyFilesButton);
		this.Controls.Add(this.addButton);
		this.Controls.Add(this.removeButton);
		this.Controls.Add(this.removeAllButton);
		this.Controls.Add(this.addAllButton);
		this.Controls.Add(this.titleLabel);
		this.Controls.Add(this.selectedFileList);
		this.Controls.Add(this.sourceFileList);
		this.Name = StringTable.bh(-1596916300);
		this.Text = StringTable.bh(-1596916345);
		base.ResumeLayout(false);
	}
}

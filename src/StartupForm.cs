/*
 * Startup window and program entry. Main joins the command-line arguments into Global.command. If
 * there were any, it passes control straight to RunForm; otherwise the user picks a history size
 * between 1 and 100000 and presses Run. The form hides itself while RunForm runs, and a timer
 * hides it again while Global.runFormUp is set. Exit, Escape and closing the window all dispose
 * it, which also closes an open log.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace MyNamespace
{
	public class StartupForm: Form
	{
	private Button buttonRun;
	private Button buttonExit;
	private TextBox textBoxMaxCommands;
	private Label labelMaxCommands;
	private RichTextBox richTextIntro;
	private Button buttonDefault;
	private Timer timerStartup;

	private System.ComponentModel.IContainer components;
	private static int maxCommands;
	private static int defaultCommands;
	/// <summary>
	/// True when the text box holds a whole number from 1 to maxCommands; it decides the Run
	/// button's state and the box's font.
	/// </summary>
	private static bool bMaxCommands;
	/// <summary>
	/// Stays 0 until Main has processed the command and sets it to 1; after that each tick raises
	/// it.
	/// </summary>
	private static int startupTicks;


	public StartupForm()
		{
		InitializeComponent();

		maxCommands = 100000;  // assume nobody has enough memory to guarantee performance
		defaultCommands = 1000;

		// Both limits must be set first, because SetDefault's write to the text box runs the
		// TextChanged check against maxCommands.
		SetDefault();
		Text = Global.title + " - Startup";

		Pr("");
		Pr("   " + Global.name1);
		Pr("   " + Global.name2);
		Pr("   " + Global.version);
		Pr("   " + Global.author);
		Pr("   " + Global.address);
		Pr("");
		Pr("CrypF is a data encryption system with the following features:");
		Pr("");
		Pr("     Pseudo-infinite key data encryption system");
		Pr("     A very fast and secure method of encrypting data files");
		Pr("     Internal random number generator");
		Pr("     Can run CrypF code from files");
		Pr("     Hot Help from F1 key");
		Pr("     Written in Microsoft Visual C# .NET 2005 for Windows");
		Pr("");
		Pr("The algorithm for the Data Encryption Standard (DES) runs too slow");
		Pr("on most computers, but simpler methods have not provided secure");
		Pr("encryption. CrypF solves this problem by being both fast and");
		Pr("secure. DES, though normally considered a very secure form of");
		Pr("encryption, has a very complicated algorithm and runs very slow");
		Pr("when implemented on a computer. CrypF attempts to be even more");
		Pr("secure than DES by using a larger and more random key, and at the");
		Pr("same time is reasonably fast.");

		}

	protected override void Dispose( bool disposing )
		{
		if( disposing )
			{
			// Disposing this form ends the program: a log still open after Q is closed, so that
			// all it holds reaches the file (the run window's boxes that ToggleLogg writes to are gone).
			if (MultiID.logg)
				{
				MultiID.outL.Close();
				MultiID.logg = false;
				}
			if ( components != null ) 
				{
				components.Dispose();
				}
			}
		base.Dispose( disposing );
		}

		private void InitializeComponent()
		{		
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartupForm));
		this.richTextIntro = new System.Windows.Forms.RichTextBox();
		this.buttonRun = new System.Windows.Forms.Button();
		this.buttonExit = new System.Windows.Forms.Button();
		this.labelMaxCommands = new System.Windows.Forms.Label();
		this.textBoxMaxCommands = new System.Windows.Forms.TextBox();
		this.buttonDefault = new System.Windows.Forms.Button();
		this.timerStartup = new System.Windows.Forms.Timer(this.components);
		this.SuspendLayout();
		// 
		// richTextIntro
		// 
		this.richTextIntro.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(208)))), ((System.Int32)(((System.Byte)(244)))), ((System.Int32)(((System.Byte)(255)))));
		this.richTextIntro.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.richTextIntro.ForeColor = System.Drawing.Color.Blue;
		this.richTextIntro.Location = new System.Drawing.Point(0, 0);
		this.richTextIntro.Name = "richTextIntro";
		this.richTextIntro.ReadOnly = true;
		this.richTextIntro.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
		this.richTextIntro.Size = new System.Drawing.Size(464, 448);
		this.richTextIntro.TabIndex = 7;
		this.richTextIntro.Text = "";
		this.richTextIntro.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
		// 
		// buttonRun
		// 
		this.buttonRun.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.buttonRun.Location = new System.Drawing.Point(480, 408);
		this.buttonRun.Name = "buttonRun";
		this.buttonRun.Size = new System.Drawing.Size(40, 23);
		this.buttonRun.TabIndex = 0;
		this.buttonRun.Text = "Run";
		this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
		this.buttonRun.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
		// 
		// buttonExit
		// 
		this.buttonExit.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.buttonExit.Location = new System.Drawing.Point(536, 408);
		this.buttonExit.Name = "buttonExit";
		this.buttonExit.Size = new System.Drawing.Size(40, 24);
		this.buttonExit.TabIndex = 1;
		this.buttonExit.Text = "Exit";
		this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
		this.buttonExit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
		// 
		// labelMaxCommands
		// 
		this.labelMaxCommands.Location = new System.Drawing.Point(472, 192);
		this.labelMaxCommands.Name = "labelMaxCommands";
		this.labelMaxCommands.Size = new System.Drawing.Size(144, 16);
		this.labelMaxCommands.TabIndex = 3;
		this.labelMaxCommands.Text = "Max Commands in History";
		// 
		// textBoxMaxCommands
		// 
		this.textBoxMaxCommands.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.textBoxMaxCommands.Location = new System.Drawing.Point(496, 208);
		this.textBoxMaxCommands.Name = "textBoxMaxCommands";
		this.textBoxMaxCommands.Size = new System.Drawing.Size(72, 20);
		this.textBoxMaxCommands.TabIndex = 5;
		this.textBoxMaxCommands.Text = "100000";
		this.textBoxMaxCommands.TextChanged += new System.EventHandler(this.textBoxMaxCommands_TextChanged);
		this.textBoxMaxCommands.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
		// 
		// buttonDefault
		// 
		this.buttonDefault.Location = new System.Drawing.Point(480, 280);
		this.buttonDefault.Name = "buttonDefault";
		this.buttonDefault.Size = new System.Drawing.Size(104, 24);
		this.buttonDefault.TabIndex = 6;
		this.buttonDefault.Text = "Default Settings";
		this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
		this.buttonDefault.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
		// 
		// timerStartup
		// 
		this.timerStartup.Enabled = true;
		this.timerStartup.Tick += new System.EventHandler(this.timerStartup_Tick);
		// 
		// StartupForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.SystemColors.Control;
		this.ClientSize = new System.Drawing.Size(608, 446);
		this.Controls.Add(this.buttonDefault);
		this.Controls.Add(this.textBoxMaxCommands);
		this.Controls.Add(this.labelMaxCommands);
		this.Controls.Add(this.buttonExit);
		this.Controls.Add(this.buttonRun);
		this.Controls.Add(this.richTextIntro);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name = "StartupForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "<App.Title> - Startup";
		this.Closing += new System.ComponentModel.CancelEventHandler(this.StartupForm_Closing);
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
		this.ResumeLayout(false);
		this.PerformLayout();

		} // InitializeComponent


		[STAThread]
		static void Main(string[] args)
		{
		new Global(); // Need to initialize global things before running the program

		string st;     // collect arguments into command
		int i;
		for (i = 0; i < args.Length; i++)
			{
			st = args[i];
			if (i == 0)   // change "x:\abc\filename.exe" to "\"x:\abc\filename.exe\""
				{
				// The first argument is quoted when its second and third characters are ":\" or it
				// holds a space, e.g. c:\app.exe becomes "c:\app.exe".
				if ((st.Length > 2 && st.Substring(1, 2) == ":\\") || st.IndexOf(' ') >= 0) // Windows style file @"x:\abc\filename"
					st = ('\"' + st + '\"');  // change "x:\abc\filename.exe" to "\"x:\abc\filename.exe\""
				}
			else if (st.IndexOf(' ') >= 0)
				st = ('\"' + st + '\"');  // change "xyz xyz" to "\"xyz xyz\""
			Global.command += (" " + st);

			} // for new command line

		// Each argument adds a leading space, so the command is empty only when there were no
		// arguments at all.
		Global.parmsDone = Global.command == "";

		StartupForm startupForm = new StartupForm(); // StartupForm appears on task bar

		if (!Global.parmsDone)
			startupForm.buttonRunCalc();

		startupTicks = 1;  // start timer after command is processed. It will reinitialize.

		// If processing the command already disposed the form, the message loop is not started.
		if (!startupForm.IsDisposed)
			Application.Run(startupForm);

		} // Main

		private void Pr(string st)
		{
	 	// Every line gets three more spaces, so the text passed with "   " shows six.
	 	richTextIntro.Text += "   " + st + "\n";
		}

		private void textBoxMaxCommands_TextChanged(System.Object sender, System.EventArgs e)
		{
		int i, n;
		string st = textBoxMaxCommands.Text; // do not change the case of the Text!
		// Only leading spaces are removed before the check; trailing spaces are trimmed below,
		// after the check.
		st = st.TrimStart(new char[] {' '});
		textBoxMaxCommands.Text = st;
		if (Global.IsInt32(st))
			{
			i = Convert.ToInt32(st);
			// For example, "0" and "100001" are both rejected.
			bMaxCommands = !(i < 1 || i > maxCommands);
			}
		else
			bMaxCommands = false;

		n = st.Length;
		if (n > 0 && st[n-1] == ' ')
			{
			st = st.TrimEnd(new char[] {' '});
			textBoxMaxCommands.Text = st;
			// Moves the caret to the end after trimming so typing carries on where it left off.
			textBoxMaxCommands.SelectionStart = st.Length;
			}

		SetFonts();
		}

		private void buttonDefault_Click(object sender, System.EventArgs e)
		{
		SetDefault();
		}

		private void SetDefault()
		{

		textBoxMaxCommands.Text = Convert.ToString(defaultCommands);
		buttonRun.Enabled = bMaxCommands = true;
		}

		private void buttonRun_Click(object sender, System.EventArgs e)
		{
		buttonRunCalc();
		}

		private void buttonRunCalc()
		{
		// The local name hides the static limit. When Main calls this, the box holds the default
		// 1000 set in the constructor.
		int maxCommands = Convert.ToInt32(textBoxMaxCommands.Text);
		this.Hide();

		RunForm runForm = new RunForm();
		runForm.Show();
		runForm.Run(0, maxCommands, this);

		} // buttonRunCalc

		private void SetFonts()
		{
		if (bMaxCommands)
			textBoxMaxCommands.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
		else
			textBoxMaxCommands.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
		buttonRun.Enabled = bMaxCommands;
		}

		public void TotalQuit()
		{
		Dispose(true);
		}

		private void buttonExit_Click(object sender, System.EventArgs e)
		{
		Dispose(true);
		}

		private void buttonRun_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		if (e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
			Dispose(true);
			}
		}

		private void timerStartup_Tick(object sender, System.EventArgs e)
		{
		if (startupTicks > 0)
			++startupTicks;

		// Hides this window again whenever the run window reports that it is up.
		if (Global.runFormUp)
			this.Hide();

		// The timer stops once the count passes 100, which happens only after Main has set it to
		// 1.
		if (startupTicks > 100)
			timerStartup.Enabled = false;
		}

		private void StartupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		// Closing the window takes the same path as Exit, so an open log is closed here too.
		Dispose(true);
		}

	} // class StartupForm
} // MyNamespace

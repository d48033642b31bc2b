using System;
using System.Windows.Forms;
using System.Drawing;

namespace MyNamespace
{
	public class RunForm: Form
	{
	private RichTextBox richTextOut;
	private RichTextBox richTextIn;
	private Button buttonLog;
	private Button buttonHistory;
	private Button buttonConfig;

	private StartupForm startup;
	private ConfigForm configForm;
	private HistoryForm histForm;
	private Size histSize = new Size(400, 300);
	private static HelpForm helpForm;
	private static Size helpSize = new Size(720, 520);


	public RunForm()
		{
		InitializeComponent();
		Text = Global.title + " - Run";
		}

		private void InitializeComponent()
		{
		this.richTextOut = new System.Windows.Forms.RichTextBox();
		this.richTextIn = new System.Windows.Forms.RichTextBox();
		this.buttonLog = new System.Windows.Forms.Button();
		this.buttonHistory = new System.Windows.Forms.Button();
		this.buttonConfig = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// richTextOut
		// 
		this.richTextOut.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		this.richTextOut.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.richTextOut.Location = new System.Drawing.Point(0, 0);
		this.richTextOut.Name = "richTextOut";
		this.richTextOut.ReadOnly = true;
		this.richTextOut.Size = new System.Drawing.Size(640, 392);
		this.richTextOut.TabIndex = 2;
		this.richTextOut.Text = "";
		// 
		// richTextIn
		// 
		this.richTextIn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
		this.richTextIn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.richTextIn.Location = new System.Drawing.Point(0, 396);
		this.richTextIn.Name = "richTextIn";
		this.richTextIn.Size = new System.Drawing.Size(552, 84);
		this.richTextIn.TabIndex = 0;
		this.richTextIn.Text = "";
		this.richTextIn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextIn_KeyDown);
		// 
		// buttonLog
		// 
		this.buttonLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.buttonLog.Location = new System.Drawing.Point(560, 396);
		this.buttonLog.Name = "buttonLog";
		this.buttonLog.Size = new System.Drawing.Size(72, 24);
		this.buttonLog.TabIndex = 1;
		this.buttonLog.Text = "Log Off";
		this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
		// 
		// buttonHistory
		// 
		this.buttonHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.buttonHistory.Location = new System.Drawing.Point(560, 424);
		this.buttonHistory.Name = "buttonHistory";
		this.buttonHistory.Size = new System.Drawing.Size(72, 24);
		this.buttonHistory.TabIndex = 3;
		this.buttonHistory.Text = "History";
		this.buttonHistory.Click += new System.EventHandler(this.buttonHistory_Click);
		// 
		// buttonConfig
		// 
		this.buttonConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.buttonConfig.Location = new System.Drawing.Point(560, 452);
		this.buttonConfig.Name = "buttonConfig";
		this.buttonConfig.Size = new System.Drawing.Size(72, 24);
		this.buttonConfig.TabIndex = 4;
		this.buttonConfig.Text = "Config";
		this.buttonConfig.Click += new System.EventHandler(this.buttonConfig_Click);
		// 
		// RunForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(640, 480);
		this.Controls.Add(this.buttonConfig);
		this.Controls.Add(this.buttonHistory);
		this.Controls.Add(this.buttonLog);
		this.Controls.Add(this.richTextIn);
		this.Controls.Add(this.richTextOut);
		this.KeyPreview = true;
		this.Name = "RunForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "<App.Title> - Run";
		this.Closed += new System.EventHandler(this.RunForm_Closed);
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RunForm_KeyDown);
		this.ResumeLayout(false);

		} // InitializeComponent

		/// <summary>
		/// Joins this window to the shared state and starts the calculator, which runs
		/// AutoExec.CFC. The first argument has no meaning, like Calc(int dummy).
		/// </summary>
		public void Run(int dummy, int maxCommands, StartupForm startup)
		{
		this.startup = startup;
		Global.objRunForm = this;
		Global.runFormUp = true;
		Global.runTextOut = MultiID.outS = richTextOut;
		Common.inS = richTextIn;
		Common.runCmdLog = buttonLog;
		Common.mComs = maxCommands;
		Common.comHL = new string[Common.mComs + 1];
		Common.comPF = new string[Common.mComs + 1];
		Common.cComs = Common.iComs = 0;

		new Calc(0);
		Common.running = false;
		SetLogCaption();
		FocusBothUs();

		if (!Global.parmsDone)
			{
			// The command line runs once, as typed; a lone .CFC name, without the blanks and
			// quotes that Main adds, runs that file.
			Global.parmsDone = true;
			string st = Global.command.Trim();
			string fName = st.Trim(new char[] {'"'});
			if (Calc.GetFName(ref fName)) st = fName;
			RunCommand(st);
			}
		} // Run

		/// <summary>
		/// Runs one command as typed: it goes into the history, then through RunCalc. Then Q
		/// closes this window and shows the startup window again, and EXIT ends the program.
		/// </summary>
		private void RunCommand(string st)
		{
		Common.AddCom(st, ">");
		Common.running = true;
		Common.RunCalc(st);
		Common.running = false;
		richTextIn.Clear();
		if (Common.tQuitReq)
			{
			// Closing this window while runFormUp is still set ends the program.
			if (!Common.tExitFlag)
				{
				Global.runFormUp = false;
				startup.Show();
				}
			Common.tQuitReq = Common.tExitFlag = false;
			Close();
			}
		else FocusBothUs();
		}

		/// <summary>
		/// Enter runs the box, unless its text ends in + or -, which goes on to a new line. Up and
		/// Down step through the history.
		/// </summary>
		private void richTextIn_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		string st = richTextIn.Text;
		if (e.KeyCode == Keys.Return)
			{
			if (Common.running || st.EndsWith("+") || st.EndsWith("-")) return;
			e.SuppressKeyPress = true;
			RunCommand(st);
			}
		else if (e.KeyCode == Keys.Up && Common.cComs > 0)
			{
			e.SuppressKeyPress = true;
			richTextIn.Text = Common.comHL[Common.iComs];
			richTextIn.SelectionStart = richTextIn.Text.Length;
			if (Common.iComs > 1) Common.iComs--;
			}
		else if (e.KeyCode == Keys.Down && Common.cComs > 0)
			{
			e.SuppressKeyPress = true;
			if (Common.iComs < Common.cComs) Common.iComs++;
			richTextIn.Text = Common.comHL[Common.iComs];
			richTextIn.SelectionStart = richTextIn.Text.Length;
			}
		}

		private void RunForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		if (e.KeyCode == Keys.F1) HelpForm();
		// MultiID.MuInterrupt sees the flag and asks whether to abort.
		if (e.KeyCode == Keys.Escape && Common.running) MultiID.abortCalc = true;
		}

		private void buttonLog_Click(object sender, System.EventArgs e)
		{
		Common.ToggleLogg();
		FocusBothUs();
		}

		public void SetLogCaption()
		{
		if (MultiID.logg) buttonLog.Text = "Log On";
		else buttonLog.Text = "Log Off";
		}

		public static void FocusBothUs()
		{
		Global.objRunForm.Activate();
		Global.objRunForm.richTextIn.Focus();
		}

		public static void ClearOutput()
		{
		Global.runTextOut.Clear();
		}

		public void WaitForPause()
		{
		MessageBox.Show("PAUSE: click OK to go on", Global.title);
		}

		public void AddToTitle(string st)
		{
		Text += st;
		}

		public void DelFromTitle(string st)
		{
		int i = Text.LastIndexOf(st);
		if (i >= 0) Text = Text.Remove(i, st.Length);
		}

		public void SetRunHeight(int n)
		{
		Height = n;
		}

		public void SetRunWidth(int n)
		{
		Width = n;
		}

		/// <summary>
		/// The size is kept for the next window and given at once to one that is up. A new window
		/// gets it once shown, after the form has scaled itself to its font.
		/// </summary>
		private static void SizeWindow(Form window, Size size)
		{
		if (window != null && !window.IsDisposed) window.Size = size;
		}

		public void SetHelpHeight(int n)
		{
		helpSize.Height = n;
		SizeWindow(helpForm, helpSize);
		}

		public void SetHelpWidth(int n)
		{
		helpSize.Width = n;
		SizeWindow(helpForm, helpSize);
		}

		public void SetHistHeight(int n)
		{
		histSize.Height = n;
		SizeWindow(histForm, histSize);
		}

		public void SetHistWidth(int n)
		{
		histSize.Width = n;
		SizeWindow(histForm, histSize);
		}

		public static void HelpForm()
		{
		if (helpForm == null || helpForm.IsDisposed)
			{
			helpForm = new MyNamespace.HelpForm();
			helpForm.Show();
			SizeWindow(helpForm, helpSize);
			}
		helpForm.Activate();
		}

		/// <summary>
		/// A window that is up is closed first, so the list always shows the history as it is now.
		/// </summary>
		private void buttonHistory_Click(object sender, System.EventArgs e)
		{
		if (Common.historyUp) histForm.Close();
		histForm = new HistoryForm();
		histForm.Show(this);
		SizeWindow(histForm, histSize);
		}

		/// <summary>
		/// Config closes the window instead when it is already up. The run window owns it, so it
		/// stays above the run window when a button's FocusBothUs activates that.
		/// </summary>
		private void buttonConfig_Click(object sender, System.EventArgs e)
		{
		if (!Common.configUp)
			{
			configForm = new ConfigForm();
			configForm.Show(this);
			}
		configForm.Config();
		}

		/// <summary>
		/// Closing the run window ends the program; an open log is closed first, so that all it
		/// holds reaches the file.
		/// </summary>
		private void RunForm_Closed(object sender, System.EventArgs e)
		{
		if (Global.runFormUp)
			{
			if (MultiID.logg) Common.ToggleLogg();
			Global.runFormUp = false;
			startup.TotalQuit();
			}
		}

	} // class RunForm
} // MyNamespace

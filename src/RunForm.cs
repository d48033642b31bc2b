using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace MyNamespace
{
	public class RunForm: Form
	{
	private RichTextBox richTextOut;
	private RichTextBox richTextIn;
	private Button buttonLog;

	private System.ComponentModel.IContainer components = null;
	private StartupForm startup;


	public RunForm()
		{
		InitializeComponent();
		Text = Global.title + " - Run";
		}

	protected override void Dispose( bool disposing )
		{
		if( disposing )
			{
			if ( components != null ) 
				{
				components.Dispose();
				}
			}
		base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
		this.richTextOut = new System.Windows.Forms.RichTextBox();
		this.richTextIn = new System.Windows.Forms.RichTextBox();
		this.buttonLog = new System.Windows.Forms.Button();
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
		// RunForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(640, 480);
		this.Controls.Add(this.buttonLog);
		this.Controls.Add(this.richTextIn);
		this.Controls.Add(this.richTextOut);
		this.Name = "RunForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "<App.Title> - Run";
		this.Closed += new System.EventHandler(this.RunForm_Closed);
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
		} // Run

		/// <summary>
		/// Runs one command as typed: it goes into the history, then through RunCalc.
		/// </summary>
		private void RunCommand(string st)
		{
		Common.AddCom(st, ">");
		Common.running = true;
		Common.RunCalc(st);
		Common.running = false;
		richTextIn.Clear();
		FocusBothUs();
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

		public void SetHelpHeight(int n)
		{
		}

		public void SetHelpWidth(int n)
		{
		}

		public void SetHistHeight(int n)
		{
		}

		public void SetHistWidth(int n)
		{
		}

		public static void HelpForm()
		{
		}

		/// <summary>
		/// Closing the run window ends the program.
		/// </summary>
		private void RunForm_Closed(object sender, System.EventArgs e)
		{
		if (Global.runFormUp)
			{
			Global.runFormUp = false;
			startup.TotalQuit();
			}
		}

	} // class RunForm
} // MyNamespace

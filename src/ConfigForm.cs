/*
 * Shows and edits program-wide settings that live in static fields of Common, MultiID, Calc and
 * Cryp, so the form keeps no values of its own apart from its controls. Config toggles the window:
 * the first call sets Common.configUp and fills every label, and a second call disposes the form.
 * A 500 ms timer repaints all labels from that shared state and enables or disables buttons
 * according to Common.running. It also closes the form once Global.runFormUp is false. Each
 * file-name box works the same way: Enter or its Change It button normalizes the typed name and
 * stores it in shared state, while a blank box is refilled from the list selection or from the
 * stored name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace {
	/// <summary>
	/// Closing or disposing this form loses no settings, because every displayed value is read back
	/// from static fields on each timer tick.
	/// </summary>
	public class ConfigForm: Form {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Enabled in InitializeComponent with a 500 ms interval, so it starts ticking as soon as
		/// the form is constructed, before Config runs.
		/// </summary>
		private System.Windows.Forms.Timer timerConfig;
		private System.Windows.Forms.Label labelDiagOn;
		private System.Windows.Forms.Label labelQuiet;
		private System.Windows.Forms.Label labelLog;
		private System.Windows.Forms.Label labelHomeDir;
		private System.Windows.Forms.Label labelCFCIn;
		private System.Windows.Forms.Label labelCFLOut;
		private System.Windows.Forms.Label labelLogName;
		private System.Windows.Forms.Button buttonCFCIn;
		private System.Windows.Forms.Button buttonCFLOut;
		private System.Windows.Forms.Button buttonSaveConfig;
		private System.Windows.Forms.Button buttonRestoreConfig;
		private System.Windows.Forms.Button buttonChangeDir;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.TextBox textBoxCFCIn;
		private System.Windows.Forms.TextBox textBoxCFLOut;
		private System.Windows.Forms.Button buttonDiagOn;
		private System.Windows.Forms.Button buttonQuiet;
		private System.Windows.Forms.Button buttonLog;
		/// <summary>
		/// Lists the names of files in the process's current directory that match the filter chosen
		/// by Common.selectFilter; picking an entry sets Common.selectFile.
		/// </summary>
		private System.Windows.Forms.ListBox listBoxFile;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogConfig;
		private System.Windows.Forms.OpenFileDialog openFileDialogConfig;
		private Button buttonSelectFile;
		private Label labelSelectedFile;
		private Label labelFilePath;
		private Label labelPri;
		private TextBox textBoxPri;
		private Button buttonPri;
		private Label labelKeyIn;
		private TextBox textBoxKeyIn;
		private Button buttonKeyIn;
		private Label labelKeyStd;
		private Label labelKey24;
		private Label labelFileC;
		private Button buttonFileC;
		private TextBox textBoxFileC;
		private Label labelFileD;
		private Label labelFileE;
		private Label labelFileK;
		private Label labelFileX;
		private Button buttonFileD;
		private Button buttonFileE;
		private Button buttonFileK;
		private Button buttonFileX;
		private TextBox textBoxFileD;
		private TextBox textBoxFileE;
		private TextBox textBoxFileK;
		private TextBox textBoxFileX;
		private Button buttonKeyF;
		private Button buttonExecute;
		private Button buttonEncode;
		private Button buttonDecode;
		private Button buttonInitC;
		private Label labelCryCon;

		public ConfigForm() {
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// With disposing true the designer container is disposed as well, and that includes
			// timerConfig, so no ticks fire after the form is gone.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
			this.timerConfig = new System.Windows.Forms.Timer(this.components);
			this.labelDiagOn = new System.Windows.Forms.Label();
			this.labelQuiet = new System.Windows.Forms.Label();
			this.labelLog = new System.Windows.Forms.Label();
			this.labelHomeDir = new System.Windows.Forms.Label();
			this.labelCFCIn = new System.Windows.Forms.Label();
			this.labelCFLOut = new System.Windows.Forms.Label();
			this.labelLogName = new System.Windows.Forms.Label();
			this.buttonDiagOn = new System.Windows.Forms.Button();
			this.buttonQuiet = new System.Windows.Forms.Button();
			this.buttonLog = new System.Windows.Forms.Button();
			this.buttonCFCIn = new System.Windows.Forms.Button();
			this.buttonCFLOut = new System.Windows.Forms.Button();
			this.buttonSaveConfig = new System.Windows.Forms.Button();
			this.buttonRestoreConfig = new System.Windows.Forms.Button();
			this.buttonChangeDir = new System.Windows.Forms.Button();
			this.buttonExit = new System.Windows.Forms.Button();
			this.textBoxCFCIn = new System.Windows.Forms.TextBox();
			this.textBoxCFLOut = new System.Windows.Forms.TextBox();
			this.listBoxFile = new System.Windows.Forms.ListBox();
			this.folderBrowserDialogConfig = new System.Windows.Forms.FolderBrowserDialog();
			this.openFileDialogConfig = new System.Windows.Forms.OpenFileDialog();
			this.buttonSelectFile = new System.Windows.Forms.Button();
			this.labelSelectedFile = new System.Windows.Forms.Label();
			this.labelFilePath = new System.Windows.Forms.Label();
			this.labelPri = new System.Windows.Forms.Label();
			this.textBoxPri = new System.Windows.Forms.TextBox();
			this.buttonPri = new System.Windows.Forms.Button();
			this.labelKeyIn = new System.Windows.Forms.Label();
			this.textBoxKeyIn = new System.Windows.Forms.TextBox();
			this.buttonKeyIn = new System.Windows.Forms.Button();
			this.labelKeyStd = new System.Windows.Forms.Label();
			this.labelKey24 = new System.Windows.Forms.Label();
			this.labelFileC = new System.Windows.Forms.Label();
			this.buttonFileC = new System.Windows.Forms.Button();
			this.textBoxFileC = new System.Windows.Forms.TextBox();
			this.labelFileD = new System.Windows.Forms.Label();
			this.labelFileE = new System.Windows.Forms.Label();
			this.labelFileK = new System.Windows.Forms.Label();
			this.labelFileX = new System.Windows.Forms.Label();
			this.buttonFileD = new System.Windows.Forms.Button();
			this.buttonFileE = new System.Windows.Forms.Button();
			this.buttonFileK = new System.Windows.Forms.Button();
			this.buttonFileX = new System.Windows.Forms.Button();
			this.textBoxFileD = new System.Windows.Forms.TextBox();
			this.textBoxFileE = new System.Windows.Forms.TextBox();
			this.textBoxFileK = new System.Windows.Forms.TextBox();
			this.textBoxFileX = new System.Windows.Forms.TextBox();
			this.buttonKeyF = new System.Windows.Forms.Button();
			this.buttonExecute = new System.Windows.Forms.Button();
			this.buttonEncode = new System.Windows.Forms.Button();
			this.buttonDecode = new System.Windows.Forms.Button();
			this.buttonInitC = new System.Windows.Forms.Button();
			this.labelCryCon = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// timerConfig
			// 
			this.timerConfig.Enabled = true;
			this.timerConfig.Interval = 500;
			this.timerConfig.Tick += new System.EventHandler(this.timerConfig_Tick);
			// 
			// labelDiagOn
			// 
			this.labelDiagOn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelDiagOn.Location = new System.Drawing.Point(282, 37);
			this.labelDiagOn.Name = "labelDiagOn";
			this.labelDiagOn.Size = new System.Drawing.Size(136, 23);
			this.labelDiagOn.TabIndex = 5;
			this.labelDiagOn.Text = "Diagnostic mode:";
			// 
			// labelQuiet
			// 
			this.labelQuiet.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelQuiet.Location = new System.Drawing.Point(320, 67);
			this.labelQuiet.Name = "labelQuiet";
			this.labelQuiet.Size = new System.Drawing.Size(96, 16);
			this.labelQuiet.TabIndex = 8;
			this.labelQuiet.Text = "Quiet mode:";
			// 
			// labelLog
			// 
			this.labelLog.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelLog.Location = new System.Drawing.Point(120, 169);
			this.labelLog.Name = "labelLog";
			this.labelLog.Size = new System.Drawing.Size(144, 16);
			this.labelLog.TabIndex = 9;
			this.labelLog.Text = "Log to file mode:";
			// 
			// labelHomeDir
			// 
			this.labelHomeDir.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelHomeDir.Location = new System.Drawing.Point(32, 191);
			this.labelHomeDir.Name = "labelHomeDir";
			this.labelHomeDir.Size = new System.Drawing.Size(640, 16);
			this.labelHomeDir.TabIndex = 10;
			this.labelHomeDir.Text = "Home Dir: C:\\MMMMMMMMMMMM\\MMMMMMMMMM\\MMMMMMMMMMM\\MMMMMMMMM\\MMMMMM\\MMMMM";
			// 
			// labelCFCIn
			// 
			this.labelCFCIn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelCFCIn.Location = new System.Drawing.Point(20, 239);
			this.labelCFCIn.Name = "labelCFCIn";
			this.labelCFCIn.Size = new System.Drawing.Size(456, 16);
			this.labelCFCIn.TabIndex = 12;
			this.labelCFCIn.Text = "Calculator code file CFCIn: <Not set>";
			// 
			// labelCFLOut
			// 
			this.labelCFLOut.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelCFLOut.Location = new System.Drawing.Point(52, 283);
			this.labelCFLOut.Name = "labelCFLOut";
			this.labelCFLOut.Size = new System.Drawing.Size(424, 16);
			this.labelCFLOut.TabIndex = 13;
			this.labelCFLOut.Text = "Output log file CFLOut: <Not set>";
			// 
			// labelLogName
			// 
			this.labelLogName.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelLogName.Location = new System.Drawing.Point(358, 169);
			this.labelLogName.Name = "labelLogName";
			this.labelLogName.Size = new System.Drawing.Size(312, 16);
			this.labelLogName.TabIndex = 17;
			this.labelLogName.Text = "To log file: NoName.CFL";
			// 
			// buttonDiagOn
			// 
			this.buttonDiagOn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonDiagOn.Location = new System.Drawing.Point(424, 37);
			this.buttonDiagOn.Name = "buttonDiagOn";
			this.buttonDiagOn.Size = new System.Drawing.Size(88, 21);
			this.buttonDiagOn.TabIndex = 110;
			this.buttonDiagOn.Text = "Is Off";
			this.buttonDiagOn.Click += new System.EventHandler(this.buttonDiagOn_Click);
			// 
			// buttonQuiet
			// 
			this.buttonQuiet.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonQuiet.Location = new System.Drawing.Point(424, 66);
			this.buttonQuiet.Name = "buttonQuiet";
			this.buttonQuiet.Size = new System.Drawing.Size(88, 21);
			this.buttonQuiet.TabIndex = 113;
			this.buttonQuiet.Text = "Is Off";
			this.buttonQuiet.Click += new System.EventHandler(this.buttonQuiet_Click);
			// 
			// buttonLog
			// 
			this.buttonLog.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonLog.Location = new System.Drawing.Point(264, 169);
			this.buttonLog.Name = "buttonLog";
			this.buttonLog.Size = new System.Drawing.Size(88, 21);
			this.buttonLog.TabIndex = 114;
			this.buttonLog.Text = "Is Off";
			this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
			// 
			// buttonCFCIn
			// 
			this.buttonCFCIn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonCFCIn.Location = new System.Drawing.Point(120, 259);
			this.buttonCFCIn.Name = "buttonCFCIn";
			this.buttonCFCIn.Size = new System.Drawing.Size(112, 21);
			this.buttonCFCIn.TabIndex = 117;
			this.buttonCFCIn.Text = "Change It";
			this.buttonCFCIn.Click += new System.EventHandler(this.buttonCFCIn_Click);
			// 
			// buttonCFLOut
			// 
			this.buttonCFLOut.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonCFLOut.Location = new System.Drawing.Point(120, 302);
			this.buttonCFLOut.Name = "buttonCFLOut";
			this.buttonCFLOut.Size = new System.Drawing.Size(112, 21);
			this.buttonCFLOut.TabIndex = 118;
			this.buttonCFLOut.Text = "Change It";
			this.buttonCFLOut.Click += new System.EventHandler(this.buttonCFLOut_Click);
			// 
			// buttonSaveConfig
			// 
			this.buttonSaveConfig.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonSaveConfig.Location = new System.Drawing.Point(536, 9);
			this.buttonSaveConfig.Name = "buttonSaveConfig";
			this.buttonSaveConfig.Size = new System.Drawing.Size(72, 40);
			this.buttonSaveConfig.TabIndex = 127;
			this.buttonSaveConfig.Text = "Save Config";
			this.buttonSaveConfig.Click += new System.EventHandler(this.buttonSaveConfig_Click);
			// 
			// buttonRestoreConfig
			// 
			this.buttonRestoreConfig.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonRestoreConfig.Location = new System.Drawing.Point(536, 50);
			this.buttonRestoreConfig.Name = "buttonRestoreConfig";
			this.buttonRestoreConfig.Size = new System.Drawing.Size(72, 40);
			this.buttonRestoreConfig.TabIndex = 128;
			this.buttonRestoreConfig.Text = "Restore Config";
			this.buttonRestoreConfig.Click += new System.EventHandler(this.buttonRestoreConfig_Click);
			// 
			// buttonChangeDir
			// 
			this.buttonChangeDir.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonChangeDir.Location = new System.Drawing.Point(536, 94);
			this.buttonChangeDir.Name = "buttonChangeDir";
			this.buttonChangeDir.Size = new System.Drawing.Size(72, 48);
			this.buttonChangeDir.TabIndex = 129;
			this.buttonChangeDir.Text = "Change File Path";
			this.buttonChangeDir.Click += new System.EventHandler(this.buttonChangeDir_Click);
			// 
			// buttonExit
			// 
			this.buttonExit.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonExit.Location = new System.Drawing.Point(614, 60);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(64, 24);
			this.buttonExit.TabIndex = 131;
			this.buttonExit.Text = "Exit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// textBoxCFCIn
			// 
			this.textBoxCFCIn.Location = new System.Drawing.Point(241, 258);
			this.textBoxCFCIn.Name = "textBoxCFCIn";
			this.textBoxCFCIn.Size = new System.Drawing.Size(232, 22);
			this.textBoxCFCIn.TabIndex = 121;
			this.textBoxCFCIn.TextChanged += new System.EventHandler(this.textBoxCFCIn_TextChanged);
			this.textBoxCFCIn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxCFCIn_KeyDown);
			// 
			// textBoxCFLOut
			// 
			this.textBoxCFLOut.Location = new System.Drawing.Point(238, 302);
			this.textBoxCFLOut.Name = "textBoxCFLOut";
			this.textBoxCFLOut.Size = new System.Drawing.Size(232, 22);
			this.textBoxCFLOut.TabIndex = 122;
			this.textBoxCFLOut.TextChanged += new System.EventHandler(this.textBoxCFLOut_TextChanged);
			this.textBoxCFLOut.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxCFLOut_KeyDown);
			// 
			// listBoxFile
			// 
			this.listBoxFile.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.listBoxFile.ItemHeight = 16;
			this.listBoxFile.Location = new System.Drawing.Point(478, 237);
			this.listBoxFile.Name = "listBoxFile";
			this.listBoxFile.ScrollAlwaysVisible = true;
			this.listBoxFile.Size = new System.Drawing.Size(200, 308);
			this.listBoxFile.TabIndex = 125;
			this.listBoxFile.SelectedIndexChanged += new System.EventHandler(this.listBoxFile_SelectedIndexChanged);
			// 
			// openFileDialogConfig
			// 
			this.openFileDialogConfig.Title = "<Title ?>";
			// 
			// buttonSelectFile
			// 
			this.buttonSelectFile.Location = new System.Drawing.Point(614, 94);
			this.buttonSelectFile.Name = "buttonSelectFile";
			this.buttonSelectFile.Size = new System.Drawing.Size(64, 48);
			this.buttonSelectFile.TabIndex = 130;
			this.buttonSelectFile.Text = "Select a File";
			this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
			// 
			// labelSelectedFile
			// 
			this.labelSelectedFile.Location = new System.Drawing.Point(121, 223);
			this.labelSelectedFile.Name = "labelSelectedFile";
			this.labelSelectedFile.Size = new System.Drawing.Size(352, 16);
			this.labelSelectedFile.TabIndex = 48;
			this.labelSelectedFile.Text = "Selected file: NoName.CFL";
			// 
			// labelFilePath
			// 
			this.labelFilePath.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelFilePath.Location = new System.Drawing.Point(24, 207);
			this.labelFilePath.Name = "labelFilePath";
			this.labelFilePath.Size = new System.Drawing.Size(648, 16);
			this.labelFilePath.TabIndex = 11;
			this.labelFilePath.Text = "File path: C:\\MMMMMMMMMMMM\\MMMMMMMMMM\\MMMMMMMMMMM\\MMMMMMMMM\\MMMMMM\\MMMMM";
			// 
			// labelPri
			// 
			this.labelPri.Location = new System.Drawing.Point(52, 10);
			this.labelPri.Name = "labelPri";
			this.labelPri.Size = new System.Drawing.Size(256, 23);
			this.labelPri.TabIndex = 132;
			this.labelPri.Text = "Execution Priority [-2, 2] = -2";
			// 
			// textBoxPri
			// 
			this.textBoxPri.Location = new System.Drawing.Point(320, 9);
			this.textBoxPri.Name = "textBoxPri";
			this.textBoxPri.Size = new System.Drawing.Size(96, 22);
			this.textBoxPri.TabIndex = 133;
			this.textBoxPri.TextChanged += new System.EventHandler(this.textBoxPri_TextChanged);
			this.textBoxPri.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxPri_KeyDown);
			// 
			// buttonPri
			// 
			this.buttonPri.Location = new System.Drawing.Point(424, 10);
			this.buttonPri.Name = "buttonPri";
			this.buttonPri.Size = new System.Drawing.Size(96, 21);
			this.buttonPri.TabIndex = 134;
			this.buttonPri.Text = "Change It";
			this.buttonPri.Click += new System.EventHandler(this.buttonPri_Click);
			// 
			// labelKeyIn
			// 
			this.labelKeyIn.Location = new System.Drawing.Point(2, 88);
			this.labelKeyIn.Name = "labelKeyIn";
			this.labelKeyIn.Size = new System.Drawing.Size(520, 16);
			this.labelKeyIn.TabIndex = 135;
			this.labelKeyIn.Text = "KeyIn = TRY/TO/MAKE/YOUR/KEYS/EASY/TO/REMEMBER/BUT/HARD/TO/BREAK";
			// 
			// textBoxKeyIn
			// 
			this.textBoxKeyIn.Location = new System.Drawing.Point(5, 107);
			this.textBoxKeyIn.Name = "textBoxKeyIn";
			this.textBoxKeyIn.Size = new System.Drawing.Size(503, 22);
			this.textBoxKeyIn.TabIndex = 136;
			this.textBoxKeyIn.TextChanged += new System.EventHandler(this.textBoxKeyIn_TextChanged);
			this.textBoxKeyIn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxKeyIn_KeyDown);
			// 
			// buttonKeyIn
			// 
			this.buttonKeyIn.Location = new System.Drawing.Point(12, 64);
			this.buttonKeyIn.Name = "buttonKeyIn";
			this.buttonKeyIn.Size = new System.Drawing.Size(113, 23);
			this.buttonKeyIn.TabIndex = 137;
			this.buttonKeyIn.Text = "Change KeyIn";
			this.buttonKeyIn.UseVisualStyleBackColor = true;
			this.buttonKeyIn.Click += new System.EventHandler(this.buttonKeyIn_Click);
			// 
			// labelKeyStd
			// 
			this.labelKeyStd.Location = new System.Drawing.Point(2, 132);
			this.labelKeyStd.Name = "labelKeyStd";
			this.labelKeyStd.Size = new System.Drawing.Size(528, 16);
			this.labelKeyStd.TabIndex = 138;
			this.labelKeyStd.Text = "KeyStd = TRY/TO/MAKE/YOUR/KEYS/EASY/TO/REMEMBER/BUT/HARD/TO/BREAK";
			// 
			// labelKey24
			// 
			this.labelKey24.AutoSize = true;
			this.labelKey24.Location = new System.Drawing.Point(2, 148);
			this.labelKey24.Name = "labelKey24";
			this.labelKey24.Size = new System.Drawing.Size(264, 16);
			this.labelKey24.TabIndex = 139;
			this.labelKey24.Text = "Key24 = U/1\"@N)C422T+58;(>/9D2%\"";
			// 
			// labelFileC
			// 
			this.labelFileC.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelFileC.Location = new System.Drawing.Point(24, 327);
			this.labelFileC.Name = "labelFileC";
			this.labelFileC.Size = new System.Drawing.Size(452, 16);
			this.labelFileC.TabIndex = 140;
			this.labelFileC.Text = "Clear file to be encrypted FileC: <Not set>";
			// 
			// buttonFileC
			// 
			this.buttonFileC.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonFileC.Location = new System.Drawing.Point(123, 346);
			this.buttonFileC.Name = "buttonFileC";
			this.buttonFileC.Size = new System.Drawing.Size(112, 21);
			this.buttonFileC.TabIndex = 141;
			this.buttonFileC.Text = "Change It";
			this.buttonFileC.Click += new System.EventHandler(this.buttonFileC_Click);
			// 
			// textBoxFileC
			// 
			this.textBoxFileC.Location = new System.Drawing.Point(241, 346);
			this.textBoxFileC.Name = "textBoxFileC";
			this.textBoxFileC.Size = new System.Drawing.Size(232, 22);
			this.textBoxFileC.TabIndex = 142;
			this.textBoxFileC.TextChanged += new System.EventHandler(this.textBoxFileC_TextChanged);
			this.textBoxFileC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFileC_KeyDown);
			// 
			// labelFileD
			// 
			this.labelFileD.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelFileD.Location = new System.Drawing.Point(32, 417);
			this.labelFileD.Name = "labelFileD";
			this.labelFileD.Size = new System.Drawing.Size(444, 16);
			this.labelFileD.TabIndex = 143;
			this.labelFileD.Text = "File to decrypt to FileD: <Not set>";
			// 
			// labelFileE
			// 
			this.labelFileE.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelFileE.Location = new System.Drawing.Point(32, 371);
			this.labelFileE.Name = "labelFileE";
			this.labelFileE.Size = new System.Drawing.Size(444, 16);
			this.labelFileE.TabIndex = 144;
			this.labelFileE.Text = "File to encrypt to FileE: <Not set>";
			// 
			// labelFileK
			// 
			this.labelFileK.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelFileK.Location = new System.Drawing.Point(117, 459);
			this.labelFileK.Name = "labelFileK";
			this.labelFileK.Size = new System.Drawing.Size(359, 16);
			this.labelFileK.TabIndex = 145;
			this.labelFileK.Text = "Key file FileK: <Not set>";
			// 
			// labelFileX
			// 
			this.labelFileX.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelFileX.Location = new System.Drawing.Point(24, 503);
			this.labelFileX.Name = "labelFileX";
			this.labelFileX.Size = new System.Drawing.Size(452, 16);
			this.labelFileX.TabIndex = 146;
			this.labelFileX.Text = "eXecute command file FileX: <Not set>";
			// 
			// buttonFileD
			// 
			this.buttonFileD.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonFileD.Location = new System.Drawing.Point(123, 435);
			this.buttonFileD.Name = "buttonFileD";
			this.buttonFileD.Size = new System.Drawing.Size(112, 21);
			this.buttonFileD.TabIndex = 147;
			this.buttonFileD.Text = "Change It";
			this.buttonFileD.Click += new System.EventHandler(this.buttonFileD_Click);
			// 
			// buttonFileE
			// 
			this.buttonFileE.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonFileE.Location = new System.Drawing.Point(123, 392);
			this.buttonFileE.Name = "buttonFileE";
			this.buttonFileE.Size = new System.Drawing.Size(112, 21);
			this.buttonFileE.TabIndex = 148;
			this.buttonFileE.Text = "Change It";
			this.buttonFileE.Click += new System.EventHandler(this.buttonFileE_Click);
			// 
			// buttonFileK
			// 
			this.buttonFileK.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonFileK.Location = new System.Drawing.Point(124, 478);
			this.buttonFileK.Name = "buttonFileK";
			this.buttonFileK.Size = new System.Drawing.Size(112, 21);
			this.buttonFileK.TabIndex = 149;
			this.buttonFileK.Text = "Change It";
			this.buttonFileK.Click += new System.EventHandler(this.buttonFileK_Click);
			// 
			// buttonFileX
			// 
			this.buttonFileX.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonFileX.Location = new System.Drawing.Point(123, 523);
			this.buttonFileX.Name = "buttonFileX";
			this.buttonFileX.Size = new System.Drawing.Size(112, 21);
			this.buttonFileX.TabIndex = 150;
			this.buttonFileX.Text = "Change It";
			this.buttonFileX.Click += new System.EventHandler(this.buttonFileX_Click);
			// 
			// textBoxFileD
			// 
			this.textBoxFileD.Location = new System.Drawing.Point(240, 435);
			this.textBoxFileD.Name = "textBoxFileD";
			this.textBoxFileD.Size = new System.Drawing.Size(232, 22);
			this.textBoxFileD.TabIndex = 151;
			this.textBoxFileD.TextChanged += new System.EventHandler(this.textBoxFileD_TextChanged);
			this.textBoxFileD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFileD_KeyDown);
			// 
			// textBoxFileE
			// 
			this.textBoxFileE.Location = new System.Drawing.Point(240, 392);
			this.textBoxFileE.Name = "textBoxFileE";
			this.textBoxFileE.Size = new System.Drawing.Size(232, 22);
			this.textBoxFileE.TabIndex = 152;
			this.textBoxFileE.TextChanged += new System.EventHandler(this.textBoxFileE_TextChanged);
			this.textBoxFileE.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFileE_KeyDown);
			// 
			// textBoxFileK
			// 
			this.textBoxFileK.Location = new System.Drawing.Point(241, 478);
			this.textBoxFileK.Name = "textBoxFileK";
			this.textBoxFileK.Size = new System.Drawing.Size(232, 22);
			this.textBoxFileK.TabIndex = 153;
			this.textBoxFileK.TextChanged += new System.EventHandler(this.textBoxFileK_TextChanged);
			this.textBoxFileK.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFileK_KeyDown);
			// 
			// textBoxFileX
			// 
			this.textBoxFileX.Location = new System.Drawing.Point(238, 522);
			this.textBoxFileX.Name = "textBoxFileX";
			this.textBoxFileX.Size = new System.Drawing.Size(232, 22);
			this.textBoxFileX.TabIndex = 154;
			this.textBoxFileX.TextChanged += new System.EventHandler(this.textBoxFileX_TextChanged);
			this.textBoxFileX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFileX_KeyDown);
			// 
			// buttonKeyF
			// 
			this.buttonKeyF.Location = new System.Drawing.Point(5, 478);
			this.buttonKeyF.Name = "buttonKeyF";
			this.buttonKeyF.Size = new System.Drawing.Size(113, 23);
			this.buttonKeyF.TabIndex = 155;
			this.buttonKeyF.Text = "Read FileK";
			this.buttonKeyF.UseVisualStyleBackColor = true;
			this.buttonKeyF.Click += new System.EventHandler(this.buttonKeyF_Click);
			// 
			// buttonExecute
			// 
			this.buttonExecute.Location = new System.Drawing.Point(5, 521);
			this.buttonExecute.Name = "buttonExecute";
			this.buttonExecute.Size = new System.Drawing.Size(113, 23);
			this.buttonExecute.TabIndex = 156;
			this.buttonExecute.Text = "Execute File";
			this.buttonExecute.UseVisualStyleBackColor = true;
			this.buttonExecute.Click += new System.EventHandler(this.buttonExecute_Click);
			// 
			// buttonEncode
			// 
			this.buttonEncode.Location = new System.Drawing.Point(5, 390);
			this.buttonEncode.Name = "buttonEncode";
			this.buttonEncode.Size = new System.Drawing.Size(113, 23);
			this.buttonEncode.TabIndex = 157;
			this.buttonEncode.Text = "Encode";
			this.buttonEncode.UseVisualStyleBackColor = true;
			this.buttonEncode.Click += new System.EventHandler(this.buttonEncode_Click);
			// 
			// buttonDecode
			// 
			this.buttonDecode.Location = new System.Drawing.Point(5, 436);
			this.buttonDecode.Name = "buttonDecode";
			this.buttonDecode.Size = new System.Drawing.Size(113, 23);
			this.buttonDecode.TabIndex = 158;
			this.buttonDecode.Text = "Decode";
			this.buttonDecode.UseVisualStyleBackColor = true;
			this.buttonDecode.Click += new System.EventHandler(this.buttonDecode_Click);
			// 
			// buttonInitC
			// 
			this.buttonInitC.Location = new System.Drawing.Point(153, 64);
			this.buttonInitC.Name = "buttonInitC";
			this.buttonInitC.Size = new System.Drawing.Size(113, 23);
			this.buttonInitC.TabIndex = 159;
			this.buttonInitC.Text = "Init Cry.con";
			this.buttonInitC.UseVisualStyleBackColor = true;
			this.buttonInitC.Click += new System.EventHandler(this.buttonInitC_Click);
			// 
			// labelCryCon
			// 
			this.labelCryCon.AutoSize = true;
			this.labelCryCon.Location = new System.Drawing.Point(292, 148);
			this.labelCryCon.Name = "labelCryCon";
			this.labelCryCon.Size = new System.Drawing.Size(376, 16);
			this.labelCryCon.TabIndex = 160;
			this.labelCryCon.Text = "Cry.con = 8170968691454FD7293A61FB27015BCBCBD9";
			// 
			// ConfigForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 15);
			this.ClientSize = new System.Drawing.Size(680, 550);
			this.Controls.Add(this.labelCryCon);
			this.Controls.Add(this.buttonInitC);
			this.Controls.Add(this.buttonDecode);
			this.Controls.Add(this.buttonEncode);
			this.Controls.Add(this.buttonExecute);
			this.Controls.Add(this.buttonKeyF);
			this.Controls.Add(this.textBoxFileX);
			this.Controls.Add(this.textBoxFileK);
			this.Controls.Add(this.textBoxFileE);
			this.Controls.Add(this.textBoxFileD);
			this.Controls.Add(this.buttonFileX);
			this.Controls.Add(this.buttonFileK);
			this.Controls.Add(this.buttonFileE);
			this.Controls.Add(this.buttonFileD);
			this.Controls.Add(this.labelFileX);
			this.Controls.Add(this.labelFileK);
			this.Controls.Add(this.labelFileE);
			this.Controls.Add(this.labelFileD);
			this.Controls.Add(this.textBoxFileC);
			this.Controls.Add(this.buttonFileC);
			this.Controls.Add(this.labelFileC);
			this.Controls.Add(this.labelKey24);
			this.Controls.Add(this.labelKeyStd);
			this.Controls.Add(this.buttonKeyIn);
			this.Controls.Add(this.textBoxKeyIn);
			this.Controls.Add(this.labelKeyIn);
			this.Controls.Add(this.buttonPri);
			this.Controls.Add(this.textBoxPri);
			this.Controls.Add(this.textBoxCFLOut);
			this.Controls.Add(this.textBoxCFCIn);
			this.Controls.Add(this.labelPri);
			this.Controls.Add(this.labelSelectedFile);
			this.Controls.Add(this.buttonSelectFile);
			this.Controls.Add(this.buttonExit);
			this.Controls.Add(this.buttonChangeDir);
			this.Controls.Add(this.buttonRestoreConfig);
			this.Controls.Add(this.buttonSaveConfig);
			this.Controls.Add(this.buttonCFLOut);
			this.Controls.Add(this.buttonCFCIn);
			this.Controls.Add(this.buttonLog);
			this.Controls.Add(this.buttonQuiet);
			this.Controls.Add(this.buttonDiagOn);
			this.Controls.Add(this.listBoxFile);
			this.Controls.Add(this.labelLogName);
			this.Controls.Add(this.labelCFLOut);
			this.Controls.Add(this.labelCFCIn);
			this.Controls.Add(this.labelFilePath);
			this.Controls.Add(this.labelHomeDir);
			this.Controls.Add(this.labelLog);
			this.Controls.Add(this.labelQuiet);
			this.Controls.Add(this.labelDiagOn);
			this.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.Name = "ConfigForm";
			this.Text = "ConfigForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ConfigForm_Closing);
			this.Load += new System.EventHandler(this.ConfigForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Acts as an on/off toggle keyed on Common.configUp. The handlers that close the form
		/// (Exit, Escape, timer shutdown and Closing) clear that flag, so the next call opens the
		/// window again instead of closing it.
		/// </summary>
		public void Config() {
			if ( Common.configUp ) {
				// toggle the window off
				Common.configUp = false;
				Dispose(true);
				return;
			}
			Common.configUp = true;
			this.Text		=	Global.title + " - Configuration";
			labelHomeDir.Text	=	"Home Dir: " + Common.homeDir;

			// set all the labels for the Config Form right now
			timerConfig_Tick();
			textBoxKeyIn.Focus();
			// Fills the list box from the current directory, using the filter last chosen in the
			// open-file dialog.
			GetFileNames();
		}

		/// <summary>
		/// Get the specified files of the current directory
		/// </summary>
		private void GetFileNames() {
			// On any exception the message goes to Common.ReportError; if the failure comes after
			// Items.Clear, the list stays empty.
			try {
				System.IO.DirectoryInfo diInfo   = new System.IO.DirectoryInfo(System.Environment.CurrentDirectory);
				listBoxFile.Items.Clear();
				string FType="*.CF?";
				// Maps the filter to the order of the open-file dialog's 1-based Filter string: 1
				// (or anything below 2) gives *.CF?, 2 gives *.txt, and 3 or more gives *.*.
				if ( Common.selectFilter==2) FType="*.txt";
				if ( Common.selectFilter>2 ) FType="*.*";
				foreach ( System.IO.FileInfo fiInfo in diInfo.GetFiles(FType) ) {
					listBoxFile.Items.Add(fiInfo.Name);
				}
			}
			catch ( System.Exception e ) {
				Common.ReportError( "GetFileNames:", e.Message );
			}
		}

		private void buttonChangeDir_Click(object sender, System.EventArgs e) {
			folderBrowserDialogConfig.SelectedPath	=	System.Environment.CurrentDirectory;
			folderBrowserDialogConfig.Description	=	Global.title + " - Select a file path";
			folderBrowserDialogConfig.ShowDialog();
			// The chosen folder becomes the process current directory, which GetFileNames, the
			// file-path label and the select-file dialog all read.
			System.IO.Directory.SetCurrentDirectory( folderBrowserDialogConfig.SelectedPath );
			Common.selectPath = System.Environment.CurrentDirectory;
			GetFileNames();
		}

		private void buttonDiagOn_Click(object sender, System.EventArgs e) {
			// Cycles through cumulative levels: the first click sets timeIt (Time), the second
			// adds diagOn (Diag), the third adds debug (Debug), and the fourth clears all three
			// (Is Off).
			if ( !MultiID.timeIt	) MultiID.timeIt = true;
			else if ( !MultiID.diagOn) MultiID.diagOn = true;
			else if ( !MultiID.debug ) MultiID.debug  = true;
			else {
				MultiID.debug	=	false;
				MultiID.diagOn	=	false;
				MultiID.timeIt	=	false;
			}
			DisplayDiagOn();
		}

		private void buttonExit_Click(object sender, System.EventArgs e) {
			Common.configUp = false;
			Dispose(true);
		}

		private void buttonLog_Click(object sender, System.EventArgs e) {
			Common.ToggleLogg();
			DisplayLog();
			buttonLog.Focus();
		}

		private void buttonPri_Click(object sender, System.EventArgs e) {
			buttonPri_Click( );
		}

		/// <summary>
		/// Shared by the button and by the Enter and trailing-space paths in textBoxPri. An empty
		/// box is first filled with the current priority, so pressing Enter with nothing typed
		/// reapplies that value.
		/// </summary>
		private void buttonPri_Click() {
			if ( textBoxPri.Text == "" ) textBoxPri.Text = Common.pri.ToString();
			int p = Convert.ToInt32(textBoxPri.Text);
			Common.SetPriority(p);
			// Rewritten from Common.pri so the box shows the value that was stored, not the raw
			// text that was typed.
			textBoxPri.Text = Common.pri.ToString();
			DisplayPri();
			textBoxPri.Focus();
			// Puts the caret at the end so further typing appends instead of inserting at the
			// start.
			textBoxPri.SelectionStart=textBoxPri.Text.Length;
		}

		private void buttonQuiet_Click(object sender, System.EventArgs e) {
			Common.quiet=!Common.quiet;
			DisplayQuiet();
		}

		private void buttonRestoreConfig_Click(object sender, System.EventArgs e) {
			Common.DoubleSpace();
			// Common.running is true for the whole read and both config buttons are disabled, so
			// any code that checks the flag treats the configuration as busy until the buttons are
			// restored.
			Common.running=true;
			buttonRestoreConfig.Enabled	=	false;
			buttonSaveConfig.Enabled		=	false;
			Calc.CalReadConfig();
			buttonRestoreConfig.Enabled	=	true;
			buttonSaveConfig.Enabled		=	true;
			Common.running=false;
			RunForm.FocusBothUs();
			buttonRestoreConfig.Focus();
		}

		private void buttonSaveConfig_Click(object sender, System.EventArgs e) {
			Common.DoubleSpace();
			// Refuses to start a save while Common.running is already set.
			if ( Common.running ) return;
			Common.running=true;
			buttonRestoreConfig.Enabled	=	false;
			buttonSaveConfig.Enabled		=	false;
			Calc.CalWriteConfig();
			buttonRestoreConfig.Enabled	=	true;
			buttonSaveConfig.Enabled		=	true;
			Common.running=false;
			RunForm.FocusBothUs();
			buttonSaveConfig.Focus();
		}

		private void buttonSelectFile_Click(object sender, System.EventArgs e) {
			string directory	=	System.Environment.CurrentDirectory;
			// Reset clears any settings left from earlier use before the dialog is configured
			// again.
			openFileDialogConfig.Reset();
			openFileDialogConfig.InitialDirectory	=	directory;
			openFileDialogConfig.Filter 			=	"CrypF files (*.CF?)|*.CF?|txt files (*.txt)|*.txt|All files(*.*)|*.*";
			// Seeded from Common.selectFilter and written back after the dialog, whether or not OK
			// was pressed, so the filter choice persists into GetFileNames and the next dialog.
			openFileDialogConfig.FilterIndex 		=	Common.selectFilter;
			openFileDialogConfig.RestoreDirectory 	=	false;
			openFileDialogConfig.Title			=	Global.title + " - Select a file";
			if (openFileDialogConfig.ShowDialog() == DialogResult.OK) {
				directory=openFileDialogConfig.FileName;
				// Splits the full path at the last path separator into folder and file name.
				int slashSlot=directory.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
				// Example: "C:\data\a.CFC" has its last separator at index 7, which gives
				// selectPath "C:\data" and selectFile "a.CFC".
				Common.selectPath=directory.Substring(0,slashSlot);
				Common.selectFile=directory.Substring(slashSlot+1);
				// Moves the current directory to the chosen file's folder so the list box and the
				// file-path label follow the choice.
				System.IO.Directory.SetCurrentDirectory(Common.selectPath);
				labelSelectedFile.Text="Selected file: "+Common.selectFile;
			}
			Common.selectFilter = openFileDialogConfig.FilterIndex;
			GetFileNames();
		}

		private void buttonCFCIn_Click(object sender, System.EventArgs e) {
			buttonCFCIn_Click( );
		}

		/// <summary>
		/// Non-empty text is rewritten by Common.FixFName with "CFC", put back in the box, and
		/// stored in Calc.cFCIn if still non-empty.
		/// </summary>
		private void buttonCFCIn_Click() {

			Common.DoubleSpace();
			string tmpF=textBoxCFCIn.Text;
			if ( textBoxCFCIn.Text	!= "" ){
				Common.FixFName(ref tmpF,"CFC");
				textBoxCFCIn.Text	=	tmpF;
				if ( tmpF !=""	) Calc.cFCIn	=	tmpF;
			}
			// If the box was blank, or FixFName emptied it, the box is filled from
			// Common.selectFile, or, when nothing is selected, from the stored Calc.cFCIn.
			// Calc.cFCIn is not changed on this path, so a second press is needed to commit the
			// filled-in name.
			if ( tmpF == "" )  {
				if ( Common.selectFile=="" ) {
					if ( Calc.cFCIn	!= "" ) textBoxCFCIn.Text	=	Calc.cFCIn;
				}
				else textBoxCFCIn.Text	=	Common.selectFile;
			}
			DisplayCFCIn( );
			RunForm.FocusBothUs();
			textBoxCFCIn.Focus();
			textBoxCFCIn.SelectionStart	=	textBoxCFCIn.Text.Length;
		}

		private void buttonCFLOut_Click(object sender, System.EventArgs e) {
			buttonCFLOut_Click( );
		}

		/// <summary>
		/// Same flow as buttonCFCIn_Click, but it passes "CFL" to FixFName and stores the result in
		/// Calc.cFLOut.
		/// </summary>
		private void buttonCFLOut_Click() {

			Common.DoubleSpace();
			string tmpF=textBoxCFLOut.Text;
			if ( textBoxCFLOut.Text	!= "" ) {
				Common.FixFName(ref tmpF,"CFL");
				textBoxCFLOut.Text	=	tmpF;
				if ( tmpF !=""	) Calc.cFLOut	=	tmpF;
			}
			if ( tmpF == "" )  {
				if ( Common.selectFile=="" ) {
					if ( Calc.cFLOut	!= "" ) textBoxCFLOut.Text	=	Calc.cFLOut;
				}
				else textBoxCFLOut.Text	=	Common.selectFile;
			}
			DisplayCFLOut();
			RunForm.FocusBothUs();
			textBoxCFLOut.Focus();
			textBoxCFLOut.SelectionStart	=	textBoxCFLOut.Text.Length;
		}

		/// <summary>
		/// Set Button's text to the current diagnostic level
		/// </summary>
		private void DisplayDiagOn(	){
			// Tests the highest level first, because the levels are cumulative: with debug set,
			// diagOn and timeIt are usually set too.
			if ( MultiID.debug	)	buttonDiagOn.Text	=	"Debug";
			else if ( MultiID.diagOn) buttonDiagOn.Text	=	"Diag";
			else if ( MultiID.timeIt) buttonDiagOn.Text	=	"Time";
			else				buttonDiagOn.Text	=	"Is Off";
		}

		private void DisplayLog(	) {
			if ( MultiID.logg	) 	buttonLog.Text	=	"Is On";
			else				buttonLog.Text	=	"Is Off";
		}

		private void DisplayLogName(	) {
			// The log-name label is blanked rather than hidden when logging is off.
			if ( MultiID.logg	) 	labelLogName.Text	=	"To log file: "	+	Common.logFile;
			else				labelLogName.Text	=	"";
		}

		private void DisplayPri(	){
			labelPri.Text = "Execution Priority [-2, 2] = " + Common.pri;
		}

		private void DisplayQuiet(	){
			if ( Common.quiet	) buttonQuiet.Text	=	"Is On";
			else				buttonQuiet.Text	=	"Is Off";
		}

		/// <summary>
		/// Each key field that is an empty string is shown as "&lt;Not set&gt;" instead of leaving
		/// nothing after the equals sign.
		/// </summary>
		private void DisplayKey(){
			string k;
			k	= Cryp.keyIn;
			if ( k == "" ) k = "<Not set>";	
			labelKeyIn.Text = "KeyIn = " + k;
			k	= Cryp.keyStd;
			if ( k == "" ) k = "<Not set>";	
			labelKeyStd.Text = "KeyStd = " + k;
			k	= Cryp.key24;
			if ( k == "" ) k = "<Not set>";	
			labelKey24.Text = "Key24 = " + k;
		}

		private void DisplayCryCon(){
			string cs = "";
			int b, q;
			string h;
			ushort v;
			// Reads only the first 9 entries of Cryp.cryCon and writes each as its low byte, then
			// its high byte, two upper-case hex digits apiece, for 36 characters in total.
			for ( int c = 0; c < 9; c++ ) {
				v = Cryp.cryCon[c];
				// Example: v = 0x1234 (4660) gives q = 18 (hex 12) and b = 52 (hex 34), so "3412"
				// is appended. A byte of 5 is padded to "05".
				q = Math.DivRem(v, 256, out b);
				h = b.ToString("X");
				if ( h.Length == 1 ) h = "0" + h;
				cs = cs + h;
				h = q.ToString("X");
				if ( h.Length == 1 ) h = "0" + h;
				cs = cs + h;
			}
			labelCryCon.Text = "Cry.con = " + cs;
		}

		private void DisplayCFCIn(){
			string h;
			h	= Calc.cFCIn;
			if ( h == "" ) h = "<Not set>";	
			labelCFCIn.Text = "Calculator code file CFCIn: " + h;
		}

		private void DisplayCFLOut(){
			string h;
			h	= Calc.cFLOut;
			if ( h == "" ) h = "<Not set>";	
			labelCFLOut.Text = "Output log file CFLOut: " + h;
		}

		/// <summary>
		/// Like the other Display methods, this shows "&lt;Not set&gt;" for an empty name, so the
		/// label never ends in a bare colon.
		/// </summary>
		private void DisplayFileC(){
			string h;
			h	= Cryp.fileC;
			if ( h == "" ) h = "<Not set>";
			labelFileC.Text = "Clear file to be encrypted FileC: " + h;
		}

		private void DisplayFileD(){
			string h;
			h	= Cryp.fileD;
			if ( h == "" ) h = "<Not set>";	
			labelFileD.Text = "File to decrypt to FileD: " + h;
		}

		private void DisplayFileE(){
			string h;
			h	= Cryp.fileE;
			if ( h == "" ) h = "<Not set>";	
			labelFileE.Text = "File to encrypt to FileE: " + h;
		}

		private void DisplayFileK(){
			string h;
			h	= Cryp.fileK;
			if ( h == "" ) h = "<Not set>";	
			labelFileK.Text = "Key file FileK: " + h;
		}

		private void DisplayFileX(){
			string h;
			h	= Cryp.fileX;
			if ( h == "" ) h = "<Not set>";	
			labelFileX.Text = "eXecute command file FileX: " + h;
		}

		private void listBoxFile_SelectedIndexChanged( object sender, System.EventArgs e ) {
			int slot = listBoxFile.SelectedIndex;
			// SelectedIndex is -1 when nothing is selected, for example after GetFileNames clears
			// the items.
			if ( slot < 0 ) return;
			Common.selectFile=listBoxFile.Items[slot].ToString();
		}

		private void textBoxPri_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ( e.KeyCode == Keys.Return ){
				// Enter applies the priority only when buttonPri is enabled, which
				// textBoxPri_TextChanged allows just for empty text or text that passes
				// Global.IsInt32.
				if ( buttonPri.Enabled ) buttonPri_Click( );
			}
		}

		private void textBoxPri_TextChanged(object sender, System.EventArgs e) {
			textBoxPri_TextChanged( );
		}

		private void textBoxPri_TextChanged() {
			// Leading spaces are removed on every change; an empty box keeps the button enabled
			// because buttonPri_Click fills it from Common.pri.
			textBoxPri.Text = textBoxPri.Text.TrimStart(new char[] { ' ' });
			if ( textBoxPri.Text == "" ) {
				buttonPri.Enabled	=	true;
				return;
			}
			string tPri;
			tPri=textBoxPri.Text;
			if ( Global.IsInt32(tPri) ) {
				buttonPri.Enabled = true;
			}
			else buttonPri.Enabled = false;

			int tPLen=tPri.Length;
			// A trailing space works like Enter: it is trimmed off and the priority applied, but
			// only if the check above, which saw the text with the space still on it, enabled the
			// button.
			if ( tPLen > 0 && tPri[tPLen-1] == ' ') {
				textBoxPri.Text = textBoxPri.Text.Trim(new char[] { ' ' });
				textBoxPri.SelectionStart=textBoxPri.Text.Length;
				if ( buttonPri.Enabled ) buttonPri_Click( );
			}
		}

		private void textBoxCFCIn_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ( e.KeyCode == Keys.Return ){
				if ( buttonCFCIn.Enabled ) buttonCFCIn_Click( );
			}
		}

		private void textBoxCFCIn_TextChanged(object sender, System.EventArgs e) {
			// Edits are ignored while Common.running is set; otherwise leading spaces are
			// stripped, and an emptied box re-enables its button.
			if ( Common.running ) return;
			textBoxCFCIn.Text = textBoxCFCIn.Text.TrimStart(new char[] { ' ' });
			int slen=textBoxCFCIn.Text.Length;
			if ( slen == 0 )		buttonCFCIn.Enabled	=	true;
		}

		private void textBoxCFLOut_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ( e.KeyCode == Keys.Return ){
				if ( buttonCFLOut.Enabled ) buttonCFLOut_Click( );
			}
		}

		private void textBoxCFLOut_TextChanged(object sender, System.EventArgs e) {
			if ( Common.running ) return;
			textBoxCFLOut.Text = textBoxCFLOut.Text.TrimStart(new char[] { ' ' });
			int slen=textBoxCFLOut.Text.Length;
			if ( slen == 0 )		buttonCFLOut.Enabled	=	true;
		}

		private void timerConfig_Tick(object sender, System.EventArgs e) {
			// Once the main run form is gone this form closes itself and clears Common.configUp.
			if ( !Global.runFormUp ) {
				Common.configUp=false;
				Dispose(true);
				return;
			}
			timerConfig_Tick( );
		}

		/// <summary>
		/// Also called straight from Config, so the labels are correct before the first tick.
		/// </summary>
		private void timerConfig_Tick() {

			labelSelectedFile.Text	=	"Selected file: "	+	Common.selectFile;
			labelFilePath.Text		= 	"File path: "		+	System.Environment.CurrentDirectory;
			DisplayDiagOn();
			DisplayLog();
			DisplayLogName();
			DisplayPri();
			DisplayKey();
			DisplayCryCon();
			DisplayCFCIn();
			DisplayCFLOut();
			DisplayFileC();
			DisplayFileD();
			DisplayFileE();
			DisplayFileK();
			DisplayFileX();
			DisplayQuiet();
			// Only the directory, CFCIn, CFLOut, restore and save buttons follow Common.running;
			// the key, file and action buttons are left as they are.
			if ( Common.running ) {
				buttonChangeDir.Enabled		=	false;
				buttonCFCIn.Enabled			=	false;
				buttonCFLOut.Enabled		=	false;
				buttonRestoreConfig.Enabled	=	false;			
				buttonSaveConfig.Enabled	=	false;			
				
			}
			else {
				buttonChangeDir.Enabled		=	true;
				buttonCFCIn.Enabled			=	true;
				buttonCFLOut.Enabled		=	true;
				buttonRestoreConfig.Enabled	=	true;			
				buttonSaveConfig.Enabled	=	true;			
			}
		}

		private void ConfigForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Clears the flag so the next Config call opens a fresh window instead of taking the
			// close branch.
			Common.configUp = false;
		}

		private void ConfigForm_Load(object sender, System.EventArgs e) {

		}

		private void buttonKeyF_Click( object sender, System.EventArgs e) {
			Cryp.GetKeyF(  );
			// Copies the key loaded by Cryp.GetKeyF into the box, so pressing Enter afterwards
			// reapplies that key.
			textBoxKeyIn.Text	=	Cryp.keyIn;
			DisplayKey(  );
			RunForm.FocusBothUs();
			textBoxKeyIn.Focus();
			textBoxKeyIn.SelectionStart	=	textBoxKeyIn.Text.Length;
		}

		private void textBoxKeyIn_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ( e.KeyCode == Keys.Return ) {
				if ( buttonKeyIn.Enabled ) 	buttonKeyIn_Click( );
			}
			// Escape closes the form the same way Exit does.
			if ( e.KeyCode == Keys.Escape ) {
				Common.configUp = false;
				Dispose(true);
			}
		}

		private void textBoxKeyIn_TextChanged(object sender, System.EventArgs e) {
			if ( Common.running ) return;
			textBoxKeyIn.Text = textBoxKeyIn.Text.TrimStart(new char[] { ' ' });
			int slen=textBoxKeyIn.Text.Length;
			if ( slen == 0 )		buttonKeyIn.Enabled	=	true;
		}

		private void buttonKeyIn_Click(object sender, System.EventArgs e) {
			buttonKeyIn_Click();
		}

		private void buttonKeyIn_Click() {
			textBoxKeyIn.Text=textBoxKeyIn.Text.Trim(new char[] { ' ' });
			// An empty box falls back to the current Cryp.keyIn. The text reaches Cryp.GetKey
			// through the shared Cryp.param field, which must be set before the call.
			if ( textBoxKeyIn.Text == "" ) textBoxKeyIn.Text = Cryp.keyIn;
			Cryp.param	=	textBoxKeyIn.Text;
			Cryp.GetKey();
			DisplayKey();
			RunForm.FocusBothUs();
			textBoxKeyIn.Focus();
			textBoxKeyIn.SelectionStart	=	textBoxKeyIn.Text.Length;
		}

		private void buttonFileC_Click(object sender, System.EventArgs e) {
			buttonFileC_Click();
		}

		/// <summary>
		/// Same flow as buttonCFCIn_Click, except that FixFName gets no extension argument and the
		/// name is handed to Cryp.FileC through Cryp.param. The D and E handlers match this one, K
		/// passes "txt" and X passes "CFC".
		/// </summary>
		private void buttonFileC_Click() {

			Common.DoubleSpace();
			string tmpF=textBoxFileC.Text;
			if ( textBoxFileC.Text	!= "" ) {
				Common.FixFName(ref tmpF);
				textBoxFileC.Text	=	tmpF;
				if ( tmpF !="" ){
					Cryp.param	=	tmpF;
					Cryp.FileC();
				}
			}
			if ( tmpF == "" )  {
				if ( Common.selectFile=="" ) {
					if ( Cryp.fileC	!= "" ) textBoxFileC.Text	=	Cryp.fileC;
				}
				else textBoxFileC.Text	=	Common.selectFile;
			}
			DisplayFileC( );
			RunForm.FocusBothUs();
			textBoxFileC.Focus();
			textBoxFileC.SelectionStart	=	textBoxFileC.Text.Length;
		}

		private void buttonFileD_Click(object sender, System.EventArgs e) {
			buttonFileD_Click();
		}

		private void buttonFileD_Click() {

			Common.DoubleSpace();
			string tmpF=textBoxFileD.Text;
			if ( textBoxFileD.Text	!= "" ) {
				Common.FixFName(ref tmpF);
				textBoxFileD.Text	=	tmpF;
				if ( tmpF !="" ){
					Cryp.param	=	tmpF;
					Cryp.FileD();
				}
			}
			if ( tmpF == "" )  {
				if ( Common.selectFile=="" ) {
					if ( Cryp.fileD	!= "" ) textBoxFileD.Text	=	Cryp.fileD;
				}
				else textBoxFileD.Text	=	Common.selectFile;
			}
			DisplayFileD( );
			RunForm.FocusBothUs();
			textBoxFileD.Focus();
			textBoxFileD.SelectionStart	=	textBoxFileD.Text.Length;
		}

		private void buttonFileE_Click(object sender, System.EventArgs e) {
			buttonFileE_Click();
		}

		private void buttonFileE_Click() {

			Common.DoubleSpace();
			string tmpF=textBoxFileE.Text;
			if ( textBoxFileE.Text	!= "" ) {
				Common.FixFName(ref tmpF);
				textBoxFileE.Text	=	tmpF;
				if ( tmpF !="" ){
					Cryp.param	=	tmpF;
					Cryp.FileE();
				}
			}
			if ( tmpF == "" )  {
				if ( Common.selectFile=="" ) {
					if ( Cryp.fileE	!= "" ) textBoxFileE.Text	=	Cryp.fileE;
				}
				else textBoxFileE.Text	=	Common.selectFile;
			}
			DisplayFileE( );
			RunForm.FocusBothUs();
			textBoxFileE.Focus();
			textBoxFileE.SelectionStart	=	textBoxFileE.Text.Length;
		}

		private void buttonFileK_Click(object sender, System.EventArgs e) {
			buttonFileK_Click();
		}

		private void buttonFileK_Click() {

			Common.DoubleSpace();
			string tmpF=textBoxFileK.Text;
			if ( textBoxFileK.Text	!= "" ) {
				Common.FixFName(ref tmpF,"txt");
				textBoxFileK.Text	=	tmpF;
				if ( tmpF !="" ){
					Cryp.param	=	tmpF;
					Cryp.FileK();
				}
			}
			if ( tmpF == "" )  {
				if ( Common.selectFile=="" ) {
					if ( Cryp.fileK	!= "" ) textBoxFileK.Text	=	Cryp.fileK;
				}
				else textBoxFileK.Text	=	Common.selectFile;
			}
			DisplayFileK( );
			RunForm.FocusBothUs();
			textBoxFileK.Focus();
			textBoxFileK.SelectionStart	=	textBoxFileK.Text.Length;
		}

		private void buttonFileX_Click(object sender, System.EventArgs e) {
			buttonFileX_Click();
		}

		private void buttonFileX_Click() {

			Common.DoubleSpace();
			string tmpF=textBoxFileX.Text;
			if ( textBoxFileX.Text	!= "" ) {
				Common.FixFName(ref tmpF,"CFC");
				textBoxFileX.Text	=	tmpF;
				if ( tmpF !="" ){
					Cryp.param	=	tmpF;
					Cryp.FileX();
				}
			}
			if ( tmpF == "" )  {
				if ( Common.selectFile=="" ) {
					if ( Cryp.fileX	!= "" ) textBoxFileX.Text	=	Cryp.fileX;
				}
				else textBoxFileX.Text	=	Common.selectFile;
			}
			DisplayFileX( );
			RunForm.FocusBothUs();
			textBoxFileX.Focus();
			textBoxFileX.SelectionStart	=	textBoxFileX.Text.Length;
		}

		private void buttonInitC_Click(object sender, System.EventArgs e) {
			// Re-initializes the values that DisplayCryCon shows, then refreshes that label right
			// away rather than waiting for the next tick.
			Cryp.InitC(  );
			DisplayCryCon();
			RunForm.FocusBothUs();
			textBoxKeyIn.Focus();
			textBoxKeyIn.SelectionStart	=	textBoxKeyIn.Text.Length;
		}

		private void buttonEncode_Click(object sender, System.EventArgs e) {
			Cryp.Encode();
			RunForm.FocusBothUs();
			buttonEncode.Focus();
		}

		private void buttonDecode_Click(object sender, System.EventArgs e) {
			Cryp.Decode();
			RunForm.FocusBothUs();
			buttonDecode.Focus();
		}

		private void buttonExecute_Click(object sender, System.EventArgs e) {
			// Runs the code file named by Cryp.fileX, then clears Common.running afterwards.
			Calc.CalReadCode(Cryp.fileX);
			Common.running	=	false;
			RunForm.FocusBothUs();
			buttonExecute.Focus();
		}

		private void textBoxFileC_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Enter applies the name only when the Change It button is enabled; the other file
			// boxes follow the same rule.
			if ( e.KeyCode == Keys.Return ){
				if ( buttonFileC.Enabled ) buttonFileC_Click( );
			}
		}

		private void textBoxFileC_TextChanged(object sender, System.EventArgs e) {
			if ( Common.running ) return;
			textBoxFileC.Text = textBoxFileC.Text.TrimStart(new char[] { ' ' });
			int slen=textBoxFileC.Text.Length;
			if ( slen == 0 )		buttonFileC.Enabled	=	true;
		}

		private void textBoxFileE_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ( e.KeyCode == Keys.Return ){
				if ( buttonFileE.Enabled ) buttonFileE_Click( );
			}
		}

		private void textBoxFileE_TextChanged(object sender, System.EventArgs e) {
			if ( Common.running ) return;
			textBoxFileE.Text = textBoxFileE.Text.TrimStart(new char[] { ' ' });
			int slen=textBoxFileE.Text.Length;
			if ( slen == 0 )		buttonFileE.Enabled	=	true;
		}

		private void textBoxFileD_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ( e.KeyCode == Keys.Return ){
				if ( buttonFileD.Enabled ) buttonFileD_Click( );
			}
		}

		private void textBoxFileD_TextChanged(object sender, System.EventArgs e) {
			if ( Common.running ) return;
			textBoxFileD.Text = textBoxFileD.Text.TrimStart(new char[] { ' ' });
			int slen=textBoxFileD.Text.Length;
			if ( slen == 0 )		buttonFileD.Enabled	=	true;
		}

		private void textBoxFileK_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ( e.KeyCode == Keys.Return ){
				if ( buttonFileK.Enabled ) buttonFileK_Click( );
			}
		}

		private void textBoxFileK_TextChanged(object sender, System.EventArgs e) {
			if ( Common.running ) return;
			textBoxFileK.Text = textBoxFileK.Text.TrimStart(new char[] { ' ' });
			int slen=textBoxFileK.Text.Length;
			if ( slen == 0 )		buttonFileK.Enabled	=	true;
		}

		private void textBoxFileX_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if ( e.KeyCode == Keys.Return ){
				if ( buttonFileX.Enabled ) buttonFileX_Click( );
			}
		}

		private void textBoxFileX_TextChanged(object sender, System.EventArgs e) {
			if ( Common.running ) return;
			textBoxFileX.Text = textBoxFileX.Text.TrimStart(new char[] { ' ' });
			int slen=textBoxFileX.Text.Length;
			if ( slen == 0 )		buttonFileX.Enabled	=	true;
		}
}}

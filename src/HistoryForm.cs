/*
 * Lists every stored command as prefix, number and text; picking one copies it into the run
 * window's input box, and historyUp stays set while this window is open.
 */
using System;
using System.Windows.Forms;

namespace MyNamespace
{
	/// <summary>
	/// Lists the command history with its prefixes; choosing an entry puts it into the run
	/// window's input box.
	/// </summary>
	public class HistoryForm: Form
	{
	private ListBox listBoxHist;


	public HistoryForm()
		{
		InitializeComponent();
		Text = Global.title + " - History";
		for (int i = 1; i <= Common.cComs; i++)
			listBoxHist.Items.Add(Common.comPF[i] + i + ": " + Common.comHL[i]);
		Common.historyUp = true;
		}

		private void InitializeComponent()
		{
		this.listBoxHist = new System.Windows.Forms.ListBox();
		this.SuspendLayout();
		// 
		// listBoxHist
		// 
		this.listBoxHist.Dock = System.Windows.Forms.DockStyle.Fill;
		this.listBoxHist.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.listBoxHist.HorizontalScrollbar = true;
		this.listBoxHist.IntegralHeight = false;
		this.listBoxHist.Name = "listBoxHist";
		this.listBoxHist.TabIndex = 0;
		this.listBoxHist.SelectedIndexChanged += new System.EventHandler(this.listBoxHist_SelectedIndexChanged);
		// 
		// HistoryForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(400, 300);
		this.Controls.Add(this.listBoxHist);
		this.Name = "HistoryForm";
		this.Text = "<App.Title> - History";
		this.Closed += new System.EventHandler(this.HistoryForm_Closed);
		this.ResumeLayout(false);

		} // InitializeComponent

		private void listBoxHist_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		int slot = listBoxHist.SelectedIndex;
		if (slot < 0) return;
		// History slots count from 1, so row 0 is slot 1; iComs moves as well, so Up and Down in
		// the run window continue from the picked entry.
		Common.iComs = slot + 1;
		Common.inS.Text = Common.comHL[Common.iComs];
		}

		private void HistoryForm_Closed(object sender, System.EventArgs e)
		{
		Common.historyUp = false;
		}

	} // class HistoryForm
} // MyNamespace

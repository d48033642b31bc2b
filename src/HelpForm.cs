/*
 * Opens a read-only help window that shows the text of Help.txt from the program's home folder, or
 * the exception message when that file cannot be read.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
	/// <summary>
	/// Shows Help.txt, which ships beside the program.
	/// </summary>
	public class HelpForm: Form
	{
	private RichTextBox richTextHelp;


	public HelpForm()
		{
		InitializeComponent();
		Text = Global.title + " - Help";
		try
			{
			richTextHelp.Text = File.ReadAllText(Path.Combine(Common.homeDir, "Help.txt"));
			}
		catch (Exception e)
			{
			richTextHelp.Text = e.Message;
			}
		}

		private void InitializeComponent()
		{
		this.richTextHelp = new System.Windows.Forms.RichTextBox();
		this.SuspendLayout();
		// 
		// richTextHelp
		// 
		this.richTextHelp.Dock = System.Windows.Forms.DockStyle.Fill;
		this.richTextHelp.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.richTextHelp.Name = "richTextHelp";
		this.richTextHelp.ReadOnly = true;
		this.richTextHelp.TabIndex = 0;
		this.richTextHelp.Text = "";
		// 
		// HelpForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(720, 520);
		this.Controls.Add(this.richTextHelp);
		this.Name = "HelpForm";
		this.Text = "<App.Title> - Help";
		this.ResumeLayout(false);

		} // InitializeComponent

	} // class HelpForm
} // MyNamespace

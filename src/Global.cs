using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
  public class Global
  {
    public static string title;              // Program title, shown in window captions
    public static string name1;              // Startup intro lines
    public static string name2;
    public static string version;
    public static string author;
    public static string address;
    public static string pName;              // Program name for dialogs
    public static string system;             // "Run on:" line for logs and history, "" leaves it out
    public static string programURL;         // Set by Calc(int)
    public static string command;            // Command line arguments, run once at start
    public static bool parmsDone;            // True once the command line has run
    public static bool runFormUp;            // True while the run window is displayed
    public static RichTextBox runTextOut;    // Output box of the run window
    public static RunForm objRunForm;        // The run window

    public Global()
    {
      title = "Cryp";
      name1 = "Cryp - File Encryption System";
      name2 = "with its own command language";
      version = "Version 1.0";
      author = "Written by the Cryp developers";
      address = "See README.md for the commands";
      pName = "Cryp";
      system = Environment.OSVersion.ToString();
      programURL = "";
      command = "";
      parmsDone = true;
      runFormUp = false;

      // AutoExec.CFC, Cry.con, Config.CFC, Save.CFC and the history file live beside the program.
      Common.homeDir = Path.GetDirectoryName(typeof(Global).Assembly.Location);
      Common.comI = "";
      Common.logFile = "";
      Common.selectFile = "";
      Common.selectFilter = 1;
      Common.histFile = "History.CFH";
      Common.histBak = "History.CFB";
    }

    public static bool IsInt32(string st)
    {
      int n;
      return Int32.TryParse(st, out n);
    }
  }
}

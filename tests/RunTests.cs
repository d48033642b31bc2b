/*
 * Drives the program through its windows in xUnit tests: each RunTests case builds a fresh Global
 * and StartupForm, clicks Run, and types commands by setting the input box and raising its Enter
 * key. Assertions read the shared output box, the history arrays, static fields of Common, Cryp
 * and MultiID, and files in the home folder. Tests run one at a time because all of that state is
 * static and shared. StartupTests checks the Max Commands box, CommandLineTests calls the private
 * Main with arguments, and RuleTests checks AddCom's history rules directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyNamespace
{
  /// <summary>
  /// Starts the program as Main does, clicks Run on the startup window, and types into the run
  /// window's input box. Files live in the home folder, which is the current folder after start.
  /// </summary>
  public class RunTests : IDisposable
  {
    protected StartupForm startup;
    /// <summary>
    /// The run window of the current start; a test that starts a new one reassigns this, so Dispose
    /// closes the right window.
    /// </summary>
    protected RunForm run;

    /// <summary>
    /// Global's constructor resets the shared strings and file names first. RunForm.Run stores the
    /// new window in Global.objRunForm, so the test reads it from there.
    /// </summary>
    public RunTests()
    {
      new Global();
      startup = new StartupForm();
      startup.Show();
      ((Button)startup.Controls["buttonRun"]).PerformClick();
      run = Global.objRunForm;
    }

    /// <summary>
    /// Closing a run window that is still up ends the program through RunForm_Closed. The current
    /// folder goes back home because CHDIR and CD move it, and the next test names its files
    /// relative to it.
    /// </summary>
    public void Dispose()
    {
      if (!run.IsDisposed) run.Close();
      Directory.SetCurrentDirectory(Common.homeDir);
    }

    protected static string Out { get { return Global.runTextOut.Text; } }

    protected static string Home(string name)
    {
      return Path.Combine(Common.homeDir, name);
    }

    /// <summary>
    /// Calls the protected Control.OnKeyDown through reflection, which raises the control's KeyDown
    /// event without a real keystroke.
    /// </summary>
    internal static void Press(Control c, Keys k)
    {
      typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(c, new object[] { new KeyEventArgs(k) });
    }

    /// <summary>
    /// Each line takes the same path as Enter in the run window: RunCommand adds it to the history,
    /// runs it and clears the box. A line ending in + or - stays in the box unrun.
    /// </summary>
    protected static void Type(params string[] lines)
    {
      foreach (string st in lines)
      {
        Common.inS.Text = st;
        Press(Common.inS, Keys.Return);
      }
    }

    [Fact]
    public void TypedCommandEchoesRunsAndEmptiesTheBox()
    {
      // The echo line, with its Command: prefix, comes before the output, and RunCommand empties
      // the box afterwards.
      Type("WRITELN(\"hello\")");
      Assert.Contains("Command: WRITELN(\"hello\")", Out);
      Assert.Contains("\nhello\n", Out);
      Assert.Equal("", Common.inS.Text);
    }

    [Fact]
    public void LineEndingInPlusGoesOnToTheNextLine()
    {
      // With a trailing +, the Enter handler returns at once, so the text stays in the box and
      // nothing runs.
      Type("WRITE(\"a\")+");
      Assert.Equal("WRITE(\"a\")+", Common.inS.Text);
      Assert.DoesNotContain("Command: WRITE", Out);
      Type("WRITE(\"a\")+\nWRITELN(\"b\")");
      // Both parts run as one command, so WRITE and WRITELN print ab on one line.
      Assert.Contains("\nab\n", Out);
    }

    [Fact]
    public void CodeFileFollowsLabelsAndJumps()
    {
      // GOTO jumps forward to second, GOUPTO back to first, and GOTO forward to done, so the three
      // lines must appear in that order. REM and // lines are skipped, @ECHO OFF hides the later
      // ECHO, and a line ending in + joins the next one.
      File.WriteAllText(Home("jump.CFC"),
        "GOTO second\n" +
        "first: WRITELN(\"first\") GOTO done\n" +
        "second: WRITELN(\"second\") GOUPTO first\n" +
        "done: WRITELN(\"done\")\n" +
        "REM WRITELN(\"rem\")\n" +
        "// WRITELN(\"comment\")\n" +
        "ECHO echoed\n" +
        "@ECHO OFF\n" +
        "ECHO hidden\n" +
        "WRITE(\"con\")+\n" +
        "WRITELN(\"tinued\")\n");
      Type("RUN(\"jump.CFC\")");
      string o = Out;
      // IndexOf gives -1 for a missing line, so s > 0 also fails when nothing ran.
      int s = o.IndexOf("\nsecond\n"), f = o.IndexOf("\nfirst\n"), d = o.IndexOf("\ndone\n");
      Assert.True(s > 0 && f > s && d > f, o);
      Assert.DoesNotContain("\nrem", o);
      Assert.DoesNotContain("\ncomment", o);
      Assert.Contains("\nechoed\n", o);
      Assert.DoesNotContain("hidden", o);
      Assert.Contains("\ncontinued\n", o);
      // The label cd comes after GOUPTO on the same line, and the test requires that it is still
      // reached.
      File.WriteAllText(Home("up.CFC"), "ab: WRITELN(\"ab\") GOTO go\ngo: GOUPTO cd cd: WRITELN(\"cd\")\n");
      Type("RUN(\"up.CFC\")");
      Assert.Contains("\ncd\n", Out);
    }

    [Fact]
    public void ExecuteAndJumpRunTheirCodeFiles()
    {
      File.WriteAllText(Home("ex1.CFC"), "WRITELN(\"from ex1\")\n");
      File.WriteAllText(Home("j1.CFC"), "WRITELN(\"from j1\")\n");
      File.WriteAllText(Home("j2.CFC"), "WRITELN(\"from j2\")\n");
      // FX names the file for EX; a quoted name alone, or CFCIN, sets the file that J runs. Output
      // from all three files must appear.
      Type("FX=ex1.CFC", "EX", "\"j1\"", "J", "CFCIN(\"j2\")", "J");
      Assert.Contains("\nfrom ex1\n", Out);
      Assert.Contains("\nfrom j1\n", Out);
      Assert.Contains("\nfrom j2\n", Out);
    }

    [Fact]
    public void KeyShowsItsStandardFormsAndIsReadFromFileK()
    {
      // The standard form is upper case with blanks turned into slashes; the 16 characters of
      // MY/SECRET/PHRASE get 8 slashes to make 24.
      Type("KEY=my secret phrase");
      Assert.Contains("MY/SECRET/PHRASE = input key in standard form", Out);
      Assert.Contains("MY/SECRET/PHRASE//////// = 24-character key in standard form", Out);
      File.WriteAllText(Home("key3.txt"), "other key\n");
      // FK names the key file and KF reads it; the trailing newline does not reach the key, which
      // stands as OTHER/KEY.
      Type("FK=key3.txt", "KF");
      Assert.Contains("Key = other key", Out);
      Assert.Equal("OTHER/KEY", Cryp.keyStd);
    }

    [Fact]
    public void InitCWritesCryConFromTheKey()
    {
      // Cry.con is 18 bytes and depends only on the key: two keys give different bytes, and the
      // first key gives the same bytes again through the long name INITC.
      Type("KEY=one", "IC");
      byte[] one = File.ReadAllBytes(Home("Cry.con"));
      Type("KEY=two", "IC");
      byte[] two = File.ReadAllBytes(Home("Cry.con"));
      Type("KEY=one", "INITC");
      Assert.Equal(18, one.Length);
      Assert.NotEqual(one, two);
      Assert.Equal(one, File.ReadAllBytes(Home("Cry.con")));
    }

    [Fact]
    public void EncodeWritesTheHeaderAndUpdatesCryCon()
    {
      // The encoded file starts with the 18 bytes that Cry.con held before encoding, followed by
      // one byte for each of the 25 clear bytes; encoding then rewrites Cry.con.
      File.WriteAllText(Home("clear4.txt"), "some clear text to encode");
      Type("KEY=encode key", "IC");
      byte[] con = File.ReadAllBytes(Home("Cry.con"));
      Type("FC=clear4.txt", "FE=clear4.enc", "EN");
      byte[] enc = File.ReadAllBytes(Home("clear4.enc"));
      Assert.Equal(25 + 18, enc.Length);
      Assert.Equal(con, enc.Take(18));
      Assert.NotEqual(con, File.ReadAllBytes(Home("Cry.con")));
      Assert.DoesNotContain("clear text", System.Text.Encoding.ASCII.GetString(enc));
    }

    [Fact]
    public void DecodeGivesBackTheClearFile()
    {
      // Seed 5 keeps the random clear data the same in every run.
      byte[] clear = new byte[40001];
      new Random(5).NextBytes(clear);
      File.WriteAllBytes(Home("clear5.bin"), clear);
      Type("KEY=decode key", "IC", "FC=clear5.bin", "FE=clear5.enc", "ENCODE", "FD=back5.bin", "DECODE");
      Assert.Equal(clear, File.ReadAllBytes(Home("back5.bin")));
      // DE reuses the FileE and FileD already set, so only the key differs from the first decode.
      Type("KEY=wrong key", "DE");
      Assert.NotEqual(clear, File.ReadAllBytes(Home("back5.bin")));
    }

    [Fact]
    public void EqualComparesFileCWithFileDAndFile1WithFile2()
    {
      File.WriteAllText(Home("a6.txt"), "abcdef");
      File.WriteAllText(Home("b6.txt"), "abcdef");
      File.WriteAllText(Home("c6.txt"), "abcdeX");
      File.WriteAllText(Home("d6.txt"), "abc");
      // EQ12 compares File1 with File2, while EQ and EQUAL compare FileC with FileD. Equal
      // content, one changed byte and a shorter file each give their own message.
      Type("F1=a6.txt", "F2=b6.txt", "EQ12");
      Assert.Contains("True, files \"a6.txt\" and \"b6.txt\" are equal", Out);
      Type("FC=a6.txt", "FD=c6.txt", "EQ");
      Assert.Contains("False, files \"a6.txt\" and \"c6.txt\" are not equal", Out);
      // FileC is still a6.txt, so only FileD changes.
      Type("FD=d6.txt", "EQUAL");
      Assert.Contains("False, files \"a6.txt\" and \"d6.txt\" are not the same length", Out);
    }

    [Fact]
    public void StateListsFoldersNamesAndKeys()
    {
      Type("KEY=state key", "FX=s8.CFC", "ST");
      Assert.Contains(" Home Dir: \"" + Common.homeDir + "\"", Out);
      Assert.Contains(" FileX = s8.CFC", Out);
      Assert.Contains("KeyStd = STATE/KEY", Out);
    }

    [Fact]
    public void AutoExecRunsAtStartAndOnInit()
    {
      // The Run click in the constructor already ran AutoExec.CFC. After INIT or $, the output no
      // longer holds the line written just before, and it shows AutoExec running again.
      Assert.Contains("Running code file \"AutoExec.CFC\"", Out);
      Type("WRITELN(\"before\")", "INIT");
      Assert.DoesNotContain("before", Out);
      Assert.Contains("Running code file \"AutoExec.CFC\"", Out);
      Type("WRITELN(\"again\")", "$");
      Assert.DoesNotContain("again", Out);
      Assert.Contains("Running code file \"AutoExec.CFC\"", Out);
    }

    [Fact]
    public void SaveThenRestoreBringsBackTheConfiguration()
    {
      // SA writes the names and key to Save.CFC and settings such as SetC(1000) to Config.CFC. RE
      // brings back both FC and KEY, and < brings back FC.
      Type("FC=saved11.txt", "KEY=saved key", "SA");
      Assert.Contains("FileC = saved11.txt", File.ReadAllText(Home("Save.CFC")));
      Assert.Contains("SetC(1000)", File.ReadAllText(Home("Config.CFC")));
      Type("FC=other11.txt", "KEY=other", "RE");
      Assert.Equal("saved11.txt", Cryp.fileC);
      Assert.Equal("saved key", Cryp.keyIn);
      Type("FC=other11.txt", "<");
      Assert.Equal("saved11.txt", Cryp.fileC);
    }

    [Fact]
    public void LogCopiesTheOutputToTheLogFile()
    {
      // Deleting the file first means its content comes only from this test. H turns logging on
      // and the caption follows; the button click turns it off, so only the first line is logged.
      File.Delete(Home("log12.CFL"));
      Type("FL=log12.CFL", "H");
      Assert.Equal("Log On", Common.runCmdLog.Text);
      Type("WRITELN(\"logged line\")");
      Common.runCmdLog.PerformClick();
      Assert.Equal("Log Off", Common.runCmdLog.Text);
      Type("WRITELN(\"not logged\")");
      string log = File.ReadAllText(Home("log12.CFL"));
      Assert.Contains("logged line", log);
      Assert.DoesNotContain("not logged", log);
      // After LOGSCREEN(1), CLEARLOG leaves the earlier line out of the file.
      Type("LOGSCREEN(1)", "CLEARLOG");
      Assert.DoesNotContain("logged line", File.ReadAllText(Home("log12.CFL")));
      Type("LF");
      Assert.False(MultiID.logg);
      // Q leaves logging on, because RunForm_Closed closes the log only while runFormUp is set;
      // the line must be in the file once the startup window's Exit has been clicked.
      Type("FL=log12.CFL", "H", "WRITELN(\"logged before Q\")", "Q");
      ((Button)startup.Controls["buttonExit"]).PerformClick();
      Assert.Contains("logged before Q", File.ReadAllText(Home("log12.CFL")));
    }

    [Fact]
    public void SettingsChangeTheirFlags()
    {
      // DIAG(1) sets diagnostics and timing, DIAG(-1) sets debug, and after DIAG(0) and TIME only
      // timing is on. QUIET(0) and QUIET=0 clear quiet, and QT sets it.
      Type("DIAG(1)");
      Assert.True(MultiID.diagOn && MultiID.timeIt && !MultiID.debug);
      Type("DIAG(-1)");
      Assert.True(MultiID.debug);
      Type("DIAG(0)", "TIME");
      Assert.True(MultiID.timeIt && !MultiID.diagOn);
      Type("QUIET(0)");
      Assert.False(Common.quiet);
      Type("QT");
      Assert.True(Common.quiet);
      Type("QUIET=0");
      Assert.False(Common.quiet);
      Type("PRI(1)");
      Assert.Contains("Priority is AboveNormal", Out);
      // The two folders are compared without a trailing slash; CD= returns home, and RUNH and RUNW
      // set the run window's height and width.
      Type("PRI(0)", "CHDIR(\"" + Path.GetTempPath() + "\")");
      Assert.Equal(Path.GetFullPath(Path.GetTempPath()).TrimEnd('/'), Environment.CurrentDirectory);
      Type("CD=\"" + Common.homeDir + "\"", "RUNH(300)", "RUNW(500)");
      Assert.Equal(Common.homeDir, Environment.CurrentDirectory);
      Assert.Equal(300, run.Height);
      Assert.Equal(500, run.Width);
    }

    [Fact]
    public void HistorySavesClearsRestoresAndRecalls()
    {
      // ] saves the history, itself included, and CLEARHIST leaves it empty. [ is added before it
      // restores the saved entries, so it heads the list.
      Type("WRITELN(\"h1\")", "WRITELN(\"h2\")", "]", "CLEARHIST");
      Assert.Equal(0, Common.cComs);
      Type("[");
      Assert.Equal(new[] { "[", "WRITELN(\"h1\")", "WRITELN(\"h2\")", "]" },
        Common.comHL.Skip(1).Take(Common.cComs));
      // Up shows the entry at iComs and then steps back one, so the newest entry comes first.
      Press(Common.inS, Keys.Up);
      Assert.Equal("]", Common.inS.Text);
      Press(Common.inS, Keys.Up);
      Assert.Equal("WRITELN(\"h2\")", Common.inS.Text);
      Common.inS.Text = "";
      // SETC(2) caps the history at two entries and keeps only the newest: ] and SETC(2) itself.
      Type("SETC(2)");
      Assert.Equal(new[] { "]", "SETC(2)" }, Common.comHL.Skip(1));
    }

    static T Window<T>() where T : Form
    {
      // Single fails the test when no window of the type is open, or when more than one is.
      return Application.OpenForms.OfType<T>().Single();
    }

    static void Click(Form f, string button)
    {
      ((Button)f.Controls[button]).PerformClick();
    }

    [Fact]
    public void HelpOpensFromItsCommandsAndF1AndFollowsItsSize()
    {
      // HELP opens the window with the text of Help.txt, and HELPH and HELPW resize it at once.
      // After it closes, F1 opens a new one that gets the kept size once shown, and ? and HE reuse
      // it, so Single still finds one window.
      Type("HELP");
      Form help = Window<HelpForm>();
      Assert.Contains("ENCODE", help.Controls["richTextHelp"].Text);
      Type("HELPH(300)", "HELPW(400)");
      Assert.Equal(new System.Drawing.Size(400, 300), help.Size);
      help.Close();
      Press(run, Keys.F1);
      Type("?", "HE");
      Assert.Equal(new System.Drawing.Size(400, 300), Window<HelpForm>().Size);
      Window<HelpForm>().Close();
    }

    [Fact]
    public void HistoryWindowListsTheHistoryAndFillsTheInputBox()
    {
      // Three entries, because HISTH(200) is in the history too; it also sets the height that the
      // window gets once shown.
      Type("WRITELN(\"one\")", "WRITELN(\"two\")", "HISTH(200)");
      Click(run, "buttonHistory");
      Form hist = Window<HistoryForm>();
      ListBox list = (ListBox)hist.Controls["listBoxHist"];
      Assert.Equal(">1: WRITELN(\"one\")", list.Items[0]);
      Assert.Equal(3, list.Items.Count);
      Assert.Equal(200, hist.Height);
      Assert.True(Common.historyUp);
      // Row 1 is slot 2, so its command goes into the input box.
      list.SelectedIndex = 1;
      Assert.Equal("WRITELN(\"two\")", Common.inS.Text);
      // Closing runs HistoryForm_Closed, which clears historyUp.
      hist.Close();
      Assert.False(Common.historyUp);
    }

    static void Enter(Form f, string box, string button, string st)
    {
      f.Controls[box].Text = st;
      Click(f, button);
    }

    [Fact]
    public void ConfigWindowButtonsDoTheirJobsAndASecondPressClosesIt()
    {
      byte[] clear = System.Text.Encoding.ASCII.GetBytes("config window text");
      File.WriteAllBytes(Home("clear17.txt"), clear);
      File.WriteAllText(Home("ex17.CFC"), "WRITELN(\"from ex17\")\n");
      Type("FX=ex17.CFC");
      Click(run, "buttonConfig");
      Form config = Window<ConfigForm>();
      // Each button takes its text box's value, like the matching command: first the key and file
      // names, then InitC, Encode and Decode.
      Enter(config, "textBoxKeyIn", "buttonKeyIn", "window key");
      Assert.Equal("WINDOW/KEY", Cryp.keyStd);
      Enter(config, "textBoxFileC", "buttonFileC", "clear17.txt");
      Enter(config, "textBoxFileE", "buttonFileE", "clear17.enc");
      Enter(config, "textBoxFileD", "buttonFileD", "back17.txt");
      Click(config, "buttonInitC");
      Click(config, "buttonEncode");
      Click(config, "buttonDecode");
      Assert.Equal(clear.Length + 18, new FileInfo(Home("clear17.enc")).Length);
      Assert.Equal(clear, File.ReadAllBytes(Home("back17.txt")));
      // Execute runs FileX, set above to ex17.CFC, and echoes its lines with a Command1: prefix.
      Click(config, "buttonExecute");
      Assert.Contains("Command1: WRITELN(\"from ex17\")", Out);
      Click(config, "buttonDiagOn");
      Assert.Equal("Time", config.Controls["buttonDiagOn"].Text);
      // A second Config press closes the window that is already up; a third opens a new one, and
      // that window's Exit clears configUp.
      Click(run, "buttonConfig");
      Assert.True(config.IsDisposed);
      Click(run, "buttonConfig");
      Assert.True(Common.configUp);
      Click(Window<ConfigForm>(), "buttonExit");
      Assert.False(Common.configUp);
    }

    [Fact]
    public void QShowsTheStartupWindowAgainAndExitEndsTheProgram()
    {
      // Q closes the run window and shows the startup window; Run then starts a new one, and run
      // is reassigned so Dispose sees it. EXIT closes both windows.
      Type("Q");
      Assert.True(run.IsDisposed);
      Assert.False(Global.runFormUp);
      Assert.True(startup.Visible);
      Click(startup, "buttonRun");
      run = Global.objRunForm;
      Assert.True(Global.runFormUp);
      Type("EXIT");
      Assert.True(run.IsDisposed);
      Assert.True(startup.IsDisposed);
    }

    [Fact]
    public void EscapeRaisesTheInterruptOnlyWhileACommandRuns()
    {
      // Escape sets abortCalc only while running is set. The flag is set by hand here, and
      // abortCalc is reset so later tests start clear.
      Press(run, Keys.Escape);
      Assert.False(MultiID.abortCalc);
      Common.running = true;
      Press(run, Keys.Escape);
      Common.running = false;
      Assert.True(MultiID.abortCalc);
      MultiID.abortCalc = false;
    }

    [Fact]
    public void ClosingTheRunWindowEndsTheProgram()
    {
      File.Delete(Home("close19.CFL"));
      Type("FL=close19.CFL", "H", "WRITELN(\"kept in the log\")");
      // Closing while runFormUp is set turns logging off first, so the line reaches the file, and
      // then ends the program through TotalQuit.
      run.Close();
      Assert.Contains("kept in the log", File.ReadAllText(Home("close19.CFL")));
      Assert.False(Global.runFormUp);
      Assert.True(startup.IsDisposed);
    }
  }
}

namespace MyNamespace
{
  public class StartupTests
  {
    [Fact]
    public void MaxCommandsOutsideOneTo100000TurnsRunOff()
    {
      new Global();
      StartupForm f = new StartupForm();
      TextBox box = (TextBox)f.Controls["textBoxMaxCommands"];
      Control run = f.Controls["buttonRun"];
      Assert.Contains(Global.name1, f.Controls["richTextIntro"].Text);
      // Run stays enabled only for 1 to 100000, and the box is bold when its value is valid:
      // 100001 and 0 turn Run off, 100000 turns it on. Default restores 1000, and Escape closes
      // the window.
      box.Text = "100001";
      Assert.False(run.Enabled);
      Assert.False(box.Font.Bold);
      box.Text = "100000";
      Assert.True(run.Enabled);
      Assert.True(box.Font.Bold);
      box.Text = "0";
      Assert.False(run.Enabled);
      f.Show();
      ((Button)f.Controls["buttonDefault"]).PerformClick();
      Assert.Equal("1000", box.Text);
      Assert.True(run.Enabled);
      RunTests.Press(f, Keys.Escape);
      Assert.True(f.IsDisposed);
    }
  }

  /// <summary>
  /// Runs Main itself; each command line ends in EXIT, so Main returns.
  /// </summary>
  public class CommandLineTests
  {
    static string Home(string name)
    {
      return Path.Combine(Common.homeDir, name);
    }

    static void Main(params string[] args)
    {
      // Calls the private static StartupForm.Main through reflection, as if the program had been
      // started with these arguments.
      typeof(StartupForm).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
        .Invoke(null, new object[] { args });
    }

    [Fact]
    public void ArgumentsRunAsOneCommandAndExitEndsTheProgram()
    {
      new Global();
      File.WriteAllText(Home("clear18.txt"), "command line text");
      // FE= checks that its file opens; a failed check would drop the rest of the line.
      File.WriteAllText(Home("clear18.enc"), "");
      // The arguments join with blanks into one history entry. The encoded file is the 18-byte
      // header plus the 17 clear bytes.
      Main("IC", "FC=clear18.txt", "FE=clear18.enc", "EN", "EXIT");
      Assert.Equal(17 + 18, new FileInfo(Home("clear18.enc")).Length);
      Assert.Equal("IC FC=clear18.txt FE=clear18.enc EN EXIT", Common.comHL[1]);
      Assert.False(Global.runFormUp);
    }

    [Fact]
    public void ALoneCodeFileNameRunsThatFile()
    {
      new Global();
      File.WriteAllText(Home("clear18.txt"), "command line text");
      File.WriteAllText(Home("lone18.CFC"), "FC=clear18.txt\nFE=lone18.enc\nIC\nEN\nEXIT\n");
      File.Delete(Home("lone18.enc"));
      // The lone name is recorded in the history as Run("name"), and the file's own lines encode
      // and then exit.
      Main(Home("lone18.CFC"));
      Assert.True(File.Exists(Home("lone18.enc")));
      Assert.Equal("Run(\"" + Home("lone18.CFC") + "\")", Common.comHL[1]);
    }
  }

  public class RuleTests
  {
    [Fact]
    public void AddComMovesARepeatToTheEndAndDropsTheOldest()
    {
      // The arrays have 4 slots for a cap of 3 because slot 0 is unused and stays null.
      Common.mComs = 3;
      Common.comHL = new string[4];
      Common.comPF = new string[4];
      Common.cComs = 0;
      foreach (string st in new[] { "a", "b", "c", "d" }) Common.AddCom(st, st == "b" ? "*" : ">");
      // After a, b, c and d the oldest, a, is gone, leaving c, d and b after b repeats; b moves to
      // the end with its old * prefix, and iComs points at the newest slot.
      Common.AddCom("b", ">");
      Assert.Equal(new[] { null, "c", "d", "b" }, Common.comHL);
      Assert.Equal("*", Common.comPF[3]);
      Assert.Equal(3, Common.iComs);
    }
  }
}

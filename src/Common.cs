/*
 * Runs calculator commands, either typed or read from a code file, and provides the file, log,
 * history and name helpers around them. RunCalc takes a line, splits it into fields with GetField
 * and tries, in order, batch words (ECHO, PAUSE, REM, @ECHO), labels, GOTO/GOUPTO and then Calc
 * procedures, assignments and primitives, consuming statements from the front of the string. All
 * state is static and shared: the echo flag, nest level, the GetField cache (noChange/oldField)
 * and the 1-based command history arrays, which AddCom, ReSizeHist, SaveHist and RestoreHist keep
 * consistent. File opening falls back from the current to the home directory and can ask the
 * operator to retry.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace MyNamespace
{
  public class Common
  {
    /// <summary>
    /// comHL and comPF are parallel and 1-based: slots 1..cComs hold entries, oldest first, index 0
    /// stays unused, and the arrays are sized mComs+1.
    /// </summary>
    public static string[] comHL;            // Command history List
    public static string[] comPF;            // Command time Prefix list
    public static int mComs;                 // Max commands allowed, as per user
    public static int cComs;                 // Amount of Commands entered in history
    public static int iComs;                 // Pointer to commands in history, reset by accessmode
    public static bool aboutUp;              // True while about dialog box is displayed
    public static string comI;               // Command lines Initiator for history
    public static bool configUp;             // True while configure dialog box is displayed
    /// <summary>
    /// Characters that end a field in GetField, are tested by inDelim, and suppress the joining
    /// blank in ReadCom.
    /// </summary>
    public static string delim;              // List of Delimiters
    public static bool echoB;                // Echo flag
    public static string histBak;            // History backup file name
    public static string histFile;           // History file name
    public static bool historyUp;            // True while history dialog box is displayed
    public static string homeDir;            // Home directory
    public static RichTextBox inS;           // source of input, used for display
    public static string logFile;            // Log file name
    public static int nested;                // Nest level counter, incremented every time a procedure is called
    /// <summary>
    /// When true, GetField returns the cached oldField without parsing again; code that edits the
    /// command string must clear it (DelNPBls and DelTabs do), or the next GetField returns a stale
    /// field.
    /// </summary>
    public static bool noChange;             // True if form has not changed since last call
    public static string field;              // Selected field
    public static string oldField;           // Selected field before uppercase conversion
    public static int pri;                   // Priority
    /// <summary>
    /// Holds the whole trimmed line before any statement is consumed, which GOUPTO searches again.
    /// </summary>
    public static string prSt;               // Previous line of command
    public static bool quiet;                // True disables echoing of commands, results and warnings, except in debug
    public static Button runCmdLog;          // Log button for Run Command form
    public static bool running;              // True while command thread is running
    public static string selectPath;         // Used in .show and .inType
    public static string selectFile;         // Used in .show and .inType
    public static int selectFilter;          // Used in .show and .inType, ans and ans2 set to 1|2 if true
    public static bool tQuitReq;             // True if quit requested
    public static bool tExitFlag;            // True if exiting

    /// <summary>
    /// Typed input: runs st once at nest level 0.
    /// </summary>
    public static void RunCalc(string st)
    {
      RunCalc(null, st);
    }

    /// <summary>
    /// With inCF set, lines are read from the file until end of file or abort; with inCF null, only
    /// st runs, once. A file run raises the nest level on entry and lowers it on exit; typed input
    /// runs at level 0 and leaves it there.
    /// </summary>
    private static void RunCalc(StreamReader inCF, string st)
    // Process input string or file
    {
      int i, px;
      string symb, sym2, stEx;
      bool endCF = false;

      // Cleared first so a new run can start after an earlier abort.
      MultiID.muAbort = false;
      nested++;
      bool fileB = !(inCF == null);
      if (!fileB) nested = 0;       // Nested procedures not allowed with linput

      do
      {
        noChange = false;
        MultiID.muErr = false;
        if (fileB)
        {
          // ReadCom joins continuation lines; null means end of file or a read error and ends the
          // run.
          ReadCom(inCF, out st);
          if (st == null) break;
          // A matching @ECHO line sets echoB and leaves st empty, so nothing of it runs below.
          if ((st != "") && (st[0] == '@'))
            BatchOp(ref st);
          if (echoB)
          {
            MultiID.WriteTLn(Prompt() + " " + st);
            DoubleSpace();
          }
        }
        else
        {
          // An empty typed line, or the empty st the inner loop leaves after a pass, ends the
          // loop; this is what makes typed input run only once.
          if (st == "") break;
          MultiID.WriteTLn(Prompt() + " " + st);  // Echo
          DoubleSpace();
        }

        GC.Collect();

        // Start time and memory are shown for typed input and for echoed file lines only.
        if (echoB || !fileB)
          if (MultiID.timeIt)
          {
            long before;
            before = GC.GetTotalMemory(false);
            DoubleSpace();
            MultiID.TimeIt("Start of execution, Memory in use = " + before);
          }

        prSt = st.Trim(new char[] { ' ' });
        if (!fileB)
        { // For repeat linput command only, replaces CR with blank, - suppresses with, + repeats CR
          // Search starts at index 1, and the character before each newline decides: "a+\nb"
          // becomes "a  b", "a-\nb" becomes "ab" (i steps back two so the search resumes
          // correctly), and "a\nb" becomes "a b".
          for (i = 0; ; )
          {
            i = st.IndexOf("\n", i + 1);
            if (i < 0) break;
            symb = st.Substring(i - 1, 1);
            if (symb == "+")
              ReplaceAt(ref st, i - 1, "  ");
            else
              if (symb == "-")
              {
                MultiID.Delete(ref st, i - 1, 2);
                i -= 2;
              }
              else ReplaceAt(ref st, i, ' ');
          }
        }

        st = st.Trim(new char[] { ' ' });
        // Each pass executes one statement and removes it from the front of st; the batch, label
        // and GOTO tests all see the same first field through GetField's cache.
        while (st != "")
        {
          sym2 = "";
          if (st.Length > 1) sym2 = st.Substring(0, 2);
          px = 0;  // Initialization required !
          stEx = "";
          // A // where a statement begins discards the rest of the line.
          if (sym2 == "//") // comment line
            st = "";
          else
            if (!BatchOps(ref st) && !SkipLabel(ref st) && !GoToLabel(ref prSt, ref st, inCF))
          {
            if (Calc.AProcedure(ref st, ref px, ref stEx))  // Function or Procedure ???
              Calc.ChkResSav(px, stEx);
            else
              if (!Calc.Assignment(ref st) && !Calc.Primitive(ref st, 0))
            {
              // Dropping the rest of the line guarantees the loop ends when nothing recognises the
              // statement.
              MultiID.WriteTDLn("Unknown operation, Command line discarded: |" + st);
              st = "";
            }
          }
          MultiID.MuInterrupt();
          // An abort empties st, ending this line and, through the outer loop condition, the whole
          // run.
          if (MultiID.muAbort) st = "";

          // Leading blanks and semicolons separate statements on one line.
          st = st.TrimStart(new char[] { ' ', ';' });

          GC.Collect();
        }

        if (echoB || !fileB)
        {
          long after;
          after = GC.GetTotalMemory(false);
          MultiID.TimeIt("End of execution, Memory in use = " + after);
        }

        // A file run stops here after an abort; end of file is caught by the break after ReadCom.
        if (fileB) endCF = (st == null) || MultiID.muAbort;
        MultiID.muErr = false;
        if (echoB || !fileB) DoubleSpace();
      }
      while (!endCF && !MultiID.muAbort);

      if (fileB) nested--;
    }

    public static void SingleSpace()
    {
      SingleSpace(MultiID.outS);
    }

    /// <summary>
    /// Adds a newline only when the box has text not ending in one; an empty box gets nothing.
    /// </summary>
    public static void SingleSpace(RichTextBox outB)
    // Checks that previous write ended with LF
    {
      int txtLen = outB.Text.Length;
      if ((txtLen > 0) && (outB.Text.Substring(txtLen - 1) != "\n"))
        MultiID.WriteLn(outB);   // New line if missing
    }

    /// <summary>
    /// Tops up to a blank line: text ending without a newline gets two, text ending in one newline
    /// gets one, an empty box gets none.
    /// </summary>
    public static void DoubleSpace(RichTextBox outB)
    // Checks that previous write ended with two LFs
    {
      int txtLen = outB.Text.Length;
      if (txtLen > 0)
      {
        if (outB.Text.Substring(txtLen - 1) != "\n")
          MultiID.WriteLn(outB); // New lines if missing
        if (!outB.Text.EndsWith("\n\n"))
          MultiID.WriteLn(outB);
      }
    }

    public static void DoubleSpace()
    {
      DoubleSpace(MultiID.outS);
    }

    /// <summary>
    /// File runs show their level, e.g. level 2 gives "Command2:"; typed input shows "Command:".
    /// </summary>
    private static string Prompt()
    {
      DoubleSpace();
      string prompt = ":";
      if (nested == 0) prompt = "Command" + prompt;
      else prompt = "Command" + nested.ToString() + prompt;
      return prompt;
    }

    /// <summary>
    /// Requires a non-empty st. A leading quote marks a comment up to the closing quote (or the
    /// whole line if unclosed), returned in stCom and removed; an ECHO, PAUSE or REM line is
    /// cleared whole. Returns false, with st untouched apart from GetField's blank squeezing,
    /// otherwise.
    /// </summary>
    public static bool DeleteComment(ref string st, out string stCom)
    {
      int i;
      string str;

      stCom = "";
      if (st[0] == '"')
      { i = st.IndexOf("\"", 1) + 1;
        if (i == 0) i = st.Length;
        stCom = st.Substring(0, i);
        DelNPBls(ref st, i);
        return true;
      }
      str = GetField(ref st);
      if ((str == "ECHO") || (str == "PAUSE") || (str == "REM"))
      { st = "";
        Common.noChange = false;
      }
      else
        return false;
      return true;
    }

    public static bool BatchOp(ref string st)
    {
      int length;
      string str, st3;

      str = GetField(ref st);
      if (str != "") return false;
      length = st.Length;
      str = st.Substring(0, System.Math.Min(6, length));
      str = str.ToUpper();
      if ((length > 5) && inDelim(str[5])) ReplaceAt(ref str, 5, ' ');

      if ((str != "@ECHO ") && (str != "@ECHO")) return false;
      DelNPBls(ref st, 5);
      st3 = GetField(ref st);
      // OFF or ON counts only when it is the whole remainder; "@ECHO OFF now" changes nothing.
      if ((st3 == "OFF") && (st.Length == 3)) echoB = false;
      else
        if ((st3 == "ON") && (st.Length == 2)) echoB = true;

      st = "";
      return true;
    }

    /// <summary>
    /// ECHO OFF/ON set the flag, any other ECHO text is printed when echo is on, PAUSE waits on the
    /// run form, REM is ignored; each consumes the whole line. Example: "echo   hi" gives field
    /// "ECHO", st "echo hi", then "hi" is printed.
    /// </summary>
    public static bool BatchOps(ref string st)
    {
      string st2, st3;

      if (BatchOp(ref st)) return true;

      st2 = GetField(ref st);
      if (st2 == "ECHO")
      {
        DelNPBls(ref st, 4);
        st3 = GetField(ref st);
        if ((st3 == "OFF") && (st.Length == 3)) echoB = false;
        else
          if ((st3 == "ON") && (st.Length == 2)) echoB = true;
          else
            if (echoB) MultiID.WriteTLn2(st);
      }
      else
        if (st2 == "PAUSE")
          Global.objRunForm.WaitForPause();
        else
          if (st2 != "REM")
            return false;

      st = "";
      return true;
    }

    /// <summary>
    /// A first field followed directly by a colon is a label; during normal execution it is just
    /// removed and execution goes on with the text after it.
    /// </summary>
    public static bool SkipLabel(ref string st)
    {
      int i;
      string str;

      str = GetField(ref st);
      i = str.Length;
      if ((i < st.Length) && (st[i] == ':'))
      {
        DelNPBls(ref st, i + 1);
        MultiID.ADiag("Label skipped = " + str + ":");
        return true;
      }
      return false;
    }

    /// <summary>
    /// Always returns true once the keyword matches. GOTO searches the rest of the current line,
    /// then the following file lines; GOUPTO rescans the whole current line from prSt, then the
    /// file from its start. If no label is found, st ends empty, and in a file the reader is left
    /// at end of file, so the run ends.
    /// </summary>
    public static bool GoToLabel(ref string prSt, ref string st, StreamReader inCF)
    {
      bool findLabel;
      bool isFile = !(inCF == null);
      string lb;
      string str;
      bool goLine;

      str = GetField(ref st);
      if ((str != "GOTO") && (str != "GOUPTO")) return false;

      goLine = str != "GOTO";
      if (goLine)
        DelNPBls(ref st, 6);
      else
        DelNPBls(ref st, 4);

      lb = GetField(ref st);
      // Label names come uppercased from GetField on both sides, so matching ignores case.
      if (goLine) { st = prSt; noChange = false; }
      LookLabel(ref st, lb, out findLabel);
      if (findLabel) return true;
      // Typed input has no file to search, so the search ends with the current line.
      if (!isFile) return true;

      if (goLine)
      {
        // The StreamReader buffers ahead, so its buffer must be discarded after seeking or it
        // would keep returning old data.
        inCF.BaseStream.Seek(0, SeekOrigin.Begin);
        inCF.DiscardBufferedData();
      }
      do
      {
        // Lines read here skip ReadCom, so trailing + and - do not join lines during the search.
        st = inCF.ReadLine();
        if (st == null)
        {
          st = "";
          break;
        }   // eof
        DelTabs(ref st);
        LookLabel(ref st, lb, out findLabel);
        if (findLabel) return true;

        MultiID.MuInterrupt();
      } while (!MultiID.muAbort);
      return true;
    }

    /// <summary>
    /// Consumes st piece by piece: comments and batch lines go through DeleteComment, a field
    /// followed by a colon is a label, and anything else loses its field and the next character. On
    /// a match st keeps the text after the label.
    /// </summary>
    public static void LookLabel(ref string st, string label1, out bool findLabel)
    {
      string lb;

      findLabel = false;
      while (st != "")
      {
        if (!DeleteComment(ref st, out lb))
        {
          lb = GetField(ref st);
          int i = lb.Length;
          if ((st.Length > i) && (st[i] == ':'))
          {
            DelNPBls(ref st, i + 1);
            if (label1 == lb)
            {
              if (echoB) MultiID.WriteTLn2("Went to " + label1 + ": " + st);
              findLabel = true;   // got it
              return;
              }
          }
          else DelNPBls(ref st, i + 1);
        }
      }
    }

    /// <summary>
    /// Tries the current directory, then the home directory, switching there only for the attempt
    /// and switching back. dir returns where the file was found, or "" on failure, when both error
    /// messages are reported.
    /// </summary>
    public static bool OpenRead(out StreamReader inF, string fName, out string dir)
    // opens file in dir subdir, leaves current dir unchanged
    {
      string stEx1;
      string currDir = "", stEx2 = "";

      currDir = System.Environment.CurrentDirectory;
      if (!quiet) DoubleSpace();

      dir = currDir;
      inF = null;
      if (OpenReadFile(out inF, fName, out stEx1))
      {
        if (!quiet)
        {
          MultiID.WriteLn("File \"" + fName + "\" opened for reading");
          WCurDir(fName);
        }
        return true;          // Opened OK
      }

      // The reader opened in the home directory stays on that file after the directory is switched
      // back.
      if (currDir != homeDir)  // Try home directory
      {
        dir = homeDir;
        System.IO.Directory.SetCurrentDirectory(homeDir);
        if (OpenReadFile(out inF, fName, out stEx2))
        {
          if (!quiet)
          {
            MultiID.WriteLn("File \"" + fName + "\" opened for reading");
            WCurDir(fName);
          }
          System.IO.Directory.SetCurrentDirectory(currDir);
          return true;
        }
        System.IO.Directory.SetCurrentDirectory(currDir);
      }
      dir = "";
      MultiID.WriteLn("Cannot open file \"" + fName + "\" for input");
      MultiID.WriteTLn("Not in current directory " + currDir);
      ReportError("OpenRead", stEx1);
      if (currDir != homeDir)
      {
        MultiID.WriteTLn("Not in home directory " + homeDir);
        ReportError("OpenRead", stEx2);
      }
      return false;
    }

    /// <summary>
    /// Returns the exception message in stEx instead of throwing, so OpenRead can report both
    /// attempts.
    /// </summary>
    public static bool OpenReadFile(out StreamReader inF, string fName, out string stEx)
    // opens existing data file
    {
      inF = null;
      stEx = "";
      try
      {
        inF = new System.IO.StreamReader(fName);
        return true;
      }

      catch (Exception e)
      { stEx = e.Message;
        return false;
      }
    }

    public static bool OpenWrite(out StreamWriter outF, string fName)
    // opens new data file - may overwrite
    {
      outF = null;
      try
      {
        // Overwrites any existing file; ASCII encoding writes non-ASCII characters as question
        // marks.
        outF = new System.IO.StreamWriter(fName, false, Encoding.ASCII);
        if (!quiet)
        {
          MultiID.WriteDLn("File \"" + fName + "\" opened for writing");
          WCurDir(fName);
        }
        return true;
      }
      catch (Exception e)
      { MultiID.WriteDLn("Cannot open file \"" + fName + "\" for output");
        WCurDir(fName);
        ReportError("OpenWrite", e.Message);
        return false;
      }
    }

    /// <summary>
    /// On failure the operator may make the drive ready; exactly one retry follows OK. st is
    /// appended to the success message.
    /// </summary>
    public static bool ChkWrite(out StreamWriter outF, string fName, string st)
    {
      if (!OpenWrite(out outF, fName))
        if ((MakeReady() != DialogResult.OK) || !OpenWrite(out outF, fName))
        { MultiID.WriteLn("Aborting file write...");
          return false;
        }

      if (!quiet) MultiID.WriteTLn("Writing file \"" + fName + "\"" + st);
      return true;
    }

    /// <summary>
    /// Like OpenWrite but keeps existing content; outF is unchanged on failure.
    /// </summary>
    public static bool OpenAppend(ref StreamWriter outF, string fName)
    // opens data file for appending
    {
      try
      {
        outF = new System.IO.StreamWriter(fName, true, Encoding.ASCII);
        return true;
      }
      catch (Exception e)
      { MultiID.WriteDLn("Cannot open file \"" + fName + "\" for output");
        WCurDir(fName);
        ReportError("OpenAppend", e.Message);
        return false;
      }
    }

    public static bool ChkAppend(ref StreamWriter outF, string fName)
    {
      if (!OpenAppend(ref outF, fName))
        if ((MakeReady() != DialogResult.OK) || !OpenAppend(ref outF, fName))
        { MultiID.WriteLn("Aborting file write...");
          return false;
        }

      return true;
    }

    /// <summary>
    /// Sets the error flag even when the message is empty; the message is printed only if error
    /// reporting is enabled.
    /// </summary>
    public static void ReportError(string who, string errorMessage)
    {
      GC.Collect();
      MultiID.muErr = true;
      if (errorMessage == "") return;

      if (MultiID.muErrRep)
        MultiID.WriteTLn(who + ": " + errorMessage);
    }

    public static DialogResult MakeReady()
    { DialogResult result;

      // The blanks pad the second line of the box text.
      result = System.Windows.Forms.MessageBox.Show(Global.pName + ": Make file/drive ready and click \"OK\"" + '\n' + Common.StringOf(29, " ") + "or \"Cancel\"", Global.title, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
      if (result != DialogResult.OK)
      { MultiID.WriteLn("I/O operation aborted by operator!");
      }
      return result;
    }

    /// <summary>
    /// An empty argument becomes a lone quote, so FileNm yields "" and the directory is only
    /// reported. A path equal to the current one is skipped; a failed change prints "Path not
    /// found!".
    /// </summary>
    public static void ChangeDir(ref string st)
    {
      string dir, cur = "";

      if (st.Length == 0) st = "\"";
      dir = FileNm(ref st);
      try
      {
        if (!quiet) DoubleSpace();
        cur = System.Environment.CurrentDirectory;
        if (dir == cur) dir = "";
        if (dir != "") System.IO.Directory.SetCurrentDirectory(dir);
      }
      catch
      { MultiID.WriteLn("Path not found!");
      }
      finally
      { if (!quiet)
        {
          if (System.Environment.CurrentDirectory != cur)
            MultiID.WriteTLn("Directory changed to \"" + System.Environment.CurrentDirectory + "\"");
          else 
            MultiID.WriteTLn("Directory not changed \"" + System.Environment.CurrentDirectory + "\"");
          MultiID.WriteTLn("Home directory is \"" + homeDir + "\"");
        }
      }
    }

    /// <summary>
    /// Skips the first character, assumed to be an opening quote, and takes text up to the next
    /// quote or the end. Example: quoted abc followed by " x" returns abc and leaves st starting at
    /// the closing quote.
    /// </summary>
    public static string FileNm(ref string st)
    {
      int firstDelim;
      string fName;

      if (st.Length == 0) return "";
      firstDelim = st.IndexOf("\"", 1);
      if (firstDelim <= 0) firstDelim = st.Length;
      fName = st.Substring(1, firstDelim - 1);
      DelNPBls(ref st, firstDelim);
      return fName.Trim();
    }

    public static void ToggleLogg()
    {
      // A new DateTimePicker's Value is the current date and time, used to stamp the log lines.
      DateTimePicker dt1 = new DateTimePicker();
      string st;
      string date = dt1.Value.ToString();
      bool ok;
      string st1;

      if (!quiet) DoubleSpace();
      if (MultiID.logg)
      {
        st = "Log file \"" + logFile + "\" Closed " + date;
        if (!quiet) 
        { MultiID.WriteLn(st);
          MultiID.outL.WriteLine();
        }
        MultiID.outL.Close();
        logFile = "";
        MultiID.logg = false;
      }
      else
      {
        // Opening: Calc.CalLFile supplies the name, and the version header goes into the log only
        // when not quiet.
        Calc.CalLFile(ref logFile);
        ok = ChkAppend(ref MultiID.outL, logFile);
        if (ok)
        { MultiID.logg = true;
          st1 = "Log file \"" + logFile + "\" Opened for Append " + date;
          if (!quiet)
          { MultiID.WriteDLn(st1);
            WCurDir(logFile);
            MultiID.outL.WriteLine(Global.title + ", " + Global.version);
            if (Global.system != "") MultiID.outL.WriteLine("Run on: " + Global.system);
          }
        }
        else
        { logFile = "";
          // On failure the form caption is left as it was.
          return;
        }

      }
      Global.objRunForm.SetLogCaption();
    }

    /// <summary>
    /// Trim removes all surrounding whitespace, not only blanks.
    /// </summary>
    public static void DelTabs(ref string st)
    {
      st = st.Replace("\t", " ");
      st = st.Trim();
      noChange = false;
    }

    /// <summary>
    /// Keeps the newest entries. Example: cComs 10, newMax 4 gives nSave 6, so entries 7..10 move
    /// to slots 1..4. Sizes below 1 or equal to the current one are refused.
    /// </summary>
    public static void ReSizeHist(int newMax)
    {
      int nSave, i;
      string[] oldcomHL;
      string[] oldcomPF;

      if ((newMax == mComs) || (newMax < 1))
      { if (!quiet) MultiID.WriteDLn("Max commands in history not changed from " + mComs);
        return;
      }
      nSave = cComs - newMax;
      if (nSave < 0) nSave = 0;
      cComs = System.Math.Min(cComs, newMax);
      oldcomHL = new string[cComs + 1];
      oldcomPF = new string[cComs + 1];
      iComs = cComs;
      for (i = 1; i <= cComs; i++)
      { oldcomHL[i] = comHL[i + nSave];
        oldcomPF[i] = comPF[i + nSave];
      }
      comHL = new string[newMax + 1];
      comPF = new string[newMax + 1];
      for (i = 1; i <= cComs; i++)
      { comHL[i] = oldcomHL[i];
        comPF[i] = oldcomPF[i];
      }
      if (!quiet) MultiID.WriteDLn("Max commands in history changed from " + mComs + " to " + newMax);
      mComs = newMax;
    }

    public static void ClearHist()
    {
      cComs = 0;
      comHL = new string[mComs + 1];
      comPF = new string[mComs + 1];
      if (!quiet)
      { MultiID.WriteDLn("Command history cleared");
        RunForm.FocusBothUs();
      }
    }

    /// <summary>
    /// Truncates the log and writes a fresh header. If logging was off before, the new file is
    /// closed again, so only the file is cleared and the logging state is kept.
    /// </summary>
    public static void ClearLog()
    {
      DateTimePicker dt1 = new DateTimePicker();
      string xtr;
      string date = dt1.Value.ToString();
      bool wasOpen = MultiID.logg;
      string st;

      if (!quiet) DoubleSpace();
      if (MultiID.logg)
      { xtr = "Log file \"" + logFile + "\" Closed " + date;
        if (!quiet)
        { MultiID.WriteLn(xtr);
          MultiID.outL.WriteLine();
        }
        MultiID.WriteLn(null, MultiID.outL);
        MultiID.outL.Close();
        MultiID.logg = false;
      }
      logFile = "";
      Calc.CalLFile(ref logFile);
      if (ChkWrite(out MultiID.outL, logFile, ""))
      { MultiID.logg = true;
        st = "Log file \"" + logFile + "\" Cleared " + date;
        if (!quiet) { MultiID.WriteLn(st); WCurDir(logFile); }
        else MultiID.outL.WriteLine(st);
        MultiID.outL.WriteLine(Global.title + ", " + Global.version);
        if (Global.system != "") MultiID.outL.WriteLine("Run on: " + Global.system);
        if (!quiet) MultiID.WriteLn();
        else MultiID.outL.WriteLine();
        if (!wasOpen)
        { MultiID.outL.Close();
          MultiID.logg = false;
          logFile = "";
        }
      }
    }

    /// <summary>
    /// Appends st as newest; an empty st is ignored. A duplicate is moved to the end with its
    /// stored prefix. Examples with mComs 3 and [a,b,c]: adding d drops a to give [b,c,d]; adding a
    /// gives [b,c,a]. iComs then points at the newest.
    /// </summary>
    public static void AddCom(string st, string sP)
    {
      int i;
      bool old;

      old = false;
      if (st == "") return;
      for (i = cComs; i >= 1; i--)
        if (st == comHL[i])
        { old = true;
          sP = comPF[i];
          for (int k = i; k < cComs; k++)
          { comHL[k] = comHL[k + 1];
            comPF[k] = comPF[k + 1];
          }
          break;
        }
      if (!old)
      { cComs++;
        if (cComs > mComs)
        { cComs = mComs;
          for (int k = 1; k < cComs; k++)
          { comHL[k] = comHL[k + 1];
            comPF[k] = comPF[k + 1];
          }
        }
      }
      comHL[cComs] = st;
      comPF[cComs] = sP;
      iComs = cComs;
    }

    /// <summary>
    /// Reads the format SaveHist writes: entries like prefix, number, ": ", command, each ended by
    /// a dash line. Entries pass through AddCom, so duplicates merge and the mComs limit applies.
    /// </summary>
    public static void RestoreHist()
    // Restores Command History from the history file
    {  
      string nextLine, str;
      int i;
      StreamReader histR = null;
      string dir = null;
      int cel = 0;

      if (!quiet) DoubleSpace();

      if (!OpenRead(out histR, histFile, out dir)) return;
      if (!quiet) MultiID.Write("Reading Commands from History file - Begin ... ");
      try
      {
        nextLine = "";
        while (nextLine != null)
        {
          nextLine = histR.ReadLine();
          if (nextLine == null) break;
          // Header lines are skipped up to the first line containing "1: ".
          if (nextLine.IndexOf("1: ") != -1) break;
        }
        while ((nextLine != null) && (cComs <= comHL.GetUpperBound(0)))
        {

          // Only the first character is kept as the prefix.
          str = nextLine.Substring(0, 1);
          string st2 = "";

          i = nextLine.IndexOf(" ", 1);
          nextLine = nextLine.Substring(i + 1);
          bool end = false;
          // Multi-line commands are rejoined with "\n" until a line starting with four dashes.
          do
          {
            if (st2 != "") st2 = st2 + "\n";
            st2 = st2 + nextLine;
            nextLine = histR.ReadLine();
            if (nextLine != null && nextLine.Length > 3 && nextLine.Substring(0, 4) == "----") end = true;
          }
          while (nextLine != null && !end);

          // An entry with no closing dash line before end of file is not added.
          if (nextLine != null)
          {
            AddCom(st2, str);
            cel++;
            nextLine = histR.ReadLine();
          }
        }

        if (!quiet)
        {
          MultiID.WriteLn("End");
          MultiID.Write(cel + " Command");
          if (cel != 1) MultiID.Write("s");
          MultiID.WriteLn(" read from History file, " + cComs + " total");
        }
      }
      catch (Exception e)
      { ReportError("RestoreHist", e.Message);
        MultiID.WriteLn("Aborted");
        MultiID.WriteLn("File is corrupted: " + "\"" + histFile + "\"");
      }
      finally
      {
        if (histR != null)
        { histR.Close();
          RunForm.FocusBothUs();
        }
      }
    }

    /// <summary>
    /// Works in the home directory and restores the previous one afterwards. An existing history
    /// file becomes the backup, replacing the old backup; if that step fails, writing is still
    /// tried.
    /// </summary>
    public static void SaveHist()
    {
      int i;
      StreamWriter histW = null;

      DoubleSpace();
      string dir = System.Environment.CurrentDirectory;
      System.IO.Directory.SetCurrentDirectory(homeDir);
      DateTimePicker dt1 = new DateTimePicker();
      string date = dt1.Value.ToString();
      try
      {
        FileInfo fiHist = new FileInfo(histFile);
        FileInfo fiHistB = new FileInfo(histBak);
        if (fiHist.Exists)
        {
          fiHistB.Delete();
          fiHist.MoveTo(histBak);
        }
      }
      catch (Exception e)
      { ReportError("SaveHist", e.Message); }
      try
      {
        histW = new StreamWriter(histFile);

        if (!quiet)
        { MultiID.WriteDLn("File " + histFile + " opened for writing");
          WCurDir(histFile);
          MultiID.Write("Writing all Commands to History file - Begin ... ");
        }

        // Write some initial marker lines
        histW.WriteLine("History of Command Input - " + date);
        histW.WriteLine(Global.title + ", " + Global.version);
        if (Global.system != "") histW.WriteLine("Run on: " + Global.system);
        histW.WriteLine("");

        for (i = 1; i <= cComs; i++)
        {
          // Commands holding "\n" span several lines here, which RestoreHist joins back.
          histW.WriteLine(comPF[i] + i.ToString() + ": " + comHL[i]);
          histW.WriteLine(StringOf(40, "-"));
        }

        histW.WriteLine("End of file " + histFile);
        if (!quiet)
        {
          MultiID.WriteLn("End");
          MultiID.Write(cComs + " Command");
          if (cComs != 1) MultiID.Write("s");
          MultiID.WriteLn(" written to History file");
        }
      }
      catch (Exception e)
      { ReportError("SaveHist", e.Message); }
      finally
      {
        System.IO.Directory.SetCurrentDirectory(dir);
        if (histW != null)
        { histW.Close();
          RunForm.FocusBothUs();
        }
      }
    }

    /// <summary>
    /// Keeps only the text inside a leading quoted part, trims blanks, dots and backslashes at both
    /// ends, and cuts at ":." or "\.". Example: quoted a\.b becomes a.
    /// </summary>
    public static void FixFName(ref string fName)
    // Remove quotes from fName, and trim down to exclude dot or name in fName
    {
      int i;

      if (fName == null) fName = "";
      if ((fName != "") && (fName[0] == '"'))
      { i = fName.IndexOf('"', 1);
        if (i >= 0) fName = fName.Substring(0, i);
        fName = fName.Trim(new char[] { '"' });
      }
      fName = fName.Trim(new char[] { ' ', '.', '\\' });

      if (fName == "") return;

      i = fName.IndexOf(":.");
      if (i < 0) i = fName.IndexOf("\\.");
      if (i >= 0) fName = fName.Substring(0, i);
    }

    /// <summary>
    /// An empty ext falls back to the one-argument form. Otherwise trailing dots and blanks are
    /// removed and "." plus ext is added when no dot follows the first backslash: data with txt
    /// gives data.txt, data.csv stays.
    /// </summary>
    public static void FixFName(ref string fName, string ext)
    // Remove quotes from fName, and trim down to exclude dot or name in fName
    {
      int i, j, old;

      if (ext == "")
      { FixFName(ref fName); return; }
      if (fName == null) fName = "";
      if ((fName != "") && (fName[0] == '"'))
      { i = fName.IndexOf('"', 1);
        if (i >= 0) fName = fName.Substring(0, i);
        fName = fName.Trim(new char[] { '"' });
      }
      fName = fName.TrimStart(new char[] { ' ', '.', '\\' });
      fName = fName.TrimEnd(new char[] { '\\' });
      old = -1;
      // Trims again each time the last dot moves; stops once no trim moves it. Example: "name..  "
      // becomes "name", then no dot remains.
      while (true)
      {
        i = fName.LastIndexOf('.');
        if ((i == old) || (i < 0)) break;
        old = i;
        fName = fName.TrimEnd(new char[] { ' ', '\\' });
        fName = fName.TrimEnd(new char[] { '.', '\\' });
      }

      if (fName == "") return;

      j = fName.IndexOf("\\");
      i = fName.IndexOf('.', j + 1);
      if (i < 0) fName = fName + "." + ext;
      i = fName.IndexOf(":.");
      if (i < 0) i = fName.IndexOf("\\.");
      if (i >= 0) fName = fName.Substring(0, i);
    }

    /// <summary>
    /// A name with a drive letter is already absolute, so only the directory is shown; otherwise
    /// the full name is built from the current directory.
    /// </summary>
    public static void WCurDir(string fName)
    {
      string currDir;

      currDir = System.IO.Directory.GetCurrentDirectory();
      if (currDir.Substring(currDir.Length - 1) != "\\") currDir = currDir + '\\';

      if ((fName.Length > 1) && (fName[1] == ':'))
        MultiID.WriteTLn("Directory name = \"" + currDir + "\"");
      else
        MultiID.WriteTLn("Full name = \"" + currDir + fName + "\"");
    }

    /// <summary>
    /// A trailing + or - continues onto the next line. No blank joins parts when either side is a
    /// delimiter or empty; otherwise + inserts a blank and - joins directly: "abc-","def" gives
    /// "abcdef", "abc+","def" gives "abc def". End of file, even mid-continuation, or a read error
    /// yields null.
    /// </summary>
    public static void ReadCom(StreamReader inCF, out string st)
    // Reads lines from inCF concatenating lines with trailing +
    {
      string str, oStr;
      char c;
      bool more;
      string pS2 = " ";

      st = "";
      try
      {
        do
        {
          more = false;
          str = inCF.ReadLine();
          if (str == null)
          { st = null;
            return; // eof
          }
          DelTabs(ref str);

          if (str.Length > 0) c = str[str.Length - 1];
          else c = ' ';
          if ((c == '+') || (c == '-'))
          { 
            more = true;
            ReplaceAt(ref str, str.Length - 1, ' ');
            str = str.TrimEnd(new char[] { ' ' });
          }

          oStr = " ";
          if (str == "") oStr = "";
          else
            if (inDelim(str[0])) oStr = "";
          else
            if (st == "") oStr = "";
          else
            if (inDelim(st[st.Length - 1])) oStr = "";
          // pS2 holds the previous line's joiner, then is set from this line for the next join.
          if (oStr == " ") oStr = pS2;
          if (c == '+') pS2 = " ";
          else pS2 = "";

          if (st == "") st = str;
          else st = st + oStr + str;

        } while (more);
      }
      catch
      { st = null;
      }
    }

    public static bool inDelim(char ch)
    {
      return delim.IndexOf(ch) >= 0;
    }

    /// <summary>
    /// Drops the first n characters and following blanks; n at or beyond the length yields "".
    /// </summary>
    public static void DelNPBls(ref string st, int n)
    {
      noChange = false;
      if (n >= st.Length)
      { st = "";
        return;
      }
      st = st.Substring(n).TrimStart(new char[] { ' ' });
    }

    /// <summary>
    /// Only the first error per line is printed until muErr is reset; the rest of the line is
    /// discarded.
    /// </summary>
    public static void ReportSin(string message, ref string st)
    {
      if (!MultiID.muErr) MultiID.WriteTDLn(message + st);
      MultiID.muErr = true;
      st = "";
    }

    /// <summary>
    /// Returns the uppercased first field, ended by a blank or delimiter, without removing it from
    /// st; callers remove it with DelNPBls. Blanks after the field are squeezed to one, or removed
    /// when a delimiter follows. Example: "goto   lab" returns "GOTO" and leaves "goto lab".
    /// </summary>
    public static string GetField(ref string st)
    {
      int i, j;
      int leng;

      if (noChange == true) return oldField;
      noChange = true;
      leng = st.Length;
      if (leng == 0)
      { oldField = "";
        return oldField;
      }
      i = 0;
      while ((i < leng) && ((st[i] != ' ') && (!inDelim(st[i])))) i++;
      field = st.Substring(0, i);
      oldField = field.ToUpper();
      if (!((i < leng) && (st[i] == ' ')))
        return oldField;
      j = i + 1;
      while ((j < leng) && (st[j] == ' ')) j++;
      // Keep one blank unless the next non-blank is a delimiter.
      if ((j < leng) && (!inDelim(st[j]))) j--;
      MultiID.Delete(ref st, i, j - i);
      return oldField;
    }

    /// <summary>
    /// Adds the file name to the form title for the run and removes it afterwards; false if the
    /// name is empty or the file cannot be opened.
    /// </summary>
    public static bool RunFile(string fName)
    {
      StreamReader cF;
      string dir;

      if (fName.Length == 0) return false;
      if (!OpenRead(out cF, fName, out dir)) return false;
      if (!quiet)
        MultiID.WriteLn("Running code file \"" + fName + "\"");
      Global.objRunForm.AddToTitle(" \"" + fName + "\"");
      RunCalc(cF, "");
      cF.Close();
      noChange = false;
      if (!quiet)
        MultiID.WriteDLn("File \"" + fName + "\" closed");
      Global.objRunForm.DelFromTitle(" \"" + fName + "\"");
      return true;
    }

    /// <summary>
    /// Replaces newS.Length characters starting at i.
    /// </summary>
    public static void ReplaceAt(ref string oldS, int i, string newS)
    {
      oldS = oldS.Substring(0, i) + newS + oldS.Substring(i + newS.Length);
    }

    public static void ReplaceAt(ref string oldS, int i, char ch)
    {
      oldS = oldS.Substring(0, i) + ch + oldS.Substring(i + 1);
    }

    public static string StringOf(int n, string stIn)
    { string st = "";
      for (int i = 0; i < n; i++) st = st + stIn;
      return st;
    }

    public static void DisplayPriority()
    {
      string title;
      
      title = Thread.CurrentThread.Priority.ToString();
      MultiID.WriteDLn("Priority is " + title);
    }

    /// <summary>
    /// Maps -2..2 to priorities of the calling thread only; any other value becomes 0 and Normal,
    /// and pri stores the mapped value.
    /// </summary>
    public static void SetPriority(int p)
    {
      if (p == 2) Thread.CurrentThread.Priority = ThreadPriority.Highest;
      else
      if (p == 1) Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
      else
      if (p == -1) Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
      else
      if (p == -2) Thread.CurrentThread.Priority = ThreadPriority.Lowest;
      else
      { p = 0; Thread.CurrentThread.Priority = ThreadPriority.Normal;
      }
      pri = p;
    }
  }
}

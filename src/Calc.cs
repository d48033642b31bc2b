/*
 * Interprets typed commands for a file encryption tool and dispatches them to the Cryp, Common,
 * MultiID and RunForm helpers. Primitive handles one-character commands. AProcedure handles
 * keyword commands with an optional parenthesized argument, and Assignment handles "NAME=value"
 * settings. Restore, Save and Run are not done inside AProcedure: it only reports them through
 * resSav and fName, and ChkResSav then carries them out. The constructor resets the shared state
 * and runs AutoExec.CFC. CalWriteConfig and CalReadConfig save and reload the settings as command
 * scripts.
 */
using System;

namespace MyNamespace
{
   public class Calc
   {
      /// <summary>
      /// nL caches the platform newline. cFCIn is the script name that CalReadCode falls back to
      /// when no name is given. cFLOut is the fallback name that CalLFile uses. CalWriteConfig
      /// writes cFCIn and cFLOut to Config.CFC only when they are non-empty.
      /// </summary>
      public static string nL, cFCIn, cFLOut;
      
      public Calc(int dummy)
      {
         const string site =
            "http://www.home.example/";
      
         // Records the program's home address, then runs the normal parameterless initialisation.
         Global.programURL = site + "tools/Cryp/";
         new Calc();
      }
      
      public Calc()
      {
         // Output stays suppressed while MultiID, Common and Cryp are reset. It is enabled only
         // while AutoExec.CFC runs, then suppressed again.
         Common.quiet = true;
         new MultiID();
         Common.delim = ";=/:()@\"";
         MultiID.debug = false;
         MultiID.diagOn = false;
         MultiID.timeIt = false;
         Common.echoB = true;
         Common.prSt = "";
         Common.oldField = "";
         Common.noChange = false;
         nL = Environment.NewLine;
         cFCIn = "";
         cFLOut = "";
         new Cryp();
         Common.running = true;
         Common.quiet = false;
         CalReadCode("AutoExec.CFC");
         Common.quiet = true;
      }
        
      public static void ChkResSav(int resSav,
            string fName)
      {
         // Acts on the resSav code that AProcedure sets. The code 1 restores config and history, 2
         // saves them, and 3 runs fName. Any other value, including 0, does nothing.
         if(resSav == 1)
         {
            CalReadConfig();
            Common.RestoreHist();
         }
         else if(resSav == 2)
         {
            CalWriteConfig();
            Common.SaveHist();
         }
         else if(resSav == 3)
         {
            CalReadCode(fName);
         }
      }
        
      public static bool GetFName(ref string st)
      {
         bool ok = false;
         int i = st.Length;
         // A name needs at least one character before the four-character extension. For example,
         // "demo.cfc" becomes Run("demo.cfc"), while ".CFC" alone is rejected. A name that is
         // rejected is cleared to "".
         if(i > 4)
         {
            string ext = st.Substring(i - 4, 4);
            ext = ext.ToUpper();
            if(ext == ".CFC")
            {
               st = "Run(\"" + st + "\")";
               ok = true;
            }
            else if(ext == ".XIN")
            {
               st = "ReadN(\"" + st + "\")";
               ok = true;
            }
         }
         if(!ok) st = "";
         return ok;
      }
        
      public static void CalLFile(ref string fName)
      {
         // Falls back first to the CFLOut setting, then to NoName.CFL, before FixFName applies the
         // CFL extension.
         if(fName == "") fName = cFLOut;
         if(fName == "") fName = "NoName.CFL";
         Common.FixFName(ref fName, "CFL");
      }
        
      public static void CalFileNm(string stNm,
            ref string st, ref string nI)
      {
         // FileNm extracts the name from st and stores it through the ref target, for example
         // cFCIn or Common.comI. The name is echoed unless quiet.
         nI = Common.FileNm(ref st);
         if(!Common.quiet)
            MultiID.WriteDLn(stNm + ": " + nI);
      }
        
      public static void CalReadConfig()
      {
         // Save.CFC is read with Cryp.restore set, so Cryp can tell a restore apart from an
         // ordinary script run. The flag is cleared again afterwards.
         CalReadCode("Config.CFC");
         Cryp.restore = true;
         CalReadCode("Save.CFC");
         Cryp.restore = false;
      }
        
      public static void CalWriteConfig()
      {
         System.IO.StreamWriter sWOpen;
         string su;
         // The current directory is captured before switching to homeDir. Config.CFC is therefore
         // always written in the home directory, but its ChDir line points back to the user's
         // directory, which is restored at the end.
         string currDir =
            System.Environment.CurrentDirectory;

         System.IO.Directory.SetCurrentDirectory
            (Common.homeDir);
         Cryp.Save();
         if(Common.ChkWrite(out sWOpen,
            "Config.CFC", ""))
         {
            // Echo is turned off first so that replaying the file prints nothing. The saved Echo
            // state is written last and takes effect only after the settings are applied.
            MultiID.WriteLn(null, sWOpen, "@Echo Off");
            MultiID.WriteLn(null, sWOpen,
               "Rem  Start of file Config.CFC");
            MultiID.WriteLn(null, sWOpen, "SetC(" +
               Common.mComs + ")");
            // Encodes the diagnostic state in the same form that DIAG(n) reads back. Debug gives
            // -1, diagnostics on gives 1, and otherwise 0. Time is written only when timing is on
            // without diagnostics, because DIAG(1) already turns timing on.
            if(MultiID.diagOn) su = "1";
            else su = "0";
            if(MultiID.debug) su = "-1";
            MultiID.WriteLn(null, sWOpen, "Diag(" + su + ")");
            if(MultiID.timeIt && !MultiID.diagOn)
               MultiID.WriteLn(null, sWOpen, "Time");
            MultiID.WriteLn(null, sWOpen, "ChDir(\"" +
               currDir + "\")");
            if(cFCIn != "")
               MultiID.WriteLn(null, sWOpen, "CFCIn(\"" +
                  cFCIn + "\")");
            if(cFLOut != "")
               MultiID.WriteLn(null, sWOpen, "CFLOut(\"" +
                  cFLOut + "\")");
            if(MultiID.logg) su = "1";
            else su = "0";
            MultiID.WriteLn(null, sWOpen, "LogScreen(" +
               su + ")");
            if(Common.quiet) su = "1";
            else su = "0";
            MultiID.WriteLn(null, sWOpen, "Quiet(" +
               su + ")");
            MultiID.WriteLn(null, sWOpen, "Pri(" +
               Common.pri + ")");
            MultiID.WriteLn(null, sWOpen,
               "Rem  End of file Config.CFC");
            if(Common.echoB) su = "On";
            else su = "Off";
            MultiID.WriteLn(null, sWOpen, "Echo " + su);
            sWOpen.Close();
            if(!Common.quiet)
               MultiID.WriteLn("File \"Config.CFC\" closed");
         }
         System.IO.Directory.SetCurrentDirectory(currDir);
      }
        
      public static bool AProcedure(ref string st,
            ref int resSav, ref string fName)
      {
         int len, j;
         string comArg;
         int iValue;

         string field = Common.GetField(ref st);
         len = field.Length;
         // resSav and fName are reset on every call, so a stale Run or Save request never carries
         // over.
         resSav = 0;
         fName = "";
         if(len == 0 || MultiID.muErr) return false;
         // When the keyword is followed by "=", the text is an assignment and is left for
         // Assignment to handle.
         if(st.Length > len && st[len] == '=') return false;
         if(field != "CFCIN" && field != "CFLOUT"
               && field != "CHDIR"
               && field != "CLEARHIST" && field != "CL" &&
               field != "CLEARLOG"
               && field != "DE" && field != "DECODE"
               && field != "DIAG" && field !=
               "ECHOSCREEN" && field != "EN" &&
               field != "ENCODE"
               && field != "EQ" && field != "EQ12"
               && field != "EQUAL" && field != "EQUAL12"
               && field != "EX" && field != "EXECUTE"
               && field != "EXIT"
               && field != "HE" && field != "HELP" &&
               field != "HELPH" &&
               field != "HELPW" && field != "HISTH" &&
               field != "HISTW"
               && field != "IC" && field != "IN" &&
               field != "INIT" && field != "INITC"
               && field != "KEYF" && field != "KF" &&
               field != "LF"
               && field != "LT" && field != "LOGSCREEN" &&
               field != "PRI"
               && field != "QF" && field != "QT" &&
               field != "QUIET"
               && field != "RE" && field != "RESTORE" &&
               field != "RUN" && field != "RUNH"
               && field != "RUNW" && field != "SA" &&
               field != "SAVE" && field != "SETC"
               && field != "ST" && field != "STATE" &&
               field != "TIME"
               && field != "WRITE" && field != "WRITELN")
            return false;
         // For these argument-less commands, an empty "()" after the keyword is consumed. A lone
         // "(" is consumed as well.
         Common.DelNPBls(ref st, len);
         if(field == "CLEARHIST" || field
               == "CL" || field == "CLEARLOG" || field ==
               "DE" || field == "DECODE"
               || field == "EN" || field == "ENCODE"
               || field == "EQ" || field == "EQ12" || field ==
               "EQUAL" || field == "EQUAL12"
               || field == "EX" || field == "EXECUTE" ||
               field == "EXIT"
               || field == "HE" || field == "HELP" || field ==
               "IC" || field == "IN"
               || field == "INIT" || field == "INITC" ||
               field == "KEYF" || field == "KF"
               || field == "LF" || field == "LT" || field ==
               "RE" || field == "RESTORE"
               || field == "SA" || field == "QF" || field ==
               "QT" || field == "SAVE"
               || field == "ST" || field == "STATE" || field ==
               "TIME")
         {
            if(st != "" && st[0] == '(')
            {
               Common.DelNPBls(ref st, 1);
               if(st != "" && st[0] == ')')
                  Common.DelNPBls(ref st, 1);
            }
         }
         if(field == "CLEARHIST")
         {
            Common.ClearHist();
            return true;
         }
         if(field == "CL" || field == "CLEARLOG")
         {
            Common.ClearLog();
            return true;
         }
         if(field == "DE" || field == "DECODE")
         {
            Cryp.Decode();
            return true;
         }
         if(field == "EN" || field == "ENCODE")
         {
            Cryp.Encode();
            return true;
         }
         if(field == "EQ" || field == "EQUAL")
         {
            // Compares the files named by the FILEC and FILED settings. EQ12 below compares FILE1
            // and FILE2.
            Cryp.Equal(Cryp.fileC, Cryp.fileD);
            return true;
         }
         if(field == "EQ12" || field == "EQUAL12")
         {
            Cryp.Equal(Cryp.file1, Cryp.file2);
            return true;
         }
         if(field == "EX" || field == "EXECUTE")
         {
            CalReadCode(Cryp.fileX);
            return true;
         }
         if(field == "EXIT")
         {
            MultiID.muAbort = true;
            Common.tQuitReq = true;
            Common.tExitFlag = true;
            return true;
         }
         if(field == "HE" || field == "HELP")
         {
            RunForm.HelpForm();
            return true;
         }
         if(field == "IN" || field == "INIT")
         {
            RunForm.ClearOutput();
            // Re-creating Calc resets all shared settings and runs AutoExec.CFC again.
            new Calc();
            return true;
         }
         if(field == "IC" || field == "INITC")
         {
            Cryp.InitC();
            return true;
         }
         if(field == "KF" || field == "KEYF")
         {
            Cryp.GetKeyF();
            return true;
         }
         if(field == "RE" || field == "RESTORE")
         {
            // Only requests the restore; ChkResSav performs it later.
            resSav = 1;
            return true;
         }
         if(field == "SA" || field == "SAVE")
         {
            resSav = 2;
            return true;
         }
         if(field == "ST" || field == "STATE")
         {
            Cryp.State();
            return true;
         }
         if(field == "CFCIN" || field == "CFLOUT"
               || field == "CHDIR" || field == "RUN")
         {
            if(st != "" && st[0] == '(')
            {
               Common.DelNPBls(ref st, 1);
               if(st != "" && st[0] == ')')
               {
                  Common.DelNPBls(ref st, 1);
               }
               else
               {
                  // The argument must be a quoted name. Anything else is reported, and the command
                  // is still treated as handled.
                  if(st != "" && st[0] != '"')
                  {
                     if(field == "CHDIR")
                        Common.ReportSin("Directory name expected: "
                           + field + "(|", ref st);
                     else
                        Common.ReportSin("File name expected: " +
                           field + "(|", ref st);
                     return true;
                  }
                  if(field == "CHDIR")
                     Common.ChangeDir(ref st);
                  if(field == "CFCIN")
                     CalFileNm("CFCIn", ref st, ref cFCIn);
                  if(field == "CFLOUT")
                     CalFileNm("CFLOut", ref st, ref cFLOut);
                  if(field == "RUN")
                  {
                     fName = Common.FileNm(ref st);
                     resSav = 3;
                  }
                  // Drops the closing quote left after the name, then an optional ")".
                  Common.DelNPBls(ref st, 1);
                  if(st != "" && st[0] == ')')
                     Common.DelNPBls(ref st, 1);
                  return true;
               }
            }
            // Without a parenthesized argument, the current file name in Common.comI is used,
            // wrapped in quotes. When comI is empty, a lone quote is used instead.
            if(Common.comI == null || Common.comI == "")
               comArg = "\"";
            else comArg = "\"" + Common.comI + "\"";
            if(field == "CHDIR")
               Common.ChangeDir(ref comArg);
            if(field == "CFCIN")
               CalFileNm("CFCIn", ref comArg, ref cFCIn);
            if(field == "CFLOUT")
               CalFileNm("CFLOut", ref comArg, ref cFLOut);
            if(field == "RUN")
            {
               fName = Common.FileNm(ref comArg);
               resSav = 3;
            }
            return true;
         }
         if(field == "WRITE" || field == "WRITELN")
         {
            if(st != "" && st[0] == '(')
            {
               Common.DelNPBls(ref st, 1);
               if(st != "")
               {
                  j = 0;
                  if(st != "" && st[0] == ')')
                  {
                     Common.DelNPBls(ref st, 1);
                  }
                  else if(st != "" && st[0] == '"')
                  {
                     // Prints the text between the quotes. If there is no closing quote, it prints
                     // to the end of the line. For example, "hi") gives k = 3, prints hi and
                     // removes four characters, leaving ")".
                     int k = st.IndexOf("\"", 1);
                     if(k < 0) k = st.Length;
                     MultiID.WriteT(st.Substring(1, k - 1), ref j);
                     Common.DelNPBls(ref st, k + 1);
                  }
                  if(st != "" && st[0] == ')')
                  {
                     Common.DelNPBls(ref st, 1);
                  }
               }
            }
            if(field == "WRITELN")
               MultiID.WriteLn();
            return true;
         }
         // Handles the commands used without a numeric argument. DIAG and TIME here turn timing
         // on, and QUIET here sets quiet mode on.
         if(st == "" || st[0] != '(')
         {
            if(field == "DIAG")
            {
               // The double space is printed only when timing is being switched on, not when it is
               // already on.
               if(!MultiID.timeIt) Common.DoubleSpace();
               MultiID.debug = false;
               MultiID.diagOn = true;
               MultiID.timeIt = true;
            }
            else if(field == "LF")
               Cryp.LogF();
            else if(field == "LT")
               Cryp.LogT();
            else if(field == "TIME")
            {
               if(!MultiID.timeIt) Common.DoubleSpace();
               MultiID.debug = false;
               MultiID.diagOn = false;
               MultiID.timeIt = true;
            }
            else if(field == "PRI")
               Common.DisplayPriority();
            else if(field == "QF")
               Cryp.QuietF();
            else if(field == "QT")
               Cryp.QuietT();
            else if(field == "QUIET")
               Common.quiet = true;
            else Common.ReportSin("( expected: " +
               field + "|", ref st);
            return true;
         }
         Common.DelNPBls(ref st, 1);
         // Parses an optional sign and digits. j receives the number of characters consumed, so
         // they can be removed from st.
         iValue = ToInt(st, out j);
         Common.DelNPBls(ref st, j);
         if(st != "" && st[0] == ')')
            Common.DelNPBls(ref st, 1);
         if(field == "DIAG")
         {
            if(iValue != 0 && !MultiID.timeIt)
               Common.DoubleSpace();
            // DIAG(-1) turns on diagnostics, debug and timing. DIAG(1) turns on diagnostics and
            // timing without debug. DIAG(0) turns all three off.
            MultiID.diagOn = iValue != 0;
            MultiID.debug = iValue < 0;
            MultiID.timeIt = MultiID.diagOn;
         }
         else if(field == "HELPH")
            Global.objRunForm.SetHelpHeight(iValue);
         else if(field == "HELPW")
            Global.objRunForm.SetHelpWidth(iValue);
         else if(field == "HISTH")
            Global.objRunForm.SetHistHeight(iValue);
         else if(field == "HISTW")
            Global.objRunForm.SetHistWidth(iValue);
         else if(field == "LOGSCREEN" || field == "ECHOSCREEN")
         {
            // Toggles only when the current state differs from the request. If logging is on and
            // the value is 0, it turns off. If logging is off and the value is non-zero, it turns
            // on. Otherwise nothing changes.
            if(MultiID.logg == (iValue == 0))
            {
               Common.ToggleLogg();
            }
         }
         else if(field == "PRI")
         {
            Common.SetPriority(iValue);
            Common.DisplayPriority();
         }
         else if(field == "QUIET")
         {
            Common.quiet = iValue != 0;
         }
         else if(field == "RUNH")
            Global.objRunForm.SetRunHeight(iValue);
         else if(field == "RUNW")
            Global.objRunForm.SetRunWidth(iValue);
         else if(field == "SETC")
            Common.ReSizeHist(iValue);
         return true;
      }
        
      public static bool Assignment(ref string st)
      {
         string field;
         string oldst;
         string param;
         
         field = Common.GetField(ref st);
         int len = field.Length;
         // Requires the keyword, the "=" and at least one further character.
         if(len == 0 || st.Length < len + 2)
            return false;
         if(st[len] != '=') return false;
         oldst = st;
         Common.DelNPBls(ref st, len + 1);
         // KEY takes the whole rest of the line verbatim, so a key may contain spaces or delimiter
         // characters.
         if(field == "KEY")
         {
            param = st;
            st = "";
         }
         else
         {
            // GetField leaves the parsed word in Common.field. An empty word means the value is
            // read as a file name instead, and its closing quote is removed.
            Common.GetField(ref st);
            param = Common.field;
            Common.DelNPBls(ref st, param.Length);
            if(param == "")
            {
               param = Common.FileNm(ref st);
               if(st != "" && st[0] == '"')
                  Common.DelNPBls(ref st, 1);
            }
         }
         if(param == "")
         {
            // On failure, st is restored so the caller can try another parser on the same text.
            st = oldst;
            return false;
         }
         // The value is passed through Cryp.param, which the chosen Cryp handler reads.
         Cryp.param = param;
         if(field == "CHDIR" || field == "CD")
            Cryp.ChangeDir();
         else if(field == "FILE1" || field == "F1")
            Cryp.File1();
         else if(field == "FILE2" || field == "F2")
            Cryp.File2();
         else if(field == "FILEC" || field == "FC")
            Cryp.FileC();
         else if(field == "FILED" || field == "FD")
            Cryp.FileD();
         else if(field == "FILEE" || field == "FE")
            Cryp.FileE();
         else if(field == "FILEK" || field == "FK")
            Cryp.FileK();
         else if(field == "FILEL" || field == "FL")
            Cryp.FileL();
         else if(field == "FILEX" || field == "FX")
            Cryp.FileX();
         else if(field == "KEY")
            Cryp.GetKey();
         else if(field == "LOG")
            Cryp.Log();
         else if(field == "QUIET")
            Cryp.Quiet();
         else
         {
            st = oldst;
            return false;
         }
         return true;
      }
        
      public static void CalReadCode(string fName)
      {
         // The fallback order for the script name is: the given name, then CFCIn, then the current
         // file name, then NoName.CFC.
         if(fName == "" && cFCIn != "") fName = cFCIn;
         if(fName == "" && Common.comI != "") fName = Common.comI;
         if(fName == "") fName = "NoName.CFC";
         Common.FixFName(ref fName, "CFC");
         // If the run fails, MakeReady is offered. The script is retried only when MakeReady
         // returns OK. "Aborting" is printed only when that retry also fails, and a blank line
         // follows any failure.
         if(!Common.RunFile(fName))
         {
            if(Common.MakeReady() == System.Windows.Forms.DialogResult.OK
                  && !Common.RunFile(fName))
            {
               MultiID.WriteLn("Aborting file input...");
            }
            MultiID.WriteLn();
         }
      }
        
      public static void CalComment(ref string st)
      {
         // Stores the quoted name as the current file name in Common.comI, which CalReadCode and
         // the CHDIR, CFCIN, CFLOUT and RUN commands use as their default.
         CalFileNm("File", ref st, ref Common.comI);
      }
      
      public static bool Primitive(ref string st, int nI)
      {
         if(MultiID.muErr) return false;
         // Expects st to hold at least one character. Only that character is examined,
         // case-insensitively. A space or ";" is consumed with no action. An unrecognised
         // character returns false and leaves st untouched.
         string s = st.Substring(0, 1).ToUpper();
         if(s == " " || s == ";")
         {
         }
         else if(s == "H")
        	{
         	Common.ToggleLogg();
         }
         else if(s == "J")
         {
            CalReadCode("");
         }
         else if(s == "Q")
         {
            MultiID.muAbort = true;
            Common.tQuitReq = true;
         }
         else if(s == "\"")
         {
         	CalComment(ref st);
         }
         else if(s == "$")
        	{
            RunForm.ClearOutput();
            new Calc();
         }
         else if(s == ">")
         {
            CalWriteConfig();
         }
         else if(s == "<")
         {
            // Discards the rest of the line before the configuration is reloaded.
            st = "";
            CalReadConfig();
         }
         else if(s == "]")
         {
            Common.SaveHist();
         }
         else if(s == "[")
         {
            Common.RestoreHist();
         }
         else if(s == "?")
         {
            RunForm.HelpForm();
         }
         else
         {
            return false;
         }
         Common.DelNPBls(ref st, 1);
         return true;
      }
      
      /// <summary>
      /// Returns the signed integer at the start of st, and sets n to the number of characters
      /// consumed. For example, "-123)" gives neg true and n 4, and returns -123. A lone "-"
      /// returns 0 with n 1.
      /// </summary>
      public static int ToInt(string st, out int n)
      {
         bool neg;
      
         double j = 0;
         int i = 0;
         n = 0;
         neg = false;
         if (st != "")
            if ((st[0] == '-') || (st[i] == '+'))
               {
               neg = (st[0] == '-');
               i = 1;
               n++;
               }
         while ((st.Length > i) && 
               (st[i] >= '0') && (st[i] <= '9'))
            {
            j = j * 10 + st[i] - '0';
            i = i + 1;
            n++;
            }
         // The value is accumulated as a double and clamped to Int32.MaxValue, so a very long
         // digit string gives 2147483647, or -2147483647 when negative.
         if (j > Int32.MaxValue) j = Int32.MaxValue;
         if (neg) j = -j;
         return((int)j);
      }
        
      public static void Cleanup()
      {
         // Forces an immediate garbage collection.
         GC.Collect();
      }
   }
}

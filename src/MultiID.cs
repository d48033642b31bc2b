/*
 * Static text-output and run-control helpers. Nearly every Write, WriteLn, WriteT and similar
 * overload ends in Write(RichTextBox, StreamWriter, string), which writes to an optional file and
 * an optional text box, mirrors outS text to a log when logg is set, and trims a box that grows
 * too large. WriteT wraps text to a fixed width and keeps the current column in the caller's ref
 * tot. The constructor resets the shared static flags and newline strings and starts the clock.
 * MuInterrupt and TimerF share time0, so time the operator spends in the interrupt dialog is left
 * out of the elapsed times.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace
{
    public class MultiID
    {
        /// <summary>
        /// Counts MuInterrupt calls between message-pump checks; muITimeSaved holds the TickCount
        /// of the last Application.DoEvents.
        /// </summary>
        private static int muICount;
        private static int muITimeSaved;

        public static bool abortCalc, debug, diagOn, logg, muAbort,
               muErr, muErrRep, statReq, statReq2, statReq3, timeIt;
        /// <summary>
        /// time0 is the clock origin in seconds; timeP is the previous TimerF reading, used to spot
        /// TickCount wraparound; tV1 and tV2 are the previous and latest TimeIt readings.
        /// </summary>
        public static double time0, timeP, tV1, tV2;
        public static RichTextBox outS;
        public static StreamWriter outL;
        /// <summary>
        /// nL is the platform newline, nL2 is two of them, and nLc is what WriteT inserts at each
        /// wrap point.
        /// </summary>
        public static string nL, nL2, nLc;

        public MultiID()
        {
            MultiID.muErr = false;
            MultiID.muErrRep = true;
            MultiID.muAbort = false;
            MultiID.statReq = false;
            MultiID.statReq2 = false;
            MultiID.statReq3 = false;
            // Both are set from the same tick, so TimerF starts near zero and its first call sees
            // no wraparound.
            MultiID.time0 = MultiID.timeP = ((double)Environment.TickCount) / 1000;
            MultiID.tV1 = MultiID.tV2 = 0;
            MultiID.nL = Environment.NewLine;
            MultiID.nL2 = MultiID.nL + MultiID.nL;
            MultiID.nLc = MultiID.nL;
            MultiID.muICount = 0;
            MultiID.muITimeSaved = 0;
            MultiID.diagOn = false;
            MultiID.debug = false;
        }

        public static void Write(String message)
        {
            Write(MultiID.outS, null, message);
        }

        public static void WriteLn()
        {
            WriteLn(MultiID.outS, null, "");
        }

        public static void WriteLn(String message)
        {
            WriteLn(MultiID.outS, null, message);
        }

        public static void WriteLn(RichTextBox outB)
        {
            WriteLn(outB, null);
        }

        public static void WriteLn(RichTextBox outB, StreamWriter outF)
        {
            Write(outB, outF, MultiID.nL);
        }

        public static void WriteLn(RichTextBox outB, StreamWriter outF, String st)
        {
            Write(outB, outF, st + MultiID.nL);
        }

        public static void WriteLn2()
        {
            Write(MultiID.outS, null, MultiID.nL2);
        }

        public static void WriteLn2(String st)
        {
            Write(MultiID.outS, null, st + MultiID.nL2);
        }

        public static void WriteLn2(RichTextBox outB, StreamWriter outF)
        {
            Write(outB, outF, MultiID.nL2);
        }

        public static void WriteLn2(RichTextBox outB, StreamWriter outF, String st)
        {
            Write(outB, outF, st + MultiID.nL2);
        }

        public static void WriteSLn(String st)
        {
            Common.SingleSpace(MultiID.outS);
            Write(MultiID.outS, null, st + MultiID.nL);
        }

        public static void WriteDLn(String st)
        {
            Common.DoubleSpace(MultiID.outS);
            Write(MultiID.outS, null, st + MultiID.nL);
        }

        public static void WriteDLn2(String st)
        {
            Common.DoubleSpace(MultiID.outS);
            Write(MultiID.outS, null, st + MultiID.nL2);
        }

        public static void WriteDLn(RichTextBox outB, StreamWriter outF, String st)
        {
            Common.DoubleSpace(outB);
            Write(outB, outF, st + MultiID.nL);
        }

        /// <summary>
        /// An empty string returns at once, which also keeps st[st.Length - 1] below in range; a
        /// null st throws on Equals.
        /// </summary>
        public static void Write(RichTextBox outB, StreamWriter outF, String st)
        {
            int n;

            if (st.Equals(""))
                return;
            if (outF != null) {
                try {
                    // A file failure is reported and not rethrown, so the text box still gets the
                    // text.
                    outF.Write(st);
                } catch (Exception e) {
                    Common.ReportError("Write", e.Message);
                }
            }
            if (outB != null) {
                outB.AppendText(st);
                // Software for Global.runTextOut only
                if (outB == Global.runTextOut && st[st.Length - 1] == '\n') {
                    Global.runTextOut.Select(Global.runTextOut.Text.Length, 0);
                    Global.runTextOut.Focus();
                }
                // Only text sent to outS is logged; any exception from the log writer, including a
                // null outL, is silently dropped.
                if (MultiID.logg && outB == MultiID.outS) {
                    try {
                        MultiID.outL.Write(st);
                    } catch
                    {
                    }
                }
                // Past 200000 characters, everything up to the first newline at or after index
                // 4000 is cut. For example, at length 200050 with a newline at 4010, the text kept
                // starts at 4011. If no such newline exists, n is -1 and Substring(0) keeps the
                // whole text.
                if (outB.Text.Length > 200000) {
                    n = outB.Text.IndexOf("\n", 4000);
                    outB.Text = outB.Text.Substring(n + 1);
                }
            }
        }

        /// <summary>
        /// Starts a fresh column count of 0, so wrapping begins as if at the start of a line.
        /// </summary>
        public static void WriteT(String st)
        {
            int tot = 0;

            Common.SingleSpace();
            WriteT(MultiID.outS, null, st, ref tot, 0);
        }

        public static void WriteT(String st, ref int tot)
        {
            WriteT(MultiID.outS, null, st, ref tot, 0);
        }

        public static void WriteT(RichTextBox outB, StreamWriter outF, String st)
        {
            int tot = 0;

            Common.SingleSpace(outB);
            WriteT(outB, outF, st, ref tot, 0);
        }

        public static void WriteT(RichTextBox outB, StreamWriter outF, String st, ref int tot)
        {
            WriteT(outB, outF, st, ref tot, 0);
        }

        /// <summary>
        /// Ends the line without touching any caller's column counter.
        /// </summary>
        public static void WriteTLn()
        {
            Write(MultiID.outS, null, MultiID.nL);
        }

        public static void WriteTLn(String st)
        {
            int tot = 0;

            Common.SingleSpace();
            if (!st.Equals(""))
                WriteT(MultiID.outS, null, st, ref tot, 0);
            Write(MultiID.outS, null, MultiID.nL);
        }

        /// <summary>
        /// The line has ended, so the caller's column count is reset.
        /// </summary>
        public static void WriteTLn(String st, ref int tot)
        {
            if (!st.Equals(""))
                WriteT(MultiID.outS, null, st, ref tot, 0);
            Write(MultiID.outS, null, MultiID.nL);
            tot = 0;
        }

        public static void WriteTLn(RichTextBox outB, StreamWriter outF, String st)
        {
            int tot = 0;

            Common.SingleSpace(outB);
            if (!st.Equals(""))
                WriteT(outB, outF, st, ref tot, 0);
            Write(outB, outF, MultiID.nL);
        }

        public static void WriteTLn(RichTextBox outB, StreamWriter outF, String st, ref int tot)
        {
            if (! st.Equals(""))
                WriteT(outB, outF, st, ref tot, 0);
            Write(outB, outF, MultiID.nL);
            tot = 0;
        }

        /// <summary>
        /// A width above 0 overrides the default wrap width in WriteT.
        /// </summary>
        public static void WriteTLn(RichTextBox outB, StreamWriter outF, String st, ref int tot, int width)
        {
            if (! st.Equals(""))
                WriteT(outB, outF, st, ref tot, width);
            Write(outB, outF, MultiID.nL);
            tot = 0;
        }

        public static void WriteTLn2(String st)
        {
            int tot = 0;

            Common.SingleSpace();
            if (!st.Equals(""))
                WriteT(MultiID.outS, null, st, ref tot, 0);
            Write(MultiID.outS, null, MultiID.nL2);
        }

        public static void WriteTLn2(RichTextBox outB, StreamWriter outF, String st)
        {
            int tot = 0;

            Common.SingleSpace(outB);
            if (!st.Equals(""))
                WriteT(outB, outF, st, ref tot, 0);
            Write(outB, outF, MultiID.nL2);
        }

        public static void WriteTLn2(RichTextBox outB, StreamWriter outF, String st, ref int tot, int width)
        {
            if (!st.Equals(""))
                WriteT(outB, outF, st, ref tot, width);
            Write(outB, outF, MultiID.nL2);
            tot = 0;
        }

        public static void WriteTD(RichTextBox outB, StreamWriter outF, String st)
        {
            int tot = 0;

            Common.SingleSpace(outB);
            WriteT(outB, outF, st, ref tot, 0);
        }

        public static void WriteTDLn(String st)
        {
            Common.DoubleSpace(MultiID.outS);
            WriteTLn(MultiID.outS, null, st);
        }

        public static void WriteTDLn(RichTextBox outB, StreamWriter outF, String st)
        {
            Common.DoubleSpace(outB);
            WriteTLn(outB, outF, st);
        }

        /// <summary>
        /// ia is the line width: the given width, else 60 for file-only output, else 80. i1 is a
        /// 1-based start index into st, i2 is the room left on the current line, and tot is the
        /// column reached. Example: ia=80, tot=70, and a 25-character st give i2=10. The first 10
        /// characters are written and tot becomes 80. The next pass sees tot&gt;=ia, writes nLc
        /// plus the remaining 15 characters, and leaves tot=15.
        /// </summary>
        public static void WriteT(RichTextBox outB, StreamWriter outF, String st, ref int tot, int width)
        {
            int i1, i2, ia, l;

            if (width > 0)
                ia = width;
            else if (outB == null)
                ia = 60;
            else ia = 80;
            i1 = 1;
            i2 = ia - tot;
            l = st.Length;
            while (l > 0) {
                string s2 = "";
                // The line is full, so the next chunk is prefixed with a line break and gets the
                // full width.
                if (tot >= ia) {
                    s2 = MultiID.nLc;
                    i2 = ia;
                    tot = 0;
                } //end if
                // The rest of the string fits on the current line.
                if (l <= i2) {
                    Write(outB, outF, s2 + st.Substring(i1 - 1));
                    int index = st.Substring(i1 - 1).LastIndexOf("\n");
                    tot = tot + l;
                    // If the written chunk contains a newline, the column is the count of
                    // characters after its last newline, not the running sum.
                    if (index >= 0)
                        tot = st.Substring(i1 - 1).Length - index - 1;
                    l = 0;
                }
                else {
                    // Writes exactly i2 characters to fill the line, then continues with a
                    // full-width line.
                    Write(outB, outF, s2 + st.Substring(i1 - 1, i2));
                    int index = st.Substring(i1 - 1, i2).LastIndexOf("\n");
                    tot = ia;
                    if (index >= 0)
                        tot = st.Substring(i1 - 1, i2).Length - index - 1;
                    i1 += i2;
                    l -= i2;
                    i2 = ia;
                } //end if
            }     //end while
        }

        /// <summary>
        /// muErr is set even when muErrRep suppresses the message.
        /// </summary>
        public static void MuWriteErr(String st)
        {
            MultiID.muErr = true;
            if (MultiID.muErrRep)
                WriteDLn(st);
        }

/// /// Supplementary Procedures /////////////////////////////

        public static void DiagT(String message, ref int tot)
        {
            if (MultiID.diagOn)
                WriteT(message, ref tot);
        }
        public static void ADiag(String message)
        {
            if (MultiID.diagOn)
                WriteLn(message);
        }
        public static void ADebug(String message)
        {
            if (MultiID.debug)
                WriteLn(message);
        }
        public static void ADDiag(String message)
        {
            if (MultiID.diagOn)
                WriteDLn(message);
        }

        /// <summary>
        /// Every 101st call (the count goes past 100, then resets) checks the clock and pumps
        /// window messages at most about every 500 ms, so the UI keeps responding during long work.
        /// </summary>
        public static void MuInterrupt()
        {
            double d1, d2;
            DialogResult d;

            MultiID.muICount++;
            if (MultiID.muICount > 100) {
                MultiID.muICount = 0;
                int tim = Environment.TickCount;
                // tim < muITimeSaved catches TickCount wrapping to a smaller value, so the pump is
                // not stalled after a wrap.
                if (tim - MultiID.muITimeSaved > 500 || tim < MultiID.muITimeSaved) {
                    Application.DoEvents();
                    MultiID.muITimeSaved = tim;
                }
            } //end if
            // Once muAbort is set, no further dialog is shown.
            if (MultiID.abortCalc && MultiID.muAbort == false) {
                d1 = TimerF();
                d = MessageBox.Show("*** INTERRUPT: To Continue select Ignore or Retry\nTo Abort Computation select Abort\n", Global.title, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Asterisk);
                // The time spent in the dialog is added to time0, so TimerF leaves it out of the
                // elapsed time.
                d2 = TimerF() - d1;
                MultiID.time0 = MultiID.time0 + d2;
                MultiID.abortCalc = false;
                if (d == DialogResult.Ignore || d == DialogResult.Retry) {
                    WriteDLn("Continuing...");
                }
                if (d == DialogResult.Abort) {
                    MultiID.muAbort = true;
                    WriteDLn("Computation aborted by operator!");
                } //end if
                RunForm.FocusBothUs();
            } //end if
        }//end procedure

        /// <summary>
        /// Returns the seconds since time0. Environment.TickCount is an int of milliseconds that
        /// wraps from int.MaxValue to int.MinValue, a drop of 2^32 ms. Lowering time0 by the same
        /// amount keeps d - time0 continuous. Example: readings of 2147483.6 then -2147483.6 give
        /// an unchanged elapsed difference once time0 drops by 4294967.296.
        /// </summary>
        public static double TimerF()
        {
            double d;

            d = (double)Environment.TickCount / 1000;
            if (d < MultiID.timeP)
                MultiID.time0 -= Math.Pow(2.0, 32) / 1000;     //4,294,967.296 seconds = 71582.788 min
            MultiID.timeP = d;
            return d - MultiID.time0;
        }

        public static void TimeDel()
        {
            int tot = 0;
            TimeDel(ref tot);
        }

        public static void TimeDel(ref int tot)
        {
            // Collecting first makes the memory figure closer to live data. The reported DT is
            // measured from the last TimeIt reading, tV2.
            GC.Collect();
            long mem = GC.GetTotalMemory(false);
            if (MultiID.timeIt)
                WriteTLn(", Memory in use = " + mem + ", DT = " + (TimerF() - MultiID.tV2).ToString("0.00") + " sec.", ref tot);
            else
                WriteTLn("", ref tot);
        }

        /// <summary>
        /// Shifts the latest reading into tV1, reads the clock again, and prints the total time and
        /// the time since the previous TimeIt.
        /// </summary>
        public static void TimeIt(String message)
        {
            if (MultiID.timeIt) {
                MultiID.tV1 = MultiID.tV2;
                MultiID.tV2 = MultiID.TimerF();
                WriteSLn("T = " + MultiID.tV2.ToString("0.00") + "  DT = " + (MultiID.tV2 - MultiID.tV1).ToString("0.00") +" sec.  " + message);
            }
        } //end procedure

        public static void Diag(String message)
        {
            if (MultiID.diagOn)
                TimeIt(message);
        }

        /// <summary>
        /// Removes count characters starting at index. Example: "abcdef" with index 1 and count 2
        /// becomes "a" + "def" = "adef". An out-of-range index or count throws from Substring.
        /// </summary>
        public static void Delete(ref String st, int index, int count)
        {
            st = st.Substring(0, index) + st.Substring(index + count);
        }

    }
}         // namespace

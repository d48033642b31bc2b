using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MyNamespace
{
  public class Cryp
  {
    public Cryp() {
      restore = false;

      // store the end-of-line created by the program
      nL = Environment.NewLine;

      Init();
    }

    private static bool repeat2;
    private static int BUFSIZE = 16384;
    /// <summary>
    /// CONSIZE counts bytes: 18 bytes = 9 words, one per reverser.
    /// </summary>
    private static int CONSIZE = 18;
    private static int MAXKEY = 24;

    // initialize the key pool
    private static int POOLSIZE = 2048;
    /// <summary>
    /// DoIt indexes the pool with this mask, which requires POOLSIZE to be a power of two.
    /// </summary>
    private static int poolMask = POOLSIZE - 1;
    private static short[] pool = new Int16[POOLSIZE];

    // skip file verification while restoring
    public static bool restore;
    // 9 current file reversers
    private static short[] rC = new Int16[9];

    // 9 working file reversers
    private static short[] rI = new Int16[9];
    // 9 initial file reversers from the key
    private static short[] rS = new Int16[9];
    // data buffer
    private static ushort[] buf = new UInt16[BUFSIZE / 2];
    // duplicate buffer for compare
    private static ushort[] buf2 = new UInt16[BUFSIZE / 2];

    // next file reverser R0-R8
    private static int next;
    // combiner for other reversers
    private static short rR;

    // remember end-of-line to write
    private static string nL;

    // store current disk file names
    public static string file1;
    public static string file2;
    public static string fileC;
    public static string fileD;
    public static string fileE;
    public static string fileK;
    public static string fileX;

    // store the key
    public static string key24;
    public static string keyIn;
    public static string keyStd;

    // store last command parameter
    public static string param;

    // store continuation within file
    public static ushort[] cryCon = new UInt16[CONSIZE / 2];

    private static void Init() {
      file1 = "File1.txt";
      file2 = "File2.txt";
      fileC = "FileC.txt";
      fileD = "FileD.txt";
      fileE = "FileE.txt";
      fileK = "FileK.txt";
      fileX = "FileX.CFC";
      repeat2 = true;

      param = "1";                             // private parameter value
      MultiID.WriteLn("Key = 1");              // for logging
      GetKey();                                // get input key

      // look in the home directory
      Directory.SetCurrentDirectory(Common.homeDir);

      FileStream inF = null;
      BinaryReader bR = null;

      // Cry.con in home dir always has the initial continuation
      if(OpenReadBr(out inF, out bR, "Cry.con")) {
        // read the continuation from Cry.con
        int nr;

        // A short or failed read is only reported, and initialisation continues.
        if(!ReadFBr(inF, bR, cryCon, CONSIZE, out nr) || nr != CONSIZE) {
          MultiID.WriteLn("Cannot read file \"Cry.con\"");
        }

        inF.Close();
      }
    }

    public static void ChangeDir() {
      string st = "\"" + param;

      Common.ChangeDir(ref st);
    }

    public static void Decode() {
      // check names not the same
      if(fileE == fileD) {
        MultiID.WriteLn("Cannot Decode file \"" + fileE + "\" to itself" + nL);
        return;
      }

      // Open the input file
      FileStream inF = null;
      BinaryReader bR = null;

      if(!OpenReadBr(out inF, out bR, fileE)) {
        return;
      }

      // open the output file
      FileStream outF = null;
      BinaryWriter bW = null;

      if(!OpenWriteBw(out outF, out bW, fileD)) {
        inF.Close();
        return;
      }

      // check for header continuation
      int nr;

      // Leaves the header in buf[0..8] for DoIt, with the stream positioned at the first encoded
      // data byte.
      if(!ReadFBr(inF, bR, buf, CONSIZE, out nr) || nr != CONSIZE) {
        MultiID.WriteLn("Cannot read file \"" + fileE + '"' + nL);
        outF.Close();
        inF.Close();
        return;
      }

      // do the DeCoding
      DoIt(inF, bR, outF, bW);

      outF.Close();
      inF.Close();
    }

    // Encode the file
    public static void Encode() {
      // check names not the same
      if(fileC == fileE) {
        MultiID.WriteLn("Cannot Encode file \"" + fileE + "\" to itself" + nL);
        return;
      }

      // Open the input file fileC
      FileStream inF = null;
      BinaryReader bR = null;

      if(!OpenReadBr(out inF, out bR, fileC)) {
        return;
      }

      // open the output file fileE
      FileStream outF = null;
      BinaryWriter bW = null;

      if(!OpenWriteBw(out outF, out bW, fileE)) {
        inF.Close();
        return;
      }

      // move continuation to output header
      string path = Environment.CurrentDirectory;

      Directory.SetCurrentDirectory(Common.homeDir);

      FileStream cFS = null;
      BinaryReader cBR = null;

      if(!OpenReadBr(out cFS, out cBR, "Cry.con")) {
        outF.Close();
        inF.Close();
        Directory.SetCurrentDirectory(path);
        return;
      }

      // Restored right after opening, since the open stream no longer depends on the current
      // directory.
      Directory.SetCurrentDirectory(path);

      int nr;

      // Read into buf because DoIt takes its first nine words from there.
      if(!ReadFBr(cFS, cBR, buf, CONSIZE, out nr) || nr != CONSIZE) {
        MultiID.WriteLn("Cannot read file \"Cry.con\"");
        cFS.Close();
        outF.Close();
        inF.Close();
        return;
      }

      cFS.Close();

      // write as outF file first 18 bytes
      if(!WriteFBw(outF, bW, buf, nr)) {
        outF.Close();
        inF.Close();
        return;
      }

      // encode the file
      DoIt(inF, bR, outF, bW);

      outF.Close();
      inF.Close();

      // update the Cry.con file
      Term();
    }

    // compare two files
    public static void Equal(string fileA, string fileB) {
      int i;

      // make current directory home
      string cd = Environment.CurrentDirectory;

      if(cd != Common.homeDir) {
        Directory.SetCurrentDirectory(Common.homeDir);
      }

      if(fileA == fileB && cd == Common.homeDir) {
        MultiID.WriteLn("True, files \"" + fileA + "\" and \"" + fileB
                        + "\" are the same file");
        return;
      }

      // open input file A
      FileStream inA = null;
      BinaryReader bRA = null;

      // A is looked for only in the home directory and B only in the original current directory;
      // currOnly suppresses the home-directory fallback.
      if(!OpenReadBr(out inA, out bRA, fileA, true)) {
        if(cd != Common.homeDir) {
          Directory.SetCurrentDirectory(cd);
        }

        return;
      }

      // restore directory in case was homeDir
      if(cd != Common.homeDir) {
        Directory.SetCurrentDirectory(cd);
      }

      // open input file B
      FileStream inB = null;
      BinaryReader bRB = null;

      if(!OpenReadBr(out inB, out bRB, fileB, true)) {
        inA.Close();
        return;
      }

      // check files not the same
      if(inA.Name == inB.Name) {
        MultiID.WriteLn("True, files \"" + fileA + "\" and \"" + fileB
                        + "\" are the same file");
        inA.Close();
        inB.Close();
        return;
      }

      // check files same length
      if(inA.Length != inB.Length) {
        MultiID.WriteLn("False, files \"" + fileA + "\" and \"" + fileB
                        + "\" are not the same length");
        inA.Close();
        inB.Close();
        return;
      }

      // do the comparison of A and B until eof or unequal
      int nrA = -1;
      int nrB = -1;

      // Lengths already match, so both reads reach nr = 0 together and the loop ends there.
      while(nrA != 0) {
        bool inAB = ReadFBr(inA, bRA, buf, BUFSIZE, out nrA) && nrA != 0;
        bool inBB = ReadFBr(inB, bRB, buf2, BUFSIZE, out nrB) && nrB != 0;

        // check files are the same length
        if(inAB != inBB || nrA != nrB) {
          MultiID.WriteLn("False, files \"" + fileA + "\" and \"" + fileB
                          + "\" are not the same length");
          inA.Close();
          inB.Close();
          return;
        }

        if(inAB) {
          if(inBB) {
            // Comparing whole words also covers an odd last byte, because ReadFBr zeroes the
            // unused high byte.
            for(i = 0; i < (nrA + 1) / 2; i++) {
              if(buf[i] != buf2[i]) {
                MultiID.WriteLn("False, files \"" + fileA + "\" and \"" + fileB
                                + "\" are not equal");
                inA.Close();
                inB.Close();
                return;
              }
            }
          }
        }
      }

      MultiID.WriteLn("True, files \"" + fileA + "\" and \"" + fileB
                      + "\" are equal");
      inA.Close();
      inB.Close();
    }

    // do en/de_code from inF to outF
    public static void DoIt(FileStream inF, BinaryReader bR,
                            FileStream outF, BinaryWriter bW)
    {
      int i;

      // get continuation values from buf[0-8] into pool[0-8]
      for(i = 0; i < CONSIZE / 2; i++) {
        // buf[0..8] must already hold the 18-byte header. Encode copies it from Cry.con and Decode
        // reads it from the encoded file, so both sides seed from the same words.
        pool[i] = (short)buf[i];
      }

      // set the nine reversers from the pool values
      for(i = 0; i < 9; i++) {
        // current values
        rC[i] = pool[i];

        // initial values
        rI[i] = (short)(rS[i] ^ pool[i]);

        // detect zero value
        if(rI[i] == 0) {
          // Zero is a fixed point of the shift-and-XOR reversers (odd Rn cases): 0 >> 1 stays 0
          // and never picks up the XOR constant.
          rI[i] = 1;
        }
      }

      // do initial reverser mix and/or pool init
      rR = Rc9();

      next = 0;

      for(i = 0; i < POOLSIZE; i++) {
        // Each pool entry advances one reverser in turn, R0..R8, chained through rR.
        pool[i] = rR = (short)(rR + Rn(next));

        // update and/or wrap around next to Rn(0) THROUGH R8
        if(++next == 9) {
          next = 0;
        }
      }

      // do pool twist of initial reverser mix
      rR = Rc9();

      // do data file en/de_code loop
      int nr = -1;

      while(ReadFBr(inF, bR, buf, BUFSIZE, out nr) && nr != 0) {
        // (nr + 1) / 2 rounds up so an odd trailing byte is still processed. For nr = 5 this gives
        // 3 words, and WriteFBw then writes only 5 bytes, so the output length equals the input
        // length.
        for(i = 0; i < (nr + 1) / 2; i++) { // reverser update
          // rR can be negative, but the two's-complement AND still gives 0..2047; for example -1 &
          // 2047 = 2047.
          int j = rR & poolMask;
          // Each word is XORed with a pool entry, and that entry is then changed by the advancing
          // rR. The same DoIt therefore encodes and decodes, provided both sides start from the
          // same header and key.
          buf[i] = (ushort)(buf[i] ^ pool[j]);

          // also the pool reverse on the fly
          pool[j] ^= (rR += Rn(next));

          // update and/or wrap around next to Rn(0) THROUGH R8
          if(++next == 9) {
            next = 0;
          }
        }

        // write the encoded file
        if(!WriteFBw(outF, bW, buf, nr)) {
          return;
        }
      }
    }

    // at the end, update the key pool and current reversers
    public static void Term() {
      // point to the home directory
      string path = Environment.CurrentDirectory;

      Directory.SetCurrentDirectory(Common.homeDir);

      FileStream cFS = null;
      BinaryWriter cBW = null;

      if(OpenWriteBw(out cFS, out cBW, "Cry.con")) {
        int i;

        for(i = 0; i < 9; i++) {
          // The next continuation is seeded from the header words just used (rC), so each Encode
          // leaves a different Cry.con for the next.
          rI[i] = rC[i];
        }

        // Filled downward so pool[0..8], the words saved, come from the last nine Rc9 calls after
        // 2039 earlier ones.
        for(i = POOLSIZE - 1; i >= 0; i--) {
          pool[i] = Rc9();
        }

        for(i = 0; i < CONSIZE / 2; i++) {
          cryCon[i] = (ushort)pool[i];
        }

        // write continuation file Cry.con
        if(WriteFBw(cFS, cBW, cryCon, CONSIZE)) {
          if(!Common.quiet) {
            MultiID.WriteLn("Continuation file \"Cry.con\" updated");
          }
        }

        cFS.Close();
      }

      // Restore original directory
      Directory.SetCurrentDirectory(path);
    }

    public static void File1() {
      file1 = param;

      if(!restore) {
        VerifyF();
      }
    }

    public static void File2() {
      file2 = param;

      if(!restore) {
        VerifyF();
      }
    }

    public static void FileC() {
      fileC = param;

      if(!restore) {
        VerifyF();
      }
    }

    public static void FileD() {
      fileD = param;

      if(!restore) {
        VerifyF();
      }
    }

    public static void FileE() {
      fileE = param;

      if(!restore) {
        VerifyF();
      }
    }

    public static void FileK() {
      fileK = param;

      if(!restore) {
        VerifyF();
      }
    }

    public static void FileL() {
      Calc.cFLOut = param;

      if(!restore) {
        VerifyF();
      }
    }

    public static void FileX() {
      fileX = param;

      if(!restore) {
        VerifyF();
      }
    }

    public static void VerifyF() {
      FileStream inF = null;
      BinaryReader bR = null;

      // check file can be opened and close it for later opening
      if(OpenReadBr(out inF, out bR, param)) {
        inF.Close();

        if(!Common.quiet) {
          MultiID.WriteLn("File \"" + param + "\" verified and closed");
          MultiID.WriteLn("");
        }
      }
    }

    public static void InitC() {
      // point to the home directory
      string path = Environment.CurrentDirectory;

      Directory.SetCurrentDirectory(Common.homeDir);
      FileStream cFS = null;
      BinaryWriter cBW = null;

      if(OpenWriteBw(out cFS, out cBW, "Cry.con")) {
        int i;

        for(i = 0; i < 9; i++) {
          // Unlike Term, seeding from rS gives a continuation derived from the key alone.
          rI[i] = rS[i];
        }

        for(i = POOLSIZE - 1; i >= 0; i--) {
          pool[i] = Rc9();
        }

        for(i = 0; i < CONSIZE / 2; i++) {
          cryCon[i] = (ushort)pool[i];
        }

        // write continuation file Cry.con
        if(WriteFBw(cFS, cBW, cryCon, CONSIZE)) {
          if(!Common.quiet) {
            MultiID.WriteLn("Continuation file \"Cry.con\" updated" + nL);
          }
        }

        cFS.Close();
      }

      // Restore original directory
      Directory.SetCurrentDirectory(path);
    }

    public static void GetKey() {
      keyIn = param;         // get input key
      StdKey();
      MultiID.WriteLn("");
    }

    public static void GetKeyF() {
      // read input key from file
      StreamReader rF = null;

      if(!OpenReadSt(out rF, fileK)) {
        return;
      }

      keyIn = (rF.ReadLine() ?? "").Trim();

      rF.Close();
      MultiID.WriteLn("Key = " + keyIn);
      StdKey();
      MultiID.WriteLn("");
    }

    public static void StdKey() {
      keyStd = keyIn;
      Standard(ref keyStd);

      // convert to 24 character key with filling from both ends
      int i, j;
      char b;
      string st = keyStd;
      // n comes from keyIn, which is valid for keyStd because Standard keeps the length.
      int n = keyIn.Length;

      // Keys longer than 24 are first chained from both ends. For n = 30, positions 1..23 add
      // their (already updated) left neighbour and positions 28 down to 24 add their right
      // neighbour.
      if(n > MAXKEY) {
        // overlap fill from left
        for(i = 1; i < MAXKEY; i++) {
          b = (char)(st[i] + st[i - 1]);
          SetSt(ref st, i, b);
        }

        // overlap fill from right
        j = n - 1;

        for(i = MAXKEY + 1; i < n; i++) {
          j--;
          b = (char)(st[j] + st[j + 1]);
          SetSt(ref st, j, b);
        }
      }

      // fill 24-char keyPool
      key24 = "";

      for(i = 0; i < MAXKEY; i++) {
        key24 += '\0';
      }

      // combine input key into 24-char keyPool
      j = 0;
      // Characters wrap every 24 positions and are summed; for n = 30, characters 24..29 add into
      // positions 0..5. Sums may exceed 0x7f, and Standard below masks them back.
      for(i = 0; i < n; i++) {
        b = (char)(key24[j] + st[i]);
        SetSt(ref key24, j, b);
        Math.DivRem(j + 1, MAXKEY, out j);
      }

      // empty key positions become spaces
      for(i = 0; i < MAXKEY; i++) {
        // Positions a key shorter than 24 never reaches stay '\0'; they become spaces here and '/'
        // after Standard.
        if(key24[i] == '\0') {
          SetSt(ref key24, i, ' ');
        }
      }

      // standardize the 24-character key and convert to initial reverser values
      Standard(ref key24);
      ConvKey();
      MultiID.WriteLn(keyStd + " = input key in standard form");
      MultiID.WriteLn(key24 + " = 24-character key in standard form");
    }

    // convert key character array to initial reverser values
    public static void ConvKey() {
      int i, j;
      int[] k = new Int32[MAXKEY];

      // strip off upper two of 8 bits per character
      for(i = 0; i < MAXKEY; i++) {
        k[i] = (key24[i] & 0x3f);
      }

      // load nine 16 bit reversers from 6 bits per char
      i = 0;
      // 24 characters x 6 bits = 144 bits = nine 16-bit reversers, so each pass packs 8 characters
      // (48 bits) into 3 values. k[i + 2] gives its top 4 bits to rS[j] and its low 2 bits to bits
      // 15..14 of rS[j + 1]; the short cast drops the higher bits.
      for(j = 0; j < 9; j += 3) {
        rS[j] = (short)((k[i + 0] << 10)
                        | (k[i + 1] << 4)
                        | (k[i + 2] >> 2));

        rS[j + 1] = (short)((k[i + 2] << 14)
                            | (k[i + 3] << 8)
                            | (k[i + 4] << 2)
                            | (k[i + 5] >> 4));

        // k[i + 5] gives its low 4 bits to bits 15..12 here, having given its top 2 bits to rS[j +
        // 1].
        rS[j + 2] = (short)((k[i + 5] << 12)
                            | (k[i + 6] << 6)
                            | (k[i + 7]));

        i += 8;
      }

      // avoid initial reverser zero states
      for(j = 0; j < 9; j++) {
        // Zero would freeze the shift reversers, so 1 is used instead.
        if(rS[j] == 0) {
          rS[j] = 1;
        }
      }

      // Re-arms the Rn case 2 zero-state flag so each key starts from the same flag state.
      repeat2 = true;
    }

    // ensure key in standard form
    public static void Standard(ref string key) {
      // make standard secret keys
      char a;
      int n = key.Length;

      // Afterwards every character lies in 0x21..0x5f. The 7-bit mask applies first, then
      // 0x60..0x7f fold to 0x40..0x5f, control codes are lifted by 0x20, and space becomes '/'.
      // The length never changes.
      for(int i = 0; i < n; i++) {
        // strip the high bit
        a = key[i];
        a = (char)(a & 0x7f);

        // convert lowercase to upper
        if(a > 0x5f) {
          a = (char)(a - 0x20);
        }

        // convert control codes to printable
        if(a < 0x20) {
          a = (char)(a + 0x20);
        }

        // convert space to /
        if(a == 0x20) {
          a = (char)0x2f;
        }

        // change character
        SetSt(ref key, i, a);
      }
    }

    // logging logic
    public static void Log() {
      // Any value other than "0" turns logging on; ToggleLogg is called only when the state has to
      // change.
      bool blog = param != "0";

      if(MultiID.logg != blog) {
        Common.ToggleLogg();
      }
    }

    public static void LogT() {
      if(!MultiID.logg) {
        Common.ToggleLogg();
      }
    }

    public static void LogF() {
      if(MultiID.logg) {
        Common.ToggleLogg();
      }
    }

    // quiet logic
    public static void Quiet() {
      Common.quiet = param != "0";
    }

    public static void QuietT() {
      Common.quiet = true;
    }

    public static void QuietF() {
      Common.quiet = false;
    }

    public static void Save() {
      StreamWriter outF = null;

      // make back-up file Save.CFC
      if(!OpenWriteSt(out outF, "Save.CFC")) {
        return;
      }

      // save current file names in file
      if(!WriteFSt(outF, "File1 = " + QuoteFN(file1) + nL)) {
        outF.Close();
        return;
      }
      WriteFSt(outF, "File2 = " + QuoteFN(file2) + nL);
      WriteFSt(outF, "FileC = " + QuoteFN(fileC) + nL);
      WriteFSt(outF, "FileD = " + QuoteFN(fileD) + nL);
      WriteFSt(outF, "FileE = " + QuoteFN(fileE) + nL);
      WriteFSt(outF, "FileK = " + QuoteFN(fileK) + nL);
      WriteFSt(outF, "FileX = " + QuoteFN(fileX) + nL);
      WriteFSt(outF, "Key = " + keyIn + nL);

      outF.Close();

      MultiID.WriteLn("Save file \"Save.CFC\" updated" + nL);
    }

    public static string QuoteFN(string fileName) {
      // Names containing a space or any Common.delim character are quoted so each stays a single
      // item on the line.
      if(fileName.Contains(" ")) {
        return('"' + fileName + '"');
      }

      for(int i = 0; i < Common.delim.Length; i++) {
        if(fileName.Contains(Common.delim[i].ToString())) {
          return('"' + fileName + '"');
        }
      }

      return(fileName);
    }

    public static void State() {
      MultiID.WriteLn(" Home Dir: \""
                      +  Common.homeDir + '"');
      MultiID.WriteLn("File path: \""
                      + Environment.CurrentDirectory + '"');
      MultiID.WriteLn("");
      MultiID.WriteLn(" File1 = " + QuoteFN(file1));
      MultiID.WriteLn(" File2 = " + QuoteFN(file2));
      MultiID.WriteLn(" FileC = " + QuoteFN(fileC));
      MultiID.WriteLn(" FileD = " + QuoteFN(fileD));
      MultiID.WriteLn(" FileE = " + QuoteFN(fileE));
      MultiID.WriteLn(" FileK = " + QuoteFN(fileK));
      MultiID.WriteLn(" FileX = " + QuoteFN(fileX));
      MultiID.WriteLn(" KeyIn = " + keyIn);
      MultiID.WriteLn("KeyStd = " + keyStd);
      MultiID.WriteLn(" Key24 = " + key24);
      MultiID.WriteLn("");
    }

    // open input file
    public static bool OpenReadBr(out FileStream inF, out BinaryReader bR,
                                  string fName)
    {
      return(OpenReadBr(out inF, out bR, fName, false));
    }

    public static bool OpenReadBr(out FileStream inF, out BinaryReader bR,
                                  string fName, bool currOnly)
    {
      string stEx1, stEx2 = "";

      // current work directory
      string cd = Environment.CurrentDirectory;

      // initialize
      inF = null;
      bR = null;

      // first try current directory
      if(OpenReadFileBr(out inF, out bR, fName, out stEx1)) {
        if(!Common.quiet) {
          MultiID.WriteLn("File \"" + fName + "\" opened for reading");
          Common.WCurDir(fName);
        }

        return true;
      }

      // The home directory is tried only when it differs and currOnly is false. The current
      // directory is restored whether or not the open succeeds.
      if(cd != Common.homeDir && !currOnly) {
        // then try home directory
        if(cd != Common.homeDir) {
          Directory.SetCurrentDirectory(Common.homeDir);

          if(OpenReadFileBr(out inF, out bR, fName, out stEx2)) {
            if(!Common.quiet) {
              MultiID.WriteLn("File \"" + fName + "\" opened for reading");
              Common.WCurDir(fName);
            }

            Directory.SetCurrentDirectory(cd);
            return true;
          }

          Directory.SetCurrentDirectory(cd);
        }
      }

      // user message
      MultiID.WriteLn("Cannot open file \"" + fName + "\" for input");
      MultiID.WriteTLn("Not in current directory \"" +
                       cd + '"');
      Common.ReportError("OpenRead", stEx1);

      if(cd != Common.homeDir && !currOnly) {
        MultiID.WriteTLn("Not in home directory \"" +
                         Common.homeDir + '"');
        Common.ReportError("OpenRead", stEx2);
      }

      return false;
    }

    public static bool OpenReadFileBr(out FileStream inF, out BinaryReader bR,
                                      string fName, out string stEx)
    {
      // initialize results
      inF = null;
      bR = null;
      stEx = "";

      // note "FileStream(fName)" is only valid on local drives
      try {
        inF = new FileStream(fName, FileMode.Open);
        bR = new BinaryReader(inF);
        return true;
      }
      catch(Exception e1) { // cannot test e1.Message == -> internationalize
        stEx = e1.Message;
        return false;
      }
    }

    public static bool OpenWriteBw(out FileStream outF, out BinaryWriter bW,
                                   string fName)
    {
      // initialize results
      outF = null;
      bW = null;

      // support output of any length file name
      // note "FileStream(fName)" is only valid on local drives
      try {
        // delete target file if it's already there
        if(File.Exists(fName)) {
          File.Delete(fName);
        }

        outF = new FileStream(fName, FileMode.CreateNew);
        bW = new BinaryWriter(outF);

        if(!Common.quiet) {
          MultiID.WriteLn("File \"" + fName + "\" opened for writing");
          Common.WCurDir(fName);
        }

        return true;
      }
      catch(Exception e1) { // cannot test e1.Message == -> internationalize
        MultiID.WriteLn("Cannot open file \"" + fName + "\" for output");
        MultiID.WriteLn("OpenWrite: " + e1.Message + nL);
        return false;
      }
    }

    public static bool OpenWriteSt(out StreamWriter outF, string fName) {
      outF = null;

      // support output of any length file name
      try {
        // create/overwrite existing disk file
        outF = new StreamWriter(fName, false, Encoding.ASCII);

        if(!Common.quiet) {
          MultiID.WriteLn("File \"" + fName + "\" opened for writing");
          Common.WCurDir(fName);
        }

        return true;
      }
      catch(Exception e1) { // cannot test e1.Message == -> internationalize
        MultiID.WriteLn("Cannot open file \"" + fName + "\" for output");
        MultiID.WriteLn("OpenWrite: " + e1.Message + nL);
        return false;
      }
    }

    public static bool WriteFBw(FileStream outF, BinaryWriter bW,
                                ushort[] buf, int n)
    {
      if(buf.Length == 0 || n == 0) {
        return true;
      }

      if(outF == null || bW == null) {
        return false;
      }

      // ensure within buffer bounds
      if(n > (2 * buf.Length)) {
        n = (2 * buf.Length);
      }

      int i;
      byte b;

      try {
        for(i = 0; i < n; i++) {
          // write low byte then high byte
          if((i & 1) == 0) {
            // Low byte is written first, matching the order ReadFBr reads.
            b = (byte)buf[i / 2];
          } else {
            b = (byte)(buf[i / 2] >> 8);
          }

          bW.Write(b);
        }

        return true;
      }
      catch(Exception e1) {
        MultiID.WriteLn("File write error " + e1.Message + nL);
        return false;
      }
    }

    public static bool ReadFBr(FileStream inF, BinaryReader bR, ushort[] buf,
                               int n, out int nr)
    {
      nr = 0;

      if(buf.Length == 0 || n == 0) {
        return false;
      }

      if(inF == null || bR == null) {
        return false;
      }

      // ensure within buffer bounds
      if(n > (2 * buf.Length)) {
        n = (2 * buf.Length);
      }

      int i;
      byte b;

      try {
        for(i = 0; i < n; i++) {
          b = bR.ReadByte();

          if((i & 1) == 0) {
            // Assignment rather than += clears the high byte, so an odd final byte leaves a word
            // whose high byte is zero.
            buf[i / 2] = b;
          } else {
            buf[i / 2] += (ushort)(b << 8);
          }

          nr++;
        }

        return true;
      }
      catch {
        // End of stream lands here with the words read so far kept. The end is signalled by nr
        // being less than n, not by the return value, so callers loop until nr is 0.
        return true;
      }
    }

    public static bool WriteFSt(StreamWriter outF, string st) {
      if(st == "") {
        return false;
      }

      if(outF == null) {
        return false;
      }

      try {
        outF.Write(st);
        return true;
      }
      catch(Exception e1) {
        MultiID.WriteLn("File write error " + e1.Message + nL);
        return false;
      }
    }

    public static bool OpenReadSt(out StreamReader inF, string fName) {
      string s;
      return(Common.OpenRead(out inF, fName, out s));
    }

    // set a character in the string
    public static void SetSt(ref string st, int i, char ch) {
      int n = st.Length;

      // An out-of-range index leaves st unchanged.
      if(i < 0 || i >= n) {
        return;
      }

      st = st.Substring(0, i) + ch + st.Substring(i + 1, n - i - 1);
    }

    public static short Rn(int n) {
      int i;

      switch(n) {
        case 0:
          // The int product fits (|rI[0]| * 25173 < 2^31), and the short cast wraps it modulo
          // 65536.
          return(rI[0] = (short)(rI[0] * 25173 + 6925));

        case 1:

          if((rI[1] & 1) == 1) {
            // The ushort cast makes the shift logical; shifting the negative short would copy the
            // sign bit into bit 15. The short cast keeps the low 16 bits of the XOR result.
            return(rI[1] = (short)(((ushort)rI[1] >> 1) ^ 0xa7a4));
          } else {
            return(rI[1] = (short)((ushort)rI[1] >> 1));
          }

        case 2:

          // At state 0 an extra 0 is returned once without advancing. The next call re-arms the
          // flag and advances to 13849 as usual.
          if(rI[2] == 0) {
            if(repeat2) {
              repeat2 = false;
              return(0);
            } else {
              repeat2 = true;
            }
          }

          return(rI[2] = (short)(rI[2] * 23629 + 13849));

        case 3:

          if((rI[3] & 1) == 1) {
            rI[3] = (short)(((ushort)rI[3] >> 1) ^ 0xe2bb);
          } else {
            rI[3] = (short)((ushort)rI[3] >> 1);
          }

          // Landing on state 1 runs 14 further steps, and the value returned is the state after
          // them.
          if(rI[3] == 1) {                // generate a pause loop
            for(i = 0; i < 14; i++) {
              Rn(3);
            }
          }

          return rI[3];

        case 4:
          rI[4] = (short)(rI[4] * 4821 + 13001);

          // Same pause for the multiply-add reversers, triggered by state 0 instead of 1.
          if(rI[4] == 0) { // generate a pause loop
            for(i = 0; i < 17; i++) {
              Rn(4);
            }
          }

          return rI[4];

        case 5:

          if((rI[5] & 1) == 1) {
            rI[5] = (short)(((ushort)rI[5] >> 1) ^ 0x9c63);
          } else {
            rI[5] = (short)((ushort)rI[5] >> 1);
          }

          if(rI[5] == 1) {                // generate a pause loop
            for(i = 0; i < 38; i++) {
              Rn(5);
            }
          }

          return rI[5];

        case 6:
          rI[6] = (short)(rI[6] * 10349 + 7001);

          if(rI[6] == 0) { // generate a pause loop
            for(i = 0; i < 57; i++) {
              Rn(6);
            }
          }

          return rI[6];

        case 7:

          if((rI[7] & 1) == 1) {
            rI[7] = (short)(((ushort)rI[7] >> 1) ^ 0xb61c);
          } else {
            rI[7] = (short)((ushort)rI[7] >> 1);
          }

          if(rI[7] == 1) { // generate a pause loop
            for(i = 0; i < 86; i++) {
              Rn(7);
            }
          }

          return rI[7];

        case 8:
          rI[8] = (short)(rI[8] * 30133 + 14001);

          if(rI[8] == 0) { // generate a pause loop
            for(i = 0; i < 89; i++) {
              Rn(8);
            }
          }

          return rI[8];

        default:
          return 0;
      }
    }

    // combine all nine reversers into one value
    public static Int16 Rc9() {
      Int16 k = 0;

      for(int i = 0; i < 9; i++) {
        // The compound assignment casts back to Int16, so the sum wraps modulo 65536. Each call
        // advances every reverser at least once.
        k += Rn(i);
      }

      return k;
    }
  }
}

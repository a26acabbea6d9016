using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;


namespace SELVARA.Console
{

  /// <summary>
  /// SM (Shared Memory) access.
  /// We provide a subclass of FileStream so we can keep the architecture (using the fs flexibility) and always
  /// use SM based Streams wherever it is possible.
  /// </summary>
  public class SMFileStream : FileStream
  {
    public enum SMState { DISCONNECTED = 0, CREATED = 1, EXISTING = 2 };

    private static string libraryFileName = "DO_NOT_USE_FOR_NOW_rts_interface.dll";
    public static bool Active = false;
    /// <summary>
    /// Looks for the file relative to the current working directory.
    /// </summary>
    public static bool Enabled { get { return File.Exists(libraryFileName); } }
    private static SMFileStream smStream = null;
    // length in SM is NOT dependent on what was write, but on the
    // biggest (position+count) value ever written ...
    private long length = 0;
    private long maxLen = 0;
    private long position = 0;
    public SMState state = SMState.DISCONNECTED;
    public int libraryRC = 0;
    public int lastWriteRC = 0;
    public int lastReadRC = 0;
    public string smName = string.Empty;
    public object syncRoot = new object();


    ///------------------------------------------------------------------------
    /// shared memory interface based on rt session library
    ///------------------------------------------------------------------------
    [DllImport("rts_interface.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int rts_sm_open_or_create([MarshalAs(UnmanagedType.LPStr)]StringBuilder smName, int smLen);
    [DllImport("rts_interface.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int rts_sm_write(int smOffset, int smLen, byte[] inData, int inOffset);
    [DllImport("rts_interface.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int rts_sm_read(int smOffset, int smLen, [In, Out]byte[] outData, int outOffset);
    [DllImport("rts_interface.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int rts_sm_disconnect(int distroySMSegment);
    [DllImport("rts_interface.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern void rts_sm_dbg_on();
    [DllImport("rts_interface.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern void rts_sm_dbg_off();
    [DllImport("rts_interface.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern double mean(double a, double b);

    /// <summary>
    /// The base class opens a real file of this name in the working directory; it is released by
    /// base.Dispose.
    /// </summary>
    private SMFileStream(string path, int smSize)
      : base("invalidSMFile", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite)
    {
      // Separators become underscores, e.g. "a/b:c" gives "RTS_SM_SEGMENT_a_b_c".
      StringBuilder l_buf = new StringBuilder("RTS_SM_SEGMENT_" + path.Replace("/","_").Replace(@"\","_").Replace(":","_"));

      maxLen = smSize;

      // The library is given this "./tmp/..." path, not the bare segment name, and a file of that
      // name is made beforehand.
      StringBuilder l_path = new StringBuilder(@"." + Path.DirectorySeparatorChar + @"tmp" + Path.DirectorySeparatorChar  + l_buf);
      if (!File.Exists(l_path.ToString()))
        File.WriteAllText(l_path.ToString(), "Placeholder SM file");

      int rc = rts_sm_open_or_create(l_path, smSize);

      libraryRC = rc;
      // 1 maps to CREATED and 2 to EXISTING; zero or negative leaves DISCONNECTED.
      if (rc > 0)
        state = (SMState)rc;
    }

    /// <summary>
    /// Only one stream exists per process; once created, later calls return it whatever path and
    /// smSize they pass. A negative library code discards it so the next call retries, while zero
    /// keeps a stream left DISCONNECTED.
    /// </summary>
    public static SMFileStream GetSMFileStream(string path, int smSize)
    {
      if (smStream == null)
      {
        smStream = new SMFileStream(path, smSize);
        if (smStream.libraryRC < 0)
          smStream = null;
      }

      if (smStream != null)
        SMFileStream.Active = true;

      return smStream;
    }

    public override void Write(byte[] array, int offset, int count)
    {
      if (state == SMState.DISCONNECTED)
        throw new ObjectDisposedException(smName, "SM area is disconnected(" + libraryRC + "|" + state.ToString() + ") on Write request.");

      // it is a responsability of 'caller' to manage rolling between the two areas
      int tmpRC = rts_sm_write((int)position, count, array, offset); // this one correct and works well ONLY if stream is limited in size (count) and offset makes sense
      lastWriteRC = tmpRC;
      if (tmpRC < 0)
        throw new IOException("Unable to Write in '"+smName+"' SM segment (" + tmpRC + ").");

      // Once length reaches maxLen, later writes no longer move position. With maxLen 100 and
      // length 96, a 10-byte write gives 106, and every further write lands at 106.
      if (length < maxLen) // only appends up to its maximum, does not work as a circular buffer!!!
      {
        length += lastWriteRC;
        position += lastWriteRC;
      }

      if (tmpRC < count)
        throw new System.ArgumentException("Problems Writing to '"+smName+"' SM segment (" + tmpRC + " < " + count + ")", "count");
      }

    /// <summary>
    /// Position is not advanced, so repeated reads return the same bytes unless Position is set.
    /// </summary>
    public override int Read(byte[] array, int offset, int count)
    {
      if (state == SMState.DISCONNECTED)
        throw new ObjectDisposedException(smName, "SM area is disconnected(" + libraryRC + "|" + state.ToString() + ") on Read request.");

      // it is a responsability of 'caller' to manage rolling between the two areas
      int tmpRC = rts_sm_read((int)position, count, array, offset); // this one correct and works well ONLY if stream is limited in size (count) and offset makes sense
      lastReadRC = tmpRC;
      if (tmpRC < 0)
        throw new IOException("Unable to Read from '" + smName + "' SM segment (" + tmpRC + ").");
      return tmpRC;
    }

    public int SMDisconnect(bool forceCompleteUnMap)
    {
      // Marked first, so the stream counts as disconnected even when the library file is absent
      // and -1 comes back.
      state = SMState.DISCONNECTED;
      if (Enabled)
        return rts_sm_disconnect(forceCompleteUnMap == true ? 1 : 0);
      else
        return -1;
    }

    protected override void Dispose(bool disposing)
    {
      if (state != SMState.DISCONNECTED)
      {
        SMDisconnect(false);
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Counts only bytes written through this stream, not the segment size.
    /// </summary>
    public override long Length
    {
      get { return length; }
    }

    public override long Position
    {
      get { lock (syncRoot) { return position; } }
      set { lock (syncRoot) { position = value; } }
    }

    /// <summary>
    /// Writes go straight to the native library, so nothing is buffered here.
    /// </summary>
    public override void Flush()
    {
    }

    public static void FixAssemblyConfig()
    {
      string[] libAssemblyConfigLines = new string[] {
        "<?xml version=\"1.0\" encoding=\"utf-8\" ?>",
        "<configuration>",
        "<dllmap dll=\"rts_interface.dll\" target=\"./librtsinterface.so\"/>",
        "</configuration>"
      };

      string applicationPath = System.Reflection.Assembly.GetEntryAssembly().Location;
      // For "app.exe" this is "app.exe.config", where the Mono dllmap entry points
      // rts_interface.dll at ./librtsinterface.so.
      string cfgPath = applicationPath + ".config";
      if (!File.Exists(cfgPath))
      {
        File.WriteAllLines(cfgPath, libAssemblyConfigLines);
        BaseRout.Abend(0, "Created 'cfgPath', need to restart");
      }
      else
      {
        List<string> cfgLines = new List<string>(BaseRout.ReadAllNonEmptyLines(cfgPath));
        int realLine = -1;

        bool found_configTag = false;
        bool found_dllmapTag = false;
        bool repair = false;
        for (int i = 0; i < cfgLines.Count; i++)
        {
          string cfgLine = cfgLines[i].Trim(" \t\n\r".ToCharArray());

          // bypass empty lines
          if (cfgLine.Length > 2)
            realLine++;

          // handle first line of the app.config file
          if (realLine == 0 && !cfgLine.StartsWith("<?"))
          {
            // Inserting at i shifts the original first line to i+1, so the next pass handles it
            // with realLine already 1 and no second header is added.
            cfgLines.Insert(i, "<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            repair = true;
            continue;
          }

          // check for <configuration> tag
          if (cfgLine.StartsWith("<configuration>"))
          {
            found_configTag = true;
            continue;
          }

          // check for <dllmap> tag
          if (cfgLine.StartsWith("<dllmap"))
          {
            // check for our dll/target relationship in the provied <dllmap> tag...
            if (cfgLine.Contains("librtsinterface"))
              found_dllmapTag = true;

            continue;
          }

          // check for </configuration> tag
          if (cfgLine.StartsWith("</configuration>"))
          {
            // Runs only once, at the first closing tag; lines after it are never scanned, so a
            // mapping placed after that tag is not seen.
            if (!found_dllmapTag) // insert tag before </configuration> but after founding dll or <configuration> tags... skip this if for some reason we found our dll map tag
            {
              cfgLines.Insert(i, "<dllmap dll=\"rts_interface.dll\" target=\"./librtsinterface.so\"/>");
              repair = true;
            }

            break;
          }
        }

        if (repair)
        {
          File.WriteAllLines(cfgPath, cfgLines.ToArray());
          // The edited config only takes effect in a new process, so the run stops here.
          BaseRout.Abend(0, "Created 'cfgPath', need to restart");
        }
      }
    }
  }
}

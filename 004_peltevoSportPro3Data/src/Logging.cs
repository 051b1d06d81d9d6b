using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace peltevo.SportPro3.Data
{

  public class Logging
  {   
    internal const string EMPTY_STACK_TRACE = "Empty StackTrace";
    private static bool bLogToTrace = true;

    public static bool LogToTrace
    {
      get { return bLogToTrace; }
      set { bLogToTrace = value; }
    }

    private static bool bLogToFile = Properties.Settings.Default.LogToFile;

    public static bool LogToFile
    {
      get { return bLogToFile; }
      set { bLogToFile = value; }
    }

    private static string sFilename = Properties.Settings.Default.LogFile;

    public static string Filename
    {
      get { return sFilename; }
      set { sFilename = value; }
    }

    /// <summary>
    /// Writes the full exception text and then the formatted stack trace a second time, because
    /// ProcessExpetionStr already appends that trace.
    /// </summary>
    public static void ProcessExpetion(Exception ex)
    {
      string sOut = ProcessExpetionStr(ex);
      WriteToLog(sOut);

      WriteToLog(Logging.FormatUnlocalizedStackTraceWithILOffset(ex));
    }

    public static string ProcessExpetionStr(Exception ex)
    {
      // Exception.ToString includes the type, message, inner exceptions and the localized stack
      // trace; the unlocalized trace is added after a blank line.
      string s = ex.ToString();
      s += Environment.NewLine;
      s += Environment.NewLine;
      s += FormatUnlocalizedStackTraceWithILOffset(ex);
     
      return s;
    }

    public static void WriteToLog(string sText)
    {
      // Trace and console are alternatives: when trace logging is on, nothing goes to the console.
      if (bLogToTrace)
      {
        System.Diagnostics.Trace.WriteLine(sText);
      }
      else
      {
        Console.WriteLine(sText);
      }

      // The file is written in addition to trace or console output, not instead of them.
      if (bLogToFile)
      {
        WriteToLogFile(sFilename, sText);
      }
    }
    
    public static void WriteToLogFile(string sFile, string sText)
    {
      // The ".log" extension is always appended to the name, so the Filename setting should hold
      // no extension. The file is opened in append mode and created if missing. It is opened and
      // closed for every line, so nothing stays buffered between calls.
      StreamWriter oSW = new StreamWriter(sFile + ".log", true);
      oSW.WriteLine(sText);
      oSW.Close();
    }

    /// <summary>
    /// Does nothing; log files are never deleted or truncated here.
    /// </summary>
    public static void ClearLogs()
    {
    }

    private static Stack<DateTime> stachTimeStart = new Stack<DateTime>();
    
    /// <summary>
    /// Does nothing; the timer stack is never pushed or popped, so no time is measured.
    /// </summary>
    public static void StartTimer()
    {
    }

    /// <summary>
    /// Does nothing; the text is not written anywhere.
    /// </summary>
    public static void LogTime(string sText)
    {
    }
    
    #region Private Helper Methods

    /// <summary>
    /// This method formats a stacktrace that you pass it from localized to unlocalized
    /// in the form of name1(type1name, type2name)(ILOFFSETINHEX)
    /// </summary>
    internal static string FormatUnlocalizedStackTraceWithILOffset(Exception ex)
    {
      // Any failure while walking the frames, such as a frame with no method, falls back to
      // parsing the exception's own trace text.
      try
        {
          // Must use StackTrace instead of MethodTrace because
          // StackTrace will handle async exceptions correctly for us
          System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(ex, true);
          System.Diagnostics.StackFrame[] stackFrames = stackTrace.GetFrames();
          StringBuilder sb = new StringBuilder();
          // This array is used only for its length, which matches the number of frames.
          int[] frames = new int[stackFrames.Length];
          for (int x = 0; x < frames.Length; x++)
          {
            System.Diagnostics.StackFrame currentFrame = stackFrames[x];
            System.Reflection.MethodBase method = currentFrame.GetMethod();
            string parameters = GetMethodParameters(method);
            string ilOffset = GetILOffset(currentFrame.GetILOffset());
            // Each frame becomes one line like "  Ns.Type.Method(Int32 x)   L_001a ", ending in
            // CRLF.
            sb.Append(String.Format("  {0}.{1}({2})   {3} \r\n", method.ReflectedType.FullName, method.Name, parameters, ilOffset));
          }
          return sb.ToString();
        }
      catch
      {
        // Fallback to unlocalized stacktrace
        return FormatUnlocalizedStackTraceFromString(ex.StackTrace);
      }
    }

    private static string GetILOffset(int ilOffset)
    {

      // The offset is printed as lowercase hex padded to at least four digits: 26 becomes "L_001a"
      // and 74565 becomes "L_12345". The unknown offset of -1 gives "L_ffffffff".
      string ilOffsetHex = ilOffset.ToString("X").ToLower();
      StringBuilder sb = new StringBuilder("L_");
      if (ilOffsetHex.Length < 4)
        sb.Append(new string('0', 4 - ilOffsetHex.Length));
      sb.Append(ilOffsetHex);
      return sb.ToString();
    }

    private static string GetMethodParameters(System.Reflection.MethodBase method)
    {
      System.Reflection.ParameterInfo[] parameters = method.GetParameters();
      int maxI = parameters.Length;
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < maxI; i++)
      {
        System.Reflection.ParameterInfo p = parameters[i];
        // ParameterType.Name is the short name without its namespace, so "String s" is written,
        // not "System.String s".
        sb.Append(p.ParameterType.Name);
        sb.Append(" ");
        sb.Append(p.Name);
        // A separator is written only between parameters, so a method without parameters gives an
        // empty string.
        if (i < maxI - 1)
          sb.Append(", ");
      }
      return sb.ToString();
    }

    /// <summary>
    /// This method takes a .NET StackTrace in the format:
    /// " at Name" or " at Name in File:line number"
    /// and localizes it to the format:
    /// "Name"
    /// Note that if you are going to parse the output of this method the
    /// file/line info will only be present for debug builds
    /// </summary>
    internal static string FormatUnlocalizedStackTraceFromString(string stackTraceIn)
    {
      if (String.IsNullOrEmpty(stackTraceIn))
      {
        return EMPTY_STACK_TRACE;
      }
      // The trace is split on CR only; the LF left at the start of each following piece is removed
      // in UnlocalizeLine.
      string[] lines = stackTraceIn.Split('\x000D');
      StringBuilder result = new StringBuilder();
      for (int i = 0; i < lines.Length; i++)
      {
        object localizedLine = UnlocalizeLine(lines[i]);
        // Lines are joined again with CRLF, and no separator is written before the first line.
        if (i > 0)
        {
          result.Append("\r\n");
        }
        result.Append(localizedLine);
      }
      return result.ToString();
    }

    /// <summary>
    /// This method takes a line from a .NET Stack trace in localized form and un-localizes it
    /// Note that it actually copies the line param also it reuses the only the localized strings
    /// </summary>
    private static object UnlocalizeLine(String lineIn)
    {
      lineIn = lineIn.Replace("\n", "");
      // skip all leading spaces in the log comment
      int i = 0;
      for (i = 0; i < lineIn.Length; i++)
      {
        if (lineIn[i] != ' ')
          break;
      }
      // Drops the leading indent and the first word, which is the localized "at", keeping the text
      // from the space before the method name. "   at A.B()" becomes " A.B()".
      int index = lineIn.IndexOf(' ', i);
      // A line with no space after its first word, including an empty one, is returned unchanged.
      if (index == -1)
      {
        //no space found
        return lineIn;
      }
      string unlocalized = lineIn.Substring(index, lineIn.Length - index);
      return unlocalized;
    }
    
    #endregion

  }


}

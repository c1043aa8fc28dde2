using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace MelveLor.Development.Services
{
   /// <summary>
   /// How serious a logged entry is. The names callers use for the same level are aliases.
   /// </summary>
   public enum ErrorType
   {
      Information = 0,
      Info = Information,
      INFO = Information,
      INFORMATION = Information,
      Normal = Information,
      Development = 1,
      Warning = 2,
      Error = 3,
      Severe = 4
   }

   /// <summary>
   /// The error log of the development tools. Each entry goes to the trace listeners and is
   /// appended to the log file: the file named by the environment variable MELVELOR_ERRLOG, or
   /// MelveLor/ErrLog.log in the temp folder.
   /// </summary>
   public static class ErrLog
   {
      private static readonly object _lock = new object();

      public static string LogFile
      {
         get
         {
            string file = Environment.GetEnvironmentVariable("MELVELOR_ERRLOG");
            return string.IsNullOrEmpty(file) ? Path.Combine(Path.GetTempPath(), "MelveLor", "ErrLog.log") : file;
         }
      }

      public static void Log(MethodBase method, string message, Exception exception, ErrorType errorType)
      {
         string where = method == null ? "" : (method.DeclaringType != null ? method.DeclaringType.FullName + "." : "") + method.Name;
         Write(errorType, where, message, exception);
      }

      public static void Log(MethodBase method, string message, Exception exception)
      {
         Log(method, message, exception, ErrorType.Error);
      }

      public static void Log(MethodBase method, string message, ErrorType errorType)
      {
         Log(method, message, null, errorType);
      }

      public static void Log(MethodBase method, string message)
      {
         Log(method, message, null, ErrorType.Information);
      }

      public static void Log(string module, string className, string methodName, string message)
      {
         Write(ErrorType.Error, module + ": " + className + "." + methodName, message, null);
      }

      private static void Write(ErrorType errorType, string where, string message, Exception exception)
      {
         StringBuilder line = new StringBuilder();
         line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append(' ').Append(errorType).Append(' ')
             .Append(where).Append(": ").Append(message);
         for (Exception e = exception; e != null; e = e.InnerException)
         {
            line.Append(" | ").Append(e.GetType().Name).Append(": ").Append(e.Message);
         }
         string text = line.ToString();
         Trace.WriteLine(text);
         try
         {
            lock (_lock)
            {
               string file = LogFile;
               string dir = Path.GetDirectoryName(file);
               if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
               File.AppendAllText(file, text + Environment.NewLine);
            }
         }
         catch (IOException)
         {
            // Logging must never break the caller.
         }
         catch (UnauthorizedAccessException)
         {
         }
      }
   }
}

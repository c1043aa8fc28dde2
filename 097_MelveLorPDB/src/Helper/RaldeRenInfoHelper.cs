using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using MelveLor.Development.Services;

namespace MelveLor.PDB.Helper
{
   /// <summary>
   /// Facts about the installation the development tools run in.
   /// </summary>
   public partial class RaldeRenInfo
   {
      /// <summary>
      /// The install folder: the environment variable RALDEREN_PATH, else the folder of this
      /// assembly.
      /// </summary>
      public string Path
      {
         get
         {
            string path = Environment.GetEnvironmentVariable("RALDEREN_PATH");
            return string.IsNullOrEmpty(path) ? System.IO.Path.GetDirectoryName(typeof(RaldeRenInfo).Assembly.Location) : path;
         }
      }

      /// <summary>
      /// The folder of the drivers, below the install folder.
      /// </summary>
      public string DriversPath
      {
         get { return System.IO.Path.Combine(Path, "Drivers"); }
      }

      /// <summary>
      /// The language of the installation's user interface.
      /// </summary>
      public CultureInfo Culture
      {
         get { return CultureInfo.CurrentUICulture; }
      }
   }

   /// <summary>
   /// Access to the installation facts and to the tools' global message display.
   /// </summary>
   public static class RaldeRenInfoHelper
   {
      private static readonly RaldeRenInfo _info = new RaldeRenInfo();

      public static RaldeRenInfo RaldeRenInfo
      {
         get { return _info; }
      }

      /// <summary>
      /// True when the file is an Access (Jet or ACE) database, told by its header. A file that
      /// can't be read gives false and the read error in ex.
      /// </summary>
      public static bool IsFileAccessDatabase(string fileName, out Exception ex)
      {
         ex = null;
         try
         {
            byte[] header = new byte[19];
            int read;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
               read = stream.Read(header, 0, header.Length);
            }
            if (read < header.Length) return false;
            string signature = System.Text.Encoding.ASCII.GetString(header, 4, 15);
            // The OleDb/DAO stand-in (stubs/OleDb, stubs/DAO) keeps Access files as SQLite files.
            return signature == "Standard Jet DB" || signature == "Standard ACE DB"
               || System.Text.Encoding.ASCII.GetString(header, 0, 15) == "SQLite format 3";
         }
         catch (Exception e)
         {
            ex = e;
            return false;
         }
      }

      /// <summary>
      /// Shows the exception to the user when the host runs a window (a message loop); without one
      /// it goes to the error log and the error output.
      /// </summary>
      public static void ShowGlobalMessageBox(Exception exception)
      {
         string text = exception.Message + (exception.InnerException != null ? Environment.NewLine + exception.InnerException.Message : "");
         if (Environment.UserInteractive && Application.MessageLoop)
         {
            MessageBox.Show(text, "RaldeRen", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         else
         {
            Console.Error.WriteLine(text);
         }
      }
   }

   /// <summary>
   /// A project could not be opened.
   /// </summary>
   [Serializable]
   public class RaldeRenProjectOpenException : Exception
   {
      public RaldeRenProjectOpenException(string projectPath, string projectName, string version, Exception innerException)
         : base(string.Format("The project '{0}' (version {1}) in '{2}' can not be opened: {3}", projectName, version, projectPath, innerException == null ? "" : innerException.Message), innerException)
      {
         ProjectPath = projectPath;
         ProjectName = projectName;
         Version = version;
      }

      public string ProjectPath { get; private set; }
      public string ProjectName { get; private set; }
      public string Version { get; private set; }
   }

   /// <summary>
   /// Project file access.
   /// </summary>
   public static class ProjectFileHelper
   {
      /// <summary>
      /// The OLE DB provider of Access project files.
      /// </summary>
      public const string Microsoft_OLEDB_ProviderName = "Microsoft.Jet.OLEDB.4.0";

      /// <summary>
      /// True when the file is write protected or can't be opened for writing; a missing file is
      /// not read-only.
      /// </summary>
      public static bool IsProjectFileReadOnly(string fileName)
      {
         if (!File.Exists(fileName)) return false;
         if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) != 0) return true;
         try
         {
            using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
            }
            return false;
         }
         catch (UnauthorizedAccessException)
         {
            return true;
         }
         catch (IOException)
         {
            return true;
         }
      }

      /// <summary>
      /// Opens the connection on the Access project file, read-only when asked.
      /// </summary>
      public static void OpenOleDbConnection(System.Data.Common.DbConnection connection, string fileName, bool readOnly)
      {
         connection.ConnectionString = "Provider=" + Microsoft_OLEDB_ProviderName + ";Data Source=" + fileName
            + (readOnly ? ";Mode=Read" : ";Mode=Share Deny None");
         connection.Open();
      }
   }
}

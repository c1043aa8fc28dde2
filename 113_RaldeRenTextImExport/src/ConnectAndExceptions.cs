using System;
using System.Windows.Forms;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport {
	public static class Connect
	{
		/// <summary>
		/// Start the text import/export with initial project file name (projectFileName).
		/// </summary>
		public static void Start(string projectFileName)
		{
			Connect.Start(projectFileName, (int)StartTypes.All);
		}

		public static void Start( string projectFileName, int startType ){ 
			// A new error-log notification replaces any previous one on every start, and the log
			// is cleared, so only errors from this run remain.
			Program.Notification = new NotificationToErrorLog();
			//=== clear error log:
			Program.Notification.ClearLog();

			(Program.Notification as NotificationToErrorLog).HelpFileName = Program.HelpFile;

			// Init runs after the notification target exists, so errors raised during
			// initialization reach the cleared log.
			Program.Init();
			
			//=== save called state:
			Program.HasGui = true;

			// ShowDialog blocks until the dialog closes; settings and configuration are written
			// only afterwards, so they reflect the final state of the session.
			FTextImExport.ShowDialog( projectFileName, (StartTypes)startType );

			/* to remember specific settings: 
			 * - the current start type as well as
			 * - the path and file name of the last opened project
			 * - the configuration of the Import/Export plugin itself
			*/
			Program.Settings.Write();
			// Both writes run only if the dialog returns normally; an exception from ShowDialog
			// skips them.
			Program.Configuration.Save();
		}


	}

	#region exceptions

	/// <summary> Exception for "Unbekanntes Dateiformat" </summary>
	public class UnknownFileTypeException: Exception{
		public UnknownFileTypeException( string fileName ): 
			base( TextRes.GetText( "exUnknownFileType", fileName ) ){}
	}

	/// <summary> Exception for unknown language</summary>
	public class UnknownLanguageException: Exception{
		/// <summary>
		/// Argument and LanguageName are kept as properties so callers can inspect them apart from
		/// the localized message.
		/// </summary>
		public UnknownLanguageException( string argument, string languageName ): 
			base( TextRes.GetText( "exUnknownLanguage", argument, languageName ) ){
			Argument = argument;
			LanguageName = languageName;
		}
		/// <summary> directory or file </summary>
		public string Argument { get; private set;}
		/// <summary> name of language </summary>
		public string LanguageName { get; private set;}
	}

	/// <summary> Exception for missing data </summary>
	public class MissingDataException: Exception{
		public MissingDataException( string dataName): 
			base( TextRes.GetText( "exMissingData", dataName ) ){}
	}

	/// <summary> Exception for table in db not found</summary>
	public class MissingTableException: Exception{
		public MissingTableException( string tableName): 
			base( TextRes.GetText( "exMissingTable", tableName ) ){}
	}

	/// <summary> Exception for column in db not found</summary>
	public class MissingColumnException: Exception{
		public MissingColumnException( string columnName): 
			base( TextRes.GetText( "exMissingColumn", columnName ) ){}
	}

	/// <summary> Exception for invalid template file </summary>
	public class InvalidExcelTemplateException: Exception{
		public InvalidExcelTemplateException(): 
			base( TextRes.GetText( "exInvalidTemplateFile" ) ){}
	}

	/// <summary>Exception for cancel pressed button</summary>
	public class CancelException: Exception{
		public CancelException(): 
			base( TextRes.GetText( "exFunctionCancelled" ) ){
		}
	}

	#endregion
}

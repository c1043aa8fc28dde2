using System;
using System.IO;
using System.Windows.Forms;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	/// <summary>
	/// Start of the Text Import/Export: without arguments or with -O it opens the dialog, else it
	/// runs the command line in the console (-E export, -I import, -H help).
	/// </summary>
	static class Program
	{
		public static INotification Notification { get; set; }

		public static Configuration Configuration { get; private set; }

		public static Settings Settings { get; private set; }

		public static bool HasGui { get; set; }

		public static string HelpFile
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RaldeRen.TextImExport.chm"); }
		}

		/// <summary>
		/// The configuration file lies with the error log, in the user's local application data.
		/// </summary>
		public static string ConfigurationFileName
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TORREREL GmbH", "RaldeRen 7", "RaldeRen.TextImExport.config");
			}
		}

		public static void Init()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(ConfigurationFileName));
			Configuration = ConfigurationFactory.Load(ConfigurationFileName, "RaldeRen.TextImExport.Configuration", Notification);
			Settings = Settings.Read();
		}

		[STAThread]
		static int Main(string[] args)
		{
			CommandLineCommand command = CommandLine.Analyse(args);
			if (command == CommandLineCommand.Open)
			{
				Application.EnableVisualStyles();
				Connect.Start(args.Length > 1 ? args[1] : string.Empty);
			}
			else
			{
				Notification = new NotificationToConsole();
				Init();
				CommandLine.RunConsole(command, args);
			}
			return Environment.ExitCode;
		}
	}
}

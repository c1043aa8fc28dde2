/*
 * Runs the tool's console mode: it reads a command and its arguments, exports texts from a project
 * file to translation files, imports translated texts back, or prints help. RunConsole is the
 * entry point for every command. It attaches a console, optionally sends all output to a log file,
 * reads the verbose flag, and then hands off to the export, import, help or unknown handler. The
 * export and import handlers follow the same order: parse the arguments, load the project (and,
 * for import, the import files), check the parameters against the project, log the arguments, run
 * the operation, then log a summary and per-file details. Error severity reaches the caller
 * through Environment.ExitCode, not through return values.
 */
namespace RaldeRen.TextImExport
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using RaldeRen.Tools;

  internal static class CommandLine
  {
    /// <summary>
    /// Template language limit for export. ExportCommand sets it from Exporter before calling
    /// CheckExportParameters, which reads it, so that order must stay.
    /// </summary>
    private static int _maxCountExportLanguages;
    /// <summary>
    /// Log file writer opened by SetConsoleOut when a LOG argument is present. RunConsole closes it
    /// after the command finishes; it stays null when no log file was requested.
    /// </summary>
    private static TextWriter _logFileWriter;

    /// <summary>
    /// Usage line for export, printed by help, by the unknown-command handler and when too few
    /// export arguments are given. Its order matches the fixed positions GetExportArguments reads:
    /// command, project, export file, file type, selection, then named Name:Value arguments.
    /// </summary>
    private const string CommandLineExport = "-E ProjectFileName ExportFileName FileType TextSelection Source:Language [Target:Language [Target:Language] ...] [Additional:Language [Additional:Language] ...] [SNE:SourceNotEmpty] [TG:TextGroups] [Flt:Flatten] [MF:MultiFiles] [CNT:ColumnNameType] [LPT:LanguagePlaceholderType] [VB:Verbose] [LOG[+]:LogFileName]";
    /// <summary>
    /// Usage line for import. Its fixed positions are command, project, import file and selection;
    /// the named arguments follow them.
    /// </summary>
    private const string CommandLineImport = "-I ProjectFileName ImportFileName TextSelection [Target:Language [Target:Language] ...] [ISL:IdenticalSourceLanguage] [CTP:CheckTextParameters] [VB:Verbose] [LOG[+]:LogFileName]";

    /// <summary>
    /// Maps the first argument to a command, ignoring case because of ToUpperInvariant, so "help",
    /// "-h" and "/?" all select Help. No arguments at all means Open, the same result as -O/ /O.
    /// Anything unrecognised returns Unknown, and RunConsole reports it.
    /// </summary>
    public static CommandLineCommand Analyse(string[] args)
    {
      if (args.Length == 0)
      {
        return CommandLineCommand.Open;
      }

      switch (args[0].ToUpperInvariant())
      {
        case "-E":
        case "/E":
          return CommandLineCommand.Export;
        case "-I":
        case "/I":
          return CommandLineCommand.Import;
        case "-H":
        case "/H":
        case "/?":
        case "-?":
        case "HELP":
        case "?":
        case "H":
          return CommandLineCommand.Help;
        case "-O":
        case "/O":
          return CommandLineCommand.Open;
        default:
          return CommandLineCommand.Unknown;
      }
    }

    /// <summary>
    /// Runs one command-line command in a console. The log-file redirect and the verbose flag are
    /// set before anything is logged, so the header lines and every later message go to the chosen
    /// output. It returns early, with nothing logged, only when the log file cannot be created.
    /// </summary>
    public static void RunConsole(CommandLineCommand command, string[] args)
    {
      // -1 asks Win32 AttachConsole to attach to the parent process's console, so output shows in
      // the calling shell. If there is no parent console, a new console window is allocated
      // instead.
      if (!NativeMethods.AttachConsole(-1))
      {
        NativeMethods.AllocConsole();
      }

      // Matching is case-sensitive and takes the first LOG argument found anywhere in args.
      // "LOG+:" means append, as handled in SetConsoleOut.
      var argument = args.FirstOrDefault(arg => arg.StartsWith("LOG:") || arg.StartsWith("LOG+:"));
      if (argument != null)
      {
        // If redirection fails, SetConsoleOut has already set exit code 4 and written the reason
        // to standard error, so no command runs.
        if (!SetConsoleOut(argument))
        {
          return;
        }
      }

      // Only the exact value "1" turns verbose on; any other VB value leaves the current setting
      // unchanged.
      argument = args.FirstOrDefault(arg => arg.StartsWith("VB:"));
      if (argument != null)
      {
        if (argument.Substring(3) == "1")
        {
          Program.Notification.Verbose = true;
        }
      }

      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("lblProgramName"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("lblCommandLine"));
      // Echoes the raw command line so a log file records exactly what was run.
      Program.Notification.Journalize(JournalizeType.Information, string.Join(" ", args));

      switch (command)
      {
        case CommandLineCommand.Export:
          ExportCommand(args);
          break;
        case CommandLineCommand.Import:
          ImportCommand(args);
          break;
        case CommandLineCommand.Help:
          HelpCommand();
          break;
        default:
          UnknownCommand(args);
          break;
      }

      // Closing the writer flushes buffered log output to disk. Without it, the end of the log
      // could be lost.
      _logFileWriter?.Close();
      NativeMethods.FreeConsole();
    }

    /// <summary>
    /// Export flow. It parses the arguments, loads the project named in args[1], checks the
    /// parameters, and applies the text-group selection. It then exports and logs the counts plus
    /// any per-text problems. Each failure is logged and ends the method without an exception.
    /// </summary>
    private static void ExportCommand(string[] args)
    {
      ExportParameters exportParameters = GetExportArguments(args);
      if (exportParameters is null)
      {
        return;
      }

      var projectFile = new ProjectFile(args[1]);
      try
      {
        projectFile.Load();
      }
      catch (UnknownFileTypeException)
      {
        Program.Notification.Journalize(JournalizeType.Error, string.Empty);
        return;
      }
      catch (Exception ex)
      {
        Program.Notification.Journalize(TextRes.GetText("MsgReadProjectFile"), ex);
        return;
      }

      // Must run before CheckExportParameters, which compares language counts against this limit.
      _maxCountExportLanguages = Exporter.GetTemplateLanguagesCount();

      // The check result is stored but acted on only after the arguments are logged. This way a
      // rejected run still shows the parameters as parsed and completed.
      bool isParameterError = !CheckExportParameters(exportParameters, projectFile);
      projectFile.TextGroups.SelectGroups(exportParameters.SelectedTextGroupNames);
      // Replaces the requested group names with the names the project actually selected. The
      // logged arguments and the group count in the summary therefore reflect the real selection.
      exportParameters.SelectedTextGroupNames = projectFile.TextGroups.GetSelectedGroupNames();

      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("lblArguments"));
      Program.Notification.Journalize(JournalizeType.Information, exportParameters.ToString());
      if (isParameterError)
      {
        return;
      }

      try
      {
        var projectFileName = Path.GetFileName(projectFile.FullFileName);
        FileInfoCollection fileInfos = Exporter.Export(exportParameters, projectFile, projectFileName);

        int projectFileTextCount = projectFile.Texts.Count;
        // Number of selected groups; the total group count of the project is passed separately in
        // the success message.
        int projectFileTextGroupCount = exportParameters.SelectedTextGroupNames.Count;
        int exportTextCount = fileInfos.TotalTextCount;
        // Adds up the errors across all written files. For example, two files with 3 and 0 errors
        // give 3, which triggers the warning and the detailed listing.
        int exportErrorCount = fileInfos.Sum(fileInfo => fileInfo.Errors.Count);

        Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("lblResult"));
        // Verbose is forced on so the result summary always appears, even without VB:1.
        Program.Notification.Verbose = true;
        Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgExportSuccessful", exportTextCount, projectFileTextCount, projectFileTextGroupCount, projectFile.TextGroups.Count));

        JournalizeSuccessData(fileInfos);

        if (exportErrorCount != 0)
        {
          Program.Notification.Journalize(JournalizeType.Warning, TextRes.GetText("MsgExportErrors", exportErrorCount));
          JournalizeErrorData(fileInfos);
        }
      }
      catch (Exception ex)
      {
        Program.Notification.Journalize(TextRes.GetText("MsgExportTexts"), ex);
      }
    }

    /// <summary>
    /// Import flow. It parses the arguments, loads the project (args[1]) and the import file(s)
    /// (args[2]), checks them against each other, runs Importer.Import, and logs a summary. Like
    /// export, it logs the parsed arguments before acting on a failed check.
    /// </summary>
    private static void ImportCommand(string[] args)
    {
      ImportParameters importParameters = GetImportArguments(args);
      if (importParameters is null)
      {
        return;
      }

      var projectFile = new ProjectFile(args[1]);
      try
      {
        projectFile.Load();
      }
      catch (Exception ex)
      {
        Program.Notification.Journalize(TextRes.GetText("MsgReadProjectFile"), ex);
        return;
      }

      ImportFileCollection importFiles;
      try
      {
        // The import files are loaded before the parameter check because that check needs their
        // source and target languages.
        importFiles = ImportFileCollection.Load(args[2]);
      }
      catch (Exception ex)
      {
        Program.Notification.Journalize(TextRes.GetText("MsgReadImportFile"), ex);
        return;
      }

      bool isParameterError = !CheckImportParameters(importParameters, projectFile, importFiles);

      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("lblArguments"));
      Program.Notification.Journalize(JournalizeType.Information, importParameters.ToString());
      if (isParameterError)
      {
        return;
      }

      try
      {
        Importer.Import(projectFile, importFiles, importParameters);

        // The largest per-file text count is reported next to the total. For example, files with
        // 120 and 80 texts give 120 and 200.
        int importFileTextCount = importFiles.Max(importFile => importFile.Texts.Count);
        int importFileTotalTextCount = importFiles.TotalTextCount;
        int importErrorCount = importFiles.Sum(importFile => importFile.Errors.Count);

        Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("lblResult"));
        // Forced on so the import summary is shown whether or not VB:1 was given.
        Program.Notification.Verbose = true;
        Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgImportSuccessful", importFileTotalTextCount, importFileTextCount));

        JournalizeSuccessData(importFiles);

        if (importErrorCount != 0)
        {
          Program.Notification.Journalize(JournalizeType.Warning, TextRes.GetText("MsgImportErrors", importErrorCount, importFileTextCount));
          JournalizeErrorData(importFiles);
        }
      }
      catch (Exception ex)
      {
        Program.Notification.Journalize(TextRes.GetText("MsgImportTexts"), ex);
      }
    }

    /// <summary>
    /// Prints the full help text: program name, both usage lines, and one explanation per argument,
    /// ending with the exit codes. Verbose is turned on first so none of it is filtered.
    /// </summary>
    private static void HelpCommand()
    {
      Program.Notification.Verbose = true;
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("lblProgramName"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgProgramInfo"));
      Program.Notification.Journalize(JournalizeType.Information, CommandLineExport);
      Program.Notification.Journalize(JournalizeType.Information, CommandLineImport);
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoProjectFileName"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoExportFileName"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoImportFileName"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoFileType"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoTextSelectionExport"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoTextSelectionImport"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoSource"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoTarget"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoLanguage"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoSourceNotEmpty"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoTextGroups"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoFlatten"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoMultiFiles"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoColumnNameType"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoLanguagePlaceholderType"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoIdenticalSourceLanguage"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoCheckTextParameters"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoVerbose"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoLogFile"));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgInfoExitCodes"));
    }

    /// <summary>
    /// Reports the unrecognised first argument as argument 1 and shows both usage lines as the
    /// expected forms.
    /// </summary>
    private static void UnknownCommand(string[] args)
    {
      Program.Notification.Verbose = true;
      Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", 1, args[0]));
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgExpecting", string.Empty));
      Program.Notification.Journalize(JournalizeType.Information, CommandLineExport);
      Program.Notification.Journalize(JournalizeType.Information, CommandLineImport);
      Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgMoreInfo"));
    }

    /// <summary>
    /// Builds ExportParameters from the fixed positions args[2] to args[4] and the named Name:Value
    /// arguments from position 5 on. It returns null after logging the reason on the first invalid
    /// argument. Positions in messages are 1-based, so args[3] is reported as argument 4.
    /// </summary>
    private static ExportParameters GetExportArguments(string[] args)
    {
      var exportParameters = new ExportParameters();

      // At least six entries are required: the command, four fixed values and at least one named
      // argument, normally Source.
      if (args.Length < 6)
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidNumberOfCommandLineArguments"));
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", string.Empty));
        Program.Notification.Journalize(JournalizeType.Error, CommandLineExport);
        return null;
      }

      exportParameters.FileName = args[2];
      try
      {
        // Enum.Parse with ignoreCase accepts any casing of the type name. Any parse failure is
        // caught and reported together with the list of accepted names.
        exportParameters.FileType = (FileTypeImExport)Enum.Parse(typeof(FileTypeImExport), args[3], true);
      }
      catch
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", 4, args[3]));
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "Excel|ExcelX|Text|Xliff"));
        return null;
      }
      try
      {
        exportParameters.TextSelection = (ExportSelection)Enum.Parse(typeof(ExportSelection), args[4], true);
      }
      catch
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", 5, args[4]));
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "AllTexts|EmptyTexts"));
        return null;
      }

      // Named arguments may appear in any order. A repeated Source overwrites the earlier one,
      // while repeated Target, Additional and TG entries accumulate.
      for (int i = 5; i < args.Length; i++)
      {
        string arg = args[i];
        // The name ends at the first colon, so a value that itself contains colons, such as a
        // drive path in LOG:C:\x.log, stays whole. A leading colon or no colon at all is rejected.
        int index = arg.IndexOf(':');
        if (index <= 0)
        {
          Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
          Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpectingArgumentSyntax"));
          return null;
        }

        string name = arg.Substring(0, index);
        string value = arg.Substring(index + 1);
        switch (name)
        {
          case "Source":
            exportParameters.SourceLanguage = Language.TryGetLanguage(value);
            // TryGetLanguage signals an unknown language by returning Language.Empty, so that
            // sentinel is checked here and not null.
            if (exportParameters.SourceLanguage == Language.Empty)
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgUnknownLanguage"));
              return null;
            }

            break;
          case "Target":
            Language targetLanguage = Language.TryGetLanguage(value);
            if (targetLanguage == Language.Empty)
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgUnknownLanguage"));
              return null;
            }

            exportParameters.TargetLanguages.Add(targetLanguage);
            break;
          case "Additional":
            Language additionalLanguage = Language.TryGetLanguage(value);
            if (additionalLanguage == Language.Empty)
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgUnknownLanguage"));
              return null;
            }

            exportParameters.AdditionalLanguages.Add(additionalLanguage);
            break;
          case "TG":
            // Several groups are given separated by semicolons, for example TG:Menu;Dialogs adds
            // two names.
            string[] names = value.Split(';');
            exportParameters.SelectedTextGroupNames.AddRange(names);
            break;
          // Switch flags accept only "0" or "1"; anything else, including an empty value, is
          // rejected.
          case "SNE":
            if (value == "0")
            {
              exportParameters.SourceNotEmpty = false;
            }
            else if (value == "1")
            {
              exportParameters.SourceNotEmpty = true;
            }
            else
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "SNE:0|1"));
              return null;
            }

            break;
          case "Flt":
            if (value == "0")
            {
              exportParameters.FlattenHierarchy = false;
            }
            else if (value == "1")
            {
              exportParameters.FlattenHierarchy = true;
            }
            else
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "Flt:0|1"));
              return null;
            }

            break;
          case "MF":
            if (value == "0")
            {
              exportParameters.MultiFiles = false;
            }
            else if (value == "1")
            {
              exportParameters.MultiFiles = true;
            }
            else
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "MF:0|1"));
              return null;
            }

            break;
          case "CNT":
            try
            {
              exportParameters.ColumnNameType = (ColumnNameType)Enum.Parse(typeof(ColumnNameType), value, true);
            }
            catch
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "CNT:Llcid|SourceTarget"));
              return null;
            }

            break;
          case "LPT":
            try
            {
              exportParameters.LanguagePlaceholderType = (LanguagePlaceholderType)Enum.Parse(typeof(LanguagePlaceholderType), value, true);
            }
            catch
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "LPT:Lcid|Name|ThreeLetterWindowsLanguageName"));
              return null;
            }

            break;
          // These were already handled in RunConsole. They are accepted here only so they are not
          // reported as unknown.
          case "VB":
          case "LOG":
          case "LOG+":
            break;
          // Unknown names are matched case-sensitively, so "target:de" ends up here rather than in
          // the Target case.
          default:
            Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgUnknownCommandLineArgument", i + 1, arg));
            return null;
        }
      }

      return exportParameters;
    }

    /// <summary>
    /// Builds ImportParameters from args[3], the selection, and the named arguments from position 5
    /// on (index 4). The project and import file paths (args[1], args[2]) are read directly by
    /// ImportCommand.
    /// </summary>
    private static ImportParameters GetImportArguments(string[] args)
    {
      var importParameters = new ImportParameters();

      // Four entries are the minimum: the command, project, import file and selection. Named
      // arguments are optional for import.
      if (args.Length < 4)
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidNumberOfCommandLineArguments"));
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", string.Empty));
        Program.Notification.Journalize(JournalizeType.Error, CommandLineImport);
        return null;
      }

      try
      {
        importParameters.TextSelection = (ImportSelection)Enum.Parse(typeof(ImportSelection), args[3], true);
      }
      catch
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", 4, args[3]));
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "AllTexts|EmptyTexts"));
        return null;
      }

      for (int i = 4; i < args.Length; i++)
      {
        string arg = args[i];
        int index = arg.IndexOf(':');
        if (index <= 0)
        {
          Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
          Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpectingArgumentSyntax"));
          return null;
        }

        string name = arg.Substring(0, index);
        string value = arg.Substring(index + 1);
        switch (name)
        {
          case "Target":
            Language targetLanguage = Language.TryGetLanguage(value);
            if (targetLanguage == Language.Empty)
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgUnknownLanguage"));
              return null;
            }

            importParameters.TargetLanguages.Add(targetLanguage);
            break;
          case "ISL":
            if (value == "0")
            {
              importParameters.CheckOnIdenticalSourceLanguage = false;
            }
            else if (value == "1")
            {
              importParameters.CheckOnIdenticalSourceLanguage = true;
            }
            else
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "ISL:0|1"));
              return null;
            }

            break;
          case "CTP":
            if (value == "0")
            {
              importParameters.CheckTextParameters = false;
            }
            else if (value == "1")
            {
              importParameters.CheckTextParameters = true;
            }
            else
            {
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgInvalidCommandLineArgument", i + 1, arg));
              Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgExpecting", "CTP:0|1"));
              return null;
            }

            break;
          case "VB":
          case "LOG":
          case "LOG+":
            break;
          default:
            Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgUnknownCommandLineArgument", i + 1, arg));
            return null;
        }
      }

      return importParameters;
    }

    /// <summary>
    /// Redirects both Console.Out and Console.Error to one file, so errors and normal messages are
    /// interleaved in a single log. On failure it writes to the still-unredirected standard error,
    /// sets exit code 4 and returns false.
    /// </summary>
    private static bool SetConsoleOut(string argument)
    {
      try
      {
        bool append = false;
        string path = string.Empty;
        if (argument.StartsWith("LOG:"))
        {
          // Strips the "LOG:" prefix (4 characters) or the "LOG+:" prefix (5 characters), leaving
          // the file path; the plus form opens the file for appending.
          path = argument.Substring(4);
        }
        else if (argument.StartsWith("LOG+:"))
        {
          path = argument.Substring(5);
          append = true;
        }

        _logFileWriter = new StreamWriter(path, append);
        Console.SetOut(_logFileWriter);
        Console.SetError(_logFileWriter);
        return true;
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(TextRes.GetText("MsgCannotCreateLogFile"));
        Console.Error.WriteLine("  " + ex.Message);
        Environment.ExitCode = 4;
        return false;
      }
    }

    /// <summary>
    /// Validates export parameters against the loaded project and fills in defaults. A source
    /// language is required and must belong to the project, and every given target must exist. No
    /// targets means all project languages. For Excel it enforces the template language limit, and
    /// multi-file output needs a {language} placeholder in the file name.
    /// </summary>
    private static bool CheckExportParameters(ExportParameters exportParameters, ProjectFile projectFile)
    {
      if (exportParameters.SourceLanguage == Language.Empty)
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgNoSourceLanguageSpecified"));
        return false;
      }

      if (!projectFile.Languages.Contains(exportParameters.SourceLanguage))
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgProjectDoesNotContainSourceLanguage", exportParameters.SourceLanguage));
        return false;
      }

      // The first unknown target is removed and logged as a warning, and the check then fails at
      // once. Any later unknown targets are therefore not reported in the same run.
      foreach (var targetLanguage in exportParameters.TargetLanguages)
      {
        if (!projectFile.Languages.Contains(targetLanguage))
        {
          exportParameters.TargetLanguages.Remove(targetLanguage);
          Program.Notification.Journalize(JournalizeType.Warning, TextRes.GetText("MsgProjectDoesNotContainTargetLanguage", targetLanguage));
          return false;
        }
      }

      if (exportParameters.TargetLanguages.Count == 0)
      {
        foreach (Language language in projectFile.Languages)
        {
          exportParameters.TargetLanguages.Add(language);
        }
      }

      if (exportParameters.FileType == FileTypeImExport.Excel)
      {
        if (exportParameters.MultiFiles)
        {
          // In multi-file mode each file holds the source, one target and the additional
          // languages, so additional + 2 must fit. With a limit of 5, at most 3 additional
          // languages are allowed.
          if (exportParameters.AdditionalLanguages.Count + 2 > _maxCountExportLanguages)
          {
            Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgMaximumCountAdditionalLanguages", _maxCountExportLanguages - 2));
            return false;
          }
        }
        else
        {
          // In single-file mode the source plus all targets share one sheet. With a limit of 5, at
          // most 4 targets fit.
          if (exportParameters.TargetLanguages.Count + 1 > _maxCountExportLanguages)
          {
            Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgMaximumCountTargetLanguages", _maxCountExportLanguages - 1));
            return false;
          }
        }
      }

      if (exportParameters.MultiFiles)
      {
        // Each language gets its own file, so the name needs the literal {language} placeholder to
        // tell the files apart, for example texts_{language}.xlsx.
        if (!exportParameters.FileName.Contains("{language}"))
        {
          Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgMissingLanguagePlaceholder"));
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Validates import parameters. The import source language must equal the project's development
    /// language, and targets default to those found in the import files. Targets the project lacks
    /// are dropped with an information message, and the import fails only if no target remains or
    /// the project lacks the source language.
    /// </summary>
    private static bool CheckImportParameters(ImportParameters importParameters, ProjectFile projectFile, ImportFileCollection importFiles)
    {
      if (projectFile.DevelopmentLanguage != importFiles.SourceLanguage)
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgDifferentLanguagesImport", projectFile.DevelopmentLanguage, importFiles.SourceLanguage));
        return false;
      }

      if (importParameters.TargetLanguages.Count == 0)
      {
        importParameters.TargetLanguages = importFiles.TargetLanguages;
      }

      // ToList takes a snapshot so items can be removed from TargetLanguages inside the loop. For
      // example, requested de and fr against a project with en and de leaves only de.
      foreach (var targetLanguage in importParameters.TargetLanguages.ToList())
      {
        if (!projectFile.Languages.Contains(targetLanguage))
        {
          importParameters.TargetLanguages.Remove(targetLanguage);
          Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgProjectDoesNotContainTargetLanguage", targetLanguage));
        }
      }

      if (importParameters.TargetLanguages.Count == 0)
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgNoTargetLanguageSpecified"));
        return false;
      }

      if (!projectFile.Languages.Contains(importFiles.SourceLanguage))
      {
        Program.Notification.Journalize(JournalizeType.Error, TextRes.GetText("MsgProjectDoesNotContainSourceLanguage", importFiles.SourceLanguage));
        return false;
      }

      return true;
    }

    /// <summary>
    /// Logs one line per file and language with the number of texts handled. A file with three
    /// languages produces three lines.
    /// </summary>
    private static void JournalizeSuccessData(IEnumerable<FileInfo> fileInfos)
    {
      foreach (var fileInfo in fileInfos)
      {
        foreach (KeyValuePair<Language, int> textCount in fileInfo.TextCounts)
        {
          Program.Notification.Journalize(JournalizeType.Information, TextRes.GetText("MsgSuccessData", Path.GetFileName(fileInfo.FileName), textCount.Value, textCount.Key));
        }
      }
    }

    /// <summary>
    /// Groups problems by state: for each TextState in enum value order it logs the state text once
    /// and then every matching error from every file. The output is ordered by state across files,
    /// not file by file. It also raises the exit code according to severity.
    /// </summary>
    private static void JournalizeErrorData(IEnumerable<FileInfo> fileInfos)
    {
      foreach (TextState state in Enum.GetValues(typeof(TextState)))
      {
        bool wasStateJournalized = false;
        foreach (var fileInfo in fileInfos)
        {
          foreach (TextError error in fileInfo.Errors)
          {
            if (error.State == state)
            {
              JournalizeType journalizeType = JournalizeType.Information;

              switch (state)
              {
                case TextState.TextMaybeTruncated:
                case TextState.TargetNotEmpty:
                case TextState.TextDefinitionNoMoreExisting:
                case TextState.GroupDefinitionNoMoreExisting:
                  journalizeType = JournalizeType.Warning;
                  // Warning states raise the exit code to 1 only when it is still 0, so an earlier
                  // error code of 2 is never lowered.
                  if (Environment.ExitCode == 0)
                  {
                    Environment.ExitCode = 1;
                  }

                  break;
                case TextState.UnexpectedError:
                case TextState.TextTooLong:
                case TextState.TextPathTooLong:
                case TextState.DataSetTooLong:
                case TextState.SourceTextsDifferent:
                case TextState.TextParameterError:
                  journalizeType = JournalizeType.Error;
                  // Error states always set 2, overriding any warning code, whatever order the
                  // states are visited in.
                  Environment.ExitCode = 2;
                  break;
              }

              // The state heading is printed only before the first error of that state. The flag
              // is reset for each state in the outer loop.
              if (!wasStateJournalized)
              {
                Program.Notification.Journalize(journalizeType, error.StateText);
                wasStateJournalized = true;
              }

              // Each line names the file, the text's path and name split from its full name, the
              // language and the text itself.
              Program.Notification.Journalize(journalizeType, TextRes.GetText("MsgErrorData", Path.GetFileName(fileInfo.FileName), LocalizableText.GetPath(error.FullName), LocalizableText.GetName(error.FullName), error.Language, error.Text));
            }
          }
        }
      }
    }
  }
}

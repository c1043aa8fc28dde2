/*
 * Turns the historical logbook file into display entries. GetLogbook finds the file through the
 * LEM service provider and lets the reader parse it. For every item it asks the parser for
 * timestamp, component, target group, event and instance ids, looks up the error text in the given
 * dictionary through LXDService and fills its %-placeholders from the item's parameters. Init has
 * to run first because it creates the Logbook list; each GetLogbook call clears and refills that
 * same list and returns it, so a previously returned reference changes too.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using RaldeRen.Runtime.LanguageServer;
using FAST.UI.Logbook.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Service.Provider.Contracts;

namespace FAST.UI.Logbook
{
    /// <summary>
    /// This class contains methods to get LXD dependent log book entries.
    /// </summary>
    public class LogbookService : ILogbookService
    {
        private readonly ILEMServiceProvider _lemServiceProvider;
        private readonly ILogbookReader _logbookReader;
        private readonly ILogbookItemParser _logbookItemParser;
        private readonly ILogger _logger;

        /// <summary>
        /// Gets/Sets the logbook with text parameter included.
        /// </summary>
        public List<ILogbookEntry> Logbook { get; set; }

        /// <summary>
        /// Gets/Sets the number of the logbook entries
        /// </summary>
        public uint NumberOfLogbookEntries { get; set; }

        /// <summary>
        /// Gets/Sets the lxd service to get the texts from LXD files.
        /// </summary>
        public ILXDService LXDService { get; set; }

        public LogbookService(ILogger logger, ILXDService lxdService, ILEMServiceProvider lemServiceProvider, ILogbookReader logbookReader, ILogbookItemParser logbookItemParser)
        {
            _logger = logger;
            LXDService = lxdService;
            _lemServiceProvider = lemServiceProvider;
            _logbookReader = logbookReader;
            _logbookItemParser = logbookItemParser;
        }

        /// <summary>
        /// initial all data when start drive
        /// </summary>
        public void Init()
        {
            // GetLogbook clears and fills this list, so it requires the list to exist.
            Logbook = new List<ILogbookEntry>();
        }

        /// <summary>
        /// Provides the log book.
        /// </summary>
        /// <returns>IList with the log book entries.</returns>
        public IList<ILogbookEntry> GetLogbook(IDictionary<string, string> lxdErrorDictionary, ILanguageServer languageServer)
        {
            Logbook.Clear();

            // Without error texts no file is read at all and the list stays empty.
            if (lxdErrorDictionary.Count == 0)
                return Logbook;

            // The culture returned by the reader is used below to format the lookup ids.
            CultureInfo cultureInfo = _logbookReader.SetCultureInfo(CultureInfo.CurrentCulture);

            // A "file:\" prefix is stripped from the configured directory, the file name acts as a
            // search pattern and only the first match is read; no match returns an empty list.
            string filePath = Directory.GetFiles(_lemServiceProvider.LEMHistoricalLogbookFileDirectory.Replace("file:\\", ""), _lemServiceProvider.LEMHistoricalLogbookFileName).FirstOrDefault();
            if (string.IsNullOrEmpty(filePath))
                return Logbook;

            // FileShare.ReadWrite lets the file stay open for writing elsewhere while it is read
            // here.
            using (Stream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                _logger?.Log("GetLogbook ReadLogFile before");
                _logbookReader.ReadLogFile(stream);
                _logger?.Log("GetLogbook ReadLogFile after");
                // Taken from the reader after reading, so it reflects this file.
                NumberOfLogbookEntries = _logbookReader.NumberOfLogbookEntries;

                _logbookItemParser.SetCultureInfo(CultureInfo.CurrentCulture);

                // A file with no items returns the empty list.
                if (this._logbookReader.Logbook.Items?.Count() == 0)
                    return Logbook;

                _logger?.Log(string.Format("Fill LocalizableTexts List (Number of Log-Entries: {0} Number of filtered Log-Entries {1}", _logbookReader.NumberOfLogbookEntries, _logbookReader.Logbook.Items?.Count()));

                _logger?.Log("GetLogbook fill localizableTexts before");
                IEnumerable<string> localizableTexts = _logbookReader.Logbook.Items.Select(logbookItem => string.Format("AlarmSystem.ValueTypes.Err_{0}.Err_{1}_{2}Text", logbookItem.TextListId, logbookItem.TextListId, logbookItem.EventId));
                _logger?.Log("GetLogbook fill localizableTexts after");

                _logger?.Log("GetLogbook add LogbookItems before");
                foreach (ILogbookItem logbookItem in _logbookReader.Logbook.Items)
                {
                    string instanceId = _logbookItemParser.GetInstanceID(logbookItem, _logbookReader.Logbook.LogbookFileVersion);
                    DateTime timeStamp = _logbookItemParser.GetTimeBaseType(logbookItem);
                    ushort componentId = _logbookItemParser.GetCounterBaseType(logbookItem, _logbookReader.Logbook.LogbookFileVersion);
                    Byte severity = logbookItem.Severity;
                    uint entryNumber = logbookItem.EntryNumber;
                    string eventId = _logbookItemParser.GetEventId(logbookItem);

                    // The id has the same "Err_{textList}.{entry}" form as the dictionary keys, so
                    // TextListId 5 and EventId 12 give "Err_5.12".
                    string id = string.Format(cultureInfo, "Err_{0}.{1}", logbookItem.TextListId, logbookItem.EventId);

                    String errorText = this.LXDService.GetErrorText(id, lxdErrorDictionary);

                    // Null or empty texts are stored as they are; only texts containing '%' go
                    // through parameter replacement.
                    if (!string.IsNullOrEmpty(errorText))
                    {
                        if (errorText.Contains("%"))
                        {
                            errorText = this.LXDService.ReplaceParameters(errorText, logbookItem);
                        }
                    }

                    ushort layer = logbookItem.Layer;

                    Byte targetGroup = _logbookItemParser.GetTargetGroupBaseType(logbookItem, _logbookReader.Logbook.LogbookFileVersion);

                    // The raw parameters and text list id are kept next to the expanded text.
                    Logbook.Add(new LogbookEntry
                    {
                        T = timeStamp,
                        C = componentId,
                        TG = targetGroup,
                        E = eventId,
                        ID = instanceId,
                        ET = errorText,
                        S = severity,
                        L = layer,
                        NR = entryNumber,
                        P = logbookItem.Parameters,
                        TLID = logbookItem.TextListId
                    });
                }
                _logger?.Log("GetLogbook add LogbookItems after");
            }
            return Logbook;
        }
    }
}

/*
 * Connects the UI to the LEM alarm and logbook services and builds text-lookup tables from the
 * device description. Init starts watching the historical-logbook export file and fills the LXD
 * list from the LDP package when that file exists. It then derives three dictionaries from that
 * list: error texts, logbook target-group texts, and one target-group mapping. Current alarms
 * arrive as XML strings, which are deserialized and published through LEMCurrentAlarmsChanged. For
 * the historical logbook, native calls export or delete the logbook, and the watcher's FileChanged
 * handler reads the exported bytes and raises LEMHistoricalLogbookChanged. The dictionaries and
 * the watcher subscription exist only after Init has run.
 */
using FAST.UI.Communication.FileSystemWatcher.Contracts;
using FAST.UI.DataProcessing.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Service.Provider.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace FAST.UI.Service.Provider
{
    public class LEMServiceProvider : ILEMServiceProvider
    {
        private readonly ILogger _logger;
        private readonly IFileWatcherService _lemHistoricalLogbookWatcherService;
        private readonly ILXDServiceProvider _lxdService;

        public event EventHandler<LEMCurrentAlarmsChangedEventArgs> LEMCurrentAlarmsChanged;
        public event EventHandler<LEMHistoricalLogbookChangedEventArgs> LEMHistoricalLogbookChanged;
        /// <summary>
        /// Set by Init to the LXD service's element list; it and the three dictionaries below stay
        /// null until Init runs.
        /// </summary>
        public IList<XElement> LXDList { get; set; }
        public Dictionary<string, string> ErrorDictionary { get; set; }
        public Dictionary<string, string> LogbookTargetGroupsDictionary { get; set; }
        public Dictionary<string, int> LanrovelTargetGroupMapping { get; set; }
        public string LXDFileName { get; set; } = "";
        public string LXDFileDirectory { get; set; } = "";

        /// <summary>
        /// Fixed location of the device-description package; Init reads it only if the file exists.
        /// </summary>
        public string LDPFileName { get; } = "PTADeviceDescription.lpk";
        public string LDPFileDirectory { get; } = "/tmp/SoftPlcParameter";
        public FAST.UI.LEM.Contracts.ILEM LEMCurrentAlarms { get; set; }
        public byte[] LEMHistoricalLogbook { get; set; }
        public string LEMHistoricalLogbookFileName { get; } = "EASYUILogDataExport.bin";
        public string LEMHistoricalLogbookFileDirectory { get; } = "/tmp/LogBook/Export";
        /// <summary>
        /// Mutable copy of the export directory, passed by ref to InitFileSystem, which may change
        /// it; the public LEMHistoricalLogbookFileDirectory keeps its initial value.
        /// </summary>
        private string _lemHistoricalLogbookFileDirectory = "/tmp/LogBook/Export";
        private string _lemHistoricalLogbookFilePath = "";
        /// <summary>
        /// One args instance is reused for every file change, so each change overwrites
        /// LEMHistoricalLogbook on the same object earlier subscribers received.
        /// </summary>
        private readonly LEMHistoricalLogbookChangedEventArgs _historicalLogbookChangedEventArgs =
            new LEMHistoricalLogbookChangedEventArgs();

        public bool LEMServiceActive { get; set; } = false;
        /// <summary>
        /// Only stores the logger, LXD service and watcher; no file or native work happens until
        /// Init.
        /// </summary>
        public LEMServiceProvider(ILogger logger, IFileHandling fileHandling, IArrayHandling arrayHandling,
            IFileWatcherService fileWatcherService, ILXDServiceProvider lxdService)
        {
            _logger = logger;
            _lxdService = lxdService;
            _lemHistoricalLogbookWatcherService = fileWatcherService;
        }
        public async Task<bool> Init()
        {
            // The watcher is started only if InitFileSystem succeeds, and it uses the directory
            // that call may have rewritten.
            if (_lemHistoricalLogbookWatcherService.InitFileSystem(LEMHistoricalLogbookFileName, ref _lemHistoricalLogbookFileDirectory, ref _lemHistoricalLogbookFilePath))
            {
                _lemHistoricalLogbookWatcherService.InitFileSystemWatcher(LEMHistoricalLogbookFileName, _lemHistoricalLogbookFileDirectory);
            }
            // This subscription is added even when InitFileSystem returned false; every call to
            // Init attaches one more handler.
            _lemHistoricalLogbookWatcherService.FileChanged += new EventHandler<FileChangedEventArgs>(LEMHistoricalLogbookWatcherService_FileChanged);
            _lxdService.InitLXDList();
            // The existence check and LDP extraction run on the thread pool; with
            // ConfigureAwait(false), the dictionary filling below may continue on a pool thread
            // rather than the caller's context.
            await Task.Run(() =>
            {
                _logger.Log($"ExtractLDPAndFillLXDList before ", LogType.Debug);
                if (File.Exists(Path.Combine(LDPFileDirectory, LDPFileName)))
                {
                    _lxdService.ExtractLDPAndFillLXDList(Path.Combine(LDPFileDirectory, LDPFileName), _lxdService.LXD);
                }
                _logger.Log($"ExtractLDPAndFillLXDList after", LogType.Debug);
            }).ConfigureAwait(false);

            LXDList = _lxdService.XElementList;
            _logger.Log($" LEMServiceProvider Init successfully - LXDList Count : {LXDList?.Count} ", LogType.Debug);

            IEnumerable<XElement> deviceList = _lxdService.XElementList;
            // Walks each list element's Device children, then their ErrorList children, then every
            // child of those; all later lookups are built from this sequence.
            IEnumerable<XElement> errors = deviceList.Elements().Where(x => x.Name == "Device").Elements().Where(y => y.Name == "ErrorList").Elements();
            IEnumerable<XElement> logbookTargetGroups = errors.Where(y => y.Name == "LogbookTargetGroups").Elements();
            // Only the attributes of the last element inside the LogbookTargetGroups elements are
            // used; this is null when there is no such element, which skips the mapping step.
            IEnumerable<XAttribute> lanrovelTargetGroupMappingAttributes = logbookTargetGroups.LastOrDefault()?.Attributes();
            ErrorDictionary = new Dictionary<string, string>();
            _logger.Log($" Fill Error Dictionary before ", LogType.Debug);
            foreach (XElement element in errors)
            {
                // Elements without RID are skipped; with several equal keys, the first element's
                // text is kept.
                if (element.Attribute("RID") == null) continue;
                // An RID containing a dot is used as the key as is, e.g. RID "Err_3000.17" maps
                // directly to the element's text.
                if (element.Attribute("RID").Value.Contains("."))
                {
                    if (!ErrorDictionary.ContainsKey(element.Attribute("RID").Value))
                    {
                        ErrorDictionary.Add(element.Attribute("RID").Value, element.Value);
                    }
                }
                else
                {
                    // Otherwise the key is built from TextRefID (default "8201") and Number. For
                    // example, TextRefID "3000" and Number "17" give "Err_3000.17". Such elements
                    // must carry a Number attribute, or Init throws here.
                    string TextRefID = "8201";
                    if (element.Attribute("TextRefID") != null)
                    {
                        TextRefID = element.Attribute("TextRefID").Value;
                    }
                    if (!ErrorDictionary.ContainsKey("Err_" + TextRefID + "." + element.Attribute("Number").Value))
                    {
                        ErrorDictionary.Add("Err_" + TextRefID + "." + element.Attribute("Number").Value, element.Value);
                    }
                }
            }
            _logger.Log($" Fill Error Dictionary after {ErrorDictionary.FirstOrDefault()} {ErrorDictionary.Count}", LogType.Debug);
            LogbookTargetGroupsDictionary = new Dictionary<string, string>();
            _logger.Log($" Fill LogbookTargetGroups Dictionary before ", LogType.Debug);
            foreach (XElement element in logbookTargetGroups)
            {
                if (element.Attribute("RID") == null) continue;
                // Only target-group RIDs containing "UG" are kept, keyed by the RID with the
                // element text as value; the first occurrence wins.
                if (element.Attribute("RID").Value.Contains("UG"))
                {
                    if (!LogbookTargetGroupsDictionary.ContainsKey(element.Attribute("RID").Value))
                    {
                        LogbookTargetGroupsDictionary.Add(element.Attribute("RID").Value, element.Value);
                    }
                }
            }
            _logger.Log($" Fill LogbookTargetGroups Dictionary after {LogbookTargetGroupsDictionary.FirstOrDefault()} {LogbookTargetGroupsDictionary.Count}", LogType.Debug);
            LanrovelTargetGroupMapping = new Dictionary<string, int>();
            _logger.Log($" Fill LanrovelTargetGroupMapping Dictionary before ", LogType.Debug);
            if (lanrovelTargetGroupMappingAttributes != null && !LanrovelTargetGroupMapping.ContainsKey("LanrovelTargetGroup"))
            {
                // Stores two entries keyed by the attribute names "LanrovelTargetGroup" and
                // "TargetGroup", each with its integer value. Both attributes must exist on that
                // element and hold integers, or Init throws.
                LanrovelTargetGroupMapping.Add(lanrovelTargetGroupMappingAttributes.FirstOrDefault(x => x.Name == "LanrovelTargetGroup").Name.ToString(), System.Convert.ToInt32(lanrovelTargetGroupMappingAttributes.FirstOrDefault(x => x.Name == "LanrovelTargetGroup").Value));
                LanrovelTargetGroupMapping.Add(lanrovelTargetGroupMappingAttributes.FirstOrDefault(x => x.Name == "TargetGroup").Name.ToString(), System.Convert.ToInt32(lanrovelTargetGroupMappingAttributes.FirstOrDefault(x => x.Name == "TargetGroup").Value));
            }
            _logger.Log($" Fill LanrovelTargetGroupMapping Dictionary after {LanrovelTargetGroupMapping.FirstOrDefault()} {LanrovelTargetGroupMapping.Count}", LogType.Debug);
            _logger.Log($" LEMServiceProvider Init successfully - LXDList Count : {LXDList?.Count} ", LogType.Debug);
            return true;
        }

        /// <summary>
        /// Turns each element into its XML text, one list entry per element, in input order.
        /// </summary>
        public List<String> Convert(IEnumerable<XElement> items)
        {
            return items.Select(item => item.ToString()).ToList();
        }
        /// <summary>
        /// Returns false only for null or empty input. A string that fails to deserialize still
        /// raises the event with null LEMCurrentAlarms and returns true.
        /// </summary>
        public bool LEMCurrentAlarmsChangedFunction(string xml)
        {
            _logger.Log($" LEMServiceInterface: LEMCurrentAlarmsChangedFunction ", LogType.Debug);
            if (string.IsNullOrEmpty(xml)) return false;

            LEMCurrentAlarmsChangedEventArgs args = new LEMCurrentAlarmsChangedEventArgs
            {
                LEMCurrentAlarms = GetLEMCurrentAlarmsDirect(xml),
            };
            _logger.Log($"LEMServiceInterface: LEMCurrentAlarmsChangedFunction OnLEMCurrentAlarmsChanged ", LogType.Debug);

            OnLEMCurrentAlarmsChanged(args);
            return true;
        }
        protected virtual void OnLEMCurrentAlarmsChanged(LEMCurrentAlarmsChangedEventArgs e)
        {
            // The null-conditional keeps a null alarm object from throwing while logging.
            _logger.Log($"OnLEMCurrentAlarmsChanged - Number of Components: {e.LEMCurrentAlarms?.Component.Count}", LogType.Debug);
            // With no subscribers, the event is dropped and only an information log is written.
            if (LEMCurrentAlarmsChanged != null)
            {
                LEMCurrentAlarmsChanged(this, e);
                _logger.Log($"LEMServiceInterface: OnLEMCurrentAlarmsChanged was successfully! ", LogType.Debug);

            }
            else
            {
                _logger.Log(LogType.Information, $"LEMServiceInterface: OnLEMCurrentAlarmsChanged is null! ");
            }
        }
        public FAST.UI.LEM.Contracts.ILEM GetLEMCurrentAlarms(string path)
        {
            // Returns null for a missing file; FileShare.ReadWrite allows the file to be opened
            // while another process has it open for writing.
            if (!File.Exists(path)) return null;
            // The file is opened for reading only; an exception opening it is outside the try
            // block and reaches the caller.
            using (FileStream reader = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {

                // Create an instance of the XmlSerializer class;
                // specify the type of object to be deserialized.
                XmlSerializer serializer = new XmlSerializer(typeof(FAST.UI.LEM.Contracts.LEM.LanrovelXmlDocument));

                // Use the Deserialize method to restore the object's state with
                // data from the XML document.
                try
                {
                    // The XML must deserialize to LanrovelXmlDocument, which is cast to ILEM; the
                    // root element has to match that type's mapping.
                    FAST.UI.LEM.Contracts.ILEM copy = (FAST.UI.LEM.Contracts.ILEM)serializer.Deserialize(reader);
                    _logger.Log($" Deserialize to object LEM", LogType.Debug);
                    return copy;
                }
                catch (Exception e)
                {
                    _logger.Log($"  Not possible to deserialize! " + e.Message, LogType.Error);
                    return null;
                }
            }

        }
        /// <summary>
        /// Same deserialization as GetLEMCurrentAlarms, but from an in-memory XML string; any parse
        /// or cast failure is logged and yields null.
        /// </summary>
        public FAST.UI.LEM.Contracts.ILEM GetLEMCurrentAlarmsDirect(string xml)
        {
            _logger.Log($" GetLEMCurrentAlarmsDirect ", LogType.Debug);
            using (StringReader sr = new StringReader(xml))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(FAST.UI.LEM.Contracts.LEM.LanrovelXmlDocument));
                try
                {
                    FAST.UI.LEM.Contracts.ILEM result = (FAST.UI.LEM.Contracts.ILEM)xmlSerializer.Deserialize(sr);
                    _logger.Log($" Deserialize to object LEM.LanrovelXmlDocument", LogType.Debug);
                    sr.Close();
                    return result;
                }
                catch (Exception e)
                {
                    _logger.Log($"  Not possible to deserialize! " + e.Message, LogType.Error);
                    sr.Close();
                    return null;
                }
            }
        }
        public int RequestResetCurrentAlarms()
        {
            _logger.Log($"OnRequestResetCurrentAlarmsChangedAsync LEMServiceInterface ", LogType.Debug);
            // The native return code is passed to the caller unchanged; no interpretation happens
            // here.
            int executeResult = LEMNativeMethods.LEM_RequestReset();
            return executeResult;
        }
        protected virtual void OnLEMHistoricalLogbookChanged(LEMHistoricalLogbookChangedEventArgs e)
        {
            _logger.Log($" --------------------------- historicalLogbook binary >>>>>>>>>>>>>>>>>>>>>>>>> ", LogType.Debug);
            // BitConverter.ToString renders the bytes as hyphenated hex, e.g. {0x01, 0xA2, 0xFF}
            // becomes "01-A2-FF"; a null logbook logs an empty string.
            _logger.Log($"OnContentChanged : \n\n" + (e.LEMHistoricalLogbook != null ? BitConverter.ToString(e.LEMHistoricalLogbook) : "") + "\n", LogType.Trace);
            _logger.Log($" <<<<<<<<<<<<<<<<<<<<<<<<<<< historicalLogbook binary ------------------------- ", LogType.Debug);
            if (LEMHistoricalLogbookChanged != null)
            {
                LEMHistoricalLogbookChanged(this, e);
                _logger.Log($"LEMServiceInterface: LEMHistoricalLogbookChanged was successfully! ", LogType.Debug);

            }
            else
            {
                _logger.Log(LogType.Information, $"LEMServiceInterface: LEMHistoricalLogbookChanged is null! ");
            }
        }

        /// <summary>
        /// Loads the whole file into memory. It returns null when the file is missing or the read
        /// throws, for example if the file disappears between the Exists check and the read.
        /// </summary>
        public byte[] GetLEMHistoricalLogbook(string path)
        {
            if (!File.Exists(path)) return null;
            _logger.Log($" read binary logbook ", LogType.Debug);
            // read a binary file
            try
            {
                _logger.Log($"ReadAllBytes : before ", LogType.Debug);
                var result = File.ReadAllBytes(path);
                _logger.Log($"ReadAllBytes : after ", LogType.Debug);
                return result;
            }
            catch (Exception e)
            {
                _logger.Log($"  Not possible to deserialize! " + e.Message, LogType.Error);
                return null;
            }
        }

        public int UpdateLEMHistoricalLogbook()
        {
            _logger.Log($"UpdateLEMHistoricalLogbook", LogType.Debug);
            // Only the bare file name is sent to native code, without
            // LEMHistoricalLogbookFileDirectory, terminated with an explicit null character.
            string filePath = LEMHistoricalLogbookFileName + "\0";
            // StringToHGlobalAnsi allocates unmanaged memory that must be released with
            // FreeHGlobal once the native call has returned.
            IntPtr filePathPointer = Marshal.StringToHGlobalAnsi(filePath);
            int executeResult = LEMNativeMethods.LEM_ExportLogBookContentToFile(filePathPointer);
            Marshal.FreeHGlobal(filePathPointer);
            _logger.Log($"UpdateLEMHistoricalLogbook free global memory done.", LogType.Debug);
            _logger.Log($"LEM_ExportLogBookContentToFile {executeResult}", LogType.Debug);
            return executeResult;
        }

        public int DeleteLEMHistoricalLogbook()
        {
            _logger.Log($"DeleteLEMHistoricalLogbook", LogType.Debug);
            int executeResult = LEMNativeMethods.LEM_DeleteLogBook();
            _logger.Log($"LEM_DeleteLogbook {executeResult}", LogType.Debug);
            return executeResult;
        }

        /// <summary>
        /// Calls LEM_DeleteExportFile and then LEM_DeleteLogBook. The first result is only logged;
        /// the returned code is that of LEM_DeleteLogBook. The name buffer is freed after both
        /// calls.
        /// </summary>
        public int DeleteLEMHistoricalLogbookFile()
        {
            _logger.Log($"DeleteLEMHistoricalLogbookFile", LogType.Debug);
            string filePath = LEMHistoricalLogbookFileName + "\0";
            IntPtr filePathPointer = Marshal.StringToHGlobalAnsi(filePath);
            int executeResult = LEMNativeMethods.LEM_DeleteExportFile(filePathPointer);
            _logger.Log($"LEM_DeleteExportFile {executeResult}", LogType.Debug);
            executeResult = LEMNativeMethods.LEM_DeleteLogBook();
            _logger.Log($"LEM_DeleteLogbook {executeResult}", LogType.Debug);
            Marshal.FreeHGlobal(filePathPointer);
            _logger.Log($"DeleteLEMHistoricalLogbookFile free global memory done.", LogType.Debug);
            return executeResult;
        }
        /// <summary>
        /// Reads the file at the path the watcher reports and raises LEMHistoricalLogbookChanged
        /// with the shared args, even when the read returned null.
        /// </summary>
        private void LEMHistoricalLogbookWatcherService_FileChanged(object sender, FileChangedEventArgs e)
        {
            _logger.Log($"LEMServiceInterface_HistoricalLogbookFileChanged", LogType.Debug);
            _historicalLogbookChangedEventArgs.LEMHistoricalLogbook = GetLEMHistoricalLogbook(e.Path);
            OnLEMHistoricalLogbookChanged(_historicalLogbookChangedEventArgs);
        }
    }
}

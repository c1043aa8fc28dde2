/*
 * Loads LXD error-description XML from .ldp zip archives, walks into .ldp files nested inside
 * them, and records each document with the communication path and file names it belongs to.
 * InitLXDList has to run first, because it creates every list the extraction methods append to.
 * Nothing else resets those lists, so repeated extractions keep adding to them. The overload
 * taking an archive name reads all SlaveMapping.xml entries first, then deserializes each .LXD
 * entry and matches it against the mappings. The overload taking an LXD only gathers en-US root
 * elements into XElementList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using FAST.UI.Logging.Contracts;
using FAST.UI.LXD.Contracts;
using FAST.UI.Service.Provider.Contracts;
using ICSharpCode.SharpZipLib.Zip;

namespace FAST.UI.Service.Provider
{
    public class LXDServiceProvider : ILXDServiceProvider
    {
        private readonly ILogger _logger;
        public LXD.Contracts.LXD LXD { get; set; }
        /// <summary>
        /// Filled only by the LXD-taking overload, with root elements whose Lang attribute is
        /// en-US.
        /// </summary>
        public List<XElement> XElementList { get; set; }

        private List<LXDErrorIDList> FullLXDErrorIDList
        {
            get;
            set;
        }

        /// <summary>
        /// Collection of loaded LXDs
        /// </summary>
        private ObservableCollection<ILXD> LXDs
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the last deserialized document; each .LXD entry overwrites it, and each record
        /// added keeps its own reference to that entry's document.
        /// </summary>
        private LXD.Contracts.LXD.LanrovelXmlDocument LXDList
        {
            get;
            set;
        }

        /// <summary>
        /// Grows with every SlaveMapping.xml seen, outer archives included, so mappings read from
        /// an enclosing archive are also matched against LXD files in nested ones.
        /// </summary>
        private List<SlaveMapping> SlaveMappings
        {
            get;
            set;
        }

        /// <summary>
        /// Stores only the logger; the collections stay null until InitLXDList runs.
        /// </summary>
        public LXDServiceProvider(ILogger logger)
        {
            _logger = logger;
        }

        public void InitLXDList()
        {
            LXDs = new ObservableCollection<ILXD>();
            FullLXDErrorIDList = new List<LXDErrorIDList>();
            SlaveMappings = new List<SlaveMapping>();
            LXDList = new LXD.Contracts.LXD.LanrovelXmlDocument();
            XElementList = new List<XElement>();
        }

        /// <summary>
        /// A mapping that fails to deserialize is logged and skipped, and mappings read earlier
        /// stay in place.
        /// </summary>
        public void GetSlaveMapping(ZipFile zipArchive, ZipEntry path)
        {
            using Stream stream = zipArchive.GetInputStream(path);
            var serializer = new XmlSerializer(typeof(SlaveMapping));
            try
            {
                var slaveMapping = serializer.Deserialize(stream);
                SlaveMappings.Add(slaveMapping as SlaveMapping);
            }
            catch (Exception e)
            {
                _logger.Log(" Create XmlSerializer object failed:  " + e.Message + " " + e.InnerException + " ", LogType.Error);
            }
        }

        /// <summary>
        /// Gets LXDXml Element by providing path of XML file to read
        /// </summary>
        public XElement GetLXD_XElement(ZipFile zipArchive, ZipEntry path)
        {
            using Stream stream = zipArchive.GetInputStream(path);
            try
            {
                // Loads the whole entry into memory. On malformed XML the error is logged and null
                // returned, and both extraction overloads skip an entry that comes back null.
                var xmlElement = XElement.Load(stream);
                return xmlElement;
            }
            catch (Exception e)
            {
                _logger.Log(" Create XmlSerializer object failed:  " + e.Message + " " + e.InnerException + " ", LogType.Error);
                return null;
            }
        }

        /// <summary>
        /// Walks every entry, keeping .LXD documents whose root has Lang equal to en-US and
        /// recursing into entries whose name contains .ldp.
        /// </summary>
        public void ExtractLDPAndFillLXDList(string zipFile, LXD.Contracts.LXD lxdList)
        {
            using var archive = new ZipFile(zipFile);

            foreach (ZipEntry ze in archive)
            {
                var path = ze.Name;
                // The .LXD test runs first and ignores case, so an entry named a/b.ldp.LXD counts
                // as a document. The .ldp test below is a case-sensitive substring match.
                if (path.EndsWith(".LXD", StringComparison.OrdinalIgnoreCase))
                {
                    _logger.Log("Add LXD : " + path, LogType.Info);
                    var element = GetLXD_XElement(archive, ze);
                    // An entry that does not load is skipped, as in the overload below.
                    if (element != null && element.Attributes().Where(x => x.Name.LocalName == "Lang")
                        .Any(lang => lang.Value == "en-US"))
                        XElementList.Add(element);
                }
                else if (path.Contains(".ldp"))
                {
                    _logger.Log("extract ldp : " + path, LogType.Info);
                    var oStream = archive.GetInputStream(ze);
                    // The nested archive is copied to a temp file because the recursive call takes
                    // a file path.
                    var tempPath = Path.GetTempFileName();
                    var oWriteStream = File.OpenWrite(tempPath);
                    oStream.CopyTo(oWriteStream);
                    oWriteStream.Flush();
                    // The write stream is closed before recursing, so the temp file is complete
                    // when it is reopened as a zip.
                    oWriteStream.Close();

                    try
                    {
                        // This if governs only the recursive call below; the comment lines in
                        // between do not change that.
                        if (File.Exists(tempPath))

                            //for .ldp in .ldp
                            ExtractLDPAndFillLXDList(tempPath, LXD);

                    }
                    finally
                    {
                        // A failed delete is logged, not thrown, so the walk over the outer
                        // archive goes on.
                        try
                        {
                            // Attempt to delete, possibly file NA.
                            File.Delete(tempPath);
                        }
                        catch (Exception e)
                        {
                            _logger.Log("ExtractLDPAndFillLXDList Error : " + e.Message + " " + e.InnerException, LogType.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds records for every LXD document in this archive and, recursively, in nested .ldp
        /// archives. archiveName supplies LdpFile whenever no mapping names one.
        /// </summary>
        public List<LXDErrorIDList> ExtractLDPAndFillLXDList(string zipFile, string archiveName) // fill all list, combine all LXDs and SlaveMappings there
        {
            // Starts as archiveName and may be cut down to a bare file name below; the shortened
            // value stays for later LXD entries of this archive.
            var steRealName = archiveName;
            using var archive = new ZipFile(zipFile);
            // Mappings are read in a separate first pass so all of them are known before any LXD
            // entry is matched, whatever the entry order.
            foreach (ZipEntry ze in archive)
            {
                // A substring match, so SlaveMapping.xml inside any folder is read.
                if (ze.Name.Contains("SlaveMapping.xml"))
                {
                    GetSlaveMapping(archive, ze);
                }
            }

            foreach (ZipEntry elementInsideZip in archive)
            {
                var path = elementInsideZip.Name;
                if (path.EndsWith(".LXD", StringComparison.OrdinalIgnoreCase))
                {
                    _logger.Log("Add LXD : " + path, LogType.Info);

                    var element = GetLXD_XElement(archive, elementInsideZip);
                    if (element == null)
                        continue;
                    var serializer = new XmlSerializer(typeof(LXD.Contracts.LXD.LanrovelXmlDocument));
                    // A deserialization error here is not caught in this method. Inside a nested
                    // archive, the caller's empty catch absorbs it and the rest of that nested
                    // archive is not walked.
                    LXDList = (LXD.Contracts.LXD.LanrovelXmlDocument)serializer.Deserialize(element.CreateReader());
                    // Yields the matches of all mappings, matching on the file name after the
                    // last "/"; when mappings exist but none match, a single null adds one
                    // Controller entry.
                    foreach (var x in
                        SlaveMappings.Select(slaveMapping =>
                            slaveMapping.SlaveDevice.FirstOrDefault(x =>
                                x.LxdFile == elementInsideZip.Name.Substring(elementInsideZip.Name.LastIndexOf("/", StringComparison.Ordinal) + 1))).Where(m => m != null).DefaultIfEmpty())
                        if (x != null)
                        {
                            // A matched record takes its path and both file names from the
                            // mapping. The culture comes from the root Lang attribute, and an
                            // unknown culture name throws CultureNotFoundException.
                            FullLXDErrorIDList.Add(new LXDErrorIDList
                            {
                                XElementList = element,
                                LXDList = LXDList,
                                CommunicationPath = x.CommunicationPath,
                                CultureInfo = new System.Globalization.CultureInfo(element.Attributes().FirstOrDefault(x => x.Name.LocalName == "Lang")?.Value ?? string.Empty),
                                LdpFile = x.LdpFile,
                                LxdFile = x.LxdFile
                            });
                        }
                        else if (SlaveMappings.Count > 0)
                        {
                            // Takes the text after the last backslash. Nested calls pass a temp
                            // file whose name ends in .tmp, so this branch is skipped for them and
                            // steRealName keeps the entry path, for example Parts/Drive.ldp, which
                            // the next step cuts to Drive.ldp.
                            if (zipFile.Substring(zipFile.LastIndexOf("\\", StringComparison.Ordinal) + 1).EndsWith(".ldp"))
                            {
                                steRealName = zipFile.Substring(zipFile.LastIndexOf("\\", StringComparison.Ordinal) + 1);
                            }
                            if (steRealName.Contains("/"))
                            {
                                steRealName = steRealName.Substring(steRealName.LastIndexOf("/", StringComparison.Ordinal) + 1);
                            }
                            FullLXDErrorIDList.Add(new LXDErrorIDList
                            {
                                XElementList = element,
                                LXDList = LXDList,
                                CommunicationPath = "Controller",
                                CultureInfo = new System.Globalization.CultureInfo(element.Attributes().FirstOrDefault(x => x.Name.LocalName == "Lang")?.Value ?? string.Empty),
                                LdpFile = steRealName,
                                LxdFile = elementInsideZip.Name.Substring(elementInsideZip.Name.LastIndexOf("/", StringComparison.Ordinal) + 1)
                            });
                        }

                    // With no mappings, the loop above adds nothing, because DefaultIfEmpty yields
                    // one null and the else branch needs mappings. This adds exactly one
                    // Controller record, and steRealName is not trimmed here, so a nested
                    // Parts/Drive.ldp is recorded as Parts/Drive.ldp.
                    if (SlaveMappings.Count == 0)
                    {
                        FullLXDErrorIDList.Add(new LXDErrorIDList
                        {
                            XElementList = element,
                            LXDList = LXDList,
                            CommunicationPath = "Controller",
                            CultureInfo = new System.Globalization.CultureInfo(element.Attributes().FirstOrDefault(x => x.Name.LocalName == "Lang")?.Value ?? string.Empty),
                            LdpFile = steRealName,
                            LxdFile = elementInsideZip.Name.Substring(elementInsideZip.Name.LastIndexOf("/", StringComparison.Ordinal) + 1)
                        });
                    }
                }
                else if (path.Contains(".ldp"))
                {
                    _logger.Log("extract ldp : " + path, LogType.Info);
                    var oStream = archive.GetInputStream(elementInsideZip);
                    var tempPath = Path.GetTempFileName();
                    var oWriteStream = File.OpenWrite(tempPath);
                    oStream.CopyTo(oWriteStream);
                    oWriteStream.Flush();
                    // Closed before recursing, so the nested zip is read from a complete file.
                    oWriteStream.Close();

                    try
                    {
                        try
                        {
                            // The entry path, not the temp name, is passed as archiveName so
                            // records name the nested archive. Any exception from the nested walk
                            // is absorbed so the outer loop continues.
                            ExtractLDPAndFillLXDList(tempPath, path);
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    finally
                    {
                        try
                        {
                            // A failed delete is logged at Debug level and does not stop the outer
                            // loop.
                            File.Delete(tempPath);
                        }
                        catch (Exception e)
                        {
                            _logger.Log("ExtractLDPAndFillLXDList Error : " + e.Message + " " + e.InnerException, LogType.Debug);
                        }
                    }
                }
            }
            // Returns the same list instance on every call, holding records from all archives
            // walked since InitLXDList.
            return FullLXDErrorIDList;
        }

        /// <summary>
        /// Gets LXD object by providing path of XML file to read
        /// </summary>
        public ILXD GetLXD(ZipFile zipArchive, ZipEntry path)
        {
            using Stream stream = zipArchive.GetInputStream(path);
            var tempFile = Path.GetTempFileName();
            using var fileStream = new FileStream(tempFile, FileMode.Open);

            try
            {
                // Deserializes straight from the zip entry stream. Any failure, including the cast
                // to ILXD, is logged at Debug level and yields null.
                var serializer = new XmlSerializer(typeof(LXD.Contracts.LXD.LanrovelXmlDocument));
                return (ILXD)serializer.Deserialize(stream);
            }
            catch (Exception e)
            {
                _logger.Log(" Create XmlSerializer object failed:  " + e.Message + " " + e.InnerException + " ", LogType.Debug);
                return null;
            }
        }
    }
}

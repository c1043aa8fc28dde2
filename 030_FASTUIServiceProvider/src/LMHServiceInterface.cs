/*
 * Reads an XML file from disk and deserializes it as a LanrovelXmlDocument, returned through the
 * ILMH interface. Any failure returns null instead of throwing: a missing file, malformed XML or a
 * failed cast. The static method logs through a static logger that only the constructor sets, so
 * messages appear once an instance has been created.
 */
using FAST.UI.Logging.Contracts;
using FAST.UI.LMH.Contracts;
using static FAST.UI.LMH.Contracts.LMH;
using System;
using System.IO;
using System.Xml.Serialization;

namespace FAST.UI.Service.Provider
{
    public class LMHServiceInterface
    {
        /// <summary>
        /// Shared by all instances, and each new instance replaces it; while it is null, the ?.
        /// calls skip logging.
        /// </summary>
        private static ILogger _logger;

        public LMHServiceInterface(ILogger logger)
        {
            _logger = logger;
        }

        public static ILMH GetLMHDevTreeOffline(string path)
        {
            // File.Exists returns false, rather than throwing, for a null, empty or inaccessible
            // path, so these give null with no log entry.
            if (System.IO.File.Exists(path))
            {
                // FileShare.ReadWrite lets other processes keep writing the file during the read;
                // disposal by using also runs on the early returns.
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fileStream != null)
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(LanrovelXmlDocument));
                        try
                        {
                            // The cast requires LanrovelXmlDocument to implement ILMH; a failed
                            // cast or malformed XML is caught below and yields null.
                            ILMH myDeserializedClass = (ILMH)serializer.Deserialize(fileStream);
                            _logger?.Log($" Deserialize to object LMH.LanrovelXmlDocument ", LogType.Information);
                            return myDeserializedClass;
                        }
                        catch (Exception ex)
                        {

                            // Callers see only null, so the logged message is the only record of
                            // why it failed.
                            _logger?.Log($"  Not possible to deserialize! {ex.Message}", LogType.Error);
                            return null;
                        }

                    }
                    else
                    {
                        _logger?.Log($" Not possible to load lmh file! ", LogType.Information);
                        return null;
                    }
                }
            }
            else
                return null;
        }
    }
}

/*
 * Implements INotification for desktop use: Notify and Ask show the WPF MessageBox, and Journalize
 * appends entries to an XML log file under the local application data folder. The file is kept as
 * a well-formed document whose last seven bytes are the closing </Logs> tag. Each entry is written
 * by seeking back over that tag and writing the entry followed by the tag again. One lock
 * serializes the Journalize calls of an instance, and any failure while writing drops the entry.
 */
using System;
using System.IO;
using System.Xml;

namespace RaldeRen.Tools
{
    internal class NotificationToErrorLog : INotification
    {
        private readonly object thisLock = new object();

        /// <summary>
        /// Combines the local application data folder, two fixed folder names and the entry
        /// assembly's file name without extension into a .log path.
        /// </summary>
        private readonly string _logFileName = string.Format("{0}\\{1}\\{2}\\{3}.log",
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "TORREREL GmbH",
            "RaldeRen 7",
            Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetEntryAssembly().Location)
        );

        public string LogFileName
        {
            get { return _logFileName; }
        }

        public bool Verbose { get; set; }

        public string HelpFileName { get; set; }

        /// <summary>
        /// Errors from deleting are ignored; the next Journalize call creates a fresh file.
        /// </summary>
        public void ClearLog()
        {
            try
            {
                File.Delete(LogFileName);
            }
            catch { }
        }

        public void Notify(NotifyType type, string message)
        {
            // MessageBox reads these static fields while the dialog is open, so they are refreshed
            // before every dialog.
            MessageBox.LogFileName = LogFileName;
            MessageBox.HelpFileName = HelpFileName;
            MessageBox.Notify(type, message);
        }

        public void Notify(NotifyType type, string message, bool showLogFileHint)
        {
            MessageBox.LogFileName = LogFileName;
            MessageBox.HelpFileName = HelpFileName;
            MessageBox.Notify(type, message, showLogFileHint);
        }

        public NotificationAnswer Ask(NotificationMessage message, params NotificationAnswer[] answers)
        {
            MessageBox.LogFileName = LogFileName;
            MessageBox.HelpFileName = HelpFileName;
            return MessageBox.Ask(message, answers);
        }

        public NotificationAnswer Ask(NotifyType type, NotificationMessage message, params NotificationAnswer[] answers)
        {
            MessageBox.LogFileName = LogFileName;
            MessageBox.HelpFileName = HelpFileName;
            return MessageBox.Ask(type, message, answers);
        }

        /// <summary>
        /// Writes an entry of type Exception with the caller's message, plus a nested Exception
        /// element for the exception and each inner one.
        /// </summary>
        public void Journalize(string message, Exception exception)
        {
            lock (thisLock)
            {
                try
                {
                    // Wenn noch keine Log-Datei vorhanden ist, eine neue anlegen.
                    var xDoc = new XmlDocument();
                    // This skeleton is saved only when the file is missing; otherwise the document
                    // serves just to create the new entry's nodes.
                    xDoc.AppendChild(xDoc.CreateComment("SybeRen Log File"));
                    XmlElement xLogList;
                    xDoc.AppendChild(xLogList = xDoc.CreateElement("Logs"));
                    // An empty text child makes Logs save as an opening and closing tag pair
                    // rather than a self-closing tag. A new file therefore already ends in the
                    // seven bytes of </Logs> that the append step overwrites.
                    xLogList.InnerText = "";
                    if (!File.Exists(LogFileName))
                    {
                        // CreateDirectory also creates missing parent folders and does nothing
                        // when the folder exists.
                        Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
                        xDoc.Save(LogFileName);
                    }

                    XmlAttribute xAttr;
                    var xLog = xDoc.CreateElement("Notification");
                    xLog.Attributes.Append(xAttr = xDoc.CreateAttribute("Type"));
                    xAttr.Value = "Exception";
                    xLog.Attributes.Append(xAttr = xDoc.CreateAttribute("TimeStamp"));
                    xAttr.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    xLog.Attributes.Append(xAttr = xDoc.CreateAttribute("Message"));
                    xAttr.Value = message;
                    AddException(xDoc, xLog, exception);

                    using (var xFile = new FileStream(LogFileName, FileMode.Open, FileAccess.Write))
                    {
                        // Overwrites the closing </Logs> with the new entry and writes the tag
                        // again after it. A file ending in <Logs></Logs> becomes <Logs>
                        // <Notification .../> followed by CRLF and </Logs>, and later entries are
                        // inserted the same way before the tag.
                        xFile.Seek(-7, SeekOrigin.End);
                        byte[] xOut = System.Text.Encoding.UTF8.GetBytes("  " + xLog.OuterXml + "\r\n</Logs>");
                        xFile.Write(xOut, 0, xOut.Length);
                        xFile.Flush();
                        xFile.Close();
                    }
                }
                catch
                {
                    // Mißlingt das Schreiben der Log-Datei, wird der Eintrag verworfen.
                }
            }
        }

        /// <summary>
        /// Uses the same append steps as the exception overload, with type as the Type attribute
        /// and no Exception child.
        /// </summary>
        public void Journalize(JournalizeType type, string message)
        {
            lock (thisLock)
            {
                try
                {
                    // Wenn noch keine Log-Datei vorhanden ist, eine neue anlegen.
                    var xDoc = new XmlDocument();
                    xDoc.AppendChild(xDoc.CreateComment("SybeRen Log File"));
                    XmlElement xLogList;
                    xDoc.AppendChild(xLogList = xDoc.CreateElement("Logs"));
                    xLogList.InnerText = "";
                    if (!File.Exists(LogFileName))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
                        xDoc.Save(LogFileName);
                    }

                    XmlAttribute xAttr;
                    var xLog = xDoc.CreateElement("Notification");
                    xLog.Attributes.Append(xAttr = xDoc.CreateAttribute("Type"));
                    xAttr.Value = type.ToString();
                    xLog.Attributes.Append(xAttr = xDoc.CreateAttribute("TimeStamp"));
                    xAttr.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    xLog.Attributes.Append(xAttr = xDoc.CreateAttribute("Message"));
                    xAttr.Value = message;

                    using (var xFile = new FileStream(LogFileName, FileMode.Open, FileAccess.Write))
                    {
                        xFile.Seek(-7, SeekOrigin.End);
                        byte[] xOut = System.Text.Encoding.UTF8.GetBytes("  " + xLog.OuterXml + "\r\n</Logs>");
                        xFile.Write(xOut, 0, xOut.Length);
                        xFile.Flush();
                        xFile.Close();
                    }
                }
                catch
                {
                    // Mißlingt das Schreiben der Log-Datei, wird der Eintrag verworfen.
                }
            }
        }

        /// <summary>
        /// Adds an Exception element holding the type name, message, source and stack trace. Each
        /// inner exception is nested inside its outer one, so the XML mirrors the InnerException
        /// chain.
        /// </summary>
        void AddException(XmlDocument xDoc, XmlElement xLog, Exception exception)
        {
            XmlAttribute xAttr;
            XmlElement xException;
            xLog.AppendChild(xException = xDoc.CreateElement("Exception"));
            xException.Attributes.Append(xAttr = xDoc.CreateAttribute("Type"));
            xAttr.Value = exception.GetType().FullName;
            xException.Attributes.Append(xAttr = xDoc.CreateAttribute("Message"));
            xAttr.Value = exception.Message;
            xException.Attributes.Append(xAttr = xDoc.CreateAttribute("Source"));
            xAttr.Value = exception.Source;
            xException.Attributes.Append(xAttr = xDoc.CreateAttribute("StackTrace"));
            xAttr.Value = exception.StackTrace;

            if (exception.InnerException != null)
            {
                // Zurückverfolgen der Stapelüberwachungen an alle inneren Ausnahmen
                AddException(xDoc, xException, exception.InnerException);
            }
        }
    }
}

/*
 * Talks to a remote access service over TCP with a text protocol. Commands are UTF-8 strings, and
 * replies are NUL-separated entries tagged with two letters and closed by a marker entry such as
 * IXOK. TCPOpen stores host, port and timeout and does the handshake once. Every public command
 * calls TCPOpen again; on a live connection that only drains pending input and sends one byte, so
 * all operations share one socket and stream. The handshake reply sets the version number that the
 * system-info and manager-info queries check. File transfers move data in chunks of up to 32768
 * bytes through one shared buffer, with single '+' or '-' bytes as acknowledgements.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using MelveLor.DeviceCommunicator.Tcpip.Resources;
using MelveLor.DeviceManager;

namespace MelveLor.DeviceCommunicator.Tcpip
{
    public class TCPConnection : IDeviceConnection
    {
        /// <summary>
        /// A successful open sets both the client and the stream, and TCPClose clears both;
        /// TCPOpenPrivate treats the pair being non-null as an existing connection.
        /// </summary>
        private TcpClient m_tcpClient;
        private NetworkStream m_networkStream;

        /// <summary>
        /// Chunk size for file transfers; SendFile and GetFile never move more than this many bytes
        /// per read or write.
        /// </summary>
        private const int BUFSIZE = 32768;
        byte[] buf = new byte[BUFSIZE];

        /// <summary>
        /// Raw text of the handshake reply; characters 11–12 and 14–15 supply the version number.
        /// </summary>
        private string VWDC_Ver;
        /// <summary>
        /// Host of the last open whose handshake succeeded.
        /// </summary>
        private string sLastIP;
        /// <summary>
        /// First two-digit field of the handshake reply times 100 plus the second field; reset to 0
        /// when the handshake fails.
        /// </summary>
        private int ver;
        /// <summary>
        /// Endpoint and timeout given to TCPOpen, reused by every public command to reconnect or to
        /// check the connection.
        /// </summary>
        private string _host;
        private int _port;
        private int _timeout;

        public NetworkStream m_netStream;
        #region private Hilfsfunktionen
        /// <summary>
        /// Encodes as UTF-8 and writes in one call; any write error is swallowed and reported as
        /// false, and most callers ignore the result.
        /// </summary>
        private bool TCPSendString(string s)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(s);

                m_networkStream.Write(bytes, 0, bytes.Length);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Makes a single Read of at most iCnt bytes, so fewer may arrive. Returns the count read,
        /// or -1 with an empty string when the read throws, for example on the receive timeout.
        /// Callers pass 1 to fetch one-byte acknowledgements.
        /// </summary>
        private int TCPReadString(out String s, int iCnt)
        {
            byte[] bytes = new byte[iCnt];
            try
            {
                int anz = m_networkStream.Read(bytes, 0, iCnt);
                s = Encoding.UTF8.GetString(bytes, 0, iCnt);
                return anz;
            }
            catch (Exception)
            {
                s = "";
                return -1;
            }
        }

        /// <summary>
        /// Makes a single Read of up to 1024 bytes, decoded only as far as the bytes received, so
        /// callers loop until an end marker appears. Returns 0 when the peer has closed the stream
        /// and -1 on an exception.
        /// </summary>
        private int TCPReadString(out String s)
        {
            byte[] bytes = new byte[1024];
            try
            {
                int anz = m_networkStream.Read(bytes, 0, 1024);
                s = Encoding.UTF8.GetString(bytes, 0, anz);
                return anz;
            }
            catch (Exception)
            {
                s = "";
                return -1;
            }
        }
        #endregion
        
        #region TCP
        /// <summary>
        /// The endpoint is stored before opening, so later commands retry with the same values even
        /// if this open fails.
        /// </summary>
        public bool TCPOpen(String host, int port, int timeout)
        {
            _host = host;
            _port = port;
            _timeout = timeout;
            return TCPOpenPrivate(host, port, timeout);
            
        }

        private bool TCPOpenPrivate(String host, int port, int timeout)
        {
            byte[] bytes = new byte[1];
            String sRecv;

            // This one byte is sent alone on every call that finds the connection already open.
            bytes[0] = 0x40;

            // An existing connection gets no new socket and no handshake: leftover input is
            // drained with one read of up to 1024 bytes, then the single byte is written. TCPClose
            // clears the fields so that the next open builds a new socket.
            if ((m_networkStream != null) && (m_tcpClient != null))
            {
                if (!m_tcpClient.Connected)
                {
                    return false;
                }
                try
                {
                    if (m_tcpClient.Available > 0)
                    {
                        TCPReadString(out sRecv);
                    }
                    m_networkStream.Write(bytes, 0, 1);
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }

            IPAddress ipAdress;
            try
            {
                // A literal IP address is used as given. Otherwise the name is resolved by DNS and
                // the first address returned is taken; a failed lookup returns false before any
                // socket exists.
                try
                {
                    ipAdress = IPAddress.Parse(host);
                }
                catch
                {
                    try
                    {
                        ipAdress = Dns.GetHostEntry(host).AddressList[0];
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                IPEndPoint ipEndpoint = new IPEndPoint(ipAdress, port);
                m_tcpClient = new TcpClient();
                // Allows the local address to be shared with other sockets.
                m_tcpClient.ExclusiveAddressUse = false;
                m_tcpClient.Connect(ipEndpoint);

                if (m_tcpClient.Connected)
                {
                    // The timeout argument is in seconds: 5 becomes a 5000 ms receive timeout,
                    // which makes a stalled Read throw instead of blocking.
                    m_tcpClient.ReceiveTimeout = timeout * 1000;
                    m_networkStream = m_tcpClient.GetStream();
                    if (!(m_networkStream.CanWrite) || !(m_networkStream.CanRead))
                    {
                        return false;
                    }
                }
                else
                {
                    TCPClose();
                    return false;
                }

            }
            catch
            {
                TCPClose();
                return false;
            }

            // Handshake: two strings go out back to back, and the reply is parsed by fixed
            // positions. Example: if characters 11–12 are "02" and 14–15 are "01", ver = 2 * 100 +
            // 1 = 201. A reply too short or with non-digits there throws; that resets ver, closes
            // the socket and fails the open.
            try
            {
                TCPSendString("@VWDM_VER");
                TCPSendString("Ver02.01");
                TCPReadString(out VWDC_Ver);
                ver = Convert.ToInt32(VWDC_Ver.Substring(11, 2)) * 100;
                ver = ver + Convert.ToInt32(VWDC_Ver.Substring(14, 2));
            }
            catch
            {
                ver = 0;
                TCPClose();
                return false;
            }
            // Recorded only after the handshake succeeded.
            sLastIP = host;
            return true;
        }

        /// <summary>
        /// Sends the quit command and waits 200 ms before closing the stream. Any exception still
        /// clears both fields, and the method always returns true.
        /// </summary>
        public bool TCPClose()
        {
            try
            {
                if (m_networkStream != null)
                {
                    TCPSendString("@VWDM_QUI");
                    Thread.Sleep(200);
                    m_networkStream.Close();
                    m_networkStream = null;
                }
                if (m_tcpClient != null)
                {
                    m_tcpClient.Close();
                    m_tcpClient = null;
                }
            }
            catch
            {
                m_networkStream = null;
                m_tcpClient = null;
            }
            return true;
        }
        #endregion TCP
        #region Dateitransfer


        /// <summary>
        /// sende eine Datei zur Steuerung
        /// </summary>
        /// <param name="targetFileName"></param>
        /// <param name="sourceFileName"></param>
        /// <returns></returns>
        public bool SendFile(String sourceFileName,String targetFileName)
        {
            // Reopens or checks the connection first; on failure nothing is sent.
            if (!TCPOpen(_host, _port, _timeout))
            {
                return false;
            }

            try
            {
                String sMsg;
                long lFileLen, lSend, lTempLen;
                long lMemDiff;

                // Empty names fail before the command goes out; a null name throws and ends in the
                // outer catch as false.
                if ((targetFileName.Length <= 0) || (sourceFileName.Length <= 0))
                {
                    return false;
                }
               
                // FileShare.ReadWrite lets the source be read while other processes have it open
                // for writing.
                using (FileStream fileStream = File.Open(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fileStream == null)
                    {
                        return false;
                    }
                    // Header: the command, then one NUL-terminated entry per attribute (I0 target
                    // name, I1–I3 creation, write and access times as ticks, I4 attributes as an
                    // integer, I5 length in bytes), then the closing IXOK. The device must answer
                    // with one '+' before any data is sent.
                    TCPSendString(String.Format("VWDM_SFI"));

                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(sourceFileName);
                    
                    TCPSendString(String.Format("I0{0}\0", targetFileName));
                    TCPSendString(String.Format("I1{0}\0", fileInfo.CreationTime.Ticks));
                    TCPSendString(String.Format("I2{0}\0", fileInfo.LastWriteTime.Ticks));
                    TCPSendString(String.Format("I3{0}\0", fileInfo.LastAccessTime.Ticks));
                    TCPSendString(String.Format("I4{0}\0", (int)fileInfo.Attributes));
                    TCPSendString(String.Format("I5{0}\0", fileInfo.Length));

                    TCPSendString(String.Format("IXOK"));
                    TCPReadString(out sMsg, 1);
                    if (sMsg != "+")
                    {
                        return false;
                    }
                    // lTempLen fixes the loop limit at the length that was sent in the header.
                    lTempLen = lFileLen = fileInfo.Length;

                    // Example: a 70000-byte file goes out as 32768, 32768 and 4464 bytes.
                    for (lSend = 0; lSend < lTempLen; )
                    {
                        // Acknowledgements the device sent while data was streaming are consumed
                        // one byte at a time; any byte other than '+' aborts the transfer with
                        // false.
                        while (m_tcpClient.Available > 0)
                        {
                            TCPReadString(out sMsg, 1);
                            if (sMsg != "+")
                            {
                                return false;
                            }
                        }
                        lMemDiff = lFileLen - lSend > BUFSIZE ? BUFSIZE : lFileLen - lSend;
                        Int64 lMemReturn = fileStream.Read(buf, 0, (Int32)lMemDiff);
                        // A short read, such as from a file that shrank after its length was sent,
                        // stops sending; the result then depends on the device's final answer.
                        if (lMemReturn != lMemDiff)
                        {
                            break;
                        }
                        m_networkStream.Write(buf, 0, (Int32)lMemReturn);
                        lSend = lSend + lMemReturn;
                    }
                }

                // The device's single final byte decides the result: '+' is success, and anything
                // else or a read failure gives false.
                TCPReadString(out sMsg, 1);
                if (sMsg == "+")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// eine Datei von der Steuerung holen
        /// </summary>
        /// <param name="sourceFileName"></param>
        /// <param name="targetFileName"></param>
        /// <returns></returns>
        public bool GetFile(String targetFileName, String sourceFileName)
        {
            // Reconnects or checks the connection before any local file is touched.
            if (!TCPOpen(_host, _port, _timeout))
            {
                return false;
            }
            String sMsg;
            String s;
            long lFileLen = 0;
            long lRecv = 0;
            DateTime dtCreationTime = new DateTime(0);
            DateTime dtLastWriteTime = new DateTime(0);
            DateTime dtLastAccessTime = new DateTime(0);
            long lMemDiff;
            Int64 lMemReturn;

            try
            {
                if ((targetFileName.Length <= 0) || (sourceFileName.Length <= 0))
                {
                    return false;
                }
                // FileMode.Create creates or truncates the local target before the device is
                // asked, so a refused or failed download leaves an empty or partial file.
                using (FileStream fileStream = File.Open(targetFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    if (fileStream == null)
                    {
                        return false;
                    }
                    // The request is the command plus the NUL-terminated source name; a single '-'
                    // means the device refuses, and any other first byte is consumed without
                    // further checks.
                    TCPSendString(String.Format("VWDM_GFI{0}\0", sourceFileName));

                    TCPReadString(out sMsg, 1);
                    if (sMsg == "-")
                    {
                        return false;
                    }

                    sMsg = "";
                    // Collects reply pieces until the latest piece contains IX; a closed stream or
                    // a read error throws, and the catch answers with '-'.
                    do
                    {
                        if (TCPReadString(out s) <= 0)
                            throw new Exception();
                        sMsg = sMsg + s;
                    }
                    while (s.LastIndexOf("IX") == -1);
                    // Entries use the same I0–I5 tags as SendFile's header, and only the three
                    // timestamps and the length are kept. Any entry with another tag must carry OK
                    // at positions 2–3, otherwise the download fails.
                    String[] sArr = sMsg.Split('\0');
                    foreach (String sVal in sArr)
                    {
                        switch (sVal.Substring(0, 2))
                        {
                            case "I0":
                                String sFilename = sVal.Substring(2);
                                break;
                            case "I1":
                                dtCreationTime = new DateTime(Convert.ToInt64(sVal.Substring(2)));
                                break;
                            case "I2":
                                dtLastWriteTime = new DateTime(Convert.ToInt64(sVal.Substring(2)));
                                break;
                            case "I3":
                                dtLastAccessTime = new DateTime(Convert.ToInt64(sVal.Substring(2)));
                                break;
                            case "I4":
                                Int16 attributes = (Int16)Convert.ToInt16(sVal.Substring(2));
                                break;
                            case "I5":
                                // The length is parsed as Int32, so a length above Int32.MaxValue
                                // throws and fails the download.
                                lFileLen = (long)Convert.ToInt32(sVal.Substring(2));
                                break;
                            case "IX":
                            default:
                                if (sVal.Substring(2, 2) != "OK")
                                {
                                    throw new Exception();
                                }
                                break;
                        }
                    }

                    // This '+' tells the device to start sending data; exactly lFileLen bytes are
                    // then read in chunks of up to BUFSIZE.
                    TCPSendString("+");
                    while (lRecv < lFileLen)
                    {
                        lMemDiff = lFileLen - lRecv > BUFSIZE ? BUFSIZE : lFileLen - lRecv;
                        // A read of 0 bytes means the stream was closed and fails the download;
                        // a receive timeout throws as well.
                        lMemReturn = m_networkStream.Read(buf, 0, (Int32)lMemDiff);
                        if (lMemReturn <= 0)
                            throw new Exception();
                        fileStream.Write(buf, 0, (Int32)lMemReturn);
                        lRecv = lRecv + lMemReturn;
                    }
                }
                // Timestamps are set only after the using block has closed the file, so later
                // writes cannot alter them.
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(targetFileName);
                fileInfo.CreationTime = dtCreationTime;
                fileInfo.LastWriteTime = dtLastWriteTime;
                fileInfo.LastAccessTime = dtLastAccessTime;

                // The final '+' confirms receipt; every failure after the request sends '-'
                // instead.
                TCPSendString("+");
                return true;
            }
            catch (Exception)
            {
                TCPSendString("-");
                return false;
            }
        }
        #endregion Dateitransfer
        #region RemoteAccessManager

        /// <summary>
        /// Informationen über eine Datei eruiern
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        public bool GetFileInfo(string fileName, out global::MelveLor.DeviceManager.FileInfo fileInfo)
        {
            // When the connection cannot be opened, fileInfo is null and the result is false.
            if (!TCPOpen(_host, _port, _timeout))
            {
                fileInfo = null;
                return false;
            }
            // Command and file name go out as two separate writes with no separator between them.
            TCPSendString("VWDM_FII");
            TCPSendString(fileName);
            
            //Antwort
            String sMsg="";
            String s;
            // Collects reply pieces until one contains IX; a read failure nulls fileInfo and
            // returns false.
            fileInfo = new global::MelveLor.DeviceManager.FileInfo("");
            do
            {
                if (TCPReadString(out s) <= 0)
                {
                    fileInfo = null;
                    return false;
                }
                sMsg = sMsg + s;
            } while (s.LastIndexOf("IX") == -1);
            // Entries fill the result in order. The first IX entry ends parsing and returns true,
            // with fileInfo nulled when its status is not OK. An unknown tag returns false with
            // fileInfo partly filled. Malformed numbers throw to the caller, since nothing here
            // catches.
            String[] sArr = sMsg.Split('\0');
            foreach (String sVal in sArr)
            {
                switch (sVal.Substring(0, 2))
                {
                    case "I0":
                        fileInfo.FullName = sVal.Substring(2);
                        break;
                    case "I1":
                        fileInfo.CreationTime = new DateTime(Convert.ToInt64(sVal.Substring(2)));
                        break;
                    case "I2":
                        fileInfo.LastWriteTime = new DateTime(Convert.ToInt64(sVal.Substring(2)));
                        break;
                    case "I3":
                        fileInfo.LastAccessTime = new DateTime(Convert.ToInt64(sVal.Substring(2)));
                        break;
                    case "I4":
                        // Attributes arrive as an integer and are cast through Int16 to
                        // FileAttributes.
                        fileInfo.Attributes = (FileAttributes)(Int16)Convert.ToInt16(sVal.Substring(2));
                        break;
                    case "I5":
                        // Size is parsed as Int32 before it is widened to Int64.
                        fileInfo.Size = (Int64)Convert.ToInt32(sVal.Substring(2)); ;
                        break;
                    case "IX":
                        if (sVal.Substring(2, 2) != "OK")
                        {
                            fileInfo = null;
                        }
                        return true;
                    default:
                        return false;
                }
            }
            return false;
        }

        public bool GetFileNames(string directoryName, out String[] fileNames)
        {
            if (!TCPOpen(_host, _port, _timeout))
            {
                fileNames = null;
                return false;
            }
            int i = 0;
            // Starts with 4096 slots; on success the names are followed by a null entry.
            fileNames = new String[4096];

            TCPSendString("VWDM_FDN");
            TCPSendString(directoryName);

            String sMsg = "";
            String s;
            // A read failure puts "TCP Error" in slot 1 and returns false.
            do
            {
                if (TCPReadString(out s) <= 0)
                {
                    sMsg = "TCP Error";
                    fileNames[1] = sMsg;
                    return false;
                }
                sMsg = sMsg + s;
            } while (s.LastIndexOf("FX") == -1);
            String[] sArr = sMsg.Split('\0');
            // FI entries are names, and the FX entry ends the reply. FXOK ends the list with null
            // and returns true. FXER puts the text after its first four characters in slot 0 and
            // returns false. Any other entry writes "Unknown MSG" plus the entry into slot 0 and
            // returns false.
            foreach (String sVal in sArr)
            {
                if (sVal.Substring(0, 2) == "FI")
                {
                    // Doubles the array while keeping at least one free slot for the closing null:
                    // at i = 4095 with 4096 slots the array grows to 8192.
                    if (i + 1 >= fileNames.Length)
                    {
                        Array.Resize(ref fileNames, fileNames.Length * 2);
                    }
                    fileNames[i++] = sVal.Substring(2);
                }
                else if (sVal.Substring(0, 2) == "FX")
                {
                    if (sVal.Substring(2, 2) == "OK")
                    {
                        fileNames[i] = null;
                        return true;
                    }
                    else if (sVal.Substring(2, 2) == "ER")
                    {
                        fileNames[0] = sVal.Substring(4);
                        return false;
                    }
                    fileNames[0] = String.Format("Unknown MSG: {0}", sVal);
                    return false;
                }
                else
                {
                    fileNames[0] = String.Format("Unknown MSG: {0}", sVal);
                    return false;
                }
            }
            return false;
        }


        /// <summary>
        /// Same exchange as GetFileNames, with command VWDM_GDN and DI/DX tags in place of FI/FX.
        /// </summary>
        public bool GetSubdirectoryNames(string directoryName, out String[] fileNames)
        {
            if (!TCPOpen(_host, _port, _timeout))
            {
                fileNames = null;
                return false;
            }
            int i = 0;
            fileNames = new String[4096];

            TCPSendString("VWDM_GDN");
            TCPSendString(directoryName);

            String sMsg = "";
            String s;
            do
            {
                if (TCPReadString(out s) <= 0)
                {
                    sMsg = "TCP Error";
                    fileNames[1] = sMsg;
                    return false;
                }
                sMsg = sMsg + s;
            } while (s.LastIndexOf("DX") == -1);
            String[] sArr = sMsg.Split('\0');
            foreach (String sVal in sArr)
            {
                if (sVal.Substring(0, 2) == "DI")
                {
                    if (i + 1 >= fileNames.Length)
                    {
                        Array.Resize(ref fileNames, fileNames.Length * 2);
                    }
                    fileNames[i++] = sVal.Substring(2);
                }
                else if (sVal.Substring(0, 2) == "DX")
                {
                    if (sVal.Substring(2, 2) == "OK")
                    {
                        fileNames[i] = null;
                        return true;
                    }
                    else if (sVal.Substring(2, 2) == "ER")
                    {
                        fileNames[0] = sVal.Substring(4);
                        return false;
                    }
                    fileNames[0] = String.Format("Unknown MSG: {0}", sVal);
                    return false;
                }
                else
                {
                    fileNames[0] = String.Format("Unknown MSG: {0}", sVal);
                    return false;
                }
            }
            return false;
        }


        /// <summary>
        /// startet eine Anwendung auf der Zielplatform
        /// </summary>
        /// <param name="name"></param>
        /// <param name="commandLine"></param>
        /// <returns></returns>
        public IntPtr StartProcess(string name, string commandLine)
        {
            // Returns IntPtr.Zero when no connection can be opened, and -1 for any reply that does
            // not start with SP followed by OK.
            if (!TCPOpen(_host, _port, _timeout))
            {
                return IntPtr.Zero;
            }
            // Name and command line go out in one write, each NUL-terminated; only the first read
            // of up to 1024 bytes is examined.
            TCPSendString(String.Format("VWDM_SPC{0}\0{1}\0", name, commandLine));

            TCPReadString(out String sRcv);
            if (!String.IsNullOrEmpty(sRcv))
            {
                if (sRcv.Substring(0, 2) == "SP")
                {
                    if (sRcv.Substring(2, 2) == "OK")
                    {
                        // Example: the reply SPOK1234 yields a handle value of 1234.
                        return new IntPtr(Convert.ToInt32(sRcv.Substring(4)));
                    }
                    else
                    {
                        return new IntPtr(-1);
                    }
                }
                else
                {
                    return new IntPtr(-1);
                }
            }


            return new IntPtr(-1);
        }

        public bool KillProcess(IntPtr hProcess)
        {
            if (!TCPOpen(_host, _port, _timeout))
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// beendet die RemoteAccessManager-Anwendung
        /// </summary>
        public void ShutdownProject()
        {
            // Sends nothing when the connection cannot be opened; otherwise sends the exit command
            // and waits for a one-byte answer without checking it.
            if (!TCPOpen(_host, _port, _timeout))
            {
                return;
            }

            try
            {
                TCPSendString(String.Format("VWDM_EXT"));
                TCPReadString(out string sRecv, 1);
            }
            catch
            {
                // ignoler
            }
        }
        public TargetSystemInfo GetTargetSystemInfo()
        {
            TargetSystemInfo info = new TargetSystemInfo();
            String sRcv = "";
            String s;

            // The version check uses ver from the last handshake, before reconnecting, so a
            // connection that has never been opened still has ver 0 and throws. Versions below 200
            // throw RemoteAccessManagerException.
            if (ver < 200)
            {
                throw new RemoteAccessManagerException(string.Format("Command not implemented in this RemoteAcessMager Version {0}", ver));
            }


            if (!TCPOpen(_host, _port, _timeout))
            {
                info = null;
                return info;
            }
            // The reply is collected until a piece contains IX; a read failure returns null.
            TCPSendString("VWDM_SYI");
            
            //Antwort
            do
            {
                if (TCPReadString(out s) <= 0)
                {
                    info = null;
                    return info;
                }
                sRcv = sRcv + s;
            } while (s.LastIndexOf("IX") == -1);

            // I0–I4 continue to the next entry. IXOK parses the collected version string into a
            // Version and returns the info. IX without OK, or any other tag, ends with null, and a
            // version string that Version cannot parse throws.
            String[] sArr = sRcv.Split('\0');
            foreach (String sVal in sArr)
            {
                switch (sVal.Substring(0, 2))
                {
                    case "I0":
                        info.ProcessorArchitecture = (ProcessorArchitecture)Convert.ToInt32(sVal.Substring(2));
                        continue;
                    case "I1":
                        info.ProcessorType = (ProcessorType)Convert.ToInt32(sVal.Substring(2));
                        continue;
                    case "I2":
                        // The platform arrives as an integer, cast through Int16 to PlatformID.
                        info.OperatingSystem.Platform = (PlatformID)(Int16)Convert.ToInt16(sVal.Substring(2));
                        continue;
                    case "I3":
                        info.OperatingSystem.VersionString = sVal.Substring(2);
                        continue;
                    case "I4":
                        info.MachineName = sVal.Substring(2);
                        continue;
                    case "IX":
                        if (sVal.Substring(2, 2) == "OK")
                        {
                            Version version = new Version(info.OperatingSystem.VersionString);
                            info.OperatingSystem.Version = version;
                            return info;
                        }
                        break;
                    default:
                        info = null;
                        return info;
                }
                info = null;
                return info;
            }
            info = null;
            return info;
        }

        /// <summary>
        /// liefert Informationen über die RemoteAccessManager-Anwendung
        /// </summary>
        /// <returns></returns>
        public RemoteAccessManagerInfo GetRemoteAccessManagerInfo()
        {
            // Same version gate and reply handling as GetTargetSystemInfo, with VWDM_AMI. I0 is
            // the version text and I1 the executable path; both are applied only once IXOK
            // arrives.
            RemoteAccessManagerInfo info = new RemoteAccessManagerInfo();
            if (ver < 200)
            {
                throw new RemoteAccessManagerException(string.Format("Command not implemented in this RemoteAcessMager Version {0}", ver));
            }

            if (!TCPOpen(_host, _port, _timeout))
            {
                info = null;
                return info;
            }
            String sRcv = "";
            String s;
            String sVersion = "";
            String sExePath = "";

            TCPSendString("VWDM_AMI");

            //Antwort
            do
            {
                if (TCPReadString(out s) <= 0)
                {
                    info = null;
                    return info;
                }
                sRcv = sRcv + s;
            } while (s.LastIndexOf("IX") == -1);

            String[] sArr = sRcv.Split('\0');
            foreach (String sVal in sArr)
            {
                switch (sVal.Substring(0, 2))
                {
                    case "I0":
                        sVersion = sVal.Substring(2);
                        continue;
                    case "I1":
                        sExePath = sVal.Substring(2);
                        continue;
                    case "IX":
                        if (sVal.Substring(2, 2) == "OK")
                        {
                            info.Version = new Version(sVersion);
                            info.ExecutablePath = sExePath;
                            return info;
                        }
                        break;
                    default:
                        info = null;
                        return info;
                }
                info = null;
                return info;
            }
            info = null;
            return info;
        }




        /// <summary>
        /// Sends key, value name, CLR type name, numeric TypeCode and the value formatted as text,
        /// each NUL-terminated. Example: an int 5 gives type name Int32 and TypeCode 9. Success
        /// requires the first reply read to be exactly RXOK.
        /// </summary>
        public bool RegistrySetValue(string keyName, string valueName, object regValue)
        {
            if (!TCPOpen(_host, _port, _timeout))
            {
                return false;
            }

            TypeCode typeCode;
            typeCode = Type.GetTypeCode(regValue.GetType());

            String sSend = String.Format("VWDM_SRE{0}\0{1}\0{2}\0{3}\0{4}\0",
                                            keyName,
                                            valueName,
                                            regValue.GetType().Name,
                                            (UInt32)typeCode,
                                            regValue);
            TCPSendString(sSend);

            TCPReadString(out string s);
            if (s != "RXOK")
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Returns null when no connection can be opened, but returns defaultvalue on a read
        /// failure, on an RXDF status or on an unknown tag.
        /// </summary>
        public object RegistryGetValue(string keyName, string valueName, object defaultvalue)
        {
            if (!TCPOpen(_host, _port, _timeout))
            {
                return null;
            }

            String sRcv = "";
            String s;
            TCPSendString(String.Format("VWDM_GRE{0}\0{1}\0", keyName, valueName));

            //Antwort empfangen
            do
            {
                if (TCPReadString(out s) <= 0)
                {
                    return defaultvalue;
                }
                sRcv = sRcv + s;
            } while (s.LastIndexOf("RX") == -1);

            // R0 names the type, resolved with Type.GetType; R1 carries the numeric TypeCode; R2
            // carries the value text.
            Type type = null;
            TypeCode typeCode = TypeCode.Empty;
            object registryValue = null;

            String[] sArr = sRcv.Split('\0');
            foreach (String sVal in sArr)
            {
                String key = sVal.Substring(0, 2);
                switch (key)
                {
                    case "R0":
                        type = Type.GetType(sVal.Substring(2));
                        break;
                    case "R1":
                        typeCode = (TypeCode)Convert.ToInt32(sVal.Substring(2));
                        break;
                    case "R2":
                        registryValue = (String)sVal.Substring(2);
                        break;
                    case "RX":
                        switch (sVal.Substring(2, 2))
                        {
                            case "OK":
                                break;
                            case "DF":
                                return defaultvalue;
                            case "ER":
                                // RXER throws with the text from index 5 onward, skipping one
                                // character after the four-letter status.
                                throw new Exception(sVal.Substring(5));
                        }
                        break;
                    default:
                        return defaultvalue;
                }
            }

            // The received TypeCode must match the resolved type. A type name that Type.GetType
            // cannot resolve gives TypeCode.Empty, so any other code then throws IOException.
            if (typeCode != Type.GetTypeCode(type))
            {
                throw new IOException();
            }

            // Non-string values are converted from text. Example: R0 System.Int32, R1 9 and R2 42
            // return the int 42.
            if (typeCode != TypeCode.String)
            {
                registryValue = Convert.ChangeType(registryValue, type);
            }

            return registryValue;
        }

        public bool IsProjectRunning(string projectName, string runtimeVersion)
        {
            return false;
        }


        #endregion RemoteAccessManager
    }
}

// Stands in for the Remote Access Manager agent (MelveLor.RemoteAccessManager.exe) that runs on the target device and
// that 051's TCPCommunicator connects to: it answers the handshake (protocol 02.01), receives files (VWDM_SFI) and
// hands them back (VWDM_GFI), starts "processes" (VWDM_SPC, answered with id 4711) and ends a session on VWDM_QUI;
// files and processes are kept in memory and written to the console. Started alone: MelveLor.RemoteAccessManager.exe PORT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MelveLor.RemoteAccessManager
{
    public class RemoteAccessManagerStandIn
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private readonly TcpListener listener;
        private readonly ManualResetEventSlim sessionEnded = new ManualResetEventSlim();
        private readonly List<byte> buffer = new List<byte>();
        private NetworkStream stream;

        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly List<string> Processes = new List<string>();
        public bool Quit;

        /// <summary> Listens on 127.0.0.1 at the given port (0: a free one) and serves one session after the other. </summary>
        public RemoteAccessManagerStandIn(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary> Waits for the end of the current session. </summary>
        public bool WaitForSessionEnd(TimeSpan timeout) { return sessionEnded.Wait(timeout); }

        public static void Main(string[] args)
        {
            var agent = new RemoteAccessManagerStandIn(int.Parse(args[0]));
            Console.WriteLine("Remote Access Manager stand-in listening on 127.0.0.1:" + agent.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        private void Serve()
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    sessionEnded.Reset();
                    buffer.Clear();
                    stream = client.GetStream();
                    try
                    {
                        ServeSession();
                    }
                    catch (IOException)
                    {
                    }
                    sessionEnded.Set();
                }
            }
        }

        private void ServeSession()
        {
            ReadUntil("Ver02.01");
            Write("VWDM_VER - 02.01");
            while (true)
            {
                while (Peek() == '@') buffer.RemoveAt(0);
                string command = Latin1.GetString(ReadBytes(8));
                if (command == "VWDM_SFI")
                {
                    string[] fields = ReadUntil("IXOK").Split('\0');
                    string name = fields[0].Substring(2);
                    int length = int.Parse(fields[5].Substring(2));
                    Write("+");
                    Files[name] = ReadBytes(length);
                    Write("+");
                    Console.WriteLine("file " + name + " (" + length + " bytes)");
                }
                else if (command == "VWDM_GFI")
                {
                    string name = ReadUntil("\0").TrimEnd('\0');
                    byte[] data;
                    if (!Files.TryGetValue(name, out data))
                    {
                        Write("-");
                        continue;
                    }
                    string ticks = DateTime.Now.Ticks.ToString();
                    Write("+I0" + name + "\0I1" + ticks + "\0I2" + ticks + "\0I3" + ticks + "\0I40\0I5" + data.Length + "\0IXOK");
                    ReadUntil("+");
                    stream.Write(data, 0, data.Length);
                    ReadUntil("+");
                    Console.WriteLine("file sent " + name);
                }
                else if (command == "VWDM_SPC")
                {
                    string name = ReadUntil("\0").TrimEnd('\0');
                    string commandLine = ReadUntil("\0").TrimEnd('\0');
                    Processes.Add(name + " " + commandLine);
                    Write("SPOK4711");
                    Console.WriteLine("process " + name + " " + commandLine);
                }
                else
                {
                    Quit = command == "VWDM_QUI";
                    return;
                }
            }
        }

        private void Fill()
        {
            byte[] chunk = new byte[4096];
            int n = stream.Read(chunk, 0, chunk.Length);
            if (n <= 0) throw new IOException("closed");
            for (int i = 0; i < n; i++) buffer.Add(chunk[i]);
        }

        private char Peek()
        {
            if (buffer.Count == 0) Fill();
            return (char)buffer[0];
        }

        private byte[] ReadBytes(int count)
        {
            while (buffer.Count < count) Fill();
            byte[] result = buffer.GetRange(0, count).ToArray();
            buffer.RemoveRange(0, count);
            return result;
        }

        private string ReadUntil(string marker)
        {
            int index;
            while ((index = Latin1.GetString(buffer.ToArray()).IndexOf(marker, StringComparison.Ordinal)) < 0) Fill();
            return Latin1.GetString(ReadBytes(index + marker.Length));
        }

        private void Write(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

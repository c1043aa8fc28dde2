using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MelveLor.DeviceCommunicator.Tcpip;
using MelveLor.DeviceManager;
using Xunit;

namespace Net48.Tests.DeviceCommunicatorTcpip
{
    public class TcpCommunicatorTests
    {
        private class ConnectionInfo : IConnectionInfo
        {
            public string HostName { get; set; }
            public int Port { get; set; }
            public int Timeout { get; set; }
        }

        /// <summary>
        /// A Remote Access Manager agent on 127.0.0.1 for one session: answers the handshake,
        /// receives files (VWDM_SFI), starts "processes" (VWDM_SPC) and ends on VWDM_QUI.
        /// </summary>
        private class FakeAgent
        {
            private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Thread thread;
            private readonly List<byte> buffer = new List<byte>();
            private NetworkStream stream;

            public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            public readonly List<string> Processes = new List<string>();
            public bool Quit;

            public FakeAgent()
            {
                listener.Start();
                thread = new Thread(Serve) { IsBackground = true };
                thread.Start();
            }

            public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

            public void Join() { thread.Join(5000); listener.Stop(); }

            private void Serve()
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    stream = client.GetStream();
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
                        }
                        else if (command == "VWDM_SPC")
                        {
                            string name = ReadUntil("\0").TrimEnd('\0');
                            string commandLine = ReadUntil("\0").TrimEnd('\0');
                            Processes.Add(name + " " + commandLine);
                            Write("SPOK4711");
                        }
                        else
                        {
                            Quit = command == "VWDM_QUI";
                            return;
                        }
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

        [Fact]
        public void ConnectsSendsAFileAndACommandAndDisconnects()
        {
            var agent = new FakeAgent();
            string localFile = Path.GetTempFileName();
            byte[] content = new byte[70000];
            new Random(7).NextBytes(content);
            File.WriteAllBytes(localFile, content);
            try
            {
                IDeviceCommunicator communicator = new TCPCommunicator();
                IDeviceConnection connection = communicator.ConnectDeviceAsync(new ConnectionInfo { HostName = "127.0.0.1", Port = agent.Port, Timeout = 5 }).Result;
                Assert.NotNull(connection);

                Assert.True(connection.SendFile(localFile, @"\Program Files\Project\data.bin"));
                IntPtr process = connection.StartProcess(@"\Program Files\Project\Runtime.exe", "/start");

                communicator.DisconnectDevice();
                agent.Join();

                Assert.Equal(content, agent.Files[@"\Program Files\Project\data.bin"]);
                Assert.Equal(new IntPtr(4711), process);
                Assert.Equal(new[] { @"\Program Files\Project\Runtime.exe /start" }, agent.Processes);
                Assert.True(agent.Quit);
            }
            finally
            {
                File.Delete(localFile);
            }
        }

        [Fact]
        public void UnreachablePortGivesNoConnection()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            IDeviceCommunicator communicator = new TCPCommunicator();
            Assert.Null(communicator.ConnectDeviceAsync(new ConnectionInfo { HostName = "127.0.0.1", Port = port, Timeout = 2 }).Result);
        }
    }
}

/*
 * Connects TCPCommunicator to a RemoteAccessManagerStandIn on loopback. One test checks a full
 * session: a file over 64 KiB and a process start are recorded by the agent, the process handle is
 * returned, and disconnecting quits the session. Another checks that an answer cut off by the
 * device gives null from GetTargetSystemInfo within 10 seconds. A third checks that
 * ConnectDeviceAsync gives null for a port nothing listens on.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using MelveLor.DeviceCommunicator.Tcpip;
using MelveLor.DeviceManager;
using MelveLor.RemoteAccessManager;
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

        [Fact]
        public void ConnectsSendsAFileAndACommandAndDisconnects()
        {
            var agent = new RemoteAccessManagerStandIn();
            string localFile = Path.GetTempFileName();
            // Seed 7 makes the 70,000 random bytes the same on every run; the file is larger than
            // 65,536 bytes.
            byte[] content = new byte[70000];
            new Random(7).NextBytes(content);
            File.WriteAllBytes(localFile, content);
            try
            {
                IDeviceCommunicator communicator = new TCPCommunicator();
                // Result blocks until the connect task ends; a null result would fail the NotNull
                // check below.
                IDeviceConnection connection = communicator.ConnectDeviceAsync(new ConnectionInfo { HostName = "127.0.0.1", Port = agent.Port, Timeout = 5 }).Result;
                Assert.NotNull(connection);

                Assert.True(connection.SendFile(localFile, @"\Program Files\Project\data.bin"));
                IntPtr process = connection.StartProcess(@"\Program Files\Project\Runtime.exe", "/start");

                communicator.DisconnectDevice();
                // The agent's records are read only after the session has ended, so they are
                // complete.
                Assert.True(agent.WaitForSessionEnd(TimeSpan.FromSeconds(5)));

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
        public void AnswerCutOffByTheDeviceGivesNoInfoInsteadOfWaitingForever()
        {
            // The stand-in ends the session on a command it does not serve, such as the system info.
            var agent = new RemoteAccessManagerStandIn();
            IDeviceConnection connection = new TCPCommunicator().ConnectDeviceAsync(new ConnectionInfo { HostName = "127.0.0.1", Port = agent.Port, Timeout = 5 }).Result;

            // The call runs on the thread pool, so a hang shows up as a failed Wait after 10
            // seconds instead of a test that never ends.
            var ask = System.Threading.Tasks.Task.Run(() => connection.GetTargetSystemInfo());

            Assert.True(ask.Wait(TimeSpan.FromSeconds(10)));
            Assert.Null(ask.Result);
        }

        [Fact]
        public void UnreachablePortGivesNoConnection()
        {
            // Port 0 lets the system pick a free port. Once the listener stops, nothing listens
            // there, so the connect attempt is refused.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            IDeviceCommunicator communicator = new TCPCommunicator();
            Assert.Null(communicator.ConnectDeviceAsync(new ConnectionInfo { HostName = "127.0.0.1", Port = port, Timeout = 2 }).Result);
        }
    }
}

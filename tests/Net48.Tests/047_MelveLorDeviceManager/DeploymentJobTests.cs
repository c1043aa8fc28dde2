/*
 * Deploys files from a temporary folder to RemoteAccessManagerStandIn over the device handler's
 * TCP/IP communicator, then checks what the agent received. Each test makes its own folder and
 * saves the process-wide MelveLor culture. It then connects through Connect and runs one or more
 * DeploymentJob instances. Before reading agent.Files it disconnects and waits for the agent's
 * session to end. The finally block puts the culture back and deletes the folder, because Connect
 * changes the culture for the whole process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using MelveLor.Development;
using MelveLor.Development.Services;
using MelveLor.DeviceManager;
using MelveLor.RemoteAccessManager;
using Xunit;

namespace Net48.Tests.DeviceManagerDeployment
{
    /// <summary>
    /// A project deployed through the device handler's built-in TCP/IP communicator to the device's
    /// agent (the Remote Access Manager stand-in).
    /// </summary>
    public class DeploymentJobTests
    {
        /// <summary>
        /// Plain property holder handed to ConnectDeviceAsync; Connect fills it with the loopback
        /// address, the agent's port and a timeout of 5.
        /// </summary>
        private class ConnectionInfo : IConnectionInfo
        {
            public string HostName { get; set; }
            public int Port { get; set; }
            public int Timeout { get; set; }
        }

        [Fact]
        public void AFileThatFailsToSendIsLeftOutOfTheDeviceManifest()
        {
            string dir = Path.Combine(Path.GetTempPath(), "deploy047-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string sent = Path.Combine(dir, "a.txt");
            string locked = Path.Combine(dir, "b.txt");
            File.WriteAllText(sent, "a");
            File.WriteAllText(locked, "b");
            // Saved before Connect sets en-US on the shared settings instance, so the finally
            // block can restore it for later tests.
            CultureInfo culture = MelveLor.MelveLorSettings.Instance.Culture;
            try
            {
                var agent = new RemoteAccessManagerStandIn();
                DeviceHandler handler = Connect(dir, agent);
                // The job completes this with its overall result; reading Task.Result blocks until
                // it has.
                var done = new TaskCompletionSource<bool>();
                var files = new List<DeploymentFileInfo>
                {
                    new DeploymentFileInfo { LocalFile = sent, RemoteFile = @"\Project\a.txt" },
                    new DeploymentFileInfo { LocalFile = locked, RemoteFile = @"\Project\b.txt" },
                };

                // Another program holds b.txt open, so it cannot be read for sending.
                using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    // FileShare.None makes every other open of b.txt fail while the stream lives,
                    // so the job runs while b.txt cannot be read; the lock ends when the using
                    // block closes.
                    new DeploymentJob(files, handler, done, DeploymentOption.DeployAll, @"\Project").Run();
                }
                handler.DisconnectDevice();
                // Disconnecting and waiting for the session to end lets the agent finish before
                // its received files are inspected.
                Assert.True(agent.WaitForSessionEnd(TimeSpan.FromSeconds(5)));

                // One failed file makes the whole job report false, yet a.txt is still sent and
                // the manifest is still written, listing only what arrived.
                Assert.False(done.Task.Result);
                Assert.False(agent.Files.ContainsKey(@"\Project\b.txt"));
                // Single also asserts that exactly one file whose name ends in
                // __deploymentFiles.xml was sent.
                string manifest = Encoding.UTF8.GetString(agent.Files.Single(f => f.Key.EndsWith("__deploymentFiles.xml")).Value);
                Assert.Contains("a.txt", manifest);
                Assert.DoesNotContain("b.txt", manifest);
            }
            finally
            {
                MelveLor.MelveLorSettings.Instance.Culture = culture;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AFileReplacedByAnOlderVersionOfAnotherSizeIsSentAgain()
        {
            string dir = Path.Combine(Path.GetTempPath(), "deploy047-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "a.txt");
            File.WriteAllText(file, "new version");
            CultureInfo culture = MelveLor.MelveLorSettings.Instance.Culture;
            try
            {
                var agent = new RemoteAccessManagerStandIn();
                DeviceHandler handler = Connect(dir, agent);
                Func<DeploymentOption, bool> deploy = option =>
                {
                    var done = new TaskCompletionSource<bool>();
                    var files = new List<DeploymentFileInfo> { new DeploymentFileInfo { LocalFile = file, RemoteFile = @"\Project\a.txt" } };
                    new DeploymentJob(files, handler, done, option, @"\Project").Run();
                    return done.Task.Result;
                };
                Assert.True(deploy(DeploymentOption.DeployAll));

                // The replacement is 3 bytes against the 11 of "new version" and is dated a day
                // back, so it is older than the deployed copy; DeployDifferences must still send
                // it because the size differs.
                File.WriteAllText(file, "old");
                File.SetLastWriteTime(file, DateTime.Now.AddDays(-1));
                Assert.True(deploy(DeploymentOption.DeployDifferences));
                handler.DisconnectDevice();
                Assert.True(agent.WaitForSessionEnd(TimeSpan.FromSeconds(5)));

                Assert.Equal("old", Encoding.UTF8.GetString(agent.Files[@"\Project\a.txt"]));
            }
            finally
            {
                MelveLor.MelveLorSettings.Instance.Culture = culture;
                Directory.Delete(dir, true);
            }
        }

        private static DeviceHandler Connect(string dir, RemoteAccessManagerStandIn agent)
        {
            // The Settings object is built only for its effect and is not kept; its file lies in
            // the test folder, which the caller deletes.
            new Settings(Path.Combine(dir, "Settings.xml"));
            MelveLor.MelveLorSettings.Instance.Culture = new CultureInfo("en-US");
            var handler = new DeviceHandler(new DeviceSettingsSection(new XElement("DeviceSettings")));
            Assert.True(handler.LoadDeviceCommunicator("TCP/IP"));
            // The async connect is waited on by blocking on Result; the agent listens on loopback
            // at its own port.
            Assert.True(handler.ConnectDeviceAsync(new ConnectionInfo { HostName = "127.0.0.1", Port = agent.Port, Timeout = 5 }).Result);
            return handler;
        }
    }
}

using System.Diagnostics;
using System.Net.WebSockets;
using System.Text;
using Xunit;
using RaldeRen.ProjectFileModel.Internals;
using Host = Net.Tests.RuntimeHost.RuntimeHostStartTests;
using Pfm = RaldeRen.ProjectFileModel;

namespace Net.Tests.WebGateway
{
    /// <summary>
    /// A project command answered for a running runtime: the Server Manager (032) runs the project's runtime
    /// host (108); the gateway console (066 on 067, command layer 117 of version 7.3) reaches the same Server
    /// Manager; a web client starts the project (QRunProject, a second one answered for the running project), logs on
    /// (QLogOn), reads and writes variables (QGetValues, QSetValues), asks for the current alarms (QGetCurrentAlarms)
    /// and puts a trend online (QInitializeTrends, SetTrendOnlineState).
    /// </summary>
    public class WebGatewayRuntimeCommandTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "gw117-" + Guid.NewGuid().ToString("N"));
        private readonly int port = Host.FreePort();
        private readonly List<Process> started = new List<Process>();

        public void Dispose() => Host.CleanUp(root, started.ToArray());

        [Fact]
        public async Task VariableOfARunningProjectIsReadThroughTheGateway()
        {
            // A project with an internal variable, an alarm of priority 5 on it (value 3 raises "High"), the cyclic trend
            // archive "Kiln" and a user "op" (password "secret"), run by the Server Manager.
            var projectFile = Host.NewProject(root, "VariableServer", "LanguageServer", "UserManagerServer", "AlarmServer", "TrendServer");
            Host.AddLevelAlarmAndTrend(projectFile, alarmPriority: 5);
            var users = new Pfm.UserManagerSystem();
            projectFile.Systems.Add(users);
            var operators = new Pfm.UserGroup { Name = "Operators", InvalidateAfterFailedLogOns = 3 };
            users.UserGroups.Add(operators);
            var op = new Pfm.User { Name = "op", GroupName = "Operators", State = Pfm.UserState.Activated, CryptedPassword = "secret".CryptString() };
            users.Users.Add(op);
            operators.Checksum = operators.CalculateCheckSum();
            op.Checksum = op.CalculateCheckSum();
            projectFile.Save();
            var (manager, control, _) = await Host.StartProjectAsync(root, port, projectFile.FilePath);
            started.Add(manager);
            await control.DisconnectAsync();

            // The gateway beside its settings file naming the Server Manager's local channel port (its runtime client
            // reads it from there).
            string gateway = Copy("066_part", "gateway", "SybeRen.WebGateway.Console.dll.config", ("CommunicationSettings.LocalTcpPort", port.ToString()));
            int wsPort = Host.FreePort();
            Start(Path.Combine(gateway, "SybeRen.WebGateway.Console.dll"), "/port=" + wsPort, "/servermanagerport=" + port, "/LocalIp=127.0.0.1");
            using var ws = await WebGatewayConsoleTests.ConnectAsync(wsPort);
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));

            await SendAsync(ws, "QRunProject", "{\"RequestID\":\"1\",\"ProjectName\":\"Plant\",\"RuntimeVersion\":\"7.3\",\"Timeout\":15}");
            string run = await ReceiveAsync(ws, "RRunProject", cts.Token);
            Assert.True(run.Contains("\\\"Succeeded\\\":true"), run);
            // A second run in the same session, sent at once, is answered for the project already running.
            await SendAsync(ws, "QRunProject", "{\"RequestID\":\"1b\",\"ProjectName\":\"Plant\",\"RuntimeVersion\":\"7.3\",\"Timeout\":15}");
            string again = await ReceiveAsync(ws, "RRunProject", cts.Token);
            Assert.True(again.Contains("project already running"), again);

            // Project commands are answered once a user is logged on.
            await SendAsync(ws, "QLogOn", "{\"RequestID\":\"2\",\"User\":\"op\",\"Password\":\"secret\"}");
            string logOn = await ReceiveAsync(ws, "RLogOn", cts.Token);
            Assert.True(logOn.Contains("\\\"Authorized\\\":true"), logOn);

            await SendAsync(ws, "QGetValues", "{\"RequestID\":\"3\",\"ItemList\":[\"Level\"]}");
            string values = await ReceiveAsync(ws, "RGetValues", cts.Token);
            Assert.Contains("\\\"Name\\\":\\\"Level\\\"", values);
            Assert.Contains("\\\"Value\\\":0", values);

            // A write batch naming an unknown variable reports an error for that item; the other write is still made.
            await SendAsync(ws, "QSetValues", "{\"RequestID\":\"5\",\"ItemValues\":[{\"Name\":\"NoSuchVariable\",\"Value\":1},{\"Name\":\"Level\",\"Value\":3},{\"Name\":\"NoSuchArray\",\"Value\":[1,2]}]}");
            string set = await ReceiveAsync(ws, "RSetValues", cts.Token);
            Assert.Contains("\\\"Name\\\":\\\"Level\\\",\\\"Result\\\":\\\"Ok\\\"", set);
            Assert.Contains("\\\"Name\\\":\\\"NoSuchVariable\\\",\\\"Result\\\":\\\"Error\\\"", set);
            Assert.Contains("\\\"Name\\\":\\\"NoSuchArray\\\",\\\"Result\\\":\\\"Error\\\"", set);

            // A current-alarm list asked for without priorities holds the raised alarm of priority 5.
            await SendAsync(ws, "QGetCurrentAlarms", "{\"RequestID\":\"7\"}");
            Assert.Contains("\\\"RequestID\\\":\\\"7\\\"", await ReceiveAsync(ws, "ChangeAlarm", cts.Token));

            // A client of the new trend method that puts its trend online gets the recorded samples.
            await SendAsync(ws, "QInitializeTrends", "{\"RequestID\":\"8\",\"Archive\":\"Kiln\",\"DesiredTrends\":[{\"TrendName\":\"Level\"}],\"UseNewTrendMethod\":true}");
            await ReceiveAsync(ws, "RInitializeTrends", cts.Token);
            await SendAsync(ws, "SetTrendOnlineState", "{\"RequestID\":\"8\",\"State\":\"on\"}");
            Assert.Contains("\\\"TrendName\\\":\\\"Level\\\"", await ReceiveAsync(ws, "RecordedTrendData2", cts.Token));

            // A user group that does not exist is answered too.
            await SendAsync(ws, "QGetUserGroup", "{\"RequestID\":\"6\",\"GroupName\":\"NoSuchGroup\"}");
            Assert.Contains("\\\"RequestID\\\":\\\"6\\\"", await ReceiveAsync(ws, "RGetUserGroup", cts.Token));

            // The logged-on client suspends and resumes; the gateway confirms the resume only for a suspended session,
            // and answers again.
            await SendAsync(ws, "SuspendCommunication", "{}");
            await Task.Delay(1000); // the gateway handles each message on a task of its own
            await SendAsync(ws, "ResumeCommunication", "{}");
            await ReceiveAsync(ws, "ResumeCommunication", cts.Token);
            await SendAsync(ws, "QGetValues", "{\"RequestID\":\"4\",\"ItemList\":[\"Level\"]}");
            Assert.Contains("\\\"RequestID\\\":\\\"4\\\"", await ReceiveAsync(ws, "RGetValues", cts.Token));
        }

        private void Start(string dll, params string[] args)
        {
            var startInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(dll);
            foreach (var arg in args)
                startInfo.ArgumentList.Add(arg);
            var process = Process.Start(startInfo)!;
            started.Add(process);
            process.OutputDataReceived += (_, _) => { };
            process.ErrorDataReceived += (_, _) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        private string Copy(string part, string name, string configFile, params (string key, string value)[] entries)
        {
            string to = Path.Combine(root, name);
            Host.CopyDirectory(Host.BinDirectory(part), to);
            File.WriteAllText(Path.Combine(to, configFile), Host.Settings(entries));
            return to;
        }

        private static Task SendAsync(ClientWebSocket ws, string cmd, string val) =>
            ws.SendAsync(Encoding.UTF8.GetBytes("{\"cmd\":\"" + cmd + "\",\"val\":" + System.Text.Json.JsonSerializer.Serialize(val) + "}"),
                WebSocketMessageType.Text, true, CancellationToken.None);

        private static async Task<string> ReceiveAsync(ClientWebSocket ws, string cmd, CancellationToken ct)
        {
            // Pings and runtime status notices may come first.
            while (true)
            {
                string text = await WebGatewayConsoleTests.ReceiveAsync(ws, ct);
                if (text.Contains("\"cmd\":\"" + cmd + "\""))
                    return text;
            }
        }
    }
}

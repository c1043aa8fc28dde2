using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using RaldeRen.WebGateway;
using Xunit;
using static Net.Tests.WebGateway.WebGatewayConsoleTests;

namespace Net.Tests.WebGateway
{
    /// <summary>
    /// The gateway console (066 on 067) hands a project start of runtime version 7.3 to the
    /// command layer of that version (117, SybeRen.WebGateway), which answers it itself.
    /// </summary>
    public class WebGatewayCommandLayerTests
    {
        [Fact]
        public async Task RunProjectOfHandlerVersionIsAnsweredByTheCommandLayer()
        {
            var port = FreePort();
            var parameters = new WebGatewayProcessParameters { Port = port, ServerManagerPort = FreePort() };
            var startInfo = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "SybeRen.WebGateway.Console.dll"));
            foreach (var arg in parameters.GetArguments().Concat(new[] { "/LocalIp=127.0.0.1" }))
                startInfo.ArgumentList.Add(arg);
            using var gateway = Process.Start(startInfo);
            gateway.BeginOutputReadLine();
            gateway.BeginErrorReadLine();
            try
            {
                using var ws = await ConnectAsync(port);

                // No project of that name is registered on this machine, so the command layer's
                // ProjectHandler fails the start through the runtime client and says so in Result;
                // the gateway's own refusal (no handler of the version) carries no Result.
                var run = "{\"RequestID\":\"3\",\"ProjectName\":\"NoSuchProject\",\"RuntimeVersion\":\"7.3\",\"Timeout\":3}";
                await ws.SendAsync(Encoding.UTF8.GetBytes("{\"cmd\":\"QRunProject\",\"val\":" + System.Text.Json.JsonSerializer.Serialize(run) + "}"),
                    WebSocketMessageType.Text, true, CancellationToken.None);

                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                // Pings and any notice the command layer sends while it tries the start may come
                // first; the answer is the RRunProject.
                string text;
                do
                    text = await ReceiveAsync(ws, cts.Token);
                while (!text.Contains("\"cmd\":\"RRunProject\""));

                Assert.Contains("\\\"Succeeded\\\":false", text);
                Assert.Contains("\\\"Result\\\":\\\"", text);
            }
            finally
            {
                gateway.Kill();
            }
        }
    }
}

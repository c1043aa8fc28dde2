/*
 * Starts the gateway console as a child dotnet process with the arguments
 * WebGatewayProcessParameters builds. The Server Manager port it is given has no listener, and the
 * test talks to the gateway over WebSockets on loopback. FreePort, ConnectAsync, ReceiveAsync and
 * SendAsync are shared helpers: find a port, retry connecting while the process starts, and read
 * or write whole text messages. The tests cover binding a plain-number timeout, ping and pong
 * keep-alive with closing of a client that does not answer, and the failure answer to a
 * run-project request no handler takes. Each process-based test kills the gateway in finally.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using Microsoft.Extensions.Configuration;
using RaldeRen.WebGateway;
using Xunit;

namespace Net.Tests.WebGateway
{
    /// <summary>
    /// Starts the gateway console (066 on 067) as the Server Manager does, with the arguments of
    /// WebGatewayProcessParameters, on 127.0.0.1, and talks to it as a web client.
    /// </summary>
    public class WebGatewayConsoleTests
    {
        /// <summary>
        /// Binds a loopback listener to port 0, reads the port the OS assigned, then stops the
        /// listener so the caller can bind that port.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Process StartGateway(int port, params string[] extraArgs)
        {
            // The Server Manager writes these arguments (112 WebGatewayProcessManager); no Server
            // Manager listens on its port here, so the gateway keeps trying to reach it.
            var parameters = new WebGatewayProcessParameters
            {
                Port = port,
                ServerManagerPort = FreePort(),
                CommunicationTimeoutTimeSpan = TimeSpan.FromSeconds(7),
            };
            // The local IP argument follows the generated arguments, and test-specific arguments
            // come last.
            var args = parameters.GetArguments().Concat(new[] { "/LocalIp=127.0.0.1" }).Concat(extraArgs);
            // The gateway console assembly is expected in the test output directory.
            var dll = Path.Combine(AppContext.BaseDirectory, "SybeRen.WebGateway.Console.dll");
            var startInfo = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(dll);
            foreach (var arg in args)
                startInfo.ArgumentList.Add(arg);
            var process = Process.Start(startInfo);
            // Reading the redirected streams asynchronously drains them so the child never blocks
            // on a full pipe.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        internal static async Task<ClientWebSocket> ConnectAsync(int port)
        {
            // Connection refusals are retried every 200 ms: attempts 0 to 99 are caught, and the
            // failure of attempt 100 propagates, so the gateway gets about 20 s to start
            // listening.
            for (var attempt = 0; ; attempt++)
            {
                // A new ClientWebSocket is made each attempt because one that failed to connect
                // cannot be connected again.
                var ws = new ClientWebSocket();
                try
                {
                    await ws.ConnectAsync(new Uri($"ws://127.0.0.1:{port}/"), CancellationToken.None);
                    return ws;
                }
                catch (WebSocketException) when (attempt < 100)
                {
                    ws.Dispose();
                    await Task.Delay(200);
                }
            }
        }

        internal static async Task<string> ReceiveAsync(ClientWebSocket ws, CancellationToken ct)
        {
            // Collects fragments until EndOfMessage; a 10,000-byte message takes three reads of up
            // to 4096 bytes. The bytes are decoded once at the end so a multi-byte UTF-8 character
            // split across reads stays intact.
            var buffer = new byte[4096];
            var message = new List<byte>();
            WebSocketReceiveResult result;
            do
            {
                result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), ct);
                message.AddRange(buffer.Take(result.Count));
            }
            while (!result.EndOfMessage);
            return Encoding.UTF8.GetString(message.ToArray());
        }

        /// <summary>
        /// Sends the text as one complete text frame.
        /// </summary>
        internal static Task SendAsync(ClientWebSocket ws, string text)
            => ws.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);

        [Fact]
        public void CommunicationTimeoutGivenAsPlainNumberIsSeconds()
        {
            // A bare number with no time-span form is given for CommunicationTimeout.
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["CommunicationTimeout"] = "30" }).Build();
            var options = new RaldeRen.WebGateway.AspNetCore.WebGatewayOptions();

            new RaldeRen.WebGateway.AspNetCore.WebGatewayOptionsBinder(configuration).Configure(options);

            Assert.Equal(TimeSpan.FromSeconds(30), options.CommunicationTimeout);
        }

        [Fact]
        public async Task ClientAnsweringPingsStaysConnectedAndSilentClientIsClosed()
        {
            var port = FreePort();
            // A one-second ping interval makes pings arrive quickly enough for the test.
            using var gateway = StartGateway(port, "--PingInterval=00:00:01");
            try
            {
                using var answering = await ConnectAsync(port);
                using var silent = await ConnectAsync(port);
                // Both clients say something first, so the ping timer starts from now.
                await SendAsync(answering, "{\"cmd\":\"LogMessage\",\"val\":\"{\\\"Message\\\":\\\"hello\\\"}\"}");
                await SendAsync(silent, "{\"cmd\":\"LogMessage\",\"val\":\"{\\\"Message\\\":\\\"hello\\\"}\"}");

                // Bounds all reads below, so a gateway that stops sending fails the test instead
                // of hanging it.
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var pings = 0;
                // Reads three pings and answers each with a Pong whose RequestID counts up, 1 to
                // 3.
                while (pings < 3)
                {
                    var text = await ReceiveAsync(answering, cts.Token);
                    Assert.Contains("\"cmd\":\"Ping\"", text);
                    pings++;
                    await SendAsync(answering, "{\"cmd\":\"Pong\",\"val\":\"{\\\"RequestID\\\":\\\"" + pings + "\\\"}\"}");
                }

                // The silent client gets pings too but never answers: the gateway ends its session
                // after the communication timeout (7 s), while the answering one stays.
                var closed = false;
                try
                {
                    // Keeps reading the silent client's pings until the gateway ends the session,
                    // which surfaces as a WebSocketException; if it does not end within the 60 s
                    // token, a cancellation exception fails the test.
                    while (true)
                        await ReceiveAsync(silent, cts.Token);
                }
                catch (WebSocketException)
                {
                    closed = true;
                }
                Assert.True(closed);
                Assert.Equal(WebSocketState.Open, answering.State);
            }
            finally
            {
                // Killing in finally keeps the child process from outliving a failed test.
                gateway.Kill();
            }
        }

        [Fact]
        public async Task RunProjectWithoutHandlerForItsVersionIsAnsweredWithFailure()
        {
            var port = FreePort();
            using var gateway = StartGateway(port);
            try
            {
                using var ws = await ConnectAsync(port);
                // A command for the command layer before any project runs reaches no handler and
                // gets no answer; the session stays usable.
                await SendAsync(ws, "{\"cmd\":\"QGetValues\",\"val\":\"{\\\"RequestID\\\":\\\"1\\\"}\"}");
                // Version 6.9 is requested, for which the gateway has no handler.
                await SendAsync(ws, "{\"cmd\":\"QRunProject\",\"val\":\"{\\\"RequestID\\\":\\\"2\\\",\\\"ProjectName\\\":\\\"P\\\",\\\"RuntimeVersion\\\":\\\"6.9\\\"}\"}");

                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));
                string text;
                // Pings may arrive before the answer, so they are skipped until another message
                // comes.
                do
                    text = await ReceiveAsync(ws, cts.Token);
                while (text.Contains("\"cmd\":\"Ping\""));

                Assert.Contains("\"cmd\":\"RRunProject\"", text);
                // RequestID 2 shows the answer belongs to QRunProject and not to the earlier
                // QGetValues.
                Assert.Contains("\\\"RequestID\\\":\\\"2\\\"", text);
                Assert.Contains("\\\"Succeeded\\\":false", text);
            }
            finally
            {
                gateway.Kill();
            }
        }
    }
}

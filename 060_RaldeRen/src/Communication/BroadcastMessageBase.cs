/*
 * Sends and receives UDP broadcast datagrams on one port. StartListen runs a background loop that
 * receives datagrams and skips those whose source is this host's first IPv4 address. It hands each
 * remaining payload to the caller's callback, one at a time. The loop stops when either the
 * caller's token or the internal source created by StartListen is cancelled; StopListen and
 * Dispose cancel the latter.
 */
namespace RaldeRen.Communication
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Threading.Tasks;

    public class BroadcastMessageBase : DisposableBase
    {
        public CancellationTokenSource CancellationTokenSource;
        public CancellationTokenSource LinkedCancellationTokenSource;
        public readonly IPAddress LocalIpAddress;
        public bool IsListening { get; private set; } = false;
        public Task ListeningTask { get; private set; }
        public int Port { get; } = Constants.DefaultTcpPort;

        private BroadcastMessageBase()
        {
            this.LocalIpAddress = GetLocalIpAddress();
        }

        public BroadcastMessageBase(int port) : this()
        {
            this.Port = port;
        }

        /// <summary>
        /// Returns the first IPv4 address that the DNS host entry lists for this machine, and
        /// throws when there is none; the listener uses it to drop its own broadcasts.
        /// </summary>
        public static IPAddress GetLocalIpAddress()
        {
            var localAddresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            foreach (var localAddress in localAddresses)
            {
                if (localAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    return localAddress;
                }
            }
            throw new Exception("No network adapters with an IPv4 address in the system!");
        }

        public void StartListen(CancellationToken token, Func<byte[], Task> interpretReceivedMessage)
        {
            this.CancellationTokenSource = new CancellationTokenSource();
            // Linking both tokens lets either the caller or StopListen end the loop.
            this.LinkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, this.CancellationTokenSource.Token);
            this.IsListening = true;
            this.ListeningTask = Task.Run(async () =>
            {
                using (var receiverClient = new UdpClient(Port))
                {
                    try
                    {
                        // Clearing IsListening alone does not interrupt a pending receive;
                        // cancelling the linked token is what ends the wait.
                        while (this.IsListening)
                        {
                            var receiveResult = await receiverClient.ReceiveAsync().WithCancellation(LinkedCancellationTokenSource.Token).ConfigureAwait(false);
                            // Datagrams from the local address are skipped, so the instance does
                            // not handle broadcasts it sent itself.
                            if (Equals(receiveResult.RemoteEndPoint.Address, LocalIpAddress))
                            {
                                continue;
                            }
                            // The next receive starts only after the callback's task completes, so
                            // messages are handled in the order they are received.
                            await interpretReceivedMessage(receiveResult.Buffer).ConfigureAwait(false);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                }
            });
        }

        public void StopListen()
        {
            this.CancellationTokenSource?.Cancel();
            this.CancellationTokenSource = null;
            this.LinkedCancellationTokenSource = null;
            this.IsListening = false;
        }

        public async Task SendMessageAsync(byte[] message)
        {
            var client = new UdpClient();
            // Sends to the limited broadcast address on the same port the listener uses, with a
            // fresh client for each message.
            var endPoint = new IPEndPoint(new IPAddress(new byte[] { 255, 255, 255, 255 }), Port);
            await client.SendAsync(message, message.Length, endPoint).ConfigureAwait(false);
            client.Close();
        }

        protected override void OnDisposeManaged()
        {
            base.OnDisposeManaged();
            StopListen();
        }
    }

}

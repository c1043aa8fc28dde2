/*
 * Answers UDP discovery broadcasts on the given port. When a received datagram decodes as ASCII to
 * the expected broadcast message, it replies with the local IP address bytes.
 */
using System;
using System.Text;
using System.Threading;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication;

public sealed class DeviceDiscoveryUdpEndpoint(int port) : BroadcastMessageBase(port)
{
    public void StartListen(CancellationToken token)
    {
        // A second call while already listening does nothing.
        if (this.IsListening)
            return;

        this.StartListen(token, async receiverBytes => 
        {
            var message = Encoding.ASCII.GetString(receiverBytes);
            if (message.Equals(Constants.BroadcastMessage))
            {
                // Send message to ack
                await this.SendMessageAsync(GetLocalIpAddress().GetAddressBytes());
            }
        });
    }
}

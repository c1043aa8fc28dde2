/*
 * Raises MessageSent with the receiver type and parameters. If nothing is subscribed, the message
 * is dropped without any error.
 */
using System;

namespace RaldeRen.ProjectCompare.Services
{

    internal class MessageService : IMessageService, IService
    {
        public event EventHandler<MessageSentEventArgs> MessageSent;

        public void SendMessage(object sender, Type receiver, IParameters parameters)
        {
            MessageSent?.Invoke(sender ,new MessageSentEventArgs(receiver, parameters));
        }
    }
}

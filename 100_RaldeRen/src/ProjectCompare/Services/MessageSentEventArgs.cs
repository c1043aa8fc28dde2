using System;

namespace RaldeRen.ProjectCompare.Services
{
    /// <summary>
    /// A message sent through the message service to the view model of the given type.
    /// </summary>
    public class MessageSentEventArgs : EventArgs
    {
        public MessageSentEventArgs(Type receiver, IParameters parameters)
        {
            this.Receiver = receiver;
            this.Parameters = parameters;
        }

        public Type Receiver { get; }

        public IParameters Parameters { get; }
    }
}

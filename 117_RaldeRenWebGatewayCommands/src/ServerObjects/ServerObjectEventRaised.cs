/*
 * Notification of a raised server object event, giving the event name and its arguments as an
 * untyped object.
 */
using System;
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class ServerObjectEventRaised : ICommand
    {
        #region ICommand Members

        public string RequestID { get; set; }
        public string EventName { get; set; }

        #endregion

        public object EventArgs { get; set; }

    }
}

/*
 * Event data for a runtime exception. It carries the server status together with the application
 * id, category, event name and arguments taken from a RuntimeException, and all of these values
 * are set once in the constructor.
 */
using System;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    public class RuntimeExceptionEventArgs : EventArgs
    {
        public RemServerRuntimeStatus Status { get; protected set; }

        public string ApplicationId { get; private set; }

        public string Category { get; private set; }

        public string Event { get; private set; }

        public object[] Arguments { get; private set; }

        public RuntimeExceptionEventArgs(RemServerRuntimeStatus status, RuntimeException exception)
        {
            Status = status;
            ApplicationId = exception.ApplicationId;
            Category = exception.Category;
            Event = exception.Event;
            Arguments = exception.Arguments;
        }
    }
}

/*
 * Notification command reporting changed logging events as a list, with who made the change and
 * the RemItemModifiedCause, tagged with a RequestID. The list stays null until assigned.
 */
using RaldeRen.RemoteService;
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Logging
{
    internal class LoggingEventsModified: ICommand
    {
        #region ICommand Members

        public string RequestID { get; set; }

        #endregion

        public string ModifiedBy { get; set; }
        public RemItemModifiedCause Cause { get; set; }
        public List<LoggingEvent> LoggingEvents { get; set; }
    }
}

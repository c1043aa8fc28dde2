/*
 * Notification command reporting a changed logging category: who changed it, the cause as a
 * RemItemModifiedCause value, and the category itself, tagged with a RequestID.
 */
using RaldeRen.RemoteService;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Logging
{
    internal class LoggingCategoryModified: ICommand
    {
        #region ICommand Members

        public string RequestID { get; set; }

        #endregion

        public string ModifiedBy { get; set; }
        public RemItemModifiedCause Cause { get; set; }
        public LoggingCategory LoggingCategory { get; set; }
    }
}

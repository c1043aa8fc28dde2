/*
 * Message carrying a batch of historical logging entries under a RequestID. Count is set on its
 * own and is not computed from the list.
 */
using RaldeRen.RemoteService;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Logging
{
    public class HistoricalLoggingEntries: ICommand
    {

        #region ICommand Members

        public string RequestID { get; set; }

        #endregion

        public System.Collections.Generic.List<HistoricalLoggingEntry> LoggingEntries { get; set; }

        /// <summary>
        /// Nothing here keeps this equal to the number of items in LoggingEntries.
        /// </summary>
        public int Count { get; set; }
    }
}

/*
 * Event data carrying one batch of recorded trend changes from the server.
 */
using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Trend
{
    public class TrendDataRecordedEventArgs : EventArgs
    {
        public RemTrendDataChanges TrendData { get; set; }
    }
}

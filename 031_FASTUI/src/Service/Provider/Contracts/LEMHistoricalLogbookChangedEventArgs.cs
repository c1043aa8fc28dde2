/*
 * Event data carrying the historical logbook as a raw byte array.
 */
using FAST.UI.LEM.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public class LEMHistoricalLogbookChangedEventArgs : System.EventArgs
    {
        public byte[] LEMHistoricalLogbook { get; set; }
    }
}

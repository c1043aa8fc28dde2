/*
 * Event data holding arrays of OPC qualities, item values and timestamps together with an integer
 * transaction id.
 */
#region Using Directives

using System;

#endregion

namespace RaldeRen.Driver
{
    public class ReadItemListResultEventArgs : EventArgs
    {
        #region public properties
        public OPCQuality[] Quality { get; set; }
        public object[] ItemValue { get; set; }
        public DateTime[] TimeStamp { get; set; }
        public int TransactionId { get; set; }

        #endregion
    }
}

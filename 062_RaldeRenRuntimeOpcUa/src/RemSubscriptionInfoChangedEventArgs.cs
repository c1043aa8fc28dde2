using System;

using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    /// <summary>
    /// Reports about a change on subscription info.
    /// </summary>
    public class RemSubscriptionInfoChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The cause of the change.
        /// </summary>
        [Order(8)]
        public RemInfoChangeCause ChangeCause { get; set; }

        /// <summary>
        /// The current info.
        /// </summary>
        [Order(10)]
        public RemSubscriptionInfo SubscriptionInfo { get; set; }
    }
}

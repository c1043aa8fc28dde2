/*
 * Event data for an LCS change, carrying the list of affected commissioning sequencers.
 */
using System.Collections.Generic;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public class LCSChangedEventArgs : System.EventArgs
    {
        public List<ICommissioningSequencer> CommissioningSequencers { get; set; }
    }
}

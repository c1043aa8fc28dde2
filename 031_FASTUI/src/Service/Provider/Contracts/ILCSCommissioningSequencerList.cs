/*
 * Wraps a settable list of commissioning sequencer entries for the LCS view.
 */
using System.Collections.Generic;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILCSCommissioningSequencerList
    {
        List<ILCSCommissioningSequencerListItem> ListItems { get; set; }
    }
}

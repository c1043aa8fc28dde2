/*
 * Pairs a name and an instance id string with the commissioning sequencer that instance refers to.
 */
using System;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILCSCommissioningSequencerListItem
    {
        String Name { get; set; }
        String InstanceID { get; set; }

        ICommissioningSequencer CommissioningSequencer { get; set; }
    }
}

/*
 * Contract for the LCS commissioning service. It exposes the sequencer view and both a flat list
 * and a tree of sequencers. LCSChangedFunction takes OPC UA data, and the LCSChanged event carries
 * the affected commissioning sequencers. Init runs asynchronously and yields a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using FAST.UI.LCS.Contracts;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILCSServiceProvider
    {
        #region Methoden

        bool LCSChangedFunction(IOPCUAData data);

        #endregion

        #region Properties

        ILCS LCSCommissioningSequencer { get; set; }

        ILCSCommissioningSequencerList LCSCommissioningSequencerList { get; set; }
        List<ILCSCommissioningSequencerTree> LCSCommissioningSequencerTree { get; set; }


        bool LCSServiceActive { get; set; }

        #endregion

        #region Methoden

        Task<bool> Init();

        #endregion

        #region Events
        event EventHandler<LCSChangedEventArgs> LCSChanged;

        #endregion
    }
}

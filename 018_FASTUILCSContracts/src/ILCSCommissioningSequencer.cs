/*
 * Contract exposing the sequencer's top-level components, typed as the concrete nested component
 * class.
 */
namespace FAST.UI.LCS.Contracts {
    public interface ILCSCommissioningSequencer {
        FAST.UI.LCS.Contracts.LCS.LCSCommissioningSequencerComponent[] Components { get; set; }
    }
}

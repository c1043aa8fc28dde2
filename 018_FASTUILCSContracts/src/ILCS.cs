/*
 * Contract for a root object holding a commissioning sequencer, a decimal schema version and a
 * language string.
 */
namespace FAST.UI.LCS.Contracts {
    public interface ILCS {
        FAST.UI.LCS.Contracts.LCS.LCSCommissioningSequencer CommissioningSequencer { get; set; }
        decimal SchemaVersion { get; set; }
        string Lang { get; set; }
    }
}

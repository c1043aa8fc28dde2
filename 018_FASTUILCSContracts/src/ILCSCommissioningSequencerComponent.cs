/*
 * Contract for one named component with an instance ID whose children are components of the same
 * type, so components nest as a tree.
 */
namespace FAST.UI.LCS.Contracts {
    public interface ILCSCommissioningSequencerComponent {
        FAST.UI.LCS.Contracts.LCS.LCSCommissioningSequencerComponent[] Component { get; set; }
        string InstanceID { get; set; }
        string Name { get; set; }
    }
}

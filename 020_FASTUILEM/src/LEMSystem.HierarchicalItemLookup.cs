using RaldeRen.ProjectFileModel.Internals;

namespace FAST.UI.LEM
{
    /// <summary>
    /// SystemBase (102) declares this lookup abstract; the LEM system has no localizable items of its own,
    /// so it resolves none (as the runtime's EmptySystem does).
    /// </summary>
    public partial class LEMSystem
    {
        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            return false;
        }
    }
}

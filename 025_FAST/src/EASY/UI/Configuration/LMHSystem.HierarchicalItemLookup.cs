using RaldeRen.ProjectFileModel.Internals;

namespace EASY.UI.Configuration
{
    /// <summary>
    /// SystemBase (102) declares this lookup abstract; the LMH system has no localizable items of its own,
    /// so it resolves none (as the runtime's EmptySystem does).
    /// </summary>
    public partial class LMHSystem
    {
        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            return false;
        }
    }
}

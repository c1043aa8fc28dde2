using RaldeRen.ProjectFileModel.Internals;

namespace EASY.UI.Configuration
{
    /// <summary>
    /// SystemBase (102) declares this lookup abstract; the LLM system has no localizable items of its own,
    /// so it resolves none (as the runtime's EmptySystem does).
    /// </summary>
    public partial class LLMSystem
    {
        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            return false;
        }
    }
}

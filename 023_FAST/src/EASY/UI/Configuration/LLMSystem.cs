using RaldeRen.ProjectFileModel.Internals;

namespace EASY.UI.Configuration
{
    /// <summary>
    /// Declares no members of its own; everything it provides comes from SystemBase.
    /// </summary>
    public partial class LLMSystem : SystemBase
    {
    }
}

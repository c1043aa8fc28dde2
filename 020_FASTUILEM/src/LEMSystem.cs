using RaldeRen.ProjectFileModel.Internals;

namespace FAST.UI.LEM
{
    /// <summary>
    /// Empty subclass of the RaldeRen SystemBase; all its behavior comes from the base class.
    /// </summary>
    public partial class LEMSystem : SystemBase
    {
    }
}

/*
 * Read-only strings that describe the product, its version and build, for an about view.
 */
namespace RaldeRen.ProjectCompare.ViewModel
{
    public interface IAboutViewModel : IViewModel
    {
        string ProductName { get; }
        string Version { get; }
        string Build { get; }
        string Copyright { get; }
        string Company { get; }
        string Description { get; }
    }
}

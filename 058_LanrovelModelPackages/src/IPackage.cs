/*
 * Package contract joining a manifest, modules found by name and a settable Xceed archive folder;
 * ClearModules empties the module set.
 */
using Xceed.FileSystem;
using Lanrovel.Engineering;

namespace Lanrovel.Model.Packages
{
    public interface IPackage
    {
        IPackageManifest Manifest { get; }
        IReadOnlyCollection<IPackageModule> Modules { get; }
        bool ContainsModule(string name);
        IPackageModule GetModule(string name);
        void ClearModules();
		AbstractFolder Archive { get; set; }
    }
}

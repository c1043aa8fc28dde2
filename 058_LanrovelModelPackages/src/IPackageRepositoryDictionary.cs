/*
 * Package dictionary that also stores file info for each manifest and accepts a content folder
 * setting.
 */
namespace Lanrovel.Model.Packages
{
    public interface IPackageRepositoryDictionary : IPackageDictionary
    {
        IPackageFileInfo GetPackageFileInfo(IPackageManifest packageManifest);
        void AddPackageFileInfo(IPackageManifest packageManifest, IPackageFileInfo packageFileInfo);
        void SetContentFolder(string contentFolder);
    }
}

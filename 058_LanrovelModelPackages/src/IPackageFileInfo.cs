/*
 * Mutable record of a package file's name, size, hash and content folder.
 */
namespace Lanrovel.Model.Packages
{
    public interface IPackageFileInfo
    {
        string Name { get; set; }
        long Size { get; set; }
        IHashValue Hash { get; set; }
        string ContentFolder { get; set; }
    }
}

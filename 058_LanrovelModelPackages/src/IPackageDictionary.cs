/*
 * Read-only catalog of package manifests, looked up by Guid or by a manifest used as
 * identification, counted, and searched by module name.
 */
using System;
using Lanrovel.Engineering;

namespace Lanrovel.Model.Packages
{
    public interface IPackageDictionary
    {
        ReadOnlyCollection<IPackageManifest> PackageManifests { get; }

        bool ContainsPackage(IPackageManifest identification);
        bool ContainsPackage(Guid id);
        IPackageManifest GetPackage(Guid id);
        IPackageManifest GetPackage(IPackageManifest identification);
        int Count { get; }

        ReadOnlyCollection<IPackageManifest> SearchPackages(string moduleName);
    }
}

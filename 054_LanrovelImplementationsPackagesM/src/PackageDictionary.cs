using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
    /// <summary>
    /// A set of package manifests, one per package id and version.
    /// </summary>
    internal class PackageDictionary : IPackageDictionary
    {
        private readonly List<IPackageManifest> manifests = new List<IPackageManifest>();

        public ReadOnlyCollection<IPackageManifest> PackageManifests => new ReadOnlyCollection<IPackageManifest>(manifests);

        public int Count => manifests.Count;

        public bool ContainsPackage(IPackageManifest identification) => GetPackage(identification) != null;

        public bool ContainsPackage(Guid id) => GetPackage(id) != null;

        public IPackageManifest GetPackage(Guid id) => manifests.FirstOrDefault(m => m.Id == id);

        public IPackageManifest GetPackage(IPackageManifest identification)
        {
            return identification == null
                ? null
                : manifests.FirstOrDefault(m => m.Id == identification.Id && Equals(m.Version, identification.Version));
        }

        public ReadOnlyCollection<IPackageManifest> SearchPackages(string moduleName)
        {
            return new ReadOnlyCollection<IPackageManifest>(
                manifests.Where(m => m.Modules.ToArray().Any(module => string.Equals(module.Name, moduleName, StringComparison.OrdinalIgnoreCase))).ToList());
        }

        /// <summary>
        /// Adds the manifests of <paramref name="packageDictionary"/> that this one lacks.
        /// </summary>
        public virtual void Merge(IPackageDictionary packageDictionary)
        {
            foreach (var manifest in packageDictionary.PackageManifests)
            {
                if (!ContainsPackage(manifest))
                {
                    manifests.Add(manifest);
                }
            }
        }

        /// <summary>
        /// Reads the manifests of a dictionary file: one PackageManifest node each under its root.
        /// </summary>
        public void Read(FileInfo dictionaryFile)
        {
            Reset();
            var document = new XmlDocument { XmlResolver = null };
            document.Load(dictionaryFile.FullName);
            foreach (XmlNode node in document.DocumentElement.SelectNodes("PackageManifest"))
            {
                Read(node);
            }
        }

        protected virtual void Reset()
        {
            manifests.Clear();
        }

        /// <summary>
        /// Reads one manifest from its dictionary node.
        /// </summary>
        protected virtual PackageManifest Read(XmlNode node)
        {
            var manifest = new PackageManifest();
            manifest.ReadFromXml(node);
            manifests.Add(manifest);
            return manifest;
        }

        /// <summary>
        /// Writes one manifest into its dictionary node.
        /// </summary>
        protected virtual void Write(PackageManifest packageManifest, XmlNode node)
        {
            packageManifest.WriteToXml(node);
        }
    }
}

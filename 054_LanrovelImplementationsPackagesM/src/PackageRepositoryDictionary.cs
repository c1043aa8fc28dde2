/*
 * Keeps one file-info record per manifest alongside the manifests handled by the base
 * PackageDictionary. Read and Write handle the file info on the same XML node as its manifest,
 * right after the base call. Merge and Reset call the base first and then update the file-info
 * map.
 */
using System.Collections.Generic;
using System.Xml;

using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
	internal class PackageRepositoryDictionary : PackageDictionary, IPackageRepositoryDictionary
	{
		/// <summary>
		/// Keyed by manifest. Entries are added by Read and AddPackageFileInfo and dropped only by
		/// Reset.
		/// </summary>
		private readonly Dictionary<IPackageManifest, IPackageFileInfo> packageFileInfos = new Dictionary<IPackageManifest, IPackageFileInfo>();

		public IPackageFileInfo GetPackageFileInfo(IPackageManifest packageManifest)
		{
			if (packageFileInfos.ContainsKey(packageManifest))
				return packageFileInfos[packageManifest];
			return null;
		}

		/// <summary>
		/// The first entry wins: a later call for the same manifest is ignored, which lets Merge
		/// keep this dictionary's own file info.
		/// </summary>
		public void AddPackageFileInfo(IPackageManifest packageManifest, IPackageFileInfo packageFileInfo)
		{
			if (!packageFileInfos.ContainsKey(packageManifest))
				packageFileInfos.Add(packageManifest, packageFileInfo);
		}

		public void SetContentFolder(string contentFolder)
		{
			// Merge stores the other dictionary's file-info objects by reference, so this also
			// changes them there.
			foreach (IPackageFileInfo packageFileInfo in packageFileInfos.Values)
				packageFileInfo.ContentFolder = contentFolder;
		}

		public override void Merge(IPackageDictionary packageDictionary)
		{
			base.Merge(packageDictionary);
			PackageRepositoryDictionary packageRepositoryDictionary = packageDictionary as PackageRepositoryDictionary;
			if (packageRepositoryDictionary != null)
			    foreach (IPackageManifest packageManifest in packageDictionary.PackageManifests)
			    {
			        IPackageFileInfo packageFileInfo = packageRepositoryDictionary.GetPackageFileInfo(packageManifest);
			        if (packageFileInfo != null)
					    AddPackageFileInfo(packageManifest, packageFileInfo);
			    }
		}

		protected override void Reset()
		{
			base.Reset();
			packageFileInfos.Clear();
		}

		protected override PackageManifest Read(XmlNode node)
		{
			PackageManifest packageManifest = base.Read(node);
			PackageFileInfo packageFileInfo = new PackageFileInfo();
			packageFileInfo.ReadFromXml(node);
			// Dictionary.Add throws if this manifest is already a key, unlike AddPackageFileInfo.
			packageFileInfos.Add(packageManifest, packageFileInfo);
			return packageManifest;
		}

		protected override void Write(PackageManifest packageManifest, XmlNode node)
		{
			base.Write(packageManifest, node);
			// Nothing is written when no file info is stored or it is another IPackageFileInfo
			// implementation.
			PackageFileInfo packageFileInfo = GetPackageFileInfo(packageManifest) as PackageFileInfo;
			packageFileInfo?.WriteToXml(node);
		}
	}
}

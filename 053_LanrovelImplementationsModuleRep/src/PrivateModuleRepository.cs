using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Lanrovel.Services.Packages;
using Lanrovel.SystemManagement.Utilities;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.IO;

namespace Lanrovel.Implementations.ModuleRepository
{
	/// <summary>
	/// Provides a local repository for module packages.
	/// </summary>
	[Component]
	public class PrivateModuleRepository : IPrivateModuleRepository
	{
		private readonly ITracing tracing;
		private IPackageManager packageManager;
		private readonly Dictionary<IPackageManifest, PackageInfo> repository = new Dictionary<IPackageManifest, PackageInfo>();

		/// <summary>
		/// Initializes a new instance of the <see cref="PrivateModuleRepository"/> class.
		/// </summary>
		public PrivateModuleRepository()
		{
			this.tracing = SystemManager.GetTracing(this);
		}

		/// <summary>
		/// Gets or sets the package manager.
		/// </summary>
		[Dependency]
		public IPackageManager PackageManager
		{
			get
			{
				// When no package manager has been set yet, the container is asked to inject one
				// on first use.
				if (this.packageManager == null)
					SystemManager.InjectServices(this);

				return this.packageManager;
			}

			set { this.packageManager = value; }
		}

		/// <summary>
		/// Gets the manifests of all private packages.
		/// </summary>
		public IEnumerable<IPackageManifest> PackageManifests
		{
			// This exposes the live key collection, so it reflects later adds and removes and must
			// not be enumerated while the repository is being changed.
			get { return this.repository.Keys; }
		}

		/// <summary>
		/// Gets the directory information of the repository folder.
		/// </summary>
		public DirectoryInfo RepositoryDirectory { get; private set; }

		/// <summary>
		/// Adds the specified package to the repository.
		/// </summary>
		/// <param name="packageFile">Package that should be added.</param>
		/// <returns>Manifest of the added package.</returns>
		public IPackageManifest AddPackage(FileInfo packageFile)
		{
			tracing.EnterService(packageFile);
			if (packageFile == null)
				throw new ArgumentNullException(nameof(packageFile));

			if (packageFile.Exists == false)
				throw new FileNotFoundException(packageFile.Name);

			IPackage package = this.PackageManager.OpenPackage(packageFile);

			// The dictionary is keyed by the manifest object, so a repeat add is recognised only
			// if the manifest returned by OpenPackage matches an existing key under its equality;
			// otherwise the package is extracted again as a separate entry.
			if (this.repository.ContainsKey(package.Manifest) == false)
			{
				DirectoryInfo directory = this.ExtractPackage(package);
				this.repository.Add(package.Manifest, new PackageInfo(directory));
			}
			else
			{
				this.repository[package.Manifest].IncrementInstallationCounter();
			}

			package.Manifest.IsPrivate = true;

			tracing.LeaveService(package.Manifest);
			return package.Manifest;
		}

		/// <summary>
		/// Removes all packages from the repository and its database.
		/// </summary>
		public void Clear()
		{
			tracing.EnterService();

			// The keys are copied into a list before the loop over the dictionary's contents.
			foreach (IPackageManifest packageManifest in new List<IPackageManifest>(this.repository.Keys))
			{
				DirectoryInfo packageDirectory = this.repository[packageManifest].Directory;

				try
				{
					packageDirectory.Delete(true);
				}
				catch (Exception ex)
				{
					tracing.Exception(ex);
				}
			}

			this.repository.Clear();

			tracing.LeaveService();
		}

		/// <summary>
		/// Determines whether the local package database contains the specified package manifst. 
		/// </summary>
		/// <param name="packageManifest">Package manifest.</param>
		/// <returns>True if the package manifest is contained, otherwise false.</returns>
		public bool Contains(IPackageManifest packageManifest)
		{
			return this.repository.ContainsKey(packageManifest);
		}

		/// <summary>
		/// Gets the file information of all module files defined in the specified package manifest.
		/// </summary>
		/// <param name="packageManifest">Package manifest.</param>
		/// <returns>Collection of module file information.</returns>
		public IEnumerable<FileInfo> GetPackageModuleFiles(IPackageManifest packageManifest)
		{
			tracing.EnterService(packageManifest);
			IEnumerable<FileInfo> result = this.GetPackageModuleFiles(packageManifest, null);
			tracing.LeaveService(result);
			return result;
		}

		/// <summary>
		/// Gets the file information of all module files defined in the specified package manifest.
		/// </summary>
		/// <param name="packageManifest">Package manifest.</param>
		/// <param name="predicate">Predicate used to remove specific module files.</param>
		/// <returns>Collection of module file information.</returns>
		public IEnumerable<FileInfo> GetPackageModuleFiles(IPackageManifest packageManifest, Predicate<IPackageModule> predicate)
		{
			tracing.EnterService(packageManifest, predicate);

			if (packageManifest == null)
				throw new ArgumentNullException(nameof(packageManifest));

			if (!this.repository.ContainsKey(packageManifest))
				throw new InvalidOperationException("Package manifest does not exist at private repository.");

			List<FileInfo> result = new List<FileInfo>();

			DirectoryInfo packageDirectory = this.repository[packageManifest].Directory;
			// Files are built from the module names and the package folder only; whether each file
			// exists on disk is not checked.
			foreach (IPackageModule packageModule in packageManifest.Modules)
			{
				// A null predicate keeps every module; otherwise only modules for which it returns
				// true are listed.
				if (predicate == null || predicate(packageModule))
				{
					FileInfo moduleFile = packageDirectory.AddFileName(packageModule.Name);
					result.Add(moduleFile);
				}
			}

			tracing.LeaveService(result);
			return result;
		}

		/// <summary>
		/// Removes the specified package from the repository.
		/// </summary>
		/// <param name="packageManifest">Manifest of the package that should be removed.</param>
		public void RemovePackage(IPackageManifest packageManifest)
		{
			tracing.EnterService(packageManifest);

			if (packageManifest == null)
				throw new ArgumentNullException(nameof(packageManifest));

			if (!this.repository.ContainsKey(packageManifest))
				throw new InvalidOperationException("Package manifest does not exist at private repository.");

			PackageInfo packageInfo = this.repository[packageManifest];
			// A count of 1 or less means this is the last holder, so the folder is deleted and the
			// entry dropped; higher counts only go down by one.
			if (packageInfo.InstallationCounter > 1)
			{
				packageInfo.DecrementInstallationCounter();
			}
			else
			{
				DirectoryInfo packageDirectory = this.repository[packageManifest].Directory;

				try
				{
					packageDirectory.Delete(true);
				}
				catch (Exception ex)
				{
					tracing.Exception(ex);
				}

				// The entry is removed even if deleting the folder failed, so the repository and
				// the disk can disagree afterwards.
				this.repository.Remove(packageManifest);
			}

			tracing.LeaveService();
		}

		private DirectoryInfo ExtractPackage(IPackage package)
		{
			tracing.EnterMethod(package);

			// The repository folder is fixed on the first extraction and reused for every later
			// package.
			if (this.RepositoryDirectory == null)
				this.RepositoryDirectory = SystemManager.TemporaryDirectory;

			// Identity plus version names the folder, so two entries whose manifests share both
			// values resolve to the same directory.
			string packageDirectoryName = $"{package.Manifest.IdString}_V{package.Manifest.Version}";
			DirectoryInfo packageDirectory = this.RepositoryDirectory.Combine(packageDirectoryName);

			// A leftover folder with the same name is wiped first, so extraction always starts
			// from an empty directory.
			if (packageDirectory.Exists)
				packageDirectory.Delete(true);

			packageDirectory.Create();
			packageDirectory.Refresh();

			foreach (IPackageModule packageModule in package.Modules)
			{
				this.PackageManager.ExtractModule(package, packageModule, packageDirectory);
			}

			tracing.LeaveMethod(packageDirectory);
			return packageDirectory;
		}

		/// <summary>
		/// Tracks the extraction folder of one stored package and how many times it has been added.
		/// </summary>
		private class PackageInfo
		{
			private int installationCounter;

			public PackageInfo(DirectoryInfo directory)
			{
				Directory = directory;
				installationCounter = 1;
			}

			public DirectoryInfo Directory { get; }

			public int InstallationCounter
			{
				get { return installationCounter; }
			}

			public void IncrementInstallationCounter()
			{
				installationCounter++;
			}

			public void DecrementInstallationCounter()
			{
				// The count never goes below zero.
				if (installationCounter > 0)
					installationCounter--;
			}
		}
	}
}

using System;

namespace Lanrovel.Model.Packages
{
	/// <summary>   Information about the package installation like installation date and source. </summary>
	public interface IPackageInstallationInfo
	{
		/// <summary>
		/// Time, source and total size of the files written when the package was installed.
		/// </summary>
		DateTime InstallationTime { get; }
		string InstallationSource { get; }
		long SizeOfInstalledFiles { get; }
	}
}

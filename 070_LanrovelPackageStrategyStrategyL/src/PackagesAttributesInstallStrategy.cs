using Lanrovel.Model.Packages;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
	/// <summary>
	/// This strategy class used for attribute packages
	/// </summary>
	internal class PackagesAttributesInstallStrategy : DefaultInstallStrategy
	{
		/// <summary>
		/// Gets the package install strategy name which can be displayed at the UI.
		/// </summary>
		public override string Name => "PackagesAttributesStrategy";
	}
}

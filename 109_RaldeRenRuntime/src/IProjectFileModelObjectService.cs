using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.Runtime
{
	/// <summary>
	/// This interface defines a service for registering ProjectFileObject objects
	/// </summary>
	public interface IProjectFileModelObjectService
	{
		/// <summary>
		/// This method returns the object identified by it's localizable key.
		/// </summary>
		/// <param name="localizableKey">The local izable key.</param>
		/// <returns>The requested object.</returns>
		IHierarchicalItem GetProjectFileModelObjectByLocalizableKey(string localizableKey);
	}
}

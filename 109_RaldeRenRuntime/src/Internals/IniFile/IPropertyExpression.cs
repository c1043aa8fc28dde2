using System.Threading.Tasks;
using RaldeRen.LicenseManagement;

namespace RaldeRen.Runtime.Internals.IniFile
{
	/// <summary>
	/// This interface defines a property expression which is specific for a value type.
	/// </summary>
	/// <typeparam name="T">The value type of the property.</typeparam>
	public interface IPropertyExpression<T> : IPropertyValue
	{
		/// <summary>
		/// Requests a value for the given value.
		/// </summary>
		/// <param name="reader">The json ini file reader which is currently used.</param>
		/// <param name="requestedValue">The value which should be checked.</param>
		/// <returns>True if the value is available, false otherwise.</returns>
		Task<ValueResult<T>> RequestValueAsync(RemoteJsonReader reader, T requestedValue);

		/// <summary>
		/// Returns the old license value
		/// </summary>
		/// <returns> The old license value, represented by the type T</returns>
		bool TryGetValue(RemoteJsonReader licenseFile, out T value);
	}
}

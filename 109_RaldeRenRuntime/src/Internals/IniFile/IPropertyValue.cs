using RaldeRen.LicenseManagement;

namespace RaldeRen.Runtime.Internals.IniFile
{
	/// <summary>
	/// This interface defines a property of an ini file enrty.
	/// </summary>
	public interface IPropertyValue
	{
		/// <summary>
		/// Try to parse the license file as string.
		/// </summary>
		/// <param name="reader">The license file.</param>
		/// <param name="resultValue"> The actual license value.</param>
		/// <returns> True, if sucessfull; false otherwise.</returns>
		bool TryGetStringValue(RemoteJsonReader reader, out string resultValue);

		/// <summary>
		/// Try to parse the license file as int value.
		/// </summary>
		/// <param name="reader">The license file.</param>
		/// <param name="resultValue"> The actual license value.</param>
		/// <returns> True, if sucessfull; false otherwise.</returns>
		bool TryGetIntValue(RemoteJsonReader reader, out int resultValue);

		/// <summary>
		/// Gets the full name of the ini-entry.
		/// </summary>
		string FullName { get; }
	}
}

using System;
using System.Threading.Tasks;
using RaldeRen.Runtime.Internals.IniFile;
using RaldeRen.License;
using RaldeRen.Diagnostics;
using RaldeRen.IniFile;
using RaldeRen.LicenseManagement;
using System.Diagnostics.CodeAnalysis;

namespace RaldeRen.Runtime.Internals.License
{
	/// <summary>
	/// This interface defines all properties and methods of a license entry.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
		Justification = "This class contains only the declaration for interaction with LicenseValues.")]
	internal interface ILicenseValue
	{
		/// <summary>
		/// Represents the order of the item.
		/// </summary>
		int ExecOrder { get; }

		/// <summary>
		/// The id of the license entry.
		/// </summary>
		Guid Id { get; }
		/// <summary>
		/// This method initializes the license entry.
		/// </summary>
		/// <param name="reader">The license file reader.</param>
		/// <param name="licenseType">The license type (online or dongle).</param>
		/// <param name="license">The license result with current license information.</param>
		void Init(JsonIniFileReader reader, RaldeRen.License.LicenseType licenseType, LicenseResult license);

		/// <summary>
		/// This method allows the validation of a license value.
		/// </summary>
		/// <returns>A task with the validation result.</returns>
		Task<LicenseResult> ValidateValueAsync();

		/// <summary>
		/// This method gets information about the actually used license to trace (information type).
		/// </summary>
		/// <returns>Information as Tuple containing a string (license information) and DebugTraceLevel (information severity).</returns>
		Tuple<string, DebugTraceLevel> GetLicenseInformationToTrace();

		/// <summary>
		/// This method gets the license error for tracing.
		/// </summary>
		/// <returns>The license error as string.</returns>
		string GetLicenseErrorToTrace();

		/// <summary>
		/// This method adds a call back.
		/// </summary>
		/// <param name="cb">The callback to add.</param>
		void AddCallback(ILicenseValueCallback cb);

		/// <summary>
		/// This method checks whether or not the license element should be validated initially
		/// </summary>
		bool RequiresInitialValidation { get; }

		/// <summary>
		/// This method checks the section and the key.
		/// </summary>
		/// <param name="section">The section to check.</param>
		/// <param name="key">The key to check.</param>
		/// <returns>True if valid, false otherwise.</returns>
		bool Is(string section, string key);

		/// <summary>
		/// Returns a typed and named license value
		/// </summary>
		/// <returns>The named license value.</returns>
		NamedLicenseValue GetLicenseValue();
	}
}

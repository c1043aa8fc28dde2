using RaldeRen.Runtime.Internals.IniFile;
using RaldeRen.ProjectFileModel;
using RaldeRen.License;
using RaldeRen.IniFile;
using RaldeRen.LicenseManagement;

namespace RaldeRen.Runtime.Internals.License
{
	/// <summary>
	/// Determines how a value has to be compared.
	/// </summary>
	internal enum OemStringComparison
	{
		/// <summary>
		/// Left value has to contain the right value.
		/// </summary>
		Contains = 0,

		/// <summary>
		/// Left value has to start with the right value.
		/// </summary>
		StartsWith = 3,

		/// <summary>
		/// Left value has to end with the right value.
		/// </summary>
		EndsWith = 1,

		/// <summary>
		/// Left value has to be equal to right value.
		/// </summary>
		Equals = 2
	}
}

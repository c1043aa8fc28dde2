using RaldeRen.LicenseManagement;

namespace RaldeRen.Runtime.Internals.License
{
	/// <summary>
	/// Determines how a value has to be compared.
	/// </summary>
	internal enum OemNumericComparison
	{
		/// <summary>
		/// Values have to be equal.
		/// </summary>
		Equals,

		/// <summary>
		/// Values have to be not equal.
		/// </summary>
		NotEquals,

		/// <summary>
		/// Values has to be greater.
		/// </summary>
		GreaterThan,

		/// <summary>
		/// Values has to be greater or equal with each other.
		/// </summary>
		GreaterOrEquals,

		/// <summary>
		/// Values has to be less.
		/// </summary>
		LessThan,

		/// <summary>
		/// Values has to be less or equal with each other.
		/// </summary>
		LessOrEquals
	}
}

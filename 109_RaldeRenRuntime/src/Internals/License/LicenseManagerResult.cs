namespace RaldeRen.Runtime.Internals.License
{
	/// <summary>
	/// Defines the result of the LicenseManager call.
	/// </summary>
	internal enum LicenseManagerResult
	{
		/// <summary>
		/// The product is invalid.
		/// </summary>
		InvalidLicense = 0,
		/// <summary>
		/// The license belongs to another hardware.
		/// </summary>
		WrongHardware = 1,
		/// <summary>
		/// The license is a demo license.
		/// </summary>
		Demo = 2,
		/// <summary>
		/// The license is for development.
		/// </summary>
		Development = 3,
		/// <summary>
		/// The license is valid and connected to the dongle object.
		/// </summary>
		Licensed = 4,
		/// <summary>
		/// The license is valid and connected to the OEM dongle object.
		/// </summary>
		Oem = 5
	}
}

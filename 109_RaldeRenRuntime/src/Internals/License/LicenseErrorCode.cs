namespace RaldeRen.Runtime.Internals.License
{
	/// <summary>
	/// This enum checks LicenseErrors
	/// </summary>
	internal enum LicenseErrorCode
	{
		/// <summary>
		/// There are no errors.
		/// </summary>
		Valid = 0,

		/// <summary>
		/// There is an unknown error with the Dongle.
		/// </summary>
		ErrorDongleUnknown = -1,

		/// <summary>
		/// There are too many clients connected.
		/// </summary>
		ToManyClients = -2,

		/// <summary>
		/// There are no remote access allowed.
		/// </summary>
		RemoteAccessNotAllowed = -3,

		/// <summary>
		/// There are too many viewers connected.
		/// </summary>
		ToManyViewers = -4,

		/// <summary>
		/// OPC UA is not allowed.
		/// </summary>
		OPCUANotAllowed = -5
	}
}

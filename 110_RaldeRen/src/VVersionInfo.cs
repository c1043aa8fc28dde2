namespace RaldeRen
{
	/// <summary>
	/// Contains the current version numbers.
	///
	/// The values will be replaced by SubWCRev.exe.
	/// </summary>
	internal class VVersionInfo
	{
		/// <summary>
		/// Version number of the runtime server.<br />
		/// Must be changed every time the message protocol between server and client is changed.<br />
		/// The current version is <b>@runtimeVersion@</b>
		/// </summary>
		internal const string RuntimeVersion = @"7.3";
	}
}

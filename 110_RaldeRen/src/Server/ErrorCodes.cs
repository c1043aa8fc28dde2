using System;

namespace RaldeRen.Server
{
	/// <summary>
	/// Status codes returned by the native runtime's user and rights calls.
	/// </summary>
	internal static class ErrorCodes
	{
		public const Int32 VWE_S_OK = 0;
		public const Int32 E_INVALIDARG = unchecked((Int32)0x80070057);
	}
}

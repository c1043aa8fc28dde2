using System;

namespace RaldeRen.Server
{
	/// <summary>
	/// Result codes of the native runtime's rights and machine group calls.
	/// </summary>
	internal static class VWResult
	{
		public const Int32 VWE_OK = 0;
	}
}

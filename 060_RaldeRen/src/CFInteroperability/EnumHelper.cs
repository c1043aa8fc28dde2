using System;

namespace RaldeRen.CFInteroperability
{
	/// <summary>
	/// EnumConversion helper class. It provides extended enum conversion functionality in cross platform.
	/// </summary>
	static class EnumHelper
	{
		/// <summary>
		/// With error set to true, any use fails to compile. The forwarded Enum.Parse is
		/// case-sensitive.
		/// </summary>
		[Obsolete("Use Enum.Parse!", true)]
		public static object Parse(Type enumType, string name)
		{
			return Enum.Parse(enumType, name);
		}
	}
}

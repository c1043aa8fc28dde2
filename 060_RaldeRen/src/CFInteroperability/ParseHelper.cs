/*
 * Thin parse wrappers over the framework TryParse/Parse methods, marked so the debugger steps over
 * them.
 */
using System;
using System.Globalization;

namespace RaldeRen.CFInteroperability
{
	public static class ParseHelper
	{
		/// <summary>
		/// Matching ignores case, so "red" and "RED" both parse to the same member.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static bool EnumTryParse<TEnum>(string stringData, out TEnum enumValue) where TEnum: struct
		{
			return Enum.TryParse(stringData, true, out enumValue);
		}

		/// <summary>
		/// Also ignores case, but throws instead of reporting failure when the text does not name a
		/// member of the enum.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static TEnum EnumParse<TEnum>(string stringData) where TEnum: struct
		{
			return (TEnum)Enum.Parse(typeof(TEnum), stringData, true);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static TEnum EnumParseOrDefault<TEnum>(string stringData) where TEnum: struct
		{
			// On failure default(TEnum) is returned, which is the zero value: an enum with no zero
			// member therefore gets an unnamed value.
			if (!EnumTryParse(stringData, out TEnum ret))
			{
				return default(TEnum);
			}
			return ret;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static bool DateTimeTryParse(string stringData, IFormatProvider formatProvider, DateTimeStyles dateTimeStyles, out DateTime dateTime)
		{
			return DateTime.TryParse(stringData, formatProvider, dateTimeStyles, out dateTime);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static bool DoubleTryParse(string stringData, System.Globalization.NumberStyles numberstyles, IFormatProvider formatProvider, out double value)
		{
			return Double.TryParse(stringData, numberstyles, formatProvider, out value);
		}

		/// <summary>
		/// With no format provider, the current culture decides the decimal separator, so "1.5" can
		/// fail under a culture that uses a comma.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static bool DoubleTryParse(string stringData, out double value)
		{
			return Double.TryParse(stringData, out value);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static bool Int32TryParse(string stringData, out int value)
		{
			return Int32.TryParse(stringData, out value);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static bool UInt32TryParse(string stringData, out UInt32 value)
		{
			return UInt32.TryParse(stringData, out value);
		}

		[System.Diagnostics.DebuggerStepThrough]
		public static bool Int64TryParse(string stringData, out Int64 value)
		{
			return Int64.TryParse(stringData, out value);
		}

		public static bool BoolTryParse(string stringData, out bool value)
		{
            return Boolean.TryParse(stringData, out value);
		}

		/// <summary>
		/// The invariant culture keeps a string such as "00:00:30" parsing the same way on every
		/// machine.
		/// </summary>
		internal static bool TimeSpanTryParse(string stringData, out TimeSpan value)
		{
			return TimeSpan.TryParse(stringData, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// Throws instead of returning false when the text is not a valid Guid.
		/// </summary>
		public static Guid GuidParse(string guidString)
		{
			return new Guid(guidString);
		}
	}
}

using System;
using System.Globalization;

namespace RaldeRen.Runtime.FormatingText
{
	/// <summary>
	/// A static helper class to aid with value formatting of different datatypes. 
	/// </summary>
	public static class ParameterValueFormatter
	{
		/// <summary>
		/// Formatting method for <see cref="DateTime"/> values.
		/// </summary>
		/// <param name="parameterValue">a parameter value as <see cref="DateTime"/> type</param>
		/// <param name="format">a date and time formatting string</param>
		/// <param name="formatProvider">the target <see cref="CultureInfo"/> for formatting</param>
		/// <returns>the formatted parameter value based on <paramref name="formatProvider"/></returns>
		public static string FormatParameter(DateTime parameterValue, string format, IFormatProvider formatProvider)
		{
			// A provider that is not a CultureInfo falls back to the current thread's date format
			// rather than being passed through.
			CultureInfo cultureInfo = formatProvider as CultureInfo;
			return parameterValue.ToString(format, cultureInfo == null ? DateTimeFormatInfo.CurrentInfo : cultureInfo.DateTimeFormat);
		}

		/// <summary>
		/// Formatting method for all value types.
		/// </summary>
		/// <param name="parameterValue">a parameter value as <see cref="object"/> type</param>
		/// <param name="format">a formatting string</param>
		/// <param name="formatProvider">the target <see cref="CultureInfo"/> for formatting</param>
		/// <returns>the formatted parameter value based on <paramref name="formatProvider"/></returns>
		public static string FormatParameter(object parameterValue, string format, IFormatProvider formatProvider)
		{
			// A null value is shown as "<null>" before the format code is read, so a null with an
			// invalid code never throws.
			if(parameterValue == null)
				return "<null>";

			// format syntax {:t8.3}
			// : = formatsymbol as first in the string
			// t = ident zero blanks or null fill
			// t = format string
			// 8 = length of target string 
			// . = formatsymbol
			// 3 = number of decimal points after .

			if(string.IsNullOrEmpty(format))
				return Convert.ToString(parameterValue, formatProvider);

			int minimalLength = 0;
			int decPoint = 0;

			// Everything after the first character is "width" or "width.decimals"; for ":t8.3" the
			// width is 8 and the decimals 3.
			if(format.Length > 1)
			{
				string fmt = format.Substring(1);
				int decPointIndex = fmt.LastIndexOf('.');
				// A width or decimal part that does not parse leaves the values read so far and
				// keeps the rest at zero, so a bad code degrades instead of throwing.
				try
				{
					if(decPointIndex > -1)
					{
						// An empty part before the dot, as in ".3", keeps the width at zero.
						string lengthString = fmt.Substring(0, decPointIndex);
						if(!string.IsNullOrEmpty(lengthString))
						{
							minimalLength = Convert.ToInt32(lengthString);
						}
						lengthString = fmt.Substring(decPointIndex + 1);
						if(!string.IsNullOrEmpty(lengthString))
						{
							decPoint = int.Parse(lengthString, NumberStyles.Number);
						}
					}
					else
					{
						minimalLength = Convert.ToInt32(fmt);
					}
				}
				catch
				{ }
			}

			// Both calls on the first character throw FormatException for an unknown code letter;
			// this one runs first.
			NumberFormat format2 = format[0].ToNumberFormat();
			TypeCode valueType = Type.GetTypeCode(parameterValue.GetType());

			if(format2 == NumberFormat.AutoFloat || format2 == NumberFormat.Scientific)
			{
				if(valueType == TypeCode.Double || valueType == TypeCode.Single)
				{
					// With an explicit decimal part, floating-point values fall back to
					// fixed-point, so "w8.3" on a double prints like "n8.3".
					if(decPoint > 0)
					{
						format2 = NumberFormat.Number;
					}
					else
					{
						// Without a dot the single number means precision, not width: "u6" on a
						// double gives G6 with no padding.
						decPoint = minimalLength;
						minimalLength = 0;
					}
				}
			}

			// This passes the original character, so the pad-or-zero choice and the number format
			// follow the same code letter.
			return FormatValueString(valueType, parameterValue, decPoint, format2, minimalLength, format[0].CanLeaveBlanks(), formatProvider);
		}

		/// <summary>
		/// Formats <paramref name="value"/>.
		/// </summary>
		/// <param name="valueType">the <see cref="TypeCode"/> of the <paramref name="value"/></param>
		/// <param name="value">the parameter value</param>
		/// <param name="decPoint">amout of decimal digits after decimal point</param>
		/// <param name="format">the format</param>
		/// <param name="minimalLength">the length of the result string</param>
		/// <param name="canLeaveBlanks">whether the padding may stay blanks instead of zeros</param>
		/// <param name="formatProvider">the target <see cref="CultureInfo"/> for formatting</param>
		public static string FormatValueString(TypeCode valueType, object value, int decPoint, NumberFormat format, int minimalLength, bool canLeaveBlanks, IFormatProvider formatProvider)
		{
			string valueString = FormatValueString(valueType, value, decPoint, format, formatProvider);
			if(minimalLength == 0)
				return valueString;

			// The width covers only the integer part; with decimals it grows by the point and the
			// decimals, so width 8 with 3 decimals pads to 12 characters.
			string alignedValueString = string.Format("{0," + (decPoint != 0 ? minimalLength + 1 + decPoint : minimalLength) + "}", valueString);
			if(!canLeaveBlanks)
			{
				// Every space becomes '0', including spaces inside the value text itself, not only
				// the leading padding. A leading '-' stays in front of the zero padding.
				int padCount = alignedValueString.Length - valueString.Length;
				if(padCount > 0 && valueString.StartsWith("-", StringComparison.Ordinal))
					return "-" + new string('0', padCount) + valueString.Substring(1).Replace(' ', '0');
				return alignedValueString.Replace(' ', '0');
			}
			return alignedValueString;
		}

		/// <summary>
		/// Determines, if the first character of a formatting string is the lower case 'l', which indicates a <see cref="DateTime"/> format string.
		/// </summary>
		/// <param name="format">the entire format string</param>
		internal static bool IsDateTimeParameterFormat(this string format)
		{
			return !string.IsNullOrEmpty(format) && format[0] == 'l';
		}

		/// <summary>
		/// Determines, if a parameter value can leave spaces when formatted.
		/// </summary>
		internal static bool CanLeaveBlanks(this char parameterIdentifier)
		{
			// Lookup ignores case; 't', 'h' and 'm' pad with zeros, the other codes with spaces.
			switch(char.ToLowerInvariant(parameterIdentifier))
			{
				case 'i':
				case 'j':
				case 'n':
				case 'b':
				case 'z':
				case 'x':
				case 'w':
				case 's':
				case 'u':
					return true;
				case 't':
				case 'h':
				case 'm':
					return false;
				default:
					throw new FormatException(string.Format("INVALID FORMAT:{0}", parameterIdentifier));
			}
		}

		internal static NumberFormat ToNumberFormat(this char parameterIdentifier)
		{
			switch(char.ToLowerInvariant(parameterIdentifier))
			{
				case 'i':
				case 'j':
				case 's':
				case 't':
					return NumberFormat.String;
				case 'w':
					return NumberFormat.Scientific;
				case 'm':
				case 'n':
					return NumberFormat.Number;
				case 'u':
					return NumberFormat.AutoFloat;
				case 'x':
					// Only the code letter's case selects upper- or lower-case hex digits.
					return parameterIdentifier == 'X' ? NumberFormat.Hex : NumberFormat.LowerHex;
				case 'h':
					return parameterIdentifier == 'H' ? NumberFormat.FullHex : NumberFormat.LowerFullHex;
				case 'b':
					return NumberFormat.Binary;
				case 'z':
					return NumberFormat.FullBinary;
				default:
					throw new FormatException(string.Format("INVALID FORMAT:{0}", parameterIdentifier));
			}
		}

		/// <summary>
		/// Returns a formated string from a <see cref="float"/> or <see cref="double"/>.
		/// </summary>
		/// <param name="value">the value to be formatted</param>
		/// <param name="format">a formatting descriptionstring</param>
		/// <param name="decPoints">amout of decimal digits after decimal point</param>
		/// <param name="formatProvider">the target <see cref="CultureInfo"/> for formatting</param>
		public static string FormatFloatingpointString(object value, NumberFormat format, int decPoints, IFormatProvider formatProvider)
		{
			// A null provider means invariant culture here, unlike the DateTime overload, which
			// uses the current culture.
			formatProvider = formatProvider ?? CultureInfo.InvariantCulture;
			string fmt;
			switch(format)
			{
				case NumberFormat.String:
					return Convert.ToString(value, formatProvider);
				case NumberFormat.AutoFloat:
					// G with no digits lets the runtime choose the shortest round-trip form.
					fmt = decPoints <= 0 ? "{0:G}" : string.Format("{{0:G{0}}}", decPoints);
					break;
				case NumberFormat.Number:
					fmt = string.Format("{{0:F{0}}}", decPoints);
					break;
				case NumberFormat.Scientific:
					fmt = string.Format("{{0:e{0}}}", decPoints);
					break;
				default:
					if(value is float)
						return FormatNumericString(BitConverter.ToInt32(BitConverter.GetBytes((float)value), 0), format, 4, decPoints, formatProvider);
					// Hex and binary codes print the raw IEEE bit pattern of the double, 8 bytes
					// wide.
					return FormatNumericString(BitConverter.DoubleToInt64Bits((double)value), format, 8, decPoints, formatProvider);
			}
			return string.Format(formatProvider, fmt, value);
		}

		/// <summary>
		/// Returns a default formated string dependent on <paramref name="format"/>.
		/// </summary>
		/// <param name="format">a formatting descriptionstring</param>
		/// <param name="decPoints">amout of decimal digits after decimal point</param>
		/// <param name="typeByteSize">the amout of byte, that the type will use</param>
		/// <param name="countDigits">the amount of digits to take</param>
		/// <param name="signed">whether the value is signed</param>
		public static string FormatDefaultString(NumberFormat format, int decPoints, int typeByteSize, int countDigits, bool signed)
		{
			switch(format)
			{
				case NumberFormat.String:
					return "abcxyz";
				case NumberFormat.Number:
					if(decPoints <= 0 || decPoints >= countDigits)
					{
						// The "0" + padding is only applied when unsigned; for signed values the
						// result is just "-0".
						return signed ? "-0" : "0" + new string('0', countDigits - 1);
					}
					return (signed ? "-" : string.Empty) + new string('0', countDigits - decPoints) + "." + new string('0', decPoints);
				case NumberFormat.Hex:
				case NumberFormat.FullHex:
					// Placeholder text sized to the type: 2 characters per byte in hex, 8 per byte
					// in binary.
					return new string('B', typeByteSize * 2);
				case NumberFormat.LowerHex:
				case NumberFormat.LowerFullHex:
					return new string('b', typeByteSize * 2);
				case NumberFormat.Binary:
				case NumberFormat.FullBinary:
					return new string('B', typeByteSize * 8);
				case NumberFormat.AutoFloat:
				case NumberFormat.Scientific:
					if(decPoints <= 0 || decPoints >= countDigits)
					{
						return signed ? "-0" : "0" + new string('0', countDigits - 1);
					}
					return signed ? "-0." : ("0." + new string('0', decPoints) + "E+000");
				default:
					return "FORMAT ERROR";
			}
		}

		/// <summary>
		/// Returns a formatted numeric value string.
		/// </summary>
		/// <param name="value">the parameter value to be formatted</param>
		/// <param name="format">a formatting descriptionstring</param>
		/// <param name="byteCount">the length in byte of the value</param>
		/// <param name="decPoints">the amount of decimal digits after decimal point</param>
		/// <param name="formatProvider">the target <see cref="CultureInfo"/> for formatting</param>
		public static string FormatNumericString(object value, NumberFormat format, int byteCount, int decPoints, IFormatProvider formatProvider)
		{
			formatProvider = formatProvider ?? CultureInfo.InvariantCulture;
			switch(format)
			{
				case NumberFormat.String:
					return Convert.ToString(value, formatProvider);
				case NumberFormat.Number:
				case NumberFormat.AutoFloat:
					if(decPoints <= 0)
					{
						return string.Format(formatProvider, "{0:F0}", value);
					}
					// Integers are read with an implied decimal point: 12345 with 2 decimals
					// becomes 123.45.
					return VirtualDecPointString(Convert.ToDouble(value), decPoints, formatProvider);
				case NumberFormat.Hex:
					return string.Format(formatProvider, "{0:X}", value);
				case NumberFormat.FullHex:
					// Full hex pads to two digits per byte: a 2-byte value 0x1F prints as 001F.
					return string.Format(formatProvider, string.Format("{{0:X{0}}}", byteCount * 2), value);
				case NumberFormat.LowerHex:
					return string.Format(formatProvider, "{0:x}", value);
				case NumberFormat.LowerFullHex:
					return string.Format(formatProvider, string.Format("{{0:x{0}}}", byteCount * 2), value);
				case NumberFormat.FullBinary:
					// Negative values show their 64-bit two's complement, so the result can be
					// longer than byteCount * 8 and is then left unpadded.
					string toString = Convert.ToString(Convert.ToInt64(value), 2);
					int additionalZeroCount = byteCount * 8 - toString.Length;
					return additionalZeroCount <= 0 ? toString : toString.Insert(0, new string('0', additionalZeroCount));
				case NumberFormat.Binary:
					return Convert.ToString(Convert.ToInt64(value), 2);
				case NumberFormat.Scientific:
					return string.Format(formatProvider, string.Format("{{0:E{0}}}", decPoints), value);
				default:
					return "FORMAT ERROR";
			}
		}

		/// <summary>
		/// Formats <paramref name="value"/>.
		/// </summary>
		/// <param name="valueType">the <see cref="TypeCode"/> of the <paramref name="value"/></param>
		/// <param name="value">the parameter value</param>
		/// <param name="decPoint">amout of decimal digits after decimal point</param>
		/// <param name="format">the format</param>
		/// <param name="formatProvider">the target <see cref="CultureInfo"/> for formatting</param>
		public static string FormatValueString(TypeCode valueType, object value, int decPoint, NumberFormat format, IFormatProvider formatProvider)
		{
			if(value == null)
				return "<null>";
			try
			{
				// Only the listed type codes are formatted; Int64, UInt64, Decimal and Char yield
				// "INVALID VALUE".
				switch(valueType)
				{
					case TypeCode.Boolean:
						return ((bool)value) ? "1" : "0";
					case TypeCode.String:
						return Convert.ToString(value, formatProvider);
					case TypeCode.DateTime:
						return Convert.ToDateTime(value).ToString(formatProvider);
					case TypeCode.SByte:
					case TypeCode.Byte:
						return FormatNumericString(value, format, 1, decPoint, formatProvider);
					case TypeCode.Int16:
					case TypeCode.UInt16:
						return FormatNumericString(value, format, 2, decPoint, formatProvider);
					case TypeCode.Int32:
					case TypeCode.UInt32:
						return FormatNumericString(value, format, 4, decPoint, formatProvider);
					case TypeCode.Single:
						return FormatFloatingpointString(value, format, decPoint, formatProvider);
					case TypeCode.Double:
						return FormatFloatingpointString(value, format, decPoint, formatProvider);
					default:
						return "INVALID VALUE";
				}
			}
			catch
			{
				// Any exception during formatting is turned into this text instead of reaching the
				// caller.
				return "FORMAT ERROR";
			}
		}

		private static string VirtualDecPointString(double value, int decPoints, IFormatProvider formatProvider)
		{
			formatProvider = formatProvider ?? CultureInfo.InvariantCulture;
			if(decPoints < 0)
				return "FORMAT_ERROR";
			// Divides by 10^decPoints, then prints exactly decPoints decimals.
			double shiftValue = Math.Pow(10, decPoints);
			value /= shiftValue;
			return string.Format(formatProvider, string.Format("{{0:F{0}}}", decPoints), value);
		}
	}
}

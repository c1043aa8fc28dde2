/*
 * Translates license reader state into runtime values: the validation outcome becomes a
 * LicenseErrorCode, and section and key lookups return nullable ints or strings, using the enum
 * names as lookup text. A missing or unparsable entry yields null instead of throwing.
 */
namespace RaldeRen.Runtime.Internals.License
{
	using Runtime.Internals.IniFile;
	using RaldeRen.IniFile;
	using System;
	using System.Globalization;

	internal static class IniFileReaderExtensions
	{
		/// <summary>
		/// Only Ok maps to Valid; the four failure outcomes all collapse to ErrorDongleUnknown, and
		/// any unlisted value throws.
		/// </summary>
		public static LicenseErrorCode ToLicenseErrorCode(this JsonIniFileReader licFile)
		{
			switch (licFile.Validation)
			{
				case LicenseManagement.ValidationResult.InvalidSignature:
					return LicenseErrorCode.ErrorDongleUnknown;

				case LicenseManagement.ValidationResult.InvalidLicense:
					return LicenseErrorCode.ErrorDongleUnknown;

				case LicenseManagement.ValidationResult.Error:
					return LicenseErrorCode.ErrorDongleUnknown;

				case LicenseManagement.ValidationResult.Timeout:
					return LicenseErrorCode.ErrorDongleUnknown;

				case LicenseManagement.ValidationResult.Ok:
					return LicenseErrorCode.Valid;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public static int? GetIntValue(this IIniFileReader licFile, LicenseSection section, LicenseKey key)
		{
			if (licFile.TryGetLicInt(section.ToString(), key.ToString(), out var value))
			{
				return value;
			}

			if (licFile.TryGetLicString(section.ToString(), key.ToString(), out var valAsString))
			{
				// The string fallback is parsed as hex with no whitespace allowed, so "1F" gives
				// 31 and " 1F" gives null.
				if (int.TryParse(valAsString, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
				{
					return value;
				}
			}

			return null;
		}

		public static int? GetHexValue(this IIniFileReader licFile, LicenseSection section, LicenseKey key)
		{
			// HexNumber also accepts leading and trailing spaces, unlike the fallback in
			// GetIntValue.
			if (licFile.TryGetLicString(section.ToString(), key.ToString(), out var value) &&
				int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var intValue))
			{
				return intValue;
			}

			return null;
		}

		public static string GetValue(this IIniFileReader licFile, LicenseSection section, LicenseKey key)
		{
			if (licFile.TryGetLicString(section.ToString(), key.ToString(), out var value))
			{
				return value;
			}

			return null;
		}
	}
}

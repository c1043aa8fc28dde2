using System;
using System.Text;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	/// <summary>
	/// Text helpers: the natural sort order of names, and the conversion of texts that Access
	/// projects store in the ANSI code page of their language.
	/// </summary>
	static class TextHelper
	{
		/// <summary>
		/// Compares two strings with runs of digits compared by their number ("Text2" before
		/// "Text10"); everything else is compared ordinally, ignoring case.
		/// </summary>
		public static int NaturalStringCompare(string a, string b)
		{
			a = a ?? string.Empty;
			b = b ?? string.Empty;
			int i = 0, j = 0;
			while (i < a.Length && j < b.Length)
			{
				if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
				{
					int si = i, sj = j;
					while (i < a.Length && char.IsDigit(a[i])) i++;
					while (j < b.Length && char.IsDigit(b[j])) j++;
					string na = a.Substring(si, i - si).TrimStart('0');
					string nb = b.Substring(sj, j - sj).TrimStart('0');
					int result = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
					if (result != 0) return result;
				}
				else
				{
					int result = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
					if (result != 0) return result;
					i++;
					j++;
				}
			}
			return (a.Length - i).CompareTo(b.Length - j);
		}

		/// <summary>
		/// A text read through the default ANSI code page is turned back into the characters of
		/// the language's own code page.
		/// </summary>
		public static string ConvertAnsiToUnicode(string text, Language language)
		{
			Encoding encoding = GetEncoding(language);
			if (string.IsNullOrEmpty(text) || encoding == null) return text;
			return encoding.GetString(Encoding.Default.GetBytes(text));
		}

		/// <summary>
		/// The reverse of <see cref="ConvertAnsiToUnicode" />.
		/// </summary>
		public static string ConvertUnicodeToAnsi(string text, Language language)
		{
			Encoding encoding = GetEncoding(language);
			if (string.IsNullOrEmpty(text) || encoding == null) return text;
			return Encoding.Default.GetString(encoding.GetBytes(text));
		}

		static Encoding GetEncoding(Language language)
		{
			if (language.CultureInfo == null) return null;
			try
			{
				return Encoding.GetEncoding(language.CultureInfo.TextInfo.ANSICodePage);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// The installation of the RaldeRen engineering studio this tool belongs to; its folder comes
	/// from the RALDEREN_PATH setting and is empty when the tool runs on its own.
	/// </summary>
	static class RaldeRenSettings
	{
		public static string Path
		{
			get { return Environment.GetEnvironmentVariable("RALDEREN_PATH"); }
		}
	}
}

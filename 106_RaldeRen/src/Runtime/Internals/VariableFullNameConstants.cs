/*
 * Delimiters and formats for variable address text: braces (or older angle brackets) wrap the
 * member part, square brackets hold indices, and ".n" or ".n..m" select bits.
 */
namespace RaldeRen.Runtime.Internals
{
	public static class VariableFullNameConstants
	{
		public const char OpeningBrac = '{';
		public const char ClosingBrac = '}';
		public const char OpeningBracOld = '<';
		public const char ClosingBracOld = '>';

		public const char OpeningArrayBrac = '[';
		public const char ClosingArrayBrac = ']';
		public static string ClosingArrayBracText = "]";

		public static string ArrayIndexFormat = "[{0}]";
		public static string SingleBitFormat = ".{0}";
		public static string BitSectionFormat = ".{0}..{1}";
	}
}

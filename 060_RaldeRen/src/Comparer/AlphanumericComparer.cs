using System;
using System.Collections;
using System.Collections.Generic;
using RaldeRen.Xaml;
using System.Collections.Concurrent;
namespace RaldeRen.Comparer
{	
	/// <summary>
	/// Orders text so digit runs compare by number: "item2" sorts before "item10".
	/// </summary>
	public class AlphanumericComparer : IComparer, IComparer<string>
	{
		public static AlphanumericComparer Default { get; } = new AlphanumericComparer();

		#region IComparer Members

		public int Compare(object x, object y)
		{
			if (x is string s1 && y is string s2)
			{
				return Compare(s1, s2);
			}
			// Arguments that are not both strings compare as equal.
			return 0;
		}

		#endregion

		#region IComparer<string> Members

		/// <summary>
		/// Splits both strings into alternating runs of digits and non-digits and compares them
		/// pair by pair.
		/// </summary>
		public int Compare(string s1, string s2)
		{
			// A null on either side compares as equal.
			if (s1 == null)
			{
				return 0;
			}

			if (s2 == null)
			{
				return 0;
			}


			int len1 = s1.Length;
			int len2 = s2.Length;
			int marker1 = 0;
			int marker2 = 0;

			// Walk through two the strings with two markers.
			while (marker1 < len1 && marker2 < len2)
			{
				var ch1 = s1[marker1];
				var ch2 = s2[marker2];

				// Some buffers we can build up characters in for each chunk.
				var space1 = new char[len1];
				var loc1 = 0;

				var space2 = new char[len2];
				var loc2 = 0;

				// Walk through all following characters that are digits or
				// characters in BOTH strings starting at the appropriate marker.
				// Collect char arrays.
				do
				{
					space1[loc1++] = ch1;
					marker1++;

					if (marker1 >= len1)
					{
						break;
					}

					ch1 = s1[marker1];
				}
				while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

				do
				{
					space2[loc2++] = ch2;
					marker2++;

					if (marker2 >= len2)
					{
						break;
					}
					ch2 = s2[marker2];
				}
				while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

				// If we have collected numbers, compare them numerically.
				// Otherwise, if we have strings, compare them alphabetically.
				int result;

				if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
				{
					// Both runs are numeric, so they compare by value: "10" sorts after "9".
					string thisNumericChunk = new string(space1, 0, loc1).TrimStart('0');
					string thatNumericChunk = new string(space2, 0, loc2).TrimStart('0');
					result = thisNumericChunk.Length != thatNumericChunk.Length
						? thisNumericChunk.Length.CompareTo(thatNumericChunk.Length)
						: string.CompareOrdinal(thisNumericChunk, thatNumericChunk);
				}
				else
				{
					// string.CompareTo is culture-sensitive.
					string str1 = new string(space1);
					string str2 = new string(space2);
					result = str1.CompareTo(str2);
				}

				if (result != 0)
				{
					return result;
				}
			}
			// All compared runs matched, so the shorter string sorts first: "ab" before "ab1".
			return len1 - len2;

		}

		#endregion
	}
}

/*
 * Compares two strings piece by piece: each run of digits counts as one number, and every other
 * character is compared singly without case.
 */
using System;
using System.Collections.Generic;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Orders strings as people read them: runs of digits compare by their number, so "Item2"
    /// comes before "Item10" and "[2,1]" before "[10,1]"; the rest compares without case.
    /// </summary>
    public class NaturalStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            // Null sorts before any string; two nulls, or the same reference, are equal.
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int si = i, sj = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    string a = x.Substring(si, i - si).TrimStart('0');
                    string b = y.Substring(sj, j - sj).TrimStart('0');
                    // Once leading zeros are dropped, the shorter run is the smaller number, so
                    // "9" against "10" returns -1. Runs of equal length compare digit by digit, so
                    // "007" equals "7".
                    if (a.Length != b.Length) return a.Length < b.Length ? -1 : 1;
                    int c = string.CompareOrdinal(a, b);
                    if (c != 0) return c;
                }
                else
                {
                    int c = string.Compare(x[i].ToString(), y[j].ToString(), StringComparison.OrdinalIgnoreCase);
                    if (c != 0) return c;
                    i++;
                    j++;
                }
            }
            // The loop stops when one side runs out, and the side with more left sorts later:
            // "Item" against "Item2" leaves 0 against 1, giving -1.
            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}

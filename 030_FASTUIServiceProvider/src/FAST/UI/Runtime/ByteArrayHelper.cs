using System;
using System.Collections.Generic;
using System.Linq;

namespace FAST.UI.Runtime
{
    /// <summary>
    /// Static search and resize helpers for byte arrays; the search methods return -1 when the
    /// pattern is absent.
    /// </summary>
    public static class ByteArrayHelper
    {

        /// <summary>
        /// Get the first appearance of a pattern in a byte array
        /// </summary>
        /// <param name="src"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private static int Search(byte[] src, byte[] pattern)
        {
            // For a 10-byte source and a 3-byte pattern, 8 start positions (0..7) remain where the
            // whole pattern still fits.
            int maxFirstCharSlot = src.Length - pattern.Length + 1;
            for (int i = 0; i < maxFirstCharSlot; i++)
            {
                if (src[i] != pattern[0]) // compare only first byte
                    continue;

                // found a match on first byte, now try to match rest of the pattern
                for (int j = pattern.Length - 1; j >= 1; j--)
                {
                    // The rest of the pattern is compared from its last byte down to index 1;
                    // index 0 already matched in the first-byte check above.
                    if (src[i + j] != pattern[j]) break;
                    // Reaching j == 1 without a mismatch means every byte matched, so the start
                    // index is returned.
                    if (j == 1) return i;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// Lazily yields every start index where the pattern occurs, overlapping matches included;
        /// Take clips near the end, so a short tail never equals a longer pattern.
        /// </summary>
        public static IEnumerable<int> PatternAt(byte[] source, byte[] pattern)
        {
            for (int i = 0; i < source.Length; i++)
            {
                // Skip re-walks the source from its start for each i, so the cost grows with the
                // square of the source length.
                if (source.Skip(i).Take(pattern.Length).SequenceEqual(pattern))
                {
                    yield return i;
                }
            }
        }
        
        /// <summary>
        /// Reads two hex digits per byte, e.g. "3082" gives { 0x30, 0x82 }; Convert.ToByte throws
        /// on a non-hex digit, and Substring throws on an odd-length string.
        /// </summary>
        public static byte[] StringToByteArray(string hex) {
	        return Enumerable.Range(0, hex.Length)
				        .Where(x => x % 2 == 0)
						.Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
						.ToArray();
        }
        
        /// <summary>
        /// Scans backwards from the last position where the pattern fits, so the match found is the
        /// rightmost one.
        /// </summary>
        public static long LastIndexOf(this byte[] data, byte[] pattern)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (pattern == null) throw new ArgumentNullException("pattern");

            // Leaves early because a pattern longer than the data cannot fit at any position.
            if (pattern.Length > data.Length)
                return -1;

            long maxFirstCharSlot = data.Length - pattern.Length + 1;
            // The first candidate is data.Length - pattern.Length, the highest start that keeps i
            // + j inside the array.
            for (long i = maxFirstCharSlot - 1; i >= 0; i--)
            {
                if (data[i] != pattern[0]) // compare only first byte
                    continue;

                // found a match on first byte, now try to match rest of the pattern
                long j = pattern.Length - 1;
                for (; j >= 1; j--)
                {
                    if (data[i + j] != pattern[j]) break;
                }
                // j only reaches 0 when the inner loop ran out without a break, meaning a full
                // match.
                if (j == 0) return i;
            }
            return -1;
        }
        
        /// <summary>
        /// Forward search starting at startIndex; a negative startIndex makes data[i] throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static long IndexOf(this byte[] data, byte[] pattern, long startIndex)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (pattern == null) throw new ArgumentNullException("pattern");

            if (pattern.Length > data.Length)
                return -1;

            long maxFirstCharSlot = data.Length - pattern.Length + 1;
            // A startIndex at or beyond maxFirstCharSlot skips the loop and returns -1.
            for (long i = startIndex; i < maxFirstCharSlot; i++)
            {
                if (data[i] != pattern[0]) // compare only first byte
                    continue;

                // found a match on first byte, now try to match rest of the pattern
                long j = pattern.Length - 1;
                for (; j >= 1; j--)
                {
                    if (data[i + j] != pattern[j]) break;
                }
                // j only reaches 0 when the inner loop finished without a break, meaning a full
                // match.
                if (j == 0) return i;
            }
            return -1;
        }

        /// <summary>
        /// Forward search with an optional start index; the loop bound includes the last start
        /// where the pattern would fit, so a match right at the end of the array is also
        /// found.
        /// </summary>
        public static int IndexOf2(byte[] bytes, byte[] searchBytes, int index = 0)
        {
            // For 10 bytes and a 2-byte pattern the bound is 10 - 2 = 8, so start
            // positions 0..8 are tried.
            for (int bytesIndex = index; bytesIndex <= bytes.Length - searchBytes.Length; bytesIndex++)
            {
                for (int searchIndex = 0; searchIndex < searchBytes.Length; searchIndex++)
                {
                    if (bytes[bytesIndex + searchIndex] != searchBytes[searchIndex])
                        break;
                    // Reached only after every earlier byte of the pattern matched at this start
                    // position.
                    if (searchIndex + 1 == searchBytes.Length)
                        return bytesIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds a new array of the same element type at the new size; oldArray itself is left
        /// untouched.
        /// </summary>
        public static Array ResizeArray(Array oldArray, int newSize)
        {
            int oldSize = oldArray.Length;
            Type elementType = oldArray.GetType().GetElementType();
            Array newArray = Array.CreateInstance(elementType, newSize);
            // Only the overlapping prefix is copied, so growing leaves default values at the end
            // and shrinking drops the tail.
            int preserveLength = Math.Min(oldSize, newSize);
            if (preserveLength > 0)
            {
                Array.Copy(oldArray, newArray, preserveLength);
            }
            return newArray;
        }

        /// <summary>
        /// Replaces the caller's reference with a fresh array; the elements past the old length
        /// stay default.
        /// </summary>
        public static void Resize<T>(ref T[] array, int size)
        {
            T[] part = array.Take(size).ToArray();
            T[] resizedArray = new T[size];
            part.CopyTo(resizedArray, 0);
            array = resizedArray;
        }

    }


}

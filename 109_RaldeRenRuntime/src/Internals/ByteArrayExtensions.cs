/*
 * Turns a byte array into lowercase hex, two digits per byte, so {0x0A, 0xFF} gives "0aff"; null
 * returns null.
 */
using System.Text;

namespace RaldeRen.Runtime.Internals
{
    internal static class ByteArrayExtensions
    {
        public static string ToHexString(this byte[] ba)
        {
            if (ba == null) return null;
            var hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }
    }
}

/*
 * Adds an extension that renders a byte array as lowercase hexadecimal text.
 */
using System.Text;

namespace RaldeRen.ServerManager
{
    internal static class ByteArrayExtensions
    {
        public static string ToHexString(this byte[] ba)
        {
            if (ba == null) return null;
            var hex = new StringBuilder(ba.Length * 2);
            foreach (var b in ba)
            {
                // Each byte gives exactly two digits; for example, 10 becomes "0a".
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }
    }
}

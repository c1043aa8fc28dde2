/*
 * Turns a string into a 32-bit hash. Each UTF-16 char gives its low byte and then its high byte,
 * and these are weighted by small primes into four byte accumulators. The bits of the accumulators
 * are then interleaved into the result. Null or empty input gives 0.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    public static class HashExtension
    {
        public static int CryptString(this string strText)
        {
            if (strText == null || strText.Length == 0)
            {
                return 0;
            }

            var primes = new byte[] { 7, 11, 13, 17, 19 };
            var bytes = new byte[4];

            var chars = strText.ToCharArray();

            var sum = 0; // can be a negative number!

            for (var j = 0; j < chars.Length * 2; j++)
            {
                var _byte = j % 2 == 0 ? (byte)(chars[j / 2] & 255) : (byte)((chars[j / 2] >> 8) & 255);

                bytes[j % 3] += (byte)(_byte * primes[j % 5]);
                bytes[3] += (byte)(GetSignaledBits(_byte) * bytes[0]);
            }

            for (var j = 0; j < 32; j++)
            {
#pragma warning disable S2234
                // Result bit j is bit j/4 of bytes[j%4], so bit 31 is the top bit of bytes[3] and
                // sets the sign.
                var aDigit = ((bytes[j % 4] >> (j / 4)) & 1) << j;
#pragma warning restore S2234
                sum |= aDigit;
            }

            return sum;
        }

        /// <summary>
        /// Counts the set bits of a byte; for example, 0x41 gives 2.
        /// </summary>
        private static byte GetSignaledBits(this byte byIn)
        {
            byte res = 0;
            for (byte i = 0; i < 8; i++)
            {
                res += (byte)((byIn >> i) & 1);
            }

            return res;
        }
    }
}

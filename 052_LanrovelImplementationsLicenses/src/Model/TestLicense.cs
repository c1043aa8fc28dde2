/*
 * Keeps a test licence's installation date, test period and last start date, and turns them into
 * and out of the string stored for it. EncryptedValue packs the three into 20 bytes with
 * ConvertToByteArray, encrypts them through Transform with the provider from CreateProvider, and
 * prints the result as hex. Decrypt undoes each step in reverse order and then sets the user and
 * company, which the encrypted bytes do not carry.
 */
namespace Lanrovel.Implementations.Licenses.Model
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using Lanrovel.Model.Licenses;

    /// <summary>
    /// A time-limited test licence. Its dates and period are kept TripleDES-encrypted in the licence
    /// store (<see cref="EncryptedValue"/>, hex pairs joined by '-').
    /// </summary>
    internal class TestLicense : ITestLicense
    {
        internal static readonly byte[] TripleDESKey =
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16,
            17, 18, 19, 20, 21, 22, 23, 24
        };

        internal static readonly byte[] TripleDESVector = { 1, 2, 3, 4, 5, 6, 7, 8 };

        /// <summary>
        /// Leaves user and company null, which is what ConvertFromByteArray needs.
        /// </summary>
        public TestLicense(DateTime installationDate, int testPeriod, DateTime lastStartDate)
            : this(installationDate, testPeriod, lastStartDate, null, null)
        {
        }

        public TestLicense(DateTime installationDate, int testPeriod, DateTime lastStartDate, string userName, string companyName)
        {
            InstallationDate = installationDate;
            TestPeriod = testPeriod;
            LastStartDate = lastStartDate;
            UserName = userName;
            CompanyName = companyName;
        }

        public DateTime InstallationDate { get; private set; }

        public string UserName { get; private set; }

        public string CompanyName { get; private set; }

        public int TestPeriod { get; private set; }

        /// <summary>
        /// The only property a caller can change after construction; the next EncryptedValue read
        /// reflects the new value.
        /// </summary>
        public DateTime LastStartDate { get; set; }

        public string EncryptedValue
        {
            get
            {
                // Computed on every read: the 20 bytes grow to 24 because the provider pads them
                // to TripleDES's 8-byte block.
                byte[] bytes = Transform(ConvertToByteArray(), CreateProvider().CreateEncryptor());
                var sb = new StringBuilder();
                for (int i = 0; i < bytes.Length; ++i)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}", bytes[i]);
                    // A dash follows every second byte except the last, so 24 bytes print as 12
                    // groups of four hex digits joined by 11 dashes.
                    if ((i % 2) == 1 && i < bytes.Length - 1)
                    {
                        sb.Append("-");
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Reads a test licence from its encrypted value.
        /// </summary>
        /// <param name="value">The encrypted value.</param>
        /// <param name="userName">The user of the stored licence.</param>
        /// <param name="companyName">The company of the stored licence.</param>
        /// <returns>The test licence.</returns>
        public static TestLicense Decrypt(string value, string userName, string companyName)
        {
            // An odd final hex digit is dropped by the division, and a pair that is not hex makes
            // byte.Parse throw.
            string hex = value.Replace("-", string.Empty);
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            TestLicense license = ConvertFromByteArray(Transform(bytes, CreateProvider().CreateDecryptor()));
            license.UserName = userName;
            license.CompanyName = companyName;
            return license;
        }

        internal byte[] ConvertToByteArray()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // Must match the read order in ConvertFromByteArray: 8 bytes of ticks, then 4
                // bytes of period, then 8 bytes of ticks.
                writer.Write(InstallationDate.Ticks);
                writer.Write(TestPeriod);
                writer.Write(LastStartDate.Ticks);
                writer.Flush();
                return stream.ToArray();
            }
        }

        internal static TestLicense ConvertFromByteArray(byte[] bytes)
        {
            using (var reader = new BinaryReader(new MemoryStream(bytes)))
            {
                // Only ticks are stored, so both dates come back with DateTimeKind.Unspecified
                // whatever Kind they had.
                var installationDate = new DateTime(reader.ReadInt64());
                int testPeriod = reader.ReadInt32();
                var lastStartDate = new DateTime(reader.ReadInt64());
                return new TestLicense(installationDate, testPeriod, lastStartDate);
            }
        }

        /// <summary>
        /// Builds a new provider on each call with the same key and vector, so bytes encrypted for
        /// EncryptedValue decrypt in Decrypt.
        /// </summary>
        private static TripleDES CreateProvider()
        {
            var provider = new TripleDESCryptoServiceProvider();
            provider.Key = TripleDESKey;
            provider.IV = TripleDESVector;
            return provider;
        }

        private static byte[] Transform(byte[] input, ICryptoTransform transform)
        {
            using (var stream = new MemoryStream())
            {
                using (var crypto = new CryptoStream(stream, transform, CryptoStreamMode.Write))
                {
                    crypto.Write(input, 0, input.Length);
                    // FlushFinalBlock writes the padded last block; stream.ToArray is still
                    // allowed after the CryptoStream closes the MemoryStream on dispose.
                    crypto.FlushFinalBlock();
                }

                return stream.ToArray();
            }
        }
    }
}

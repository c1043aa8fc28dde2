using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Lanrovel.Engineering;
using Lanrovel.Model.Licenses;
using Lanrovel.Services.Licenses;
using Microsoft.Practices.Unity;

namespace Lanrovel.Implementations.Licenses
{
    /// <summary>
    /// Converter that changes encrypted licenses file for use with eMotion2.
    /// </summary>
    /// <remarks>
    /// Encryption algorithm based on code found in existing eMS2 installation.
    /// </remarks>
    [Component]
    internal class LicenseConverter : ILicenseConverter
    {
        /// <summary>
        /// Triple DES key of the licenses file.
        /// </summary>
        private static readonly byte[] DESKey =
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16,
            17, 18, 19, 20, 21, 22, 23, 24
        };

        /// <summary>
        /// Triple DES initialization vector of the licenses file.
        /// </summary>
        private static readonly byte[] DESVector =
        {
            1, 2, 3, 4, 5, 6, 7, 8
        };

        /// <summary>
        /// Numbers in this list are skipped when GetOldestLicense picks the oldest legacy license.
        /// </summary>
        private readonly List<string> internalLanrovelLicenseNumbers = new List<string>
                                                                        {
                                                                            "10001234",
                                                                            "10004321",
                                                                            "51801589"
                                                                        };

        /// <summary>
        /// Tracing.
        /// </summary>
        private readonly ITracing tracing;

        /// <summary>
        /// License manager
        /// </summary>
        private ILicenseManager licenseManager;

        /// <summary>
        /// License store
        /// </summary>
        private ILicenseStore licenseStore;

        /// <summary>
        /// Create a license converter
        /// </summary>
        public LicenseConverter()
        {
            tracing = SystemManager.GetTracing((object)this);
            // Default store; RegisterLicenseStore can replace it for all later reads.
            licenseStore = new RegistryLicenseStore();
        }

        /// <inheritdoc />
        [Dependency]
        public ILicenseManager LicenseManager
        {
            get
            {
                // Lazy injection: code that reads the field instead of this property may see null
                // before the first property access.
                if (licenseManager == null)
                {
                    SystemManager.InjectServices(this);
                }

                return licenseManager;
            }

            set => licenseManager = value;
        }

        /// <summary>
        /// Encrypt a legacy license file
        /// </summary>
        /// <param name="licensesFile">File with unencrypted content</param>
        /// <param name="encryptedFile">Location of encrypted output file </param>
        public void EncryptLicensesFile(FileInfo licensesFile, FileInfo encryptedFile)
        {
            tracing.EnterService(licensesFile, encryptedFile);

            FileStream fs = licensesFile.Open(FileMode.Open, FileAccess.Read);
            // FileMode.Create truncates an existing output file.
            FileStream fs2 = encryptedFile.Open(FileMode.Create, FileAccess.Write);

            // Create the TripeDES provider, using the keys formerly used to encrypt the file
            TripleDESCryptoServiceProvider DES = new()
                                                     {
                                                         Key = DESKey,
                                                         IV = DESVector
                                                     };

            // Create the crypto transform, to be used as the encryption method
            ICryptoTransform desencrypt = DES.CreateEncryptor();

            // Create a new, empty CryptoStream object, and link it to the FileStream
            CryptoStream cs = new(fs2, desencrypt, CryptoStreamMode.Write);

            // Encrypt the use license file
            byte[] data = new byte[fs.Length];
            // The whole input is read into one buffer sized by the file length.
            fs.Read(data, 0, data.Length);
            // The final padded block is written only when cs is closed below, so cs must be closed
            // before the output file.
            cs.Write(data, 0, data.Length);

            // Close and finalize the file
            cs.Close();
            fs.Close();
            fs2.Close();

            tracing.LeaveService();
        }

        /// <summary>
        /// Convert a license number
        /// </summary>
        /// <param name="licensesFile">Legacy licenses file</param>
        public void Convert(FileInfo licensesFile)
        {
            tracing.EnterService(licensesFile);
            // Nothing is converted or registered unless this check passes.
            if (IsConversionRequired)
            {
                tracing.Info("License number conversion required");
                ILicense license = GetOldestLicense();
                // With no usable license, Convert only traces and returns.
                if (license != null)
                {
                    tracing.Info("Oldest license: {0}", license);
                    string licenseNumber = GetLicenseNumber(licensesFile, license.LicenseNumber);
                    tracing.Info("New license number: {0}", licenseNumber);
                    // Null means the old number was invalid or has no line in the file; nothing is
                    // registered then.
                    if (licenseNumber != null)
                    {
                        // DateTime.MinValue marks an unset installation date; the current time is
                        // used instead.
                        DateTime installationDate = license.InstallationDate != DateTime.MinValue ? license.InstallationDate : DateTime.Now;
                        LicenseManager.RegisterLicense(licenseNumber, license.UserName, license.CompanyName, installationDate, true);
                    }
                }
            }

            tracing.LeaveService();
        }

        /// <summary>
        /// Get a new style license number by searching for the old style license number
        /// </summary>
        /// <param name="licensesFile">File with legacy serial numbers</param>
        /// <param name="licenseNumber">Pre-2019 license number to be converted</param>
        /// <returns>New style license number or null if no corresponding license could be found</returns>
        internal string GetLicenseNumber(FileInfo licensesFile, string licenseNumber)
        {
            tracing.EnterMethod(licensesFile, licenseNumber);
            string result = null;

            // Invalid old numbers return null without opening or decrypting the file.
            if (LicenseManager.IsLicenseNumberValid(licenseNumber))
            {
                string decryptedContent = DecryptFile(licensesFile);

                // Only CRLF separates lines: a file with bare LF line ends becomes one line. Blank
                // lines are dropped.
                string[] licenses = decryptedContent.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string license in licenses)
                {
                    // the license file contains lines with "oldLicese;newLicense"
                    string[] parts = license.Split(';');
                    // The first match wins. The comparison is ordinal and case-sensitive, lines
                    // with fewer than two fields are skipped, and extra fields are ignored.
                    // Example: line "123;ABC" with number "123" gives "ABC".
                    if (parts.Length >= 2 && string.CompareOrdinal(parts[0], licenseNumber) == 0)
                    {
                        result = parts[1];
                        break;
                    }
                }
            }

            tracing.LeaveMethod(result);
            return result;
        }

        /// <summary>
        /// Get the oldest license
        /// </summary>
        /// <returns>Oldest license</returns>
        internal ILicense GetOldestLicense()
        {
            tracing.EnterMethod();

            IEnumerable<ILicense> legacyLicenses = licenseStore.ReadLegacyLicenses();
            ILicense currentLicense = null;
            foreach (ILicense newLicense in legacyLicenses)
            {
                // Strict ">" means that among equal installation dates the first one read is kept.
                if (internalLanrovelLicenseNumbers.Contains(newLicense.LicenseNumber) == false && (currentLicense == null || currentLicense.InstallationDate > newLicense.InstallationDate))
                {
                    currentLicense = newLicense;
                }
            }

            ILicense license = licenseStore.ReadLicense();
            // The current license only competes when it has a V2 number. Strict "<" means a legacy
            // license with the same date wins.
            if (string.IsNullOrEmpty(license.LicenseNumber) == false && LicenseManager.GetLicenseNumberFormat(license.LicenseNumber) == LicenseNumberFormat.V2)
            {
                if (currentLicense == null || license.InstallationDate < currentLicense.InstallationDate)
                {
                    currentLicense = license;
                }
            }

            tracing.LeaveMethod(currentLicense);
            return currentLicense;
        }

        internal bool IsConversionRequired
        {
            get
            {
                ILicense license = licenseStore.ReadLicense();

                // The first condition reads the property, which injects services before the field
                // is used in the second check.
                if (LicenseManager.GetLicenseNumberFormat(license.LicenseNumber) == LicenseNumberFormat.V1 && LicenseManager.GetLicenseLevel(license) >= LicenseLevel.VirtualCommissioning)
                {
                    return false;
                }

                // Conversion is required when any legacy license exists or the current number is
                // V2.
                if (licenseStore.ReadLegacyLicenses().Any() == false && licenseManager.GetLicenseNumberFormat(license.LicenseNumber) != LicenseNumberFormat.V2)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Register an alternative license store
        /// </summary>
        /// <param name="store">License store</param>
        internal void RegisterLicenseStore(ILicenseStore store)
        {
            tracing.EnterMethod(store);
            licenseStore = store;
            tracing.LeaveMethod();
        }

        /// <summary>
        /// The DecryptFile method takes an input FileInfo and decrypts its content
        /// </summary>
        /// <param name="inputFile">File containing encrypted data.</param>
        /// <returns>Returns the utf-8 based decoded string.</returns>
        private static string DecryptFile(FileInfo inputFile)
        {
            // Create the TripeDES provider, using the keys formerly used to encrypt the file
            TripleDESCryptoServiceProvider DES = new()
                                                     {
                                                         Key = DESKey,
                                                         IV = DESVector
                                                     };
            // The finally block closes the input even when decryption throws, for example on bad
            // padding.
            FileStream fs = inputFile.Open(FileMode.Open, FileAccess.Read);
            try
            {
                // Create the crypto transform, to be used as the decryption method
                ICryptoTransform desdecrypt = DES.CreateDecryptor();
                CryptoStream cs = new(fs, desdecrypt, CryptoStreamMode.Read);

                // Read the decrypted result fully into the memory stream.
                using MemoryStream ms = new();
                StreamWriter sw = new(ms);
                StreamReader sr = new(cs);
                // The decrypted bytes are decoded by the reader, written back to memory as UTF-8,
                // then decoded again below.
                sw.Write(sr.ReadToEnd());
                sw.Flush();

                // Set the position to the beginning of the memory stream, because thats where we want to read.
                ms.Position = 0;
                string decryptedContent = new StreamReader(ms).ReadToEnd();

                // Closing the writer also closes the memory stream.
                sw.Close();

                return decryptedContent;
            }
            finally
            {
                fs.Close();
            }
        }
    }
}

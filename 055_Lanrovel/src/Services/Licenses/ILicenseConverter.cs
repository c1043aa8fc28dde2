using System.IO;

namespace Lanrovel.Services.Licenses
{
    /// <summary>
    /// Converts and encrypts license files.
    /// </summary>
    [Lanrovel.Engineering.Service]
    public interface ILicenseConverter
    {
        /// <summary>
        /// Writes an encrypted copy of the licenses file to the second file.
        /// </summary>
        void EncryptLicensesFile(FileInfo licensesFile, FileInfo encryptedFile);

        /// <summary>
        /// Converts an older licenses file in place of the given file.
        /// </summary>
        void Convert(FileInfo licensesFile);
    }
}

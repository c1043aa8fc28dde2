using System.Collections.Generic;

namespace Lanrovel.Implementations.Licenses
{
    /// <summary>
    /// This class provides access to the compiled in blacklist
    /// </summary>
    internal class BlackListLicenseNumbers
    {
        /// <summary>
        /// Not consulted by Contains; only the numbers in the list below are matched.
        /// </summary>
        private const string LeakedManufacturerLicenseNumber = "0000-0000-0000-0000";

        private readonly List<string> internalLanrovelLicenseNumbers = new()
        {
            "10001234",
            "10004321",
            "51801589"
        };

        /// <summary>
        /// Test whether a number is in one of the blacklists
        /// </summary>
        /// <param name="licenseNumber">License number to test</param>
        /// <returns>True when the license number is blacklisted</returns>
        public bool Contains(string licenseNumber)
        {
            // Null or empty input is never reported as blacklisted.
            if (string.IsNullOrEmpty(licenseNumber))
            {
                return false;
            }

            // Exact, case-sensitive match: no trimming or reformatting, so a variant spelling of a
            // listed number is not found.
            if (internalLanrovelLicenseNumbers.Contains(licenseNumber) == true)
            {
                return true;
            }

            return false;
        }
    }
}

using System;

namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// A test license.
    /// </summary>
    public interface ITestLicense : ILicenseBase
    {
        /// <summary>
        /// Gets the number of days for the test period.
        /// </summary>
        int TestPeriod { get; }

        /// <summary>
        /// Gets or sets the date of last program start.
        /// </summary>
        DateTime LastStartDate { get; set; }

        /// <summary>
        /// Gets the encrypted test license value.
        /// </summary>
        string EncryptedValue { get; }
    }
}

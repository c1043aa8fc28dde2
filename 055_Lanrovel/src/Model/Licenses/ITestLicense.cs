/*
 * Test license data; only LastStartDate is settable, while installation date and period are
 * read-only.
 */
using System;

namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Test license data.
    /// </summary>
    public interface ITestLicense
    {
        DateTime InstallationDate { get; }

        int TestPeriod { get; }

        DateTime LastStartDate { get; set; }
    }
}

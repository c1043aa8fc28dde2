/*
 * Checks the licence manager that SystemManager hands out as ILicenseManager after it is
 * initialized from the assembly holding LicenseManager, against a per-user registry store. xUnit
 * builds a new instance of the class for each test. The constructor empties the store before the
 * service is fetched, and Dispose empties it again, so a licence registered in one case never
 * reaches the next. The cases cover having no licence, test licences that have run out or are
 * dated in the future, number validation, one number that grants every level, and a number in the
 * complex format.
 */
namespace Net48.Tests.LanrovelLicenses
{
    using System;
    using Lanrovel.Engineering;
    using Lanrovel.Implementations.Licenses;
    using Lanrovel.Model.Licenses;
    using Lanrovel.Services.Licenses;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// The licence manager as the tools get it from the system container, on a licence store
    /// (the user's registry) emptied for the test.
    /// </summary>
    public class LicenseManagerTests : IDisposable
    {
        /// <summary>
        /// Relative to HKEY_CURRENT_USER, and deleted with all its subkeys before and after each
        /// test.
        /// </summary>
        private const string StoreKey = @"Software\Lanrovel\EASY Starter\License";

        private readonly ILicenseManager licenseManager;

        public LicenseManagerTests()
        {
            // Passing false makes DeleteSubKeyTree do nothing when the key is absent, so a clean
            // machine does not throw here.
            Registry.CurrentUser.DeleteSubKeyTree(StoreKey, false);
            SystemManager.Initialize(typeof(LicenseManager).Assembly);
            // The manager is taken from the container rather than constructed, so the tests
            // exercise whatever implementation SystemManager registered.
            this.licenseManager = SystemManager.GetService<ILicenseManager>();
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(StoreKey, false);
        }

        [Fact]
        public void WithoutLicenceOnlyATestLicenceOpensTheTool()
        {
            // With the store empty, even the Easy level is refused, and the title carries only the
            // product state in its parentheses.
            Assert.False(this.licenseManager.HasLicense(LicenseLevel.Easy));
            Assert.Equal("EASY Starter V1.2.3.0 SP3 (Product)", this.licenseManager.GetApplicationTitle("EASY Starter", new Version(1, 2, 3, 0), ProductState.Product));

            // Registering a test licence created with 30 days reports 30 remaining days and grants
            // the W level, and the title then gains "- Test license" after the product state.
            this.licenseManager.RegisterTestLicense(this.licenseManager.CreateTestLicense(30));

            Assert.Equal(30, this.licenseManager.RemainingTestDays);
            Assert.True(this.licenseManager.HasLicense(LicenseLevel.W));
            Assert.Equal("EASY Starter V1.2.3.0 SP3 (Product - Test license)", this.licenseManager.GetApplicationTitle("EASY Starter", new Version(1, 2, 3, 0), ProductState.Product));
        }

        [Fact]
        public void ExpiredOrPostdatedTestLicenceOpensNothing()
        {
            // A licence created with -1 days reports 0 remaining days, not a negative count.
            Assert.Equal(0, this.licenseManager.GetRemainingTestDaysFromLicense(this.licenseManager.CreateTestLicense(-1)));

            var postdated = this.licenseManager.CreateTestLicense(30);
            // Moving LastStartDate two days ahead makes the licence postdated, so it gives 0
            // remaining days and no level even though it was created with 30.
            postdated.LastStartDate = DateTime.Now.AddDays(2);
            this.licenseManager.RegisterTestLicense(postdated);

            Assert.Equal(0, this.licenseManager.RemainingTestDays);
            Assert.False(this.licenseManager.HasLicense(LicenseLevel.Easy));
        }

        [Fact]
        public void BlacklistedNumberIsRefusedWhereAnEngineerNumberPasses()
        {
            // A number that fails validation is also rejected by RegisterLicense with
            // ArgumentException, and nothing is stored, so HasLicenseRegistration stays false.
            Assert.False(this.licenseManager.IsLicenseNumberValid("10001234"));
            Assert.Throws<ArgumentException>(() => this.licenseManager.RegisterLicense("10001234", "User", "Company"));
            Assert.False(this.licenseManager.HasLicenseRegistration);

            // These two numbers differ only in their final digit, and that digit alone turns a
            // valid number into an invalid one.
            Assert.True(this.licenseManager.IsLicenseNumberValid("10010233"));
            Assert.False(this.licenseManager.IsLicenseNumberValid("10010234"));
        }

        [Fact]
        public void EngineerLicenceIsTheTopLevelWithUnlimitedDevices()
        {
            // After this number is registered, the ILicensedFeatures service from the same
            // container reports int.MaxValue devices and allows saving offline devices.
            this.licenseManager.RegisterLicense("10019232", "User", "Company");
            var features = SystemManager.GetService<ILicensedFeatures>();

            Assert.True(this.licenseManager.HasLicense(LicenseLevel.Easy));
            Assert.True(this.licenseManager.HasLicense(LicenseLevel.W));
            Assert.Equal(int.MaxValue, features.NumberOfAllowedDevices);
            Assert.True(features.CanSaveOfflineDevices);
        }

        [Fact]
        public void EncryptedNumberIsRefusedWithoutTheDecoder()
        {
            // RegisterLicense does not throw for a number that GetLicenseNumberFormat classes as
            // Complex, yet the licence read back has the Invalid level and grants nothing.
            this.licenseManager.RegisterLicense("ABCD-EFGH-IJKL-MNOP", "User", "Company");

            Assert.Equal(LicenseNumberFormat.Complex, this.licenseManager.GetLicenseNumberFormat("ABCD-EFGH-IJKL-MNOP"));
            Assert.Equal(LicenseLevel.Invalid, this.licenseManager.GetLicenseLevel(this.licenseManager.ReadLicense()));
            Assert.False(this.licenseManager.HasLicense(LicenseLevel.Easy));
        }
    }
}

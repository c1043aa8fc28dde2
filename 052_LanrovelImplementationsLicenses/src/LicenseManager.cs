namespace Lanrovel.Implementations.Licenses
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    using Engineering;
    using Engineering.OEMManagement;
    using Lanrovel.Model.Licenses;
    using Model;
    using Properties;
    using Services.Licenses;

    using SystemManagement.Utilities;

    /// <summary>
    /// Contains methods to check license information.
    /// </summary>
    [ComponentAttribute]
    public class LicenseManager : ILicenseManager, IComponent
    {
        #region Constants

        /// <summary>
        /// Contains the bytes that indicates the that the license number is valid if
        /// the encrypted license number contain this bytes.
        /// </summary>
        private const byte BlowFishControlValue = 90;

        /// <summary>
        /// Contains the version of the license (major version 2 = PC fund. tools/Easy machine tools).
        /// </summary>
        private const byte LicenseVersionPcTools = 2;

        /// <summary>
        /// Contains the name of the maximum license level.
        /// </summary>
        private const string UltimateLevelName = "PLC Designer 3.x / Engineer HighLevel 2.x";

        /// <summary>
        /// Name file in application base directory to suppress version info.
        /// </summary>
        private const string SuppressVersionInfoFileName = "SuppressVersionInfo";

        #endregion Constants

        #region Fields

        /// <summary>
        /// The application's <see cref="ITracing"/>.
        /// </summary>
        private readonly ITracing tracing;

        /// <summary>
        /// The license store.
        /// </summary>
        private ILicenseStore licenseStore;

        /// <summary>
        /// Library of invalid licenses.
        /// </summary>
        private readonly BlackListLicenseNumbers blackList;

        #endregion Fields

        /// <summary>
        /// Maps a culture language to numerric directory string.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, string> cultureMapping = 
            new System.Collections.Generic.Dictionary<string, string>
                {
                    { "de", "049" },
                    { "en", "044" },
                    { "fr", "033" },
                };

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager"/> class.
        /// </summary>
        public LicenseManager()
        {
            this.tracing = SystemManager.GetTracing(this);

            // Set default license store for historic reasons.
            this.licenseStore = new RegistryLicenseStore();
            this.blackList = new BlackListLicenseNumbers();
        }

        #endregion Constructors

        #region Methods

        #region ILicenseManager implementations

        /// <summary>
        /// Gets the title of the application.
        /// </summary>
        /// <param name="productTitle">Product title without version info.</param>
        /// <param name="productVersion">Version of product title.</param>
        /// <param name="productState">The product state (for example: Demo or Test).</param>
        /// <returns>The application title.</returns>
        public string GetApplicationTitle(string productTitle, Version productVersion, ProductState productState)
        {
            this.tracing.EnterService(productTitle, productVersion, productState);

            string retVal;

            // This is checked on every call, so the marker file can be added or removed at
            // runtime.
            if (this.SuppressVersionInfo)
            {
                retVal = productTitle;
            }
            else
            {
                StringBuilder buffer = new StringBuilder(this.GetApplicationText(productTitle, productVersion, productState));

                string ldesc = this.GetLicenseDescription(productState);
                if (!String.IsNullOrEmpty(ldesc))
                {
                    // The parentheses are added only for a non-empty description.
                    buffer.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " ({0})", ldesc);
                }

                retVal = buffer.ToString();
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Gets the title of the application.
        /// </summary>
        /// <param name="productTitle">Product title without version info.</param>
        /// <param name="productVersion">Version of product title.</param>
        /// <param name="productState">The product state (for example: Demo or Test).</param>
        /// <returns>The application title.</returns>
        public string GetApplicationText(string productTitle, Version productVersion, ProductState productState)
        {
            this.tracing.EnterService(productTitle, productVersion, productState);

            string retVal;

            if (this.SuppressVersionInfo)
            {
                retVal = productTitle;
            }
            else
            {
                Version version = productVersion;
                try
                {
                    // to supress version info with build=0 for demo software
                    if (productVersion != null && productState == ProductState.Demo)
                    {
                        // Demo builds always show revision 0. An undefined build (-1) becomes 0,
                        // because the Version constructor rejects negative parts. For example, 3.2
                        // with build -1 becomes 3.2.0.0.
                        version = new Version(
                            productVersion.Major,
                            productVersion.Minor,
                            (productVersion.Build > 0) ? productVersion.Build : 0,
                            0);
                    }

                    StringBuilder buffer = new StringBuilder(productTitle);
                    if (version != null)
                    {
                        buffer.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " V{0}", version);
                        if (version.Build > 0)
                        {
                            buffer.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " SP{0}", version.Build);
                        }
                    }

                    retVal = buffer.ToString();
                }
                catch
                {
                    // Any failure while formatting still yields a title, with "V-.-" in place of
                    // the version.
                    retVal = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture, "{0} V-.-", productTitle);
                }
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Gets the license description.
        /// </summary>
        /// <param name="productState">The product state (for example: Demo or Test).</param>
        /// <returns>License description depends on license information.</returns>
        public string GetLicenseDescription(ProductState productState)
        {
            this.tracing.EnterService(productState);

            string retVal;

            try
            {
                StringBuilder buffer = new StringBuilder();

                if (productState != ProductState.Demo)
                {
                    // The state is appended by its enum name. Demo is omitted, so a demo product
                    // with no shown license type gives an empty description.
                    buffer.Append(productState);
                }

                // If it is a test license and the test time is over then do not check the license number.
                if (this.IsTestLicenseRegistered && this.RemainingTestDays == 0)
                {
                    retVal = buffer.ToString();
                }
                else
                {
                    // don't show technician license level extensions
                    ILicense license = this.ReadLicense();
                    LicenseType licenseType = this.GetLicenseType(license);
                    switch (licenseType)
                    {
                        // Demo, Technician, Academy and Buyout licenses add nothing to the
                        // description. Every other type adds its type name.
                        case LicenseType.Demo:
                        case LicenseType.Technician:
                            break;
                        default:
                            // don't show Academy, Buyout license info
                            switch (licenseType)
                            {
                                case LicenseType.Academy:
                                case LicenseType.Buyout:
                                    break;
                                default:
                                    string ltypename = this.GetLicenseTypeName(license);
                                    if (!string.IsNullOrEmpty(ltypename))
                                    {
                                        // The " - " separator is inserted only when a state name
                                        // precedes the type name.
                                        if (buffer.Length > 0)
                                        {
                                            buffer.Append(" - ");
                                        }

                                        buffer.Append(ltypename);
                                    }

                                    break;
                            }

                            break;
                    }

                    retVal = buffer.ToString();
                }
            }
            catch (Exception ex)
            {
                this.tracing.Exception(ex);
                // On failure the description is empty, so GetApplicationTitle appends no
                // parentheses.
                retVal = string.Empty;
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <inheritdoc />
        public bool HasLicenseRegistration
        {
            get
            {
                return this.licenseStore.HasLicenseRegistration;
            }
        }

        /// <summary>
        /// Indicates if the license level is available.
        /// </summary>
        /// <param name="level">The requested license level.</param>
        /// <returns>True if the requested license level is available.</returns>
        public bool HasLicense(LicenseLevel level)
        {
            this.tracing.EnterService(level);

            ILicense license = this.ReadLicense();

            bool retVal = false;
            // This relies on the numeric order of LicenseLevel, so a higher level satisfies any
            // lower request.
            if (this.GetLicenseLevel(license) >= level)
            {
                retVal = true;
            }

            // A valid test license is registered and the test period isn't over yet.
            else if (this.IsTestLicenseRegistered && this.RemainingTestDays > 0)
            {
                retVal = true;
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Gets the currently registered license.
        /// </summary>
        /// <returns>The license.</returns>
        public ILicense ReadLicense()
        {
            this.tracing.EnterService();

            // The cast requires the store to return the concrete License type. A null from the
            // store passes through as null.
            License retVal = (License)this.licenseStore.ReadLicense();

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Creates a new license instance from the given license number.
        /// </summary>
        /// <param name="licenseNumber">The new license number.</param>
        /// <param name="userName">The new user name.</param>
        /// <param name="companyName">The new company name.</param>
        /// <returns>The license.</returns>
        public ILicense CreateLicense(string licenseNumber, string userName, string companyName)
        {
            this.tracing.EnterService(licenseNumber, userName, companyName);

            License retVal = new License { LicenseNumber = licenseNumber, UserName = userName, CompanyName = companyName };

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Assigns license to license manager.
        /// </summary>
        /// <param name="licenseNumber">The new license number.</param>
        /// <param name="userName">The new user name.</param>
        /// <param name="companyName">The new company name.</param>
        /// <exception cref="InvalidOperationException">The store is not writable.</exception>
        public void RegisterLicense(string licenseNumber, string userName, string companyName)
        {
            this.tracing.EnterService(licenseNumber, userName, companyName);

            this.RegisterLicense(licenseNumber, userName, companyName, DateTime.Now);

            this.tracing.LeaveService();
        }

        /// <summary>
        /// Assigns license to license manager.
        /// </summary>
        /// <param name="licenseNumber">The new license number.</param>
        /// <param name="userName">The new user name.</param>
        /// <param name="companyName">The new company name.</param>
        /// <param name="installDate">The installation date.</param>
        /// <exception cref="InvalidOperationException">The store is not writable.</exception>
        public void RegisterLicense(string licenseNumber, string userName, string companyName, DateTime installDate)
        {
            this.tracing.EnterService(licenseNumber, userName, companyName, installDate);

            this.RegisterLicense(licenseNumber, userName, companyName, installDate, false);

            this.tracing.LeaveService();
        }

        /// <summary>
        /// Assigns license to license manager.
        /// </summary>
        /// <param name="licenseNumber">The new license number.</param>
        /// <param name="userName">The new user name.</param>
        /// <param name="companyName">The new company name.</param>
        /// <param name="installDate">The installation date.</param>
        /// <param name="isConverted">Is license converted.</param>
        /// <exception cref="InvalidOperationException">The store is not writable.</exception>
        public void RegisterLicense(string licenseNumber, string userName, string companyName, DateTime installDate, bool isConverted)
        {
            this.tracing.EnterService(licenseNumber, userName, companyName, installDate);

            // Only null is rejected here, so an empty license number can be registered. The
            // blacklist is checked before anything is written to the store.
            if (licenseNumber == null)
            {
                throw new ArgumentNullException("licenseNumber");
            }

            if (String.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("User name must not be null or empty.");
            }

            if (String.IsNullOrEmpty(companyName))
            {
                throw new ArgumentException("Company name must not be null or empty.");
            }

            if (this.blackList.Contains(licenseNumber))
            {
                throw new ArgumentException("License number is member of black list.");
            }

            License license = new License { LicenseNumber = licenseNumber, UserName = userName, CompanyName = companyName, InstallationDate = installDate };
            this.licenseStore.WriteLicense(license);

            // The conversion tag is only ever set here. Passing false leaves an existing tag
            // unchanged.
            if (isConverted)
            {
                this.licenseStore.SetConversionTag(true);
            }

            this.tracing.LeaveService();
        }

        /// <summary>
        /// Removes the current license from license manager.
        /// </summary>
        /// <exception cref="InvalidOperationException">The store is not writable.</exception>
        public void RemoveLicense()
        {
            this.tracing.EnterService();

            this.licenseStore.RemoveLicense();

            this.tracing.LeaveService();
        }

        /// <summary>
        /// Returns the license level for the given valid license number.
        /// </summary>
        /// <param name="license">The license instance.</param>
        /// <returns>The license type represented by the license number.</returns>
        public LicenseLevel GetLicenseLevel(ILicense license)
        {
            this.tracing.EnterService(license);

            LicenseLevel retVal = LicenseLevel.Invalid;

            // license number contained in black list?
            if (this.blackList.Contains(license.LicenseNumber))
            {
                return retVal;
            }

            LicenseNumberFormat format = this.GetLicenseNumberFormat(license);

            // Invalid license number or license from release 1.x
            if (format == LicenseNumberFormat.None)
            {
                retVal = LicenseLevel.Invalid;
            }

            // Reduced license with fixed entries + 1 year update support.
            else if (format == LicenseNumberFormat.Reduced)
            {
                long consecutiveNumber = Convert.ToInt64(license.LicenseNumber, CultureInfo.InvariantCulture);

                // A reduced number is valid only if it is at least 10001234 and its distance from
                // 10001234 is a whole multiple of 8999. Every other 8-digit value is Invalid. The
                // number is never more than 8 digits, so the Int64 conversion cannot overflow.
                if ((consecutiveNumber >= 10001234) && ((consecutiveNumber - 10001234) % 8999 == 0))
                {
                    retVal = LicenseLevel.Ultimate;
                }
                else
                {
                    retVal = LicenseLevel.Invalid;
                }
            }
            else
            {
                try
                {
                    // If the decoded data is not valid, the result stays Invalid. Exceptions from
                    // the native library, including a missing DLL, are traced and also give
                    // Invalid.
                    LicenseData licenseData = this.EncryptLicenseNumber(license.LicenseNumber);

                    // check if the license number is valid
                    if (licenseData.IsValid)
                    {
                        // check if license level is defind as enum value.
                        if (Enum.IsDefined(typeof(LicenseLevel), Convert.ToInt32(licenseData.LicenseLevel)))
                        {
                            retVal = (LicenseLevel)licenseData.LicenseLevel;
                        }
                        else
                        {
                            // A level byte that is valid but not defined in LicenseLevel is
                            // treated as the highest level.
                            retVal = LicenseLevel.Ultimate;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.tracing.Exception(ex);
                    retVal = LicenseLevel.Invalid;
                }
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Gets the license level name for the given license level.
        /// </summary>
        /// <param name="level">The license level.</param>
        /// <returns>The license level name.</returns>
        public string GetLicenseLevelName(LicenseLevel level)
        {
            this.tracing.EnterService(level);

            string retVal = null;

            switch (level)
            {
                case LicenseLevel.Easy:
                case LicenseLevel.Expert:
                    // Only Easy, Expert and Ultimate have names. Every other level returns null.
                    retVal = string.Format(CultureInfo.InvariantCulture, "EASY {0}", level);
                    break;

                case LicenseLevel.Ultimate:
                    retVal = UltimateLevelName;
                    break;
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Returns the license type for the given valid license number.
        /// </summary>
        /// <param name="license">The license instance.</param>
        /// <returns>The license type represented by the license number.</returns>
        public LicenseType GetLicenseType(ILicense license)
        {
            this.tracing.EnterService(license);

            // license number contained in black list?
            if (this.blackList.Contains(license.LicenseNumber))
            {
                return LicenseType.Unknown;
            }

            LicenseType retVal = LicenseType.Unknown;

            // check if its a valid 16 character BlowFish encrypted license number
            if (this.GetLicenseNumberFormat(license) == LicenseNumberFormat.Complex)
            {
                try
                {
                    LicenseData licenseData = this.EncryptLicenseNumber(license.LicenseNumber);

                    // check if the license number is valid
                    if (licenseData.IsValid)
                    {
                        // check if license level is defind as enum value.
                        if (Enum.IsDefined(typeof(LicenseType), Convert.ToInt32(licenseData.LicenseType)))
                        {
                            retVal = (LicenseType)licenseData.LicenseType;
                        }
                        else
                        {
                            // Unsupported marks decoded, valid data with an unknown type byte.
                            // Unknown means the data could not be decoded or was invalid.
                            retVal = LicenseType.Unsupported;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.tracing.Exception(ex);
                    retVal = LicenseType.Unknown;
                }
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Returns the license type name for the given license instance.
        /// </summary>
        /// <param name="license">The license instance.</param>
        /// <returns>The license type name.</returns>
        public string GetLicenseTypeName(ILicense license)
        {
            this.tracing.EnterService(license);

            string retVal = null;

            // license number contained in black list?
            if (this.blackList.Contains(license.LicenseNumber))
            {
                return null;
            }

            // if no license level at all it can be a test license
            if (this.GetLicenseLevel(license) == LicenseLevel.Invalid && this.IsTestLicenseRegistered)
            {
                retVal = "Test license";
            }
            else if (this.GetLicenseNumberFormat(license) == LicenseNumberFormat.Complex)
            {
                LicenseType licenseType = LicenseType.Unknown;
                LicenseData licenseData = null;

                try
                {
                    licenseData = this.EncryptLicenseNumber(license.LicenseNumber);

                    // check if the license number is valid
                    if (licenseData.IsValid)
                    {
                        // check if license level is defind as enum value.
                        if (Enum.IsDefined(typeof(LicenseType), Convert.ToInt32(licenseData.LicenseType)))
                        {
                            licenseType = (LicenseType)licenseData.LicenseType;
                        }
                        else
                        {
                            licenseType = LicenseType.Unsupported;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.tracing.Exception(ex);
                    licenseType = LicenseType.Unknown;
                }

                switch (licenseType)
                {
                    // Unknown yields null, so GetLicenseDescription appends nothing.
                    case LicenseType.Unknown:
                        break;
                    case LicenseType.Buyout:
                        retVal = string.Format(CultureInfo.InvariantCulture, "Buyout license / {0}", license.CompanyName);
                        break;
                    case LicenseType.Manufacturer:
                        retVal = "Manufacturer license";
                        break;
                    case LicenseType.Unsupported:
                        retVal = string.Format(
                            CultureInfo.InvariantCulture, Resources.UnknownLicenseType, licenseData?.LicenseType ?? 0);
                        break;
                    default:
                        retVal = string.Format(CultureInfo.InvariantCulture, "{0} license", licenseType);
                        break;
                }
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Returns the license number format of the given license number.
        /// </summary>
        /// <param name="licenseNumber">The license number (16 digits numeric or TDL/Easy format).</param>
        /// <returns>The license number format.</returns>
        public LicenseNumberFormat GetLicenseNumberFormat(string licenseNumber)
        {
            this.tracing.EnterService(licenseNumber);

            LicenseNumberFormat retVal = LicenseNumberFormat.None;

            if (string.IsNullOrEmpty(licenseNumber))
            {
                this.tracing.LeaveService(retVal);
                return retVal;
            }

            // 16-Zeichen BlowFish-verschlüsselte Lizenz
            Regex regEx16 = new Regex(@"[0-9A-Za-z]{4}-[0-9A-Za-z]{4}-[0-9A-Za-z]{4}-[0-9A-Za-z]{4}");
            // IsMatch is not anchored, so the dashed four-group pattern qualifies wherever it
            // occurs in the string. Such a string is classed Complex before any other check runs.
            if (regEx16.IsMatch(licenseNumber))
            {
                retVal = LicenseNumberFormat.Complex;
            }
            else
            {
                // Eigenständige konsekutive Lizenznummer mit 8 Ziffern = Lizenz?
                Regex regEx = new Regex(@"\d{8}");
                // The length check makes this an exact 8-character match, since the pattern itself
                // is unanchored.
                if ((licenseNumber.Length == 8) && (regEx.IsMatch(licenseNumber)))
                {
                    retVal = LicenseNumberFormat.Reduced;
                }
                else
                {
                    // 16-Zeichen BlowFish-verschlüsselte Lizenz (vereinfachtes Lesen, ohne Minuszeichen)
                    licenseNumber = licenseNumber.Replace("-", String.Empty);

                    // 16 Zeichen
                    Regex regEx1 = new Regex(@"[0-9A-Za-z]{16}");
                    if (regEx1.IsMatch(licenseNumber))
                    {
                        retVal = LicenseNumberFormat.Complex;
                    }
                }
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Get License validity information.
        /// </summary>
        /// <param name="licenseNumber">Licence number.</param>
        /// <returns>True if valid.</returns>
        public bool IsLicenseNumberValid(string licenseNumber)
        {
            this.tracing.EnterService(licenseNumber);

            // An empty number counts as valid here, while a null number falls through to the
            // checks below.
            if (licenseNumber == string.Empty)
            {
                return true;
            }

            // license number contained in black list?
            if (this.blackList.Contains(licenseNumber))
            {
                this.tracing.LeaveService(false);
                return false;
            }

            // Validate passed license by new License instance with the passed license number.
            LicenseLevel level = this.GetLicenseLevel(
                new License { LicenseNumber = licenseNumber });
            bool retVal = level != LicenseLevel.Invalid;

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Creates a new test license depends on test period.
        /// </summary>
        /// <param name="testPeriod">The test period.</param>
        /// <returns>The test license.</returns>
        public ITestLicense CreateTestLicense(int testPeriod)
        {
            this.tracing.EnterService(testPeriod);

            TestLicense retVal = new TestLicense(DateTime.Now, testPeriod, DateTime.Now);

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Creates a new test license depends on test period.
        /// </summary>
        /// <param name="testPeriod">The test period.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="companyName">The company name.</param>
        /// <returns>The test license.</returns>
        public ITestLicense CreateTestLicense(int testPeriod, string userName, string companyName)
        {
            this.tracing.EnterService(testPeriod);

            TestLicense retVal = new TestLicense(DateTime.Now, testPeriod, DateTime.Now, userName, companyName);

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Registers the test license if another test license isn't registered.
        /// </summary>
        /// <param name="testLicense">The test license which should be registered.</param>
        /// <exception cref="InvalidOperationException">The store is not writable.</exception>
        public void RegisterTestLicense(ITestLicense testLicense)
        {
            this.tracing.EnterService();

            // Test license is already registered
            if (this.IsTestLicenseRegistered && this.RemainingTestDays > 0)
            {
                this.tracing.LeaveService();
                return;
            }
            
            // This is reached when no test license is registered or the registered one has
            // expired. In both cases it is overwritten together with the stored license info.
            this.WriteTestLicense(testLicense);
            this.tracing.LeaveService();
        }

        /// <summary>
        /// Computes the test license key.
        /// </summary>
        /// <param name="testLicense">The test license instance.</param>
        /// <returns>The test license key.</returns>
        public string GetTestLicenseKey(ITestLicense testLicense)
        {
            this.tracing.EnterService(testLicense);

            string retVal = testLicense.EncryptedValue;

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Indicates if a test license is registered.
        /// </summary>
        /// <value><c>True</c> if a test license is registered, <c>false</c> otherwise.</value>
        public bool IsTestLicenseRegistered
        {
            get
            {
                this.tracing.EnterService();

                // Each access reads and decrypts the test license from the store again.
                this.tracing.LeaveService(this.RegisteredTestLicense != null);
                return this.RegisteredTestLicense != null;
            }
        }

        /// <summary>
        /// Gets the currently registererd test license or null none is registered.
        /// </summary>
        /// <returns>The license.</returns>
        /// <value>The registered test license.</value>
        public ITestLicense RegisteredTestLicense
        {
            get
            {
                this.tracing.EnterService();

                ITestLicense retVal = this.ReadTestLicense();

                this.tracing.LeaveService(retVal);
                return retVal;
            }
        }

        /// <summary>
        /// Gets the remaining days of the test license or 0 if none is registered.
        /// </summary>
        /// <value>The remaining days of the test license.</value>
        public int RemainingTestDays
        {
            get
            {
                this.tracing.EnterService();

                ITestLicense testLicense = this.ReadTestLicense();
                int retVal = this.GetRemainingTestDaysFromLicense(testLicense);

                this.tracing.LeaveService(retVal);
                return retVal;
            }
        }

        /// <summary>
        /// Gets the remaining days of the given test license.
        /// </summary>
        /// <param name="testLicense">The test license.</param>
        /// <returns>The remaining test days of the test license.</returns>
        public int GetRemainingTestDaysFromLicense(ITestLicense testLicense)
        {
            this.tracing.EnterService();

            int retVal = 0;
            if (testLicense != null)
            {
                // If the license is valid more than the current date
                // (for example time travelling when the installation date is in the future)
                // return a test period with zero.
                if (DateTime.Compare(testLicense.LastStartDate, DateTime.Now) > 0 ||
                    DateTime.Compare(testLicense.InstallationDate, DateTime.Now) > 0)
                {
                    retVal = 0;
                }
                else
                {
                    // Only whole elapsed days count. With a 30-day period installed 10 days and 5
                    // hours ago, Days is 10 and 20 days remain. Installed 40 days ago gives -10,
                    // which is clamped to 0. On the installation day itself the full period
                    // remains.
                    TimeSpan timeSpan = DateTime.Now - testLicense.InstallationDate;
                    int testDaysLeft = testLicense.TestPeriod - timeSpan.Days;

                    // if the current time is past test end, ensure greater than 0 
                    // (or if negative, you would interpret that to mean that you have
                    // a negative amount of test days left!)
                    retVal = testDaysLeft < 0 ? 0 : testDaysLeft;
                }
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Sets a instance to handle the license operations.
        /// </summary>
        /// <param name="store">Instance to handle the license operations.</param>
        public void RegisterLicenseStore(ILicenseStore store)
        {
            this.tracing.EnterService(store);

            // This replaces the store for all later reads and writes, including the test license.
            this.licenseStore = store;

            this.tracing.LeaveService();
        }

        /// <summary>
        /// Encrypts the license number.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        /// <returns>The license data.</returns>
        public LicenseData EncryptLicenseNumber(string licenseNumber)
        {
            this.tracing.EnterService();

            // Each native call parses the license number separately. A missing library throws
            // here, and callers catch that.
            byte tool = NativeMethods.GetTool(licenseNumber);
            byte licType = NativeMethods.GetLicenseType(licenseNumber);
            byte licVersion = NativeMethods.GetLicenseVersion(licenseNumber);
            byte controlByte = NativeMethods.GetControlByte(licenseNumber);

            LicenseData retVal = new LicenseData(tool, licType, licVersion, controlByte);

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Validation license data.
        /// </summary>
        /// <param name="licenseData">Licence data to check.</param>
        /// <returns>Validation result.</returns>
        public bool IsLicenseValid(LicenseData licenseData)
        {
            this.tracing.EnterService(licenseData);

            bool retVal = false;

            if (licenseData != null)
            {
                // All four conditions must hold. A null argument is never valid.
                retVal = licenseData.ControlValue == BlowFishControlValue && licenseData.LicenseVersion == LicenseVersionPcTools && licenseData.LicenseLevel >= 0 && (licenseData.LicenseType >= 0);
            }

            this.tracing.LeaveService(retVal);
            return retVal;
        }

        /// <summary>
        /// Gets the latest software licensing terms file.
        /// </summary>
        /// <value>
        /// The latest software licensing terms file (for example lizenz_049_V3.rtf).
        /// </value>
        public FileInfo SoftwareLicensingTermsFile
        {
            get
            {
                this.tracing.EnterService();

                FileInfo retVal = null;
                try
                {
                    var commonAppDataDir = new DirectoryInfo(OEMSettings.CommonApplicationDataPath);
                    // The terms folder is a sibling of the common application data folder. A
                    // missing parent throws inside the try, which is traced and gives null.
                    var softwarelicTermsDir = commonAppDataDir.Parent.Combine("SoftwareLicensingTerms");

                    if (softwarelicTermsDir.Exists == false)
                    {
                        return null;
                    }

                    CultureInfo uiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    // Languages without a mapping fall back to "044".
                    string num = "044";
                    if (this.cultureMapping.ContainsKey(uiCulture.TwoLetterISOLanguageName))
                    {
                        num = this.cultureMapping[uiCulture.TwoLetterISOLanguageName];
                    }

                    string wildcardFileName = string.Format(CultureInfo.InvariantCulture, "lizenz_{0}_V*.rtf", num);

                    int latestVersion = 0;
                    foreach (var fileInfo in softwarelicTermsDir.GetFiles(wildcardFileName))
                    {
                        string[] fileNameParts =
                            Path.GetFileNameWithoutExtension(fileInfo.Name).Split('_');
                        int fileNameVersionPart;
                        // The version is compared numerically, so V10 beats V2. Files with a
                        // missing, non-numeric or zero version are never chosen, because
                        // latestVersion starts at 0.
                        if ((fileNameParts.Length >= 3)
                            && fileNameParts[2].StartsWith("V", StringComparison.Ordinal)
                            && int.TryParse(
                                fileNameParts[2].Substring(1),
                                NumberStyles.Integer,
                                CultureInfo.InvariantCulture,
                                out fileNameVersionPart)
                            && (fileNameVersionPart > latestVersion))
                        {
                            latestVersion = fileNameVersionPart;
                            retVal = fileInfo;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.tracing.Exception(ex);
                }

                this.tracing.LeaveService(retVal);
                return retVal;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the software license has been tagged by the license conversion as converted.
        /// </summary>
        /// <value><c>true</c> if license is tagged as converted; otherwise, <c>false</c>.</value>
        public bool LicenseTaggedAsConverted
        {
            get
            {
                return this.licenseStore.LicenseTaggedAsConverted;
            }

            private set
            {
                this.licenseStore.SetConversionTag(value);
            }
        }

        /// <summary>
        /// Clears conversion tag.
        /// </summary>
        public void ClearConversionTag()
        {
            // The false value is written through the store's conversion tag.
            this.LicenseTaggedAsConverted = false;
        }

        /// <summary>
        /// Starting the application.
        /// </summary>
        public void StartUp()
        {
            try
            {
                if (this.IsTestLicenseRegistered)
                {
                    // LastStartDate only ever moves forward here. If the clock is later set back,
                    // LastStartDate lies in the future and GetRemainingTestDaysFromLicense reports
                    // 0 days.
                    ITestLicense registeredTestLicense = this.ReadTestLicense();
                    if ((registeredTestLicense != null) && (DateTime.Now > registeredTestLicense.LastStartDate))
                    {
                        registeredTestLicense.LastStartDate = DateTime.Now;
                    }

                    // Simple save new lastStartDate of the trial.
                    this.WriteTestLicense(registeredTestLicense);
                }
            }
            catch (Exception ex)
            {
                // Failures are traced and swallowed so that startup continues. A null from the
                // second read ends up here through WriteTestLicense.
                this.tracing.Exception("Failed to update test license", ex);
            }
        }

        #endregion ILicenseManager implementations

        /// <summary>
        /// Returns the license number format of the given license instance.
        /// </summary>
        /// <param name="license">The license instance.</param>
        /// <returns>The license number format.</returns>
        private LicenseNumberFormat GetLicenseNumberFormat(ILicense license)
        {
            // A null license or empty number is classed as None without going through the string
            // overload's checks.
            if ((license == null) || String.IsNullOrEmpty(license.LicenseNumber))
            {
                return LicenseNumberFormat.None;
            }

            return this.GetLicenseNumberFormat(license.LicenseNumber);
        }

        /// <summary>
        /// Reads the test license from the license store.
        /// </summary>
        /// <returns>The license.</returns>
        private ITestLicense ReadTestLicense()
        {
            this.tracing.EnterMethod();

            ITestLicense testLicense = null;
            string licenseNumber = this.licenseStore.ReadTestLicenseValue();
            if (!string.IsNullOrEmpty(licenseNumber))
            {
                try
                {
                    ILicense license = this.licenseStore.ReadLicense();
                    // The test license value is decrypted with the stored license's user and
                    // company names, so those stored names are inputs to decryption. Any failure,
                    // including a null license from the store, is traced and leaves the result
                    // null, which callers read as "no test license".
                    testLicense = TestLicense.Decrypt(licenseNumber, license.UserName, license.CompanyName);
                }
                catch (Exception ex)
                {
                    this.tracing.Exception(ex);
                }
            }

            this.tracing.LeaveMethod(testLicense);
            return testLicense;
        }

        /// <summary>
        /// Writes the test license to the license store.
        /// </summary>
        /// <param name="testLicense">The test license.</param>
        private void WriteTestLicense(ITestLicense testLicense)
        {
            this.tracing.EnterMethod(testLicense);

            // Store test license.
            string key = this.GetTestLicenseKey(testLicense);
            // The key is written before the license info. The License written next carries user,
            // company and installation date but no license number.
            this.licenseStore.WriteTestLicenseValue(key);

            // Store license info of the test license
            License license = new License { UserName = testLicense.UserName, CompanyName = testLicense.CompanyName, InstallationDate = testLicense.InstallationDate };
            this.licenseStore.WriteLicense(license);

            this.tracing.LeaveMethod();
        }
        #endregion Methods

        /// <summary>
        /// Gets a value indicating whether the version info suppression check file is present.
        /// </summary>
        /// <value><c>true</c> if version info shall be suppressed; otherwise, <c>false</c>.</value>
        private bool SuppressVersionInfo
        {
            get
            {
                try
                {
                    string executingLocation = Path.GetDirectoryName(
                        typeof(LicenseManager).Assembly.Location);
                    if (executingLocation == null)
                    {
                        return false;
                    }
                    // The marker file must sit next to this assembly. Any failure while locating
                    // it counts as "not suppressed".
                    return new DirectoryInfo(executingLocation).AddFileName(SuppressVersionInfoFileName).Exists;
                }
                catch (Exception ex)
                {
                    this.tracing.Exception(ex);
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// These entry points receive the license number as a UTF-16 string.
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
		/// Gets the tool.
		/// </summary>
		/// <param name="licenseNumber">String containing license number.</param>
		/// <returns>Tool value.</returns>
		[System.Runtime.InteropServices.DllImport("BlowFishDll.dll", EntryPoint = "GetTool")]
        public static extern byte GetTool([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Gets the license type.
        /// </summary>
        /// <param name="licenseNumber">String containing license number.</param>
        /// <returns>License type value.</returns>
        [System.Runtime.InteropServices.DllImport("BlowFishDll.dll", EntryPoint = "GetLicenseType")]
        public static extern byte GetLicenseType([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Gets consecutive Number. (CD Number).
        /// </summary>
        /// <param name="licenseNumber">String containing license number.</param>
        /// <returns>Consecutive Number.</returns>
        [System.Runtime.InteropServices.DllImport("BlowFishDll.dll", EntryPoint = "GetConsecutiveNumber")]
        public static extern long GetConsecutiveNumber([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Gets the license version.
        /// </summary>
        /// <param name="licenseNumber">String containing license number.</param>
        /// <returns>License version.</returns>
        [System.Runtime.InteropServices.DllImport("BlowFishDll.dll", EntryPoint = "GetLicenseVersion")]
        public static extern byte GetLicenseVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Gets the control byte.
        /// </summary>
        /// <param name="licenseNumber">String containing license number.</param>
        /// <returns>Control byte.</returns>
        [System.Runtime.InteropServices.DllImport("BlowFishDll.dll", EntryPoint = "GetControlByte")]
        public static extern byte GetControlByte([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Gets the reserved byte.
        /// </summary>
        /// <param name="licenseNumber">String containing license number.</param>
        /// <returns>Reserved byte.</returns>
        [System.Runtime.InteropServices.DllImport("BlowFishDll.dll", EntryPoint = "GetReservedByte")]
        public static extern byte GetReservedByte([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string licenseNumber);
    }
}

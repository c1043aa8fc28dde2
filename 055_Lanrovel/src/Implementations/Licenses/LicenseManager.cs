using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Threading;
using Lanrovel.Model.Licenses;
using Lanrovel.Engineering;
using Lanrovel.Engineering.OEMManagement;
using Lanrovel.Services.Licenses;
using Lanrovel.SystemManagement.Utilities;

namespace Lanrovel.Implementations.Licenses
{
    /// <summary>
    /// Provides logic to handle registration of products licenses for Lanrovel.
    /// </summary>
    [Component]
    public class LicenseManager : ILicenseManager, IComponent
    {
        /// <summary>
        /// Offset to interpret a license key correctly.
        /// </summary>
        private const byte BlowFishControlValue = 90;

        /// <summary>
        /// The license version for PC tools.
        /// </summary>
        private const byte LicenseVersionPcTools = 2;

        /// <summary>
        /// The name of the highest license level.
        /// </summary>
        private const string UltimateLevelName = "PLC Designer 3.x / Engineer HighLevel 2.x";

        /// <summary>
        /// Name of the file that can be used to suppress version infos in the window title.
        /// </summary>
        private const string SuppressVersionInfoFileName = "SuppressVersionInfo";


        /// <summary>
        /// Used for debugging purpose.
        /// </summary>
        private readonly ITracing tracing;

        /// <summary>
        /// The license store that is used to read and write license information.
        /// </summary>
        private ILicenseStore licenseStore;

        /// <summary>
        /// Contains internal license numbers of Lanrovel.
        /// </summary>
        private readonly List<string> internalLanrovelLicenseNumbers = new List<string> { "10001234", "10004321", "51801589" };

        /// <summary>
        /// Maps a two-letter UI language name to the culture code used in the licensing terms file
        /// names. Languages not listed here fall back to "044" in SoftwareLicensingTermsFile.
        /// </summary>
        private readonly Dictionary<string, string> cultureMapping = new Dictionary<string, string>
        {
            { "de", "049" },
            { "en", "044" },
            { "fr", "033" }
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager"/> class.
        /// </summary>
        public LicenseManager()
        {
            tracing = SystemManager.GetTracing(this);

            // Registry storage is only the default. RegisterLicenseStore can replace it, and every
            // later read and write then goes to the new store.
            licenseStore = new RegistryLicenseStore();
        }


        /// <summary>
        /// Gets the application title (with version and license information).
        /// </summary>
        /// <param name="productTitle">The product title (only product and manufacturer name).</param>
        /// <param name="productVersion">The product version.</param>
        /// <param name="productState">State of the product.</param>
        /// <returns>Application title including version and license information.</returns>
        public string GetApplicationTitle(string productTitle, Version productVersion, ProductState productState)
        {
            tracing.EnterService(productTitle, productVersion, productState);

            string applicationTitle;

            // When the suppress file exists, the bare product title is returned, with no version
            // and no license text.
            if (this.SuppressVersionInfo)
            {
                applicationTitle = productTitle;
            }
            else
            {
                StringBuilder appTitle = new StringBuilder(this.GetApplicationText(productTitle, productVersion, productState));

                String license = this.GetLicenseDescription(productState);
                if (!String.IsNullOrEmpty(license))
                    appTitle.AppendFormat(CultureInfo.InvariantCulture, " ({0})", license);

                applicationTitle = appTitle.ToString();
            }

            tracing.LeaveService(applicationTitle);

            return applicationTitle;
        }

        /// <summary>
        /// Gets the application text (with version information).
        /// </summary>
        /// <param name="productTitle">The product title (only product and manufacturer name).</param>
        /// <param name="productVersion">The product version.</param>
        /// <param name="productState">State of the product.</param>
        /// <returns>Application text including version information.</returns>
        public string GetApplicationText(string productTitle, Version productVersion, ProductState productState)
        {
            tracing.EnterService(productTitle, productVersion, productState);

            string applicationText;

            if (this.SuppressVersionInfo)
            {
                applicationText = productTitle;
            }
            else
            {
                Version version = productVersion;
                try
                {
                    // Released products always show a four-part version with the revision forced
                    // to 0. In other states the version is shown exactly as passed in, so 3.5
                    // stays "V3.5".
                    if (((productVersion != null) && (productState == ProductState.Product)))
                    {
                        version = new Version(productVersion.Major, productVersion.Minor, productVersion.Build > 0 ? productVersion.Build : 0, 0);
                    }

                    StringBuilder appTitle = new StringBuilder(productTitle);

                    if (version != null)
                    {
                        appTitle.AppendFormat(CultureInfo.InvariantCulture, " V{0}", version);
                        if (version.Build > 0)
                            appTitle.AppendFormat(CultureInfo.InvariantCulture, " SP{0}", version.Build);

                    }

                    applicationText = appTitle.ToString();
                }
                catch
                {
                    // Any failure while building the text still yields a usable title with a
                    // placeholder version.
                    applicationText = string.Format(CultureInfo.InvariantCulture, "{0} V-.-", productTitle);
                }
            }

            tracing.LeaveService(applicationText);

            return applicationText;
        }

        /// <summary>
        /// Gets the license description.
        /// </summary>
        /// <param name="productState">State of the product.</param>
        /// <returns>The license as string.</returns>
        public String GetLicenseDescription(ProductState productState)
        {
            tracing.EnterService(productState);

            String licenseDescription;
            try
            {
                StringBuilder appTitle = new StringBuilder();

                // The product state is written by its enum name, and only when it is not Product.
                if (productState != ProductState.Product)
                    appTitle.Append(productState);

                // append license information
                ILicense license = this.ReadLicense();
                LicenseType licenseType = this.GetLicenseType(license);
                // Single, Company, Multi and Buyout licenses add nothing to the description. Every
                // other type, including None, may still contribute a name, for example the test
                // license text.
                if (licenseType != LicenseType.Single && licenseType != LicenseType.Company && licenseType != LicenseType.Multi && licenseType != LicenseType.Buyout)
                {
                    var licenseTypeName = this.GetLicenseTypeName(license);
                    if (!string.IsNullOrEmpty(licenseTypeName))
                    {
                        if (appTitle.Length != 0)
                            appTitle.Append(" - ");
                        appTitle.Append(licenseTypeName);
                    }
                }

                licenseDescription = appTitle.ToString();
            }
            catch (Exception exc)
            {
                tracing.Exception(exc);
                // Errors are traced and turned into an empty description, so the window title can
                // still be built.
                licenseDescription = string.Empty;
            }

            tracing.LeaveService(licenseDescription);

            return licenseDescription;
        }


        /// <summary>
        /// Checks if the license manager has license registration information.
        /// </summary>
        public bool HasLicenseRegistration
        {
            get
            {
                return this.licenseStore.HasLicenseRegistration;
            }
        }

        /// <summary>
        /// Checks if the license has the requested license level.
        /// </summary>
        /// <param name="level">The license level.</param>
        /// <returns>true, if license with the requested license level is already registered, otherwise false.</returns>
        public bool HasLicense(LicenseLevel level)
        {
            tracing.EnterService(level);

            ILicense license = this.ReadLicense();

            bool hasLicense = false;

            // first check if license number is valid
            if (this.GetLicenseLevel(license) >= level)
                hasLicense = true;
            // if license number is not valid - check if a test license is registered
            else if (this.IsTestLicenseRegistered && this.RemainingTestDays > 0)
                hasLicense = true;

            tracing.LeaveService(hasLicense);

            return hasLicense;
        }

        /// <summary>
        /// Reads the license information.
        /// </summary>
        /// <returns>The license information.</returns>
        public ILicense ReadLicense()
        {
            tracing.EnterService();

            // The store must return a Model.License or null. Any other ILicense implementation
            // makes this cast throw.
            Model.License license = (Model.License)this.licenseStore.ReadLicense();

            tracing.LeaveService(license);

            return license;
        }

        /// <summary>
        /// Gets a instance of type <see cref="ILicense"/>
        /// </summary>
        /// <param name="licenseNumber">License number of the product</param>
        /// <param name="userName">User name (without domain component)</param>
        /// <param name="companyName">Company name</param>
        /// <returns>An instance of type <see cref="ILicense"/></returns>
        public ILicense CreateLicense(string licenseNumber, string userName, string companyName)
        {
            tracing.EnterService(licenseNumber, userName, companyName);

            Model.License license = new Model.License { LicenseNumber = licenseNumber, UserName = userName, CompanyName = companyName };
            
            tracing.LeaveService(license);

            return license;
        }

        /// <summary>
        /// Registers a license by storing the given values in the license registry.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        /// <param name="userName">Name of the user who installs the product">.</param>
        /// <param name="companyName">Name of the company that owns the license.</param>
        public void RegisterLicense(string licenseNumber, string userName, string companyName)
        {
            tracing.EnterService(licenseNumber, userName, companyName);

            // The install date is local time at the moment of registration.
            this.RegisterLicense(licenseNumber, userName, companyName, DateTime.Now);

            tracing.LeaveService();
        }

        /// <summary>
        /// Registers a license by storing the given values in the license registry.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        /// <param name="userName">Name of the user who installs the product">.</param>
        /// <param name="companyName">Name of the company that owns the license.</param>
        /// <param name="installDate">The install date.</param>
        public void RegisterLicense(string licenseNumber, string userName, string companyName, DateTime installDate)
        {
            tracing.EnterService(licenseNumber, userName, companyName, installDate);

            this.RegisterLicense(licenseNumber, userName, companyName, installDate, false);

            tracing.LeaveService();
        }

        /// <summary>
        /// Registers a license by storing the given values in the license registry.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        /// <param name="userName">Name of the user who installs the product">.</param>
        /// <param name="companyName">Name of the company that owns the license.</param>
        /// <param name="installDate">The install date.</param>
        /// <param name="isConverted">Specifies if the license conversion is already finished within the installer.</param>
        public void RegisterLicense(string licenseNumber, string userName, string companyName, DateTime installDate, bool isConverted)
        {
            tracing.EnterService(licenseNumber, userName, companyName, installDate);

            // All arguments are checked before anything is written, so a rejected call leaves the
            // store unchanged.
            if (string.IsNullOrEmpty(licenseNumber)) throw new ArgumentException("license number must not be null or empty.");
            if (string.IsNullOrEmpty(userName)) throw new ArgumentException("User name must not be null or empty.");
            if (string.IsNullOrEmpty(companyName)) throw new ArgumentException("Company name must not be null or empty.");

            // The internal numbers are refused for registration even though some of them would
            // pass the format check.
            if (this.internalLanrovelLicenseNumbers.Contains(licenseNumber)) throw new ArgumentException("license number must not be an old Lanrovel test license number.");

            Model.License license = new Model.License { LicenseNumber = licenseNumber, UserName = userName, CompanyName = companyName, InstallationDate = installDate };
            this.licenseStore.WriteLicense(license);

            // This only sets the conversion tag. Passing false leaves an existing tag untouched.
            if (isConverted)
                this.licenseStore.SetConversionTag(true);

            tracing.LeaveService();
        }

        /// <summary>
        /// Removes the license information.
        /// </summary>
        public void RemoveLicense()
        {
            tracing.EnterService();

            this.licenseStore.RemoveLicense();

            tracing.LeaveService();
        }

        /// <summary>
        /// Determines the license level.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <returns>
        /// The license level.
        /// </returns>
        public LicenseLevel GetLicenseLevel(ILicense license)
        {
            tracing.EnterService(license);

            LicenseLevel level = LicenseLevel.None;

            LicenseNumberFormat format = this.GetLicenseNumberFormat(license);

            if (format == LicenseNumberFormat.None)
            {
                // Null or empty license numbers, and numbers matching neither format, have no
                // level.
                level = LicenseLevel.None;
            }
            // Engineer license number
            else if (format == LicenseNumberFormat.EngineerFormat)
            {
                // Internal numbers keep level None even when they pass the serial check below.
                if (!this.internalLanrovelLicenseNumbers.Contains(license.LicenseNumber))
                {
                    // The format check guarantees exactly eight digits here, so this conversion
                    // cannot fail or overflow.
                    Int64 serial = Convert.ToInt64(license.LicenseNumber, CultureInfo.InvariantCulture);
                    // Engineer serials are accepted only at the base value or at whole multiples
                    // of 8999 above it. Every other serial gets level None.
                    if (serial >= 10001234 && (serial - 10001234) % 8999 == 0)
                        level = LicenseLevel.Ultimate;
                    else
                        level = LicenseLevel.None;
                }
            }
            // EASY License
            else
            {
                try
                {
                    // The native library decodes the number. A missing library or a native failure
                    // lands in the catch and yields None.
                    LicenseData licenseData = this.EncryptLicenseNumber(license.LicenseNumber);

                    if (licenseData.IsValid)
                    {
                        if (Enum.IsDefined(typeof(LicenseLevel), Convert.ToInt32(licenseData.LicenseLevel)))
                            level = (LicenseLevel)licenseData.LicenseLevel;
                        else
                        {
                            // A decoded level value that the enum does not define is treated as
                            // the highest level.
                            level = LicenseLevel.Ultimate;
                        }
                    }
                }
                catch (Exception exc)
                {
                    tracing.Exception(exc);
                    level = LicenseLevel.None;
                }
            }

            tracing.LeaveService(level);

            return level;
        }

        /// <summary>
        /// Returns the license level name.
        /// </summary>
        /// <param name="level">The license level.</param>
        /// <returns>Name of the license level.</returns>
        public string GetLicenseLevelName(LicenseLevel level)
        {
            tracing.EnterService(level);

            string levelName = null;

            // Only the EASY levels and Ultimate have names. Every other level, including None,
            // returns null.
            switch (level)
            {
                case LicenseLevel.EASYLight:
                case LicenseLevel.EASYStandard:
                    levelName = string.Format(CultureInfo.InvariantCulture, "EASY {0}", level);
                    break;
                case LicenseLevel.Ultimate:
                    levelName = UltimateLevelName;
                    break;
            }

            tracing.LeaveService(levelName);

            return levelName;
        }

        /// <summary>
        /// Determines the license type.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <returns>
        /// The license type.
        /// </returns>
        public LicenseType GetLicenseType(ILicense license)
        {
            tracing.EnterService(license);

            LicenseType type = LicenseType.None;

            LicenseNumberFormat format = this.GetLicenseNumberFormat(license);

            // Only EASY numbers carry a type. Engineer numbers and unrecognised formats always
            // report None.
            if (format == LicenseNumberFormat.EASYFormat)
            {
                try
                {
                    LicenseData licenseData = this.EncryptLicenseNumber(license.LicenseNumber);

                    if (licenseData.IsValid)
                    {
                        // Decoded values outside the enum are reported as Other rather than cast.
                        if (Enum.IsDefined(typeof(LicenseType), Convert.ToInt32(licenseData.LicenseType)))
                            type = (LicenseType)licenseData.LicenseType;
                        else
                            type = LicenseType.Other;
                    }
                }
                catch (Exception exc)
                {
                    tracing.Exception(exc);
                    type = LicenseType.None;
                }
            }

            tracing.LeaveService(type);

            return type;
        }

        /// <summary>
        /// Returns the license type name.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <returns>Name of the license type.</returns>
        public string GetLicenseTypeName(ILicense license)
        {
            tracing.EnterService(license);

            string typeName = null;

            // check if we have a test license
            if (this.GetLicenseLevel(license) == LicenseLevel.None && this.IsTestLicenseRegistered)
            {
                typeName = "Test license";
            }
            else
            {
                LicenseNumberFormat format = this.GetLicenseNumberFormat(license);

                if (format == LicenseNumberFormat.EASYFormat)
                {
                    LicenseType type = LicenseType.None;
                    LicenseData licenseData = null;

                    try
                    {
                        licenseData = this.EncryptLicenseNumber(license.LicenseNumber);

                        if (licenseData.IsValid)
                        {
                            if (Enum.IsDefined(typeof(LicenseType), Convert.ToInt32(licenseData.LicenseType)))
                                type = (LicenseType)licenseData.LicenseType;
                            else
                                type = LicenseType.Other;
                        }
                    }
                    catch (Exception exc)
                    {
                        tracing.Exception(exc);
                        type = LicenseType.None;
                    }

                    switch (type)
                    {
                        case LicenseType.None:
                            break;
                        case LicenseType.Buyout:
                            typeName = string.Format(CultureInfo.InvariantCulture, "Buyout license / {0}", license.CompanyName);
                            break;
                        case LicenseType.Manufacturer:
                            typeName = "Manufacturer license";
                            break;
                        case LicenseType.Other:
                            // The raw decoded type value is shown for unknown types. The null
                            // check covers a decode that threw before licenseData was assigned.
                            typeName = string.Format(CultureInfo.InvariantCulture, Properties.Resources.UnknownLicenseType, licenseData == null ? 0 : licenseData.LicenseType);
                            break;
                        default:
                            typeName = string.Format(CultureInfo.InvariantCulture, "{0} license", type);
                            break;
                    }
                }
            }
            tracing.LeaveService(typeName);

            return typeName;
        }

        /// <summary>
        /// Returns the license number format.
        /// </summary>
        /// <param name="licenseNumber">The license number to look for.</param>
        /// <returns>License number format</returns>
        public LicenseNumberFormat GetLicenseNumberFormat(string licenseNumber)
        {
            tracing.EnterService(licenseNumber);

            LicenseNumberFormat format = LicenseNumberFormat.None;

            if (string.IsNullOrEmpty(licenseNumber))
            {
                tracing.LeaveService(format);
                return format;
            }

            // The dashed EASY form is tried first. An eight-digit engineer number can never match
            // it, because it needs three dashes.
            Regex regex = new Regex(@"[0-9A-Za-z]{4}-[0-9A-Za-z]{4}-[0-9A-Za-z]{4}-[0-9A-Za-z]{4}");
            if (regex.IsMatch(licenseNumber))
            {
                format = LicenseNumberFormat.EASYFormat;
            }
            // If its not a easy format - check engineer format
            else
            {
                Regex engineerFormatRegEx = new Regex(@"\d{8}");
                // The license is an engineer format, if it contains only numbers
                if (licenseNumber.Length == 8 && engineerFormatRegEx.IsMatch(licenseNumber))
                {
                    format = LicenseNumberFormat.EngineerFormat;
                }
                // Dashes are optional
                else
                {
                    // Dashes are removed only for this check. The caller's string is not changed.
                    licenseNumber = licenseNumber.Replace("-", "");
                    regex = new Regex(@"[0-9A-Za-z]{16}");
                    if (regex.IsMatch(licenseNumber))
                        format = LicenseNumberFormat.EASYFormat;
                }
            }
            tracing.LeaveService(format);

            return format;
        }

        /// <summary>
        /// Performs a basic check upon a license number and checks if the license number has the correct format.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        /// <returns>true, if the license number is basically valid, otherwise false.</returns>
        public bool IsLicenseNumberValid(string licenseNumber)
        {
            tracing.EnterService(licenseNumber);

            // Internal numbers are rejected before any format or native decoding takes place.
            if (this.internalLanrovelLicenseNumbers.Contains(licenseNumber))
            {
                tracing.LeaveService(false);
                return false;
            }

            // A number counts as valid exactly when it maps to a level other than None. The user
            // and company fields do not matter here.
            bool valid = this.GetLicenseLevel(new Model.License { LicenseNumber = licenseNumber }) != LicenseLevel.None;

            tracing.LeaveService(valid);

            return valid;
        }

        /// <summary>
        /// Creates an instance of <see cref="ITestLicense"/>.
        /// </summary>
        /// <param name="testPeriod">The test period.</param>
        /// <returns>An instance of type <see cref="ITestLicense"/>.</returns>
        public ITestLicense CreateTestLicense(int testPeriod)
        {
            tracing.EnterService(testPeriod);

            // Installation date and last start date both begin as now, so the full test period is
            // available.
            Model.TestLicense testLicense = new Model.TestLicense(DateTime.Now, testPeriod, DateTime.Now);

            tracing.LeaveService(testLicense);

            return testLicense;
        }

        /// <summary>
        /// Registers a test license.
        /// </summary>
        /// <param name="testLicense">The test license.</param>
        public void RegisterTestLicense(ITestLicense testLicense)
        {
            tracing.EnterService();

            // An active test license is never overwritten. An expired one may be replaced, which
            // starts a new test period.
            if (this.IsTestLicenseRegistered && this.RemainingTestDays > 0)
            {
                tracing.LeaveService();
                return;
            }

            this.WriteTestLicense(testLicense);

            tracing.LeaveService();
        }

        public string GetTestLicenseKey(ITestLicense testLicense)
        {
            tracing.EnterService(testLicense);

            TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
            // Model.TestLicense supplies the key and vector, and ReadTestLicense decrypts with the
            // same pair. Changing either one makes stored test licenses unreadable.
            byte[] testLicenseBytes = LicenseManager.Transform(((Model.TestLicense)testLicense).ConvertToByteArray(), provider.CreateEncryptor(Model.TestLicense.TripleDESKey, Model.TestLicense.TripleDESVector));

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < testLicenseBytes.Length; ++i)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}", testLicenseBytes[i]);
                // The output is written as upper-case hex with a dash after every second byte,
                // except at the end. Example: bytes 1A 2B 3C 4D 5E become "1A2B-3C4D-5E".
                // ReadTestLicense strips these dashes, so the two formats must stay in step.
                if ((i % 2) == 1 && i < testLicenseBytes.Length - 1)
                    sb.Append("-");
            }

            tracing.LeaveService(sb.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Checks if a test license is currently registered.
        /// </summary>
        public bool IsTestLicenseRegistered
        {
            get
            {
                tracing.EnterService();

                // Each access reads and decrypts the stored value again, and this getter does so
                // twice. An expired test license still counts as registered.
                tracing.LeaveService(this.RegisteredTestLicense != null);

                return this.RegisteredTestLicense != null;
            }
        }

        /// <summary>
        /// Gets the registered test license.
        /// </summary>
        public ITestLicense RegisteredTestLicense
        {
            get
            {
                tracing.EnterService();

                ITestLicense license = this.ReadTestLicense();

                tracing.LeaveService(license);

                return license;
            }
        }

        /// <summary>
        /// Gets the remaining number of test days.
        /// </summary>
        public int RemainingTestDays
        {
            get
            {
                tracing.EnterService();

                ITestLicense testLicense = this.ReadTestLicense();
                Int32 remainingTestDays = this.GetRemainingTestDays(testLicense);

                tracing.LeaveService(remainingTestDays);

                return remainingTestDays;
            }
        }

        /// <summary>
        /// Gets the remaining number of test days for the specified license.
        /// </summary>
        public int GetRemainingTestDays(ITestLicense testLicense)
        {
            tracing.EnterService();

            Int32 remainingTestDays = 0;

            if (testLicense != null)
            {
                // sanity check (current date earlier than installation or startdate of test license)
                if (DateTime.Compare(testLicense.LastStartDate, DateTime.Now) > 0 ||
                    DateTime.Compare(testLicense.InstallationDate, DateTime.Now) > 0)
                {
                    remainingTestDays = 0;
                }
                else
                {
                    TimeSpan ts = DateTime.Now - testLicense.InstallationDate;
                    // TimeSpan.Days counts only whole days. Example: a 30-day period installed
                    // 10.5 days ago leaves 30 - 10 = 20.
                    int remainingDays = testLicense.TestPeriod - ts.Days;
                    // Once the period has passed, the result is clamped to 0 and never goes
                    // negative.
                    remainingTestDays = remainingDays < 0 ? 0 : remainingDays;
                }
            }

            tracing.LeaveService(remainingTestDays);

            return remainingTestDays;
        }

        /// <summary>
        /// Replaces the implementation to store license and test license information.
        /// </summary>
        /// <param name="store">License store implementation.</param>
        public void RegisterLicenseStore(ILicenseStore store)
        {
            tracing.EnterService(store);

            // The store is taken as given. Every later license and test license operation uses it.
            this.licenseStore = store;

            tracing.LeaveService();
        }

        /// <summary>
        /// Encrypts the license number.
        /// </summary>
        /// <param name="licenseNumber">The license number to encrypt.</param>
        public LicenseData EncryptLicenseNumber(string licenseNumber)
        {
            tracing.EnterService();

            // Each call passes the number to the native library separately, and every call parses
            // the string again.
            byte tool = NativeMethods.GetTool(licenseNumber);
            byte licenseType = NativeMethods.GetLicenseType(licenseNumber);
            byte licenseVersion = NativeMethods.GetLicenseVersion(licenseNumber);
            byte controlByte = NativeMethods.GetControlByte(licenseNumber);

            // The arguments must stay in the order the LicenseData constructor expects.
            LicenseData licenseData = new LicenseData(tool, licenseType, licenseVersion, controlByte);

            tracing.LeaveService(licenseData);

            return licenseData;
        }

        /// <summary>
        /// Checks if the license data is valid.
        /// </summary>
        /// <param name="licenseData">The license data to check.</param>
        /// <returns>true, if valid license data is provided, otherwise false.</returns>
        public bool IsLicenseValid(LicenseData licenseData)
        {
            tracing.EnterService(licenseData);

            bool isValid = false;

            if (licenseData != null)
            {
                // Both the control value and the license version must match the constants above.
                // Other license versions are rejected even when their control value matches.
                isValid = licenseData.ControlValue == LicenseManager.BlowFishControlValue && //offset for PC tools
                    licenseData.LicenseVersion == LicenseManager.LicenseVersionPcTools && // check for PC tool license
                    licenseData.LicenseLevel >= 0 && licenseData.LicenseType >= 0;
            }

            tracing.LeaveService(isValid);

            return isValid;
        }

        /// <summary>
        /// Retrieves the RTF file with the latest software license terms.
        /// </summary>
        public FileInfo SoftwareLicensingTermsFile
        {
            get
            {
                tracing.EnterService();

                FileInfo file = null;

                try
                {
                    // determine directory
                    DirectoryInfo dir = new DirectoryInfo(OEMSettings.CommonApplicationDataPath);

                    // The terms folder sits next to the common application data folder, not inside
                    // it. A null Parent throws here, and the catch below turns that into a null
                    // result.
                    dir = dir.Parent.Combine("SoftwareLicensingTerms");
                    
                    // A missing folder means there is no terms file, and the result is null.
                    if (!dir.Exists)
                        return null;

                    // get culture
                    CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
                    string documentCultureName = "044";

                    // Unmapped UI languages use the "044" documents.
                    if (cultureMapping.ContainsKey(uiCulture.TwoLetterISOLanguageName))
                        documentCultureName = cultureMapping[uiCulture.TwoLetterISOLanguageName];

                    // file name pattern, e.g.
                    // lizenz_044_V*.rtf
                    string pattern = string.Format(CultureInfo.InvariantCulture, @"lizenz_{0}_V*.rtf", documentCultureName);

                    int maxVersion = 0;

                    foreach (FileInfo fileInfo in dir.GetFiles(pattern))
                    {
                        // get file name without extension and split it
                        // lizenz_044_V1.rtf -> {lizenz, 044, V1}
                        string fileName = Path.GetFileNameWithoutExtension(fileInfo.Name);
                        string[] fileParts = fileName.Split(new[] { '_' });

                        if (fileParts.Length < 3)
                        {
                            continue;
                        }
                        // Names that do not follow the lizenz_<code>_V<number> layout are skipped.
                        // They are neither rejected nor reported.
                        if (!fileParts[2].StartsWith("V", StringComparison.Ordinal))
                        {
                            continue;
                        }
                        int version;
                        if (int.TryParse(fileParts[2].Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out version))
                        {
                            // The highest number is chosen numerically, so V10 beats V2. Version 0
                            // is never selected, and among equal versions the file found first is
                            // kept.
                            if (version > maxVersion)
                            {
                                maxVersion = version;
                                file = fileInfo;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any failure is traced and leaves a null or partial result instead of
                    // throwing.
                    tracing.Exception(exc);
                }

                tracing.LeaveService(file);

                return file;
            }
        }

        /// <summary>
        /// Determines if the license registration have been tagged as "already converted".
        /// </summary>
        public bool LicenseTaggedAsConverted
        {
            get
            {
                return this.licenseStore.LicenseTaggedAsConverted;
            }
            // The tag can be set only through the store. ClearConversionTag is the only way this
            // class resets it.
            private set
            {
                this.licenseStore.SetConversionTag(value);
            }
        }

        /// <summary>
        /// Clears the license conversion tag.
        /// </summary>
        public void ClearConversionTag()
        {
            this.LicenseTaggedAsConverted = false;
        }

        /// <summary>
        /// Updates the last start date of a registered test license on application start.
        /// </summary>
        public void StartUp()
        {
            try
            {
                // determine current setting for test license
                if (this.IsTestLicenseRegistered)
                {

                    ITestLicense license = this.ReadTestLicense();

                    if (license != null)
                    {
                        // LastStartDate only ever moves forward. If the clock is set back, it
                        // keeps the later date, and GetRemainingTestDays then reports zero.
                        if (DateTime.Now > license.LastStartDate)
                            license.LastStartDate = DateTime.Now;
                    }

                    // Writing back also re-encrypts the value in the current key format.
                    this.WriteTestLicense(license);
                }
            }
            catch (Exception ex)
            {
                // A failure here must not stop application start-up, so it is traced and
                // swallowed.
                tracing.Exception("Failed to update test license", ex);
            }
        }

        /// <summary>
        /// Returns the license number format.
        /// </summary>
        /// <param name="license">The license to look for.</param>
        /// <returns>License number format</returns>
        private LicenseNumberFormat GetLicenseNumberFormat(ILicense license)
        {
            // A null license and an empty number both map to None without running any pattern
            // matching.
            if (license == null || String.IsNullOrEmpty(license.LicenseNumber))
            {
                return LicenseNumberFormat.None;
            }
            return this.GetLicenseNumberFormat(license.LicenseNumber);
        }


        /// <summary>
        /// Tries to read the test license
        /// </summary>
        /// <returns>Test license or null</returns>
        private ITestLicense ReadTestLicense()
        {
            tracing.EnterMethod();

            Model.TestLicense testLicense = null;

            // Null or empty means no test license is stored, and the result is then null.
            string value = this.licenseStore.ReadTestLicenseValue();

            if (!String.IsNullOrEmpty(value))
            {
                value = value.Replace("-", "");

                // attempt to convert the retrieved string value into a Byte array
                byte[] bytes = new byte[value.Length / 2];
                try
                {
                    for (int i = 0; i < value.Length; i += 2)
                    {
                        string s = value.Substring(i, 2);
                        byte val;
                        if (Byte.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val))
                            bytes[i / 2] = val;
                    }
                }
                catch (Exception exc)
                {
                    tracing.Exception(exc);
                }

                // using Triple-DES to decrypt the value
                try
                {
                    TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
                    // Only cryptographic failures are caught. Errors from ConvertFromByteArray
                    // reach the caller.
                    byte[] decryptValue = Transform(bytes, provider.CreateDecryptor(Model.TestLicense.TripleDESKey, Model.TestLicense.TripleDESVector));

                    // convert and return value
                    testLicense = Model.TestLicense.ConvertFromByteArray(decryptValue);
                }
                catch (CryptographicException crypto)
                {
                    tracing.Exception(crypto);
                }
            }
            tracing.LeaveMethod(testLicense);
            return testLicense;
        }

        /// <summary>
        /// Tries to write the test license information into the Registry. 
        /// </summary>
        /// <param name="testLicense">Test license</param>
        private void WriteTestLicense(ITestLicense testLicense)
        {
            tracing.EnterMethod(testLicense);

            string value = GetTestLicenseKey(testLicense);

            // save encrypted license in registry
            this.licenseStore.WriteTestLicenseValue(value);

            tracing.LeaveMethod();
        }

        /// <summary>
        /// Encrypts or decrypts bytes.
        /// </summary>
        /// <param name="inputvar">Bytes to transform.</param>
        /// <param name="transform">The Crypt operation.</param>
        /// <returns>An array of bytes that represents the transform value.</returns>
        private static byte[] Transform(byte[] inputvar, ICryptoTransform transform)
        {
            MemoryStream ms = null;
            CryptoStream cs = null;

            try
            {
                ms = new MemoryStream(2048);
                cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);
                cs.Write(inputvar, 0, inputvar.Length);
                // FlushFinalBlock writes the final padded block. Without it the stream would hold
                // only complete blocks and the output would be truncated.
                cs.FlushFinalBlock();

                ms.Position = 0;
                // The 2048 is only the starting capacity. The stream grows for larger input, and
                // the output is sized from the real length.
                byte[] output = new byte[(int)ms.Length];
                ms.Read(output, 0, output.Length);

                return output;
            }
            finally
            {
                if (cs != null)
                {
                    // Closing the CryptoStream also closes the memory stream. Closing it again
                    // afterwards has no effect.
                    cs.Close();
                }
                if (ms != null)
                {
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// This is true when a file named SuppressVersionInfo exists in the folder of this
        /// assembly. It is checked on every call, so creating or deleting the file takes effect
        /// without a restart.
        /// </summary>
        private bool SuppressVersionInfo
        {
            get
            {
                try
                {
                    string thisAssemblyLocation = typeof(LicenseManager).Assembly.Location;
                    string thisDirectoryName = Path.GetDirectoryName(thisAssemblyLocation);

                    if (thisDirectoryName == null)
                        return false;

                    DirectoryInfo dir = new DirectoryInfo(thisDirectoryName);
                    FileInfo file = dir.AddFileName(LicenseManager.SuppressVersionInfoFileName);
                    return file.Exists;
                }
                catch (Exception exc)
                {
                    tracing.Exception(exc);
                    // Any error reading the file system shows the full version information.
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// These are entry points of the native Blowfish library. Each one takes the license number as
    /// a UTF-16 string, and the library must be resolvable at run time or the first call throws.
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        /// Retrieves the tool of a given license number.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        /// <returns>The tool.</returns>
        [DllImport(@"BlowFishDll.dll")]
        public static extern Byte GetTool([MarshalAs(UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Retrieves the license type of a license number.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        /// <returns>The license type.</returns>
        [DllImport(@"BlowFishDll.dll")]
        public static extern byte GetLicenseType([MarshalAs(UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Retrieve the consecutive number of a license.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        [DllImport(@"BlowFishDll.dll")]
        public static extern Int64 GetConsecutiveNumber([MarshalAs(UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Retrieves the license version of a license number.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        /// <returns>The license version.</returns>
        [DllImport(@"BlowFishDll.dll")]
        public static extern byte GetLicenseVersion([MarshalAs(UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Retrieves the control byte.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        /// <returns>The control byte.</returns>
        [DllImport(@"BlowFishDll.dll")]
        public static extern byte GetControlByte([MarshalAs(UnmanagedType.LPWStr)] string licenseNumber);

        /// <summary>
        /// Retrieves the reserved byte.
        /// </summary>
        /// <param name="licenseNumber">The license number.</param>
        [DllImport(@"BlowFishDll.dll")]
        public static extern byte GetReservedByte([MarshalAs(UnmanagedType.LPWStr)] string licenseNumber);
    }

}

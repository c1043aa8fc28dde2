/*
 * Static store of the branding configuration. Initialize looks for brand.cfg beside the assembly,
 * and Read opens it as a zip archive with a default decryption password, then fills the static
 * properties from its OEMSettings.xml entry and images. Every getter reads this shared state, so
 * Initialize should run before titles, paths, registry keys or Functions are used; until
 * Initialize or Clear runs, PackageManagerSettings is null. Company-specific paths and registry
 * keys come from CompanyPath, which falls back to "Lanrovel" without OEM settings.
 */
namespace Lanrovel.Engineering.OEMManagement
{
    using Lanrovel.Engineering.AddOns;

    using Microsoft.Win32;

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Resources;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Xml;

    using Xceed.FileSystem;
    using Xceed.Zip;

    public static class OEMSettings
    {
        // ReSharper disable InconsistentNaming
        internal const string ProductNameEASYStarter = "EASY Starter";
        /// <summary>
        /// Built-in titles returned when no branded title is configured;
        /// PackageManagerSettings.Title uses the package manager one.
        /// </summary>
        internal const string ProductNamePackageManager = "EASY Package Manager";
        internal const string ProductNameApplicationLoader = "EASY Starter (Application Loader)";
        internal const string ProductNameFirmwareLoader = "EASY Starter (Firmware Loader)";
        // ReSharper restore InconsistentNaming

        #region Fields

        /// <summary>
        /// The configuration file name
        /// </summary>
        private const string ConfigurationFileName = "brand.cfg";

        /// <summary>
        /// Contains all keys that are configured in the OEM settings.
        /// </summary>
        private static readonly List<string> ConfiguredKeys = new List<string>();

        /// <summary>
        /// Regular expressions used to identify offline packages from PackageManager.
        /// </summary>
        private static readonly List<string> OfflinePackageNames = new List<string>();

        /// <summary>
        /// The resource manager
        /// </summary>
        private static ResourceManager resourceManager;

        /// <summary>
        /// The Connections element from the last OEM read; while it is null, IsConnectionVisible
        /// returns true and GetConnectionText returns null.
        /// </summary>
        private static XmlElement connectionsElement;

        /// <summary>
        /// The customers
        /// </summary>
        private static Customers customers;

        /// <summary>
        /// The functions
        /// </summary>
        private static Functions functions;

        /// <summary>
        /// The application loader title
        /// </summary>
        private static string applicationLoaderTitle;

        /// <summary>
        /// Raw configured firmware loader title; the property getter substitutes the built-in name
        /// when this is null or empty.
        /// </summary>
        private static string firmwareLoaderTitle;

        /// <summary>
        /// The title
        /// </summary>
        private static string title;

        #endregion Fields

        #region Static Properties

        /// <summary>
        /// Gets a value indicating whether OEM settings exist.
        /// </summary>
        public static bool HasOEMSettings { get; private set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public static string Title
        {
            // An empty Title element reaches here as null through GetNodeContent, so the fallback
            // also covers an element with no text.
            get
            {
                if (String.IsNullOrEmpty(title))
                {
                    return ProductNameEASYStarter;
                }

                return title;
            }

            private set { title = value; }
        }

        /// <summary>
        /// Gets the title of FirmwareLoader.
        /// </summary>
        public static string FirmwareLoaderTitle
        {
            get
            {
                if (String.IsNullOrEmpty(firmwareLoaderTitle))
                {
                    return ProductNameFirmwareLoader;
                }

                return firmwareLoaderTitle;
            }

            private set { firmwareLoaderTitle = value; }
        }

        /// <summary>
        /// Gets the title of Application Loader.
        /// </summary>
        public static string ApplicationLoaderTitle
        {
            get
            {
                if (String.IsNullOrEmpty(applicationLoaderTitle))
                {
                    return ProductNameApplicationLoader;
                }

                return applicationLoaderTitle;
            }

            private set { applicationLoaderTitle = value; }
        }

        /// <summary>
        /// Gets the splash screen image or null.
        /// </summary>
        public static Image SplashScreen { get; private set; }

        /// <summary>
        /// Gets the report header image or null.
        /// </summary>
        public static Image ReportHeader { get; private set; }

        /// <summary>
        /// Gets the name of the company.
        /// </summary>
        public static string CompanyName { get; private set; }

        /// <summary>
        /// Gets the name of the company as key
        /// </summary>
        public static string CompanyNameKey
        {
            get
            {
                // Without OEM settings the key is "Lanrovel", even if a company name happens to be
                // stored.
                if (HasOEMSettings && !String.IsNullOrEmpty(CompanyName))
                {
                    // Every character other than letters, digits, space, '.', '_', '-', '~', '('
                    // and ')' becomes an underscore, so "A&B/Tools" becomes "A_B_Tools".
                    var invalidRegexStr = new Regex("[^~()0-9 a-zA-Z._-]");
                    return invalidRegexStr.Replace(CompanyName, "_");
                }
                else
                    return "Lanrovel";
            }
        }

        /// <summary>
        /// Gets a value indicating whether the help is shown as PDF.
        /// </summary>
        public static bool HelpAsPDF { get; private set; }

        /// <summary>
        /// Gets the functions to remove or add.
        /// </summary>
        public static Functions Functions
        {
            // Builds a new merged object on every read. Because Functions.Add keeps the first
            // entry per name, global functions override package-manager ones, and those override
            // customer ones.
            get
            {
                var funcs = new Functions();
                funcs.Add(functions);
                // Requires PackageManagerSettings to be set, which Clear and Read do; its
                // Functions may itself be null, and Add ignores that.
                funcs.Add(PackageManagerSettings.Functions);

                if (customers != null)
                {
                    foreach (var customer in customers)
                    {
                        // Customer functions apply only while AddOnManager reports the add-on with
                        // the customer's Id as installed; among customers, earlier ones in the
                        // file win on name clashes.
                        if (!AddOnManager.IsInstalled(customer.Id))
                            continue;

                        funcs.Add(customer.Functions);
                    }
                }

                return funcs;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to remove licensed functions.
        /// </summary>
        public static bool RemoveLicensedFunctions { get; private set; }

        public static PackageManagerSettings PackageManagerSettings { get; private set; }

        public static ExportFormatsSettings ExportFormatsSettings { get; private set; }
        #endregion Static Properties

        #region Methods

        /// <summary>
        /// Uninitiates the configuration settings.
        /// </summary>
        public static void Clear()
        {
            // Resets the key and pattern lists, titles, images, company name, help flag and
            // presence flag. PackageManagerSettings gets a default instance rather than null, so
            // the Functions getter can dereference it.
            ConfiguredKeys.Clear();
            OfflinePackageNames.Clear();

            HasOEMSettings = false;
            Title = null;
            ApplicationLoaderTitle = null;
            FirmwareLoaderTitle = null;
            SplashScreen = null;
            ReportHeader = null;
            CompanyName = null;
            HelpAsPDF = false;

            PackageManagerSettings = new PackageManagerSettings();
        }

        /// <summary>
        /// Determines whether the specified key equals to the configuration key.
        /// </summary>
        /// <param name="name">The key.</param>
        /// <returns>
        /// true if evaluation result is true; otherwise false.
        /// </returns>
        public static bool HasKey(string name)
        {
            return ConfiguredKeys.Contains(name);
        }

        /// <summary>
        /// Initializes the settings from the configuration file beside the assembly.
        /// </summary>
        /// <returns>Returns true if OEMSettings.xml is read succesfully; otherwise false.</returns>
        public static bool Initialize()
        {
            // CodeBase is a URI, so LocalPath turns it into a file path before the directory is
            // taken.
            var uri = new Uri(typeof(OEMSettings).Assembly.CodeBase);
            var directoryPath = Path.GetDirectoryName(uri.LocalPath);

            if (directoryPath != null)
            {
                var filePath = new FileInfo(Path.Combine(directoryPath, ConfigurationFileName));
                if (!filePath.Exists)
                {
                    // Without brand.cfg the defaults are restored and the add-on manager still
                    // initializes, but the result is false.
                    Clear();
                    AddOnManager.Initialize();
                    return false;
                }

                // The add-ons are read under the company key that the settings have just given.
                var isRead = Read(filePath);
                AddOnManager.Initialize();
                return isRead;
            }

            // Reached only when the assembly path has no directory; the add-on manager is not
            // initialized on this path.
            return false;
        }

        /// <summary>
        /// Each stored pattern is compiled and tried in file order, and the first match returns
        /// true; with no patterns the result is false. A pattern that is not a valid regular
        /// expression throws ArgumentException here, because nothing catches it.
        /// </summary>
        public static bool IsOfflinePackage(string packageName)
        {
            foreach (var regex in OfflinePackageNames)
            {
                var rx = new Regex(regex);
                if (rx.IsMatch(packageName))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Visibility comes from the matching Connection's Visible attribute, or else from the
        /// Connections element's VisibleDefault. bool.Parse accepts true or false in any case, and
        /// anything else lands in the catch and gives false. For example, with no matching
        /// Connection and no VisibleDefault, bool.Parse("") throws and the connection is hidden.
        /// </summary>
        public static bool IsConnectionVisible(string connectionId)
        {
            try
            {
                if (connectionsElement == null)
                    return true;

                // The id is placed inside double quotes in the XPath; an id containing a double
                // quote makes the expression invalid, which also ends in the catch.
                string strXPath = string.Format(CultureInfo.InvariantCulture,
                    "Connection[@Id=\"{0}\"]", connectionId);
                var ce = connectionsElement.SelectSingleNode(strXPath) as XmlElement;
                if (ce == null)
                    return bool.Parse(connectionsElement.GetAttribute("VisibleDefault"));

                return bool.Parse(ce.GetAttribute("Visible"));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the string named by the matching Connection's RID attribute from the OEM
        /// resource set. A missing connection, an empty RID or an absent resource set yields null,
        /// the last through the catch.
        /// </summary>
        public static string GetConnectionText(string connectionId)
        {
            try
            {
                if (connectionsElement == null)
                    return null;

                string strXPath = string.Format(CultureInfo.InvariantCulture,
                    "Connection[@Id=\"{0}\"]", connectionId);
                var ce = connectionsElement.SelectSingleNode(strXPath) as XmlElement;
                if (ce == null)
                    return null;

                string rid = ce.GetAttribute("RID");

                if (string.IsNullOrEmpty(rid))
                    return null;

                return resourceManager.GetString(rid);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Walks the control tree depth first and rewrites each Text through the string extension.
        /// The try sits inside each recursive call, so an exception in one child's subtree is
        /// swallowed there and its siblings are still processed.
        /// </summary>
        public static void ReplaceProductNames(Control control)
        {
            if (control == null)
                return;

            try
            {
                control.Text = control.Text.ReplaceProductNames();

                if (control.HasChildren)
                {
                    foreach (Control ctrl in control.Controls)
                    {
                        ReplaceProductNames(ctrl);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns false when the archive lacks OEMSettings.xml, the XML has no root, or any
        /// exception occurs while parsing; HasOEMSettings then stays false, though values assigned
        /// before an exception are kept. A file without UseOemSettings returns true after reading
        /// only functions and customers.
        /// </summary>
        private static bool Read(FileInfo configurationFile)
        {
            // Clear runs first, so titles, images and offline patterns from an earlier read do not
            // carry over into this one.
            Clear();

            const string companyIdentifier = "<XCEED_LICENSE_KEY>";
            const string password = "<ZIP_PASSWORD>";

            Licenser.LicenseKey = companyIdentifier;

            AbstractFile cFile = new DiskFile(configurationFile.FullName);

            // The decryption password applies to every entry opened from this archive, including
            // the images read below.
            var zipFile = new ZipArchive(cFile) { DefaultDecryptionPassword = password };

            AbstractFile settingsFile = zipFile.GetFile("OEMSettings.xml");

            // Opening the archive and looking up the entry happen outside the try, so exceptions
            // from them reach the caller instead of becoming false.
            if (settingsFile == null || !settingsFile.Exists)
            {
                return false;
            }

            try
            {
                var document = new XmlDocument();
                // With no resolver, DTDs and external entities referenced by the document are not
                // fetched.
                document.XmlResolver = null;
                document.Load(settingsFile.OpenRead());

                if (document.DocumentElement == null)
                    return false;

                var oemSettings = document.DocumentElement;

                // Any non-empty UseOemSettings text, even "false", selects the branded branch;
                // only a missing or empty element takes the plain path.
                string useOEM = GetNodeContent(oemSettings, "UseOemSettings");
                if (String.IsNullOrEmpty(useOEM))
                {
                    HasOEMSettings = false;
                    functions = Functions.Read(oemSettings);
                    customers = Customers.Read(oemSettings);
                    // Plain mode loads functions and customers but keeps the default titles and a
                    // default PackageManagerSettings, and HasOEMSettings stays false.
                    PackageManagerSettings = new PackageManagerSettings();
                    return true;
                }

                string resources = GetNodeContent(oemSettings, "Resources");
                if (!String.IsNullOrEmpty(resources))
                {
                    // The Resources value names an embedded resource set under
                    // Lanrovel.Engineering.OEMResources in this assembly.
                    string resName = String.Format(CultureInfo.InvariantCulture, "Lanrovel.Engineering.OEMResources.{0}", resources);
                    resourceManager = new ResourceManager(resName, typeof(OEMSettings).Assembly);
                }

                Title = GetNodeContent(oemSettings, "Title");

                string splashFile = GetNodeContent(oemSettings, "SplashScreenFile");
                // A missing entry leaves SplashScreen null, and an image that Image.FromStream
                // cannot decode is caught, so a bad image does not fail the whole read.
                if (!String.IsNullOrEmpty(splashFile))
                {
                    AbstractFile splashScreenFile = zipFile.GetFile(splashFile);
                    if (splashScreenFile != null && splashScreenFile.Exists)
                    {
                        try
                        {
                            SplashScreen = Image.FromStream(splashScreenFile.OpenRead());
                        }
                        catch
                        {
                            SplashScreen = null;
                        }
                    }
                }

                ApplicationLoaderTitle = GetNodeContent(oemSettings, "ApplicationLoaderTitle");
                FirmwareLoaderTitle = GetNodeContent(oemSettings, "FirmwareLoaderTitle");

                string reportFile = GetNodeContent(oemSettings, "ReportHeaderFile");
                // The report header image follows the same rules as the splash screen.
                if (!String.IsNullOrEmpty(reportFile))
                {
                    AbstractFile reportFileHeader = zipFile.GetFile(reportFile);
                    if (reportFileHeader != null && reportFileHeader.Exists)
                    {
                        try
                        {
                            ReportHeader = Image.FromStream(reportFileHeader.OpenRead());
                        }
                        catch
                        {
                            ReportHeader = null;
                        }
                    }
                }

                // Both come from their own sections; PackageManagerSettings falls back to defaults
                // when PackageManagement is absent.
                PackageManagerSettings = PackageManagerSettings.Read(oemSettings);
                ExportFormatsSettings = ExportFormatsSettings.Read(oemSettings);

                CompanyName = GetNodeContent(oemSettings, "CompanyName");

                var helpOnlyAsPDF = GetNodeContent(oemSettings, "HelpAsPDF");
                if (String.IsNullOrEmpty(helpOnlyAsPDF))
                {
                    HelpAsPDF = false;
                }
                else
                {
                    // Only the text "true" in any letter case enables PDF help; "yes" or "1" leave
                    // it false.
                    HelpAsPDF = helpOnlyAsPDF.ToLowerInvariant() == "true";
                }

                // Each non-blank PackageName text is kept as a regular expression for
                // IsOfflinePackage; patterns are not validated here.
                var offlinePackageNames = oemSettings.SelectNodes("OfflinePackageNames/PackageName");
                if (offlinePackageNames != null)
                {
                    foreach (XmlElement regexElement in offlinePackageNames)
                    {
                        if (!string.IsNullOrWhiteSpace(regexElement.InnerText))
                            OfflinePackageNames.Add(regexElement.InnerText);
                    }
                }

                // A missing Connections element stores null, which makes every connection visible.
                connectionsElement = oemSettings.SelectSingleNode("Connections") as XmlElement;

                functions = Functions.Read(oemSettings);
                customers = Customers.Read(oemSettings);
                // The presence of the element alone enables this; its content is not read.
                RemoveLicensedFunctions = oemSettings["RemoveLicensedFunctions"] != null;
            }
            catch
            {
                // Any exception during parsing returns here, before HasOEMSettings is set.
                return false;
            }

            // Set only after every section has been read, so CompanyNameKey and CompanyPath switch
            // to the company name only after a complete read.
            HasOEMSettings = true;

            return true;
        }

        /// <summary>
        /// The registration methods go through GetKeyFromLocalMachine and the settings methods
        /// through GetKeyFromCurrentUser, all under Software\{CompanyPath}; without OEM settings, a
        /// path "Tools" becomes Software\Lanrovel\Tools.
        /// </summary>
        public static RegistryKey GetRegistryKeyFromToolRegistration()
        {
            string path = String.Format(CultureInfo.InvariantCulture, @"Software\{0}", CompanyPath);

            return RegistryReader.GetKeyFromLocalMachine(path);
        }

        public static RegistryKey GetRegistryKeyFromToolRegistration(string path)
        {
            path = String.Format(CultureInfo.InvariantCulture, @"Software\{0}\{1}", CompanyPath, path);

            return RegistryReader.GetKeyFromLocalMachine(path);
        }

        /// <summary>
        /// Returns null when the key is not found; otherwise RegistryKey.GetValue gives the value,
        /// or null for an absent value name.
        /// </summary>
        public static object GetValueFromToolRegistration(string path, string valueName)
        {
            path = String.Format(CultureInfo.InvariantCulture, @"Software\{0}\{1}", CompanyPath, path);
            var key = RegistryReader.GetKeyFromLocalMachine(path);
            return key != null ? key.GetValue(valueName) : null;
        }

        public static RegistryKey GetRegistryKeyFromToolSettings(string path)
        {
            path = String.Format(CultureInfo.InvariantCulture, @"Software\{0}\{1}", CompanyPath, path);
            return RegistryReader.GetKeyFromCurrentUser(path);
        }

        public static object GetValueFromToolSettings(string path, string valueName)
        {
            path = String.Format(CultureInfo.InvariantCulture, @"Software\{0}\{1}", CompanyPath, path);
            var key = RegistryReader.GetKeyFromCurrentUser(path);
            return key != null ? key.GetValue(valueName) : null;
        }

        /// <summary>
        /// The per-user application data folder plus CompanyPath\EASY Starter. The product folder
        /// name stays fixed even when a branded Title is configured.
        /// </summary>
        public static string ApplicationDataPath
        {
            get
            {
                string productPath = String.Format(CultureInfo.InvariantCulture,
                                                   @"{0}\EASY Starter", CompanyPath);

                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), productPath);
            }
        }

        /// <summary>
        /// Same relative path under the machine-wide CommonApplicationData folder.
        /// </summary>
        public static string CommonApplicationDataPath
        {
            get
            {
                string productPath = String.Format(CultureInfo.InvariantCulture,
                                                   @"{0}\EASY Starter", CompanyPath);

                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), productPath);
            }
        }

        /// <summary>
        /// CompanyNameKey already returns "Lanrovel" without OEM settings or a company name, so
        /// both branches agree on the fallback; a company "A&amp;B" gives the folder A_B.
        /// </summary>
        private static string CompanyPath
        {
            get
            {
                string company = "Lanrovel";
                if (HasOEMSettings && !String.IsNullOrEmpty(CompanyNameKey))
                    company = CompanyNameKey;
                return company;
            }
        }

        /// <summary>
        /// Gets the content of the node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="xpath">The xpath.</param>
        /// <returns>Return content as string. Returns null if there is no content.</returns>
        private static string GetNodeContent(XmlNode parentNode, string xpath)
        {
            // Only the first node matching the XPath is read; an element with empty text counts as
            // absent and yields null, which the title getters then replace with defaults.
            var tempNode = parentNode.SelectSingleNode(xpath);
            if (tempNode != null && !String.IsNullOrEmpty(tempNode.InnerText))
                return tempNode.InnerText;
            return null;
        }

        #endregion Methods
    }
}

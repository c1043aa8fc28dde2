/*
 * Declares the license service contract: reading, creating, registering and removing full
 * licenses; classifying them by level, type and number format; and handling test licenses that run
 * for a set period. A store can be supplied through RegisterLicenseStore. License numbers can be
 * wrapped as LicenseData and checked with IsLicenseValid.
 */
using System;
using System.IO;
using Lanrovel.Model.Licenses;

namespace Lanrovel.Services.Licenses
{
    /// <summary>
    /// Manages the registration and validation of licenses.
    /// </summary>
    [Lanrovel.Engineering.Service]
    public interface ILicenseManager
    {
        string GetApplicationTitle(string productTitle, Version productVersion, ProductState productState);

        string GetApplicationText(string productTitle, Version productVersion, ProductState productState);

        string GetLicenseDescription(ProductState productState);

        /// <summary>
        /// Gets a value indicating whether this instance has a license registration.
        /// </summary>
        bool HasLicenseRegistration { get; }

        bool HasLicense(LicenseLevel level);

        ILicense ReadLicense();

        ILicense CreateLicense(string licenseNumber, string userName, string companyName);

        /// <summary>
        /// The overloads differ only in also taking an installation date, and then a flag named
        /// isConverted.
        /// </summary>
        void RegisterLicense(string licenseNumber, string userName, string companyName);

        void RegisterLicense(string licenseNumber, string userName, string companyName, DateTime installDate);

        void RegisterLicense(string licenseNumber, string userName, string companyName, DateTime installDate, bool isConverted);

        void RemoveLicense();

        LicenseLevel GetLicenseLevel(ILicense license);

        string GetLicenseLevelName(LicenseLevel level);

        LicenseType GetLicenseType(ILicense license);

        string GetLicenseTypeName(ILicense license);

        /// <summary>
        /// Returns a LicenseNumberFormat, whose None member is the enum default.
        /// </summary>
        LicenseNumberFormat GetLicenseNumberFormat(string licenseNumber);

        bool IsLicenseNumberValid(string licenseNumber);

        /// <summary>
        /// For test licenses, create one from a period, then register it or derive its key, and
        /// query remaining days for the registered license or a given one.
        /// </summary>
        ITestLicense CreateTestLicense(int testPeriod);

        void RegisterTestLicense(ITestLicense testLicense);

        string GetTestLicenseKey(ITestLicense testLicense);

        bool IsTestLicenseRegistered { get; }

        ITestLicense RegisteredTestLicense { get; }

        int RemainingTestDays { get; }

        int GetRemainingTestDaysFromLicense(ITestLicense testLicense);

        void RegisterLicenseStore(ILicenseStore store);

        /// <summary>
        /// Pairs with IsLicenseValid, since the LicenseData returned here is the input type that
        /// method accepts.
        /// </summary>
        LicenseData EncryptLicenseNumber(string licenseNumber);

        bool IsLicenseValid(LicenseData licenseData);

        FileInfo SoftwareLicensingTermsFile { get; }

        /// <summary>
        /// Indicates whether the installation license data were converted (v3.x -> v4.0).
        /// </summary>
        bool LicenseTaggedAsConverted { get; }

        /// <summary>
        /// Clear 'converted' tag from license.
        /// </summary>
        void ClearConversionTag();
    }
}

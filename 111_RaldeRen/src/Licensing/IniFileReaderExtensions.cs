/*
 * Turns the values an ini reader finds in an ini-file or dongle license into a LicenseFile.
 * Customer fields come from the Customer section, and the expiry date and client counts come from
 * the License section. The oem flag sets the license type. A missing string leaves its property
 * null, a missing count gives 0, and a date that can't be parsed leaves ExpirationDate unset.
 */
using System.Globalization;
using RaldeRen.IniFile;
using RaldeRen.License;
using RaldeRen.License.Systems;

namespace RaldeRen.Licensing;

internal static class IniFileReaderExtensions
{
    /// <summary>
    /// The values of an ini-file or dongle license in the JSON license model: customer, expiry,
    /// license type and the client counts, which hold for every runtime version ("V7.x").
    /// </summary>
    public static LicenseFile ToLicenseFile(this IIniFileReader reader, bool oem)
    {
        // Returns null when TryGetLicString fails, so an absent key leaves its customer property
        // null instead of empty.
        string? Get(LicenseSection section, LicenseKey key) =>
            reader.TryGetLicString(section.ToString(), key.ToString(), out string value) ? value : null;

        // Counts are read only from the License section; a missing or non-integer value becomes 0.
        int Count(LicenseKey key) =>
            reader.TryGetLicInt(LicenseSection.License.ToString(), key.ToString(), out int value) ? value : 0;

        var licenseFile = new LicenseFile
        {
            Licensee = new CustomerInfo
            {
                Name = Get(LicenseSection.Customer, LicenseKey.Name),
                Name1 = Get(LicenseSection.Customer, LicenseKey.Name1),
                Name2 = Get(LicenseSection.Customer, LicenseKey.Name2),
                Street = Get(LicenseSection.Customer, LicenseKey.Address),
                Phone = Get(LicenseSection.Customer, LicenseKey.Phone),
                Mail = Get(LicenseSection.Customer, LicenseKey.Mail),
                CN = Get(LicenseSection.Customer, LicenseKey.CN),
                CC = Get(LicenseSection.Customer, LicenseKey.CC),
            },
            LicenseType = oem ? LicenseType.Oem : LicenseType.Runtime,
        };

        // TryParse fails on a null string too, so a missing or unparsable date keeps
        // ExpirationDate at its default; the invariant culture makes parsing independent of the
        // machine's locale.
        if (DateTime.TryParse(Get(LicenseSection.License, LicenseKey.ExpirationDate), CultureInfo.InvariantCulture,
                DateTimeStyles.None, out DateTime expirationDate))
            licenseFile.ExpirationDate = expirationDate;

        RaldeRenCPS cps = licenseFile.GetOrAdd(KnownProjectServer.RaldeRenCps_V7xx);
        cps.MaxClients = new ClientCounter
        {
            ModernUI = Count(LicenseKey.Clients),
            ModernUIViewer = Count(LicenseKey.Viewer),
            WebUI = Count(LicenseKey.WebClients),
            WebUIViewer = Count(LicenseKey.WebViewer),
        };
        // Any nonzero count turns the OPC UA server on; an absent key gives 0 and leaves it off.
        cps.OpcUaServer = Count(LicenseKey.OPCUAServer) != 0;
        return licenseFile;
    }
}

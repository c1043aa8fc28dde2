/*
 * Reads license settings addressed by section and key names, on top of the remote JSON reader. A
 * static table maps "section.key" names to property accessors. Lookups try that table first;
 * otherwise they parse the names into license enums and read the license file through the
 * extension methods at the end. CreateAsync connects through a channel client when one is given.
 * It falls back to a reader holding only the server when there is no client, no connection or no
 * file. The extension methods turn vendor, licensee and identification fields into text, and the
 * integer variant parses that text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using RaldeRen.Communication;
using RaldeRen.IniFile;
using RaldeRen.LicenseManagement;
using RaldeRen.NetCommands.Client;

namespace RaldeRen.Runtime.Internals.IniFile
{
    /// <summary>
    /// imports settings from json remote file
    /// </summary>
    public class JsonIniFileReader : RemoteJsonReader, IIniFileReader
    {
        /// <summary>
        /// Built once per type from the Session0 server entries, with keys such as
        /// "Identification.EXPIRES". ToDictionary throws on a duplicate key, so each yielded name
        /// must be distinct.
        /// </summary>
        private static readonly Dictionary<string,IPropertyValue> dictionary = GetLicenseProperties(RaldeRen.License.KnownProjectServer.Session0)
            .ToDictionary(x => x.Item1, tuple => tuple.Item2);

        /// <summary>
        /// Explicit interface implementation that exposes the base reader's dongle type to
        /// IIniFileReader callers.
        /// </summary>
        DongleType IIniFileReader.Type => base.Type;

        /// <summary>
        /// Yields the name and accessor for each identification key served by the table. The expiry
        /// comes from the license file and the rest from the given project server's settings. Enum
        /// ToString supplies the section and key text, so interpolation gives names like
        /// "Identification.MAX".
        /// </summary>
        private static IEnumerable<(string, IPropertyValue)> GetLicenseProperties(RaldeRen.License.KnownProjectServer psId)
        {
            var section = LicenseSection.Identification;
            yield return ($"{section}.{LicenseKey.EXPIRES }", PropertyExpression.Create(lf => lf.ExpirationDate));
            yield return ($"{section}.{LicenseKey.MAX}", PropertyExpression.CreateNullable(psId, ps => ps.Variables.Options.MaxCount));
            yield return ($"{section}.{LicenseKey.MODERNUI }", PropertyExpression.Create(psId, ps => ps.MaxClients.ModernUI));
            yield return ($"{section}.{LicenseKey.MODERNUIVIEWER}", PropertyExpression.Create(psId, ps => ps.MaxClients.ModernUIViewer));
            yield return ($"{section}.{LicenseKey.MOBILEUI}", PropertyExpression.Create(psId, ps => ps.MaxClients.WebUI));
            yield return ($"{section}.{LicenseKey.MOBILEUIVIEWER}", PropertyExpression.Create(psId, ps => ps.MaxClients.WebUIViewer));
            yield return ($"{section}.{LicenseKey.EXTERNALACCESS}", PropertyExpression.Create(psId, ps => ps.Users.Options.External));
            yield return ($"{section}.{LicenseKey.OPCUA}", PropertyExpression.Create(psId, ps => ps.OpcUaServer));
        }

        /// <summary>
        /// Returns a reader holding only the server when no channel client is given, or when the
        /// license manager connection fails or yields no file. Otherwise the full constructor gets
        /// the connection's license, file, client and shared values, plus the client's id.
        /// </summary>
        public static async Task<JsonIniFileReader> CreateAsync(ChannelClient channelClient, RaldeRen.License.KnownProjectServer server)
        {
            if (channelClient == null)
                return new JsonIniFileReader(server);

            // Awaited without resuming on the captured context; the tuple carries the connection
            // state and every object the full constructor needs.
            var (connected, jsonLicense, file, client, sharedValues) = await TryConnectToLicenseManager(channelClient, null).ConfigureAwait(false);
            if (!connected || file == null)
                return new JsonIniFileReader(server);

            // The license object from the connection is cast to ProjectLicense; any other runtime
            // type throws InvalidCastException here.
            return new JsonIniFileReader(server, channelClient.ClientInfo.Id, (ProjectLicense)jsonLicense, file, client, sharedValues);
        }

        internal JsonIniFileReader(RaldeRen.License.KnownProjectServer server)
            : base(server)
        {
        }

        internal JsonIniFileReader(RaldeRen.License.KnownProjectServer server, System.Guid clientInfoId, ProjectLicense jsonLicense, RaldeRen.License.LicenseFile licFile, 
            ChannelServerClient<IProjectHostLicense> channelServerClient, string[] sharedValues)
            : base(server, clientInfoId, jsonLicense, licFile, channelServerClient, sharedValues)
        {
        }

        /// <summary>
        /// Returns the full name of each table accessor, which is what the accessors report, not
        /// the "section.key" lookup keys.
        /// </summary>
        public string[] GetPropertyNames()
        {
            return dictionary.Select(x => x.Value.FullName).ToArray();
        }

        /// <summary>
        /// Static, so callers such as license values can resolve an accessor by its joined
        /// "section.key" name before any reader exists.
        /// </summary>
        public static bool TryGetPropertyValue(string sectionName, string keyName, out IPropertyValue propertyValue)
        {
            return dictionary.TryGetValue($"{sectionName}.{keyName}", out propertyValue);
        }

        /// <summary>
        /// Same lookup, but returns the accessor's full name, or an empty string when the pair is
        /// not in the table.
        /// </summary>
        public static string GetPropertyName(string sectionName, string keyName)
        {
            if (dictionary.TryGetValue($"{sectionName}.{keyName}", out var propertyName))
                return propertyName.FullName;

            return string.Empty;
        }

        /// <summary>
        /// The obsolete attribute has its error flag set, so any call fails to compile; the body
        /// only returns Unknown.
        /// </summary>
        [System.Obsolete("Use LicenseType property instead.", true)]
        public LicenseTypes GetLicenseType()
        {
            return LicenseTypes.Unknown;
        }

        /// <summary>
        /// Two-stage lookup. A table accessor is read against this reader; otherwise both names
        /// must parse as LicenseSection and LicenseKey, and the license file is asked. Example:
        /// "Identification" and "EXPIRES" hit the table, while "User" and "ORDERNO" fall through
        /// and return the license number.
        /// </summary>
        public bool TryGetLicString(string sectionName, string keyName, out string resultValue)
        {
            if (dictionary.TryGetValue($"{sectionName}.{keyName}", out var value))
                return value.TryGetStringValue(this, out resultValue);

            if (System.Enum.TryParse(sectionName, out LicenseSection section) && System.Enum.TryParse(keyName, out LicenseKey key))
                return LicenseFile.TryGetLicString(Server, section, key, out resultValue);

            resultValue = null;
            return false;
        }

        /// <summary>
        /// DateTime.MinValue serves as the no-value marker, so a missing license file and an expiry
        /// equal to MinValue both give false.
        /// </summary>
        public bool TryGetExpirationDate(out System.DateTime resultValue)
        {
            resultValue = LicenseFile?.ExpirationDate ?? System.DateTime.MinValue;
            return resultValue != System.DateTime.MinValue;
        }

        /// <summary>
        /// Mirrors TryGetLicString for integers. On the fallback path the license file's text must
        /// parse as an invariant-culture integer, so vendor names and other text give false.
        /// </summary>
        public bool TryGetLicInt(string sectionName, string keyName, out int resultValue)
        {
            if (dictionary.TryGetValue($"{sectionName}.{keyName}", out var value))
                return value.TryGetIntValue(this, out resultValue);

            if (System.Enum.TryParse(sectionName, out LicenseSection section) && System.Enum.TryParse(keyName, out LicenseKey key))
                return LicenseFile.TryGetLicInt(Server, section, key, out resultValue);

            resultValue = 0;
            return false;
        }
    }

    public static class LicenseIniFileExtensions
    {
        /// <summary>
        /// Only the listed pairs are known. Project keys give vendor name lines and address parts,
        /// User gives the licensee name and license number, and Identification gives CN, CC and
        /// expiry. Any other pair, including an unlisted key in a known section, falls through to
        /// null and false.
        /// </summary>
        public static bool TryGetLicString(this RaldeRen.License.LicenseFile licenseFile, RaldeRen.License.KnownProjectServer psId, LicenseSection section, LicenseKey key, out string resultValue)
        {
            if (section == LicenseSection.Project)
            {
                switch (key)
                {
                    case LicenseKey.RaldeRenDLLName:
                        resultValue = licenseFile.Vendor.Name;
                        return true;
                    case LicenseKey.RaldeRenDLLName_1:
                        resultValue = licenseFile.Vendor.Name1;
                        return true;
                    case LicenseKey.RaldeRenDLLName_2:
                        resultValue = licenseFile.Vendor.Name2;
                        return true;
                    case LicenseKey.RaldeRenDLLName_3:
                        // The full address joins street, city and country with ", "; the 3a and 3b
                        // keys split it into the street alone and "city, country".
                        resultValue = $"{licenseFile.Vendor.Street}, {licenseFile.Vendor.City}, {licenseFile.Vendor.Country}";
                        return true;
                    case LicenseKey.RaldeRenDLLName_3a:
                        resultValue = licenseFile.Vendor.Street;
                        return true;
                    case LicenseKey.RaldeRenDLLName_3b:
                        resultValue = $"{licenseFile.Vendor.City}, {licenseFile.Vendor.Country}";
                        return true;
                }
            }
            if (section == LicenseSection.User)
            {
                switch (key)
                {
                    case LicenseKey.SOFTWAREUSER:
                        resultValue = licenseFile.Licensee.Name;
                        return true;
                    case LicenseKey.ORDERNO:
                        resultValue = licenseFile.LicenseNumber;
                        return true;
                }
            }
            if (section == LicenseSection.Identification)
            {
                switch (key)
                {
                    case LicenseKey.CN:
                        resultValue = licenseFile.Licensee.CN;
                        return true;
                    case LicenseKey.CC:
                        resultValue = licenseFile.Licensee.CC;
                        return true;
                    case LicenseKey.EXPIRES:
                        // Fixed day.month.year pattern, with a two-digit day and month and a
                        // four-digit year.
                        resultValue = licenseFile.ExpirationDate.ToString("dd.MM.yyyy");
                        return true;
                }
            }

            resultValue = null;
            return false;
        }

        /// <summary>
        /// The same section and key pairs as TryGetLicString; true only where the text is a
        /// number.
        /// </summary>
        public static bool TryGetLicInt(this RaldeRen.License.LicenseFile licenseFile, RaldeRen.License.KnownProjectServer psId, LicenseSection section, LicenseKey key, out int resultValue)
        {
            // Zeroed first so the out value is 0 when the string lookup fails; TryParse also
            // writes 0 when the text is not an integer.
            resultValue = 0;
            return licenseFile.TryGetLicString(psId, section, key, out var text)
                   && int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out resultValue);
        }
    }
}

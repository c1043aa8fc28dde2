/*
 * Holds one license as a JSON-serializable object graph: licensee and vendor addresses, a limits
 * block per version keyed by KnownProjectServer.ToKey, free-form string maps and identifying
 * fields. FromJson and ToJson use the same serializer settings, so enum names and case-insensitive
 * property names round-trip. The reflection helpers in LicenseFileValueExtensions walk these same
 * public properties to build value paths.
 */
using System;
using System.Collections.Generic;
using RaldeRen.License.Systems;

namespace RaldeRen.License
{
    /// <summary>
    /// Root of the license JSON. Per-version limits live in RaldeRenCPS under keys from
    /// KnownProjectServer.ToKey, such as "V7.3".
    /// </summary>
    public class LicenseFile
    {
        public CustomerInfo Licensee { get; set; } =
            new CustomerInfo();

        /// <summary>
        /// The initializer runs in the constructor, so a JSON file without a Vendor object keeps
        /// this built-in block.
        /// </summary>
        public AddressInfo Vendor { get; set; } =
            new AddressInfo
            {
                Name = "TORREREL GmbH",
                Street = "Example Street 1",
                City = "D-00000 Sampletown",
                Country = "Germany",
                Phone = "+49[0]0000-0000-00",
                Mail = "info@vendor.example"
            };

        public Dictionary<string, RaldeRenCPS> RaldeRenCPS { get; set; } = new Dictionary<string, RaldeRenCPS>();

        /// <summary>
        /// Creates the entry lazily. Repeated calls for the same version return the same instance,
        /// so callers can fill it in place.
        /// </summary>
        public RaldeRenCPS GetOrAdd(KnownProjectServer knownProjectServer)
        {
            var key = knownProjectServer.ToKey();

            if (RaldeRenCPS.TryGetValue(key, out RaldeRenCPS raldeRenCps))
                return raldeRenCps;

            raldeRenCps = new RaldeRenCPS();
            RaldeRenCPS.Add(key, raldeRenCps);

            return raldeRenCps;
        }

        public Dictionary<string, string> Custom { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> DeviceInfo { get; } = new Dictionary<string, string>();

        public string DeviceId { get; set; }

        public string Signature { get; set; }

        public string LicenseNumber { get; set; }

        public string OrderNumber { get; set; }
        public LicenseType LicenseType { get; set; }

        public DateTime ExpirationDate { get; set; }

        public static LicenseFile FromJson(string jsonString)
        {
            // For reading, only the case-insensitive names and the string enum converter matter.
            // The writing options have no effect here.
            var jsonSerializerOptions = new System.Text.Json.JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
                WriteIndented = true,
                DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingDefault
            };

            // Returns null when the text is the JSON literal null, and throws JsonException on
            // malformed input.
            var deserialize = System.Text.Json.JsonSerializer.Deserialize<LicenseFile>(jsonString, jsonSerializerOptions);
            return deserialize;
        }

        public string ToJson()
        {
            // WhenWritingDefault leaves out nulls and default values. A zero int, a false flag, an
            // unset ExpirationDate or a null Options block therefore never appears in the output.
            var jsonSerializerOptions = new System.Text.Json.JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
                WriteIndented = true,
                DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingDefault
            };


            var json = System.Text.Json.JsonSerializer.Serialize(this, jsonSerializerOptions);

            return json;
        }
    }
}

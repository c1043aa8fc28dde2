using System.Text.Json;
using System.Text.Json.Serialization;

namespace RaldeRen.LicenseManagement
{
    /// <summary>
    /// Holds configuration settings for device license management.
    /// </summary>
    public class DeviceLicenseConfiguration
    {
        /// <summary>
        /// Gets or sets the name of the license file.
        /// </summary>
        public string? FileName { get; set; }
        /// <summary>
        /// Gets or sets the directory where the license file is located.
        /// </summary>
        public string? Directory { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether file-based license source is enabled.
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether license dongle support is enabled.
        /// </summary>
        public bool DongleEnabled { get; set; }
        /// <summary>
        /// Gets or sets the source used for device licensing.
        /// </summary>
        public LicenseSource Source { get; set; }

        /// <summary>
        /// Deserializes a <see cref="DeviceLicenseConfiguration"/> instance from a JSON string.
        /// </summary>
        /// <param name="jsonString">A JSON string representing a <see cref="DeviceLicenseConfiguration"/>.</param>
        /// <returns>The deserialized <see cref="DeviceLicenseConfiguration"/> instance.</returns>
        public static DeviceLicenseConfiguration? FromJson(string jsonString)
        {
            // Both methods build identical options, so JSON written by ToJson reads back through
            // FromJson. Enums travel as their names rather than numbers, and property names match
            // regardless of case.
            var jsonOptions = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                Converters = { new JsonStringEnumConverter() },
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            };
            // Returns null when the JSON text is the literal null. Malformed JSON or an unknown
            // enum name throws a JsonException instead.
            return JsonSerializer.Deserialize<DeviceLicenseConfiguration>(jsonString, jsonOptions);
        }

        /// <summary>
        /// Serializes the current <see cref="DeviceLicenseConfiguration"/> instance to a JSON string.
        /// </summary>
        /// <returns>A JSON string representing this configuration.</returns>
        public string ToJson()
        {
            // WhenWritingDefault drops false flags, null strings and a Source of None from the
            // output. Reading such JSON back yields the same defaults.
            var jsonOptions = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                Converters = { new JsonStringEnumConverter() },
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            };
            return JsonSerializer.Serialize(this, jsonOptions);
        }
    }
}

using RaldeRen.NetCommands;

namespace RaldeRen.LicenseManagement
{
    /// <summary>
    /// Represents a license value, with the current value, the license value and a validity flag.
    /// </summary>
    public class LicenseValue
    {
        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        [Order(19)]
        public object? Current { get; set; }

        /// <summary>
        /// Gets or sets the license value.
        /// </summary>
        [Order(25)]
        public object? License { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the license value is valid.
        /// </summary>
        [Order(31)]
        public bool Valid { get; set; }
    }

    /// <summary>
    /// Represents a named license value.
    /// </summary>
    public class NamedLicenseValue : LicenseValue
    {
        /// <summary>
        /// Gets or sets the name of the license value.
        /// </summary>
        [Order(43)]
        public string? Name { get; set; }
    }
}

using RaldeRen.NetCommands;

namespace RaldeRen.LicenseManagement
{
    /// <summary>
    /// Serves as an abstract base class for all project-related license models.
    /// </summary>
    public abstract class ProjectLicense
    {
        /// <summary>
        /// Gets or sets the result of license validation.
        /// </summary>
        [Order(28)]
        public ValidationResult Validation { get; set; }

        /// <summary>
        /// Gets or sets the source from which the license was retrieved.
        /// </summary>
        [Order(31)]
        public LicenseSource Source { get; set; }
    }

    /// <summary>
    /// Represents a project license contained in a JSON string. 
    /// When instantiated, this model can be used to share the JSON license file, which in return is attached to a VisiContext.
    /// </summary>
    public class JsonLicense : ProjectLicense
    {
        /// <summary>
        /// Gets or sets the raw JSON content of the project license.
        /// </summary>
        [Order(43)]
        public string? Json { get; set; }
    }

    /// <summary>
    /// Represents a collection of current license values, validation result, and source.
    /// </summary>
    public class LicenseValuesResult
    {
        /// <summary>
        /// Gets or sets the validation state of the license.
        /// </summary>
        [Order(52)]
        public ValidationResult Validation { get; set; }

        /// <summary>
        /// Gets or sets the source from which the license values originated.
        /// </summary>
        [Order(55)]
        public LicenseSource Source { get; set; }

        /// <summary>
        /// Gets or sets the named license values.
        /// </summary>
        [Order(58)]
        public NamedLicenseValue[]? LicenseValues { get; set; }
    }

    /// <summary>
    /// Represents a project license derived from INI file data.
    /// </summary>
    public class IniFileLicense : ProjectLicense
    {
        /// <summary>
        /// Gets or sets the sections contained in the INI file.
        /// </summary>
        [Order(67)]
        public string[]? Sections { get; set; }
    }
}

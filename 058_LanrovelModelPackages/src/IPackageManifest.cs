using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Lanrovel.Engineering;

namespace Lanrovel.Model.Packages
{
    /// <summary>
    /// Describes a package: its identity, version, localized texts, display path, properties,
    /// modules and history.
    /// </summary>
    public interface IPackageManifest
    {
        Guid Id { get; set; }
        /// <summary>
        /// Id in string form, for places that need it as text.
        /// </summary>
        string IdString { get; }
        Version Version { get; set; }
        string Name { get; set; }
        string Content { get; set; }
        string ContentForView { get; set; }
        string InstallStrategyName { get; set; }

        IPropertyCollection Properties { get; }
        IPackageHistory PackageHistory { get; }
        IPackageInstallationInfo InstallationInfo { get; }
        /// <summary>
        /// Sets the installation time, source and size in one call, so the three values stay
        /// consistent.
        /// </summary>
        void SetInstallationInfo(DateTime time, string source, long sizeOfModules);

        /// <summary>
        /// Code that controls how the package is released.
        /// </summary>
        int ReleaseCode { get; set; }

        string GetCulturedName(CultureInfo culture);
        void SetCulturedName(CultureInfo culture, string value);

        /// <summary>
        /// Kept for older callers; new code reads and writes through Properties.
        /// </summary>
        [Obsolete("Use the property collection.")]
        string GetPropertyValue(string name);

        [Obsolete("Use the property collection.")]
        void SetProperty(string name, string value);

        /// <summary>
        /// Display path without a culture; GetDisplayNodes returns the path for a given culture.
        /// </summary>
        Lanrovel.Engineering.IReadOnlyCollection<string> InvariantDisplayNodes { get; }
        Lanrovel.Engineering.IReadOnlyCollection<string> GetDisplayNodes(CultureInfo culture);
        void SetDisplayNodes(string[] values, CultureInfo culture);

        /// <summary> Gets a localized content text for the given culture.
        string GetContentText(CultureInfo culture);

        /// <summary> Sets a localized content text for the given culture.
        void SetContentText(string value, CultureInfo culture);

        /// <summary> Gets all content texts of the package.
        Lanrovel.Engineering.IReadOnlyCollection<KeyValuePair<CultureInfo, string>> ContentTexts { get; }

        Lanrovel.Engineering.IReadOnlyCollection<IPackageModule> Modules { get; }
        IPackageModule CreateModule();
        void AddModule(IPackageModule module);
        void RemoveModule(IPackageModule packageModule);

        /// <summary>
        /// Read and Write use either a stream or a file so a manifest can come from an archive or
        /// from disk.
        /// </summary>
        void Read(Stream manifestStream);
        void Read(FileInfo manifestFile);
        void Write(Stream manifestStream);
        void Write(FileInfo manifestFile);

        /// <summary>
        /// Copies this manifest's data into the given manifest.
        /// </summary>
        void CopyTo(IPackageManifest packageManifest);
        IEnumerable<CultureInfo> Cultures { get; }

        /// <summary> If true, this package is blocked for release and thus does not appear in the package tree.
        bool IsPrivate { get; set; }
    }
}

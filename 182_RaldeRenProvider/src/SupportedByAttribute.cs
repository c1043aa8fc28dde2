using System;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Marks a provider class or property as present only in databases of the given file type
    /// from the given version on; a member without it is present in all.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public class SupportedByAttribute : Attribute
    {
        public SupportedByAttribute(ProjectFileTypes fileType, string minVersion)
        {
            this.FileType = fileType;
            this.MinVersion = new Version(minVersion);
        }

        public ProjectFileTypes FileType { get; }

        public Version MinVersion { get; }

        public bool IsSupported(ProjectFileTypes fileType, Version version)
        {
            return fileType == this.FileType && version != null && version >= this.MinVersion;
        }
    }
}

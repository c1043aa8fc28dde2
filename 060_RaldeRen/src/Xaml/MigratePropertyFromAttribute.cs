/*
 * Property attribute that records how a property was stored in older files: under another name, as
 * another type (As), or converted by a type given in By, valid up to MaxVersion.
 */
using System;

namespace RaldeRen.Xaml
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MigratePropertyFromAttribute : Attribute
    {
        public Type As { get; set; }

        public Type By { get; set; }

        public string SourceName { get; }

        public string MaxVersion { get; set; }

        /// <summary>
        /// MaxVersion is parsed on every read, and a missing or malformed value such as "1.x" gives
        /// null.
        /// </summary>
        public Version MaxSupportedFileVersion
        {
            get
            {
                if (!Version.TryParse(this.MaxVersion, out var version))
                {
                    return null;
                }

                return version;
            }
        }

        public MigratePropertyFromAttribute(string name)
        {
            this.SourceName = name;
        }

        public MigratePropertyFromAttribute(Type fromType)
        {
            this.SourceName = null;
            this.As = fromType;
        }
    }
}

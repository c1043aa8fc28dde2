/*
 * Tags an enum column with the version string that introduced it; BaseTable leaves the column out
 * when the container's version is lower, compared as System.Version.
 */
using RaldeRen.DataAccessLayerMdb.ProjectFileMdb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    public class ReleasedInVersionAttribute : BaseAttribute
    {
        public string Version
        {
            get;
            set;
        }

        public ReleasedInVersionAttribute(string version)
        {
            Version = version;
        }


        public static ReleasedInVersionAttribute GetAttribute(object enumEntry)
        {
            return GetAttributeInternal(enumEntry, typeof(ReleasedInVersionAttribute)) as ReleasedInVersionAttribute;
        }
    }
}

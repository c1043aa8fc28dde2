/*
 * Marks an enum column as primary key; GetAttribute returns the marker, or null otherwise.
 */
namespace RaldeRen.DataAccessLayerMdb.Data
{
    public class PrimaryKeyAttribute : BaseAttribute
    {
        public static PrimaryKeyAttribute GetAttribute(object enumEntry)
        {
            return GetAttributeInternal(enumEntry, typeof(PrimaryKeyAttribute)) as PrimaryKeyAttribute;
        }
    }
}

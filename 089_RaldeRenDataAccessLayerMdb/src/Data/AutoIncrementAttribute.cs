/*
 * Marks an enum column as auto-increment; GetAttribute returns the marker, or null otherwise.
 */
namespace RaldeRen.DataAccessLayerMdb.Data
{
    public class AutoIncrementAttribute : BaseAttribute
    {
        public static AutoIncrementAttribute GetAttribute(object enumEntry)
        {
            return GetAttributeInternal(enumEntry, typeof(AutoIncrementAttribute)) as AutoIncrementAttribute;
        }
    }
}

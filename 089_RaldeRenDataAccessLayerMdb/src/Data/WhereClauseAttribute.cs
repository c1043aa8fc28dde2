/*
 * Marks an enum column entry; GetAttribute returns the marker, or null otherwise.
 */
namespace RaldeRen.DataAccessLayerMdb.Data
{
    public class WhereClauseAttribute : BaseAttribute
    {
        public static WhereClauseAttribute GetAttribute(object enumEntry)
        {
            return GetAttributeInternal(enumEntry, typeof(WhereClauseAttribute)) as WhereClauseAttribute;
        }
    }
}

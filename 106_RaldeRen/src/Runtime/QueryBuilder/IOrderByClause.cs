/*
 * A single sort key: a field name with ascending or descending order.
 */
namespace RaldeRen.Runtime.QueryBuilder
{
    public interface IOrderByClause
    {
        string FieldName { get; }
        Sorting SortOrder { get; }
    }
}

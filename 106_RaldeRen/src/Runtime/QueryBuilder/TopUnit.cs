/*
 * How ITopClause.Quantity is read; Records is zero, the default.
 */
namespace RaldeRen.Runtime.QueryBuilder
{
    public enum TopUnit
    {
        Records,
        Percent
    }
}

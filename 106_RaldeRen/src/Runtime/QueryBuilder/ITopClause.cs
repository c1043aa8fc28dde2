/*
 * Limits results to Quantity rows, or to Quantity percent when Unit is Percent.
 */
namespace RaldeRen.Runtime.QueryBuilder
{
    public interface ITopClause
    {
        int Quantity { get; }
        TopUnit Unit { get; }
    }
}

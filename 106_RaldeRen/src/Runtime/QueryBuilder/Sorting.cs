/*
 * Sort direction; Ascending is zero, so an unset order means ascending.
 */
namespace RaldeRen.Runtime.QueryBuilder
{
    public enum Sorting
    {
        Ascending,
        Descending
    }
}

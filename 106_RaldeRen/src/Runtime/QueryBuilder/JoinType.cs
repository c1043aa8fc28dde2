/*
 * The four join kinds; InnerJoin is the default zero value.
 */
namespace RaldeRen.Runtime.QueryBuilder
{
    public enum JoinType
    {
        InnerJoin,
        OuterJoin,
        LeftJoin,
        RightJoin
    }
}

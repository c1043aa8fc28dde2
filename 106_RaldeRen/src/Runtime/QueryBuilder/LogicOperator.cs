/*
 * Connectives for sub-clauses; And is zero, so a default value means And.
 */
namespace RaldeRen.Runtime.QueryBuilder
{
    public enum LogicOperator
    {
        And,
        Or
    }
}

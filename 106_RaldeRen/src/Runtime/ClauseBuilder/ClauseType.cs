/*
 * Two clause kinds; CompositionClause takes value 0, WhereClause value 1.
 */
namespace RaldeRen.Runtime.ClauseBuilder
{
    public enum ClauseType
    {
        CompositionClause,
        WhereClause
    }
}

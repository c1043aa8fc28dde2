/*
 * Operators a query condition can use, from Equals (0) to NotBetween (11), including the set and
 * range forms.
 */
using System;

namespace RaldeRen.Runtime.QueryBuilder
{
    public enum Comparison
    {
        Equals,
        NotEquals,
        Like,
        NotLike,
        GreaterThan,
        GreaterOrEquals,
        LessThan,
        LessOrEquals,
        In,
        NotIn,
        Between,
        NotBetween
    }
}

/*
 * A where condition with a RemComparison operator and a settable field name and value.
 */
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime
{
    public interface IWhereClause : IClause
    {
        RemComparison ComparisonOperator { get; }

        string FieldName { get; set; }

        object Value { get; set; }
    }
}

/*
 * Extends the relationship contract with a settable string foreign column and a Create factory;
 * the generic form adds a typed primary column and table.
 */
using System;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    public interface IRowDynamicRelationship<out T,T2> : IRowDynamicRelationship, IRowRelationship where T : struct, IConvertible where T2 : struct, IConvertible
    {
        T PrimaryColumn { get; }
        new BaseTable<T2> Table { get; }
    }

    public interface IRowDynamicRelationship : IRowRelationship
    {
        string ForeignColumn { get; set; }
        IRowDynamicRelationship Create();
    }
}

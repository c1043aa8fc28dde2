/*
 * Declares how a relationship links a primary row to rows of another table: finding related rows
 * by row or value, deleting or clearing them asynchronously from a starting table, and building
 * its index. The generic form types both columns and the table.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    public interface IRowRelationship<out T, T2> : IRowRelationship where T : struct, IConvertible where T2 : struct, IConvertible
    {
        T2 ForeignColumn { get; }
        T PrimaryColumn { get; }
        new BaseTable<T2> Table { get; }
    }

    public interface IRowRelationship
    {
        object ForeignColumn { get; }
        object PrimaryColumn { get; }
        
        BaseTable Table { get; }

        IEnumerable<Row> FindRows(Row primaryRow, object primaryValue = null);
        
        Task DeleteRelationShipAsync(Row primaryRow, BaseTable startingTable);

        Task ClearRelationShipAsync(Row primaryRow, BaseTable startingTable);


        void BuildIndex();
    }
}

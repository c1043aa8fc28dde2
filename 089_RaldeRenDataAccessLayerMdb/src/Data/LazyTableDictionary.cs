/*
 * Holds each table behind a Lazy so that it loads on first use. Add stores a factory that sets the
 * connection, builds child relationships, clones each dynamic relationship once per language row
 * and then loads rows. The indexer and GetTable run InitializeParentRelationShips and
 * RebuildIndexes only on the access that creates the table.
 */
using System;
using System.Data.Common;
using RaldeRen.DataAccessLayerMdb.ProjectFileMdb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    public class LazyTableDictionary : System.Collections.Generic.Dictionary<Type, Lazy<BaseTable>>
    {
        private readonly DbConnection connection;
        internal readonly TableContainer TableContainer;


        public LazyTableDictionary(DbConnection connection, TableContainer tableContainer)
        {
            this.connection = connection;
            this.TableContainer = tableContainer;
        }

        /// <summary>
        /// Leaves connection null, so tables built through this instance get a null Connection.
        /// </summary>
        public LazyTableDictionary(TableContainer tableContainer)
        {
            this.TableContainer = tableContainer;
        }

        /// <summary>
        /// Hides the base indexer, and a type that was never added throws KeyNotFoundException.
        /// </summary>
        public new BaseTable this[Type key]
        {
            get
            {
                var lazyTable = base[key];
                // Read before Value, so only the call that runs the factory links relationships
                // and rebuilds indexes.
                var valueCreated = lazyTable.IsValueCreated;
                var currentTable = lazyTable.Value;
                if (valueCreated)
                {
                    return currentTable;
                }

                currentTable.InitializeParentRelationShips();
                currentTable.RebuildIndexes();
                return currentTable;
            }
        }

        public T GetTable<T>() where T : BaseTable
        {
            var lazyTable = base[typeof(T)];
            if (lazyTable.IsValueCreated) return (T)lazyTable.Value;
            var currentTable = (T)lazyTable.Value;
            // The languages table skips relationship linking and index rebuilding.
            if (typeof(T) != typeof(TcfgLanguages))
            {
                currentTable.InitializeParentRelationShips();
                currentTable.RebuildIndexes();
            }
            return currentTable;
        }

        public void Add(BaseTable table, SerializeTable serializeTable = null)
        {
            base.Add(table.GetType(), new Lazy<BaseTable>(() =>
                                                               {
                                                                   table.Connection = connection;
                                                                   table.InitializeChildRelationShips();
                                                                   // Uses the language rows present when the factory
                                                                   // runs; each dynamic relationship is cloned per row
                                                                   // with foreign column "L" plus the LCID, the names
                                                                   // NewRow gives dynamic values.
                                                                   if (TableContainer.TcfgLanguages != null)
                                                                   {
                                                                       foreach (var tcfgLanguageRow in TableContainer.TcfgLanguages.Rows)
                                                                       {
                                                                           foreach (var dynamicRelationShip in table.DynamicForeignCollection)
                                                                           {
                                                                               var clonedRS = (IRowDynamicRelationship)dynamicRelationShip.Create();
                                                                               clonedRS.ForeignColumn = "L" + tcfgLanguageRow[TcfgLanguagesColumns.LCID]?.ToString();
                                                                               table.ForeignCollection.Add((IRowRelationship)clonedRS);
                                                                           }
                                                                       }
                                                                   }
                                                                   table.InitializeRows(serializeTable);
                                                                   // Releases the serialized rows once the table has
                                                                   // loaded them.
                                                                   if (serializeTable != null)
                                                                   {
                                                                       serializeTable.Rows = null;
                                                                       serializeTable = null;
                                                                   }
                                                                   return table;
                                                               }));
        }
    }
}

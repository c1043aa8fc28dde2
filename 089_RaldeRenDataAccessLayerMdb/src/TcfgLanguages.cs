/*
 * Keeps a language table in which each row adds a per-language dynamic column to other tables,
 * named "L" followed by the row's LCID (LCID 1031 gives "L1031"). AddRow registers the name, adds
 * an empty value for it to every row of the listed dynamic-column tables that already exist, and
 * stamps a fresh copy of each loaded table's dynamic relationship template with that name.
 * DeleteRowAsync removes the name, its row values and its relationships. CheckLCIDChanged, hooked
 * onto each row in AddRow, renames them when LCID is edited. InitializeChildRelationShips gives
 * the three fixed LCID relationships their table lookups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
    public class TcfgLanguages : BaseTable<TcfgLanguagesColumns>
    {
        private RelationshipTcfgLanguagesTalaMessagesChannels foreignTalaMessagesChannels;

        private RelationshipTcfgLanguagesTpdbUnitClasses foreignTpdbUnitClasses;

        private RelationshipTcfgLanguagesTpdbUnits foreignTpdbUnits;

        /// <summary>
        /// Maps a language's first column name (key) to its current name (value); both start as
        /// "L"+LCID, and CheckLCIDChanged rewrites only the value, so lookups search by value. A
        /// second row with an already registered LCID makes Add throw before the row is stored.
        /// </summary>
        internal Dictionary<string, string> DatabaseDynamicColumns = new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>
        /// Table types whose rows carry one dynamic value per language; they are matched against
        /// the keys of TableContainer.Tables.
        /// </summary>
        internal Collection<Type> DynamicColumnTableCollection { get; } = new Collection<Type>();

        public TcfgLanguages(TableContainer tableContainer)
            : base(tableContainer)
        {
            this.DynamicColumnTableCollection.Add(typeof(TidxTexts));
            this.DynamicColumnTableCollection.Add(typeof(TalaMessageOutput));
            this.DynamicColumnTableCollection.Add(typeof(TidxFontClasses));

            // Each property getter creates its relationship on first use and then returns that
            // same instance, so the object registered here is the one InitializeChildRelationShips
            // later configures.
            this.ForeignCollection.Add(this.ForeignTalaMessagesChannels);
            this.ForeignCollection.Add(this.ForeignTpdbUnitClasses);
            this.ForeignCollection.Add(this.ForeignTpdbUnits);
        }

        public TcfgLanguages.RelationshipTcfgLanguagesTalaMessagesChannels ForeignTalaMessagesChannels
        {
            get
            {
                if (this.foreignTalaMessagesChannels == null)
                {
                    this.foreignTalaMessagesChannels = new TcfgLanguages.RelationshipTcfgLanguagesTalaMessagesChannels();
                }

                return this.foreignTalaMessagesChannels;
            }
        }

        public TcfgLanguages.RelationshipTcfgLanguagesTpdbUnitClasses ForeignTpdbUnitClasses
        {
            get
            {
                if (this.foreignTpdbUnitClasses == null)
                {
                    this.foreignTpdbUnitClasses = new TcfgLanguages.RelationshipTcfgLanguagesTpdbUnitClasses();
                }

                return this.foreignTpdbUnitClasses;
            }
        }

        public TcfgLanguages.RelationshipTcfgLanguagesTpdbUnits ForeignTpdbUnits
        {
            get
            {
                if (this.foreignTpdbUnits == null)
                {
                    this.foreignTpdbUnits = new TcfgLanguages.RelationshipTcfgLanguagesTpdbUnits();
                }

                return this.foreignTpdbUnits;
            }
        }

        public override void AddRow(Row<TcfgLanguagesColumns> row, bool addedByReader = false)
        {
            // This runs before base.AddRow, so a duplicate LCID throws here and leaves the row
            // unadded.
            this.DatabaseDynamicColumns.Add("L" + row[TcfgLanguagesColumns.LCID], "L" + row[TcfgLanguagesColumns.LCID]);

            var dynamicColumnTableRows = this.TableContainer.Tables.Where(t => this.DynamicColumnTableCollection.Contains(t.Key));

            foreach (var table in dynamicColumnTableRows)
            {
                // Only tables whose lazy value already exists are touched, so adding a language
                // does not create a table just to extend it.
                if (table.Value.IsValueCreated)
                {
                    foreach (var tableRow in table.Value.Value.Rows)
                    {
                        // The new language column starts with a null value in each existing row.
                        tableRow.AddDynamicValue("L" + row[TcfgLanguagesColumns.LCID], null);
                    }
                }
            }

            foreach (var table in this.TableContainer.Tables.Where(t => t.Value.IsValueCreated).Select(t => t.Value.Value))
            {
                foreach (var rowDynamicRelationship in table.DynamicForeignCollection)
                {
                    // Create returns a new relationship, so the template in
                    // DynamicForeignCollection stays unchanged and each language gets its own copy
                    // with its own column name.
                    var rowRelationship = rowDynamicRelationship.Create();
                    rowRelationship.ForeignColumn = "L" + row[TcfgLanguagesColumns.LCID];
                    table.ForeignCollection.Add(rowRelationship);
                }
            }

            // The hook is attached before the row is stored, so later edits of LCID reach
            // CheckLCIDChanged.
            row.CheckLCIDChanged = this.CheckLCIDChanged;
            base.AddRow(row, addedByReader);
        }

        public override async Task DeleteRowAsync(Row<TcfgLanguagesColumns> row)
        {
            var dynamicColumnTableRows = this.TableContainer.Tables.Where(t => this.DynamicColumnTableCollection.Contains(t.Key));

            string columnName = "L" + row[TcfgLanguagesColumns.LCID];

            // First throws if no registered column currently has this name.
            var databaseDynamicColumn = this.DatabaseDynamicColumns.First(item => item.Value == columnName);

            this.DatabaseDynamicColumns.Remove(databaseDynamicColumn.Key);

            foreach (var keyValuePair in dynamicColumnTableRows)
            {
                foreach (var tableRow in keyValuePair.Value.Value.Rows)
                {
                    // Locking the row's DynamicValues keeps the removal from interleaving with
                    // other code that locks the same dictionary, as CheckLCIDChanged does.
                    lock (tableRow.DynamicValues)
                    {
                        tableRow.DynamicValues.Remove(columnName);
                    }
                }
            }

            foreach (var table in this.TableContainer.Tables.Where(t => t.Value.IsValueCreated).Select(t => t.Value.Value))
            {
                // Matches are collected first and removed afterwards, because removing items from
                // a collection while enumerating it throws.
                HashSet<IRowDynamicRelationship> dynamicRelationshipHashSet = new HashSet<IRowDynamicRelationship>();

                var foreignList = table.ForeignCollection.Where(r => r is IRowDynamicRelationship && r.ForeignColumn.ToString() == columnName);

                foreach (var relationship in table.DynamicForeignCollection)
                {
                    if (relationship.ForeignColumn == columnName)
                    {
                        dynamicRelationshipHashSet.Add(relationship);
                    }
                }

                foreach (var relationship in dynamicRelationshipHashSet)
                {
                    table.DynamicForeignCollection.Remove(relationship);
                }

                // foreignList is a deferred query over ForeignCollection, so ToList takes a
                // snapshot before entries are removed from that same collection.
                foreach (var relationship in foreignList.ToList())
                {
                    table.ForeignCollection.Remove(relationship);
                }
            }

            // The base deletion runs only after every dynamic column and relationship for this
            // language has been removed.
            await base.DeleteRowAsync(row).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the old name from the row, so this must run while the row still holds the old
        /// LCID; value is the new LCID. Changing 1031 to 1033 renames "L1031" to "L1033" in the
        /// registry, the row values and the relationships.
        /// </summary>
        internal void CheckLCIDChanged(Row<TcfgLanguagesColumns> row, TcfgLanguagesColumns column, object value)
        {
            if (column != TcfgLanguagesColumns.LCID)
            {
                return;
            }

            string oldColumnName = "L" + row[TcfgLanguagesColumns.LCID];

            var dynamicColumnTableRows = this.TableContainer.Tables.Where(t => this.DynamicColumnTableCollection.Contains(t.Key));

            var databaseDynamicColumn = this.DatabaseDynamicColumns.First(item => item.Value == oldColumnName);

            var dynamicColumnName = databaseDynamicColumn.Value;

            // The dictionary key stays the first name, and only the tracked current name changes.
            this.DatabaseDynamicColumns[databaseDynamicColumn.Key] = "L" + value;

            foreach (var keyValuePair in dynamicColumnTableRows)
            {
                foreach (var tableRow in keyValuePair.Value.Value.Rows)
                {
                    lock (tableRow.DynamicValues)
                    {
                        // Rows without a value under the old name are skipped rather than given
                        // one.
                        if (tableRow.DynamicValues.ContainsKey(dynamicColumnName))
                        {
                            tableRow.ChangeDynamicKey(dynamicColumnName, "L" + value);
                        }
                    }
                }
            }

            foreach (var table in this.TableContainer.Tables.Where(t => t.Value.IsValueCreated).Select(t => t.Value.Value))
            {
                // Selects the table's active dynamic relationships that still point at the old
                // column name.
                var dynamicRelationshipList = table.ForeignCollection.Where(r => r is IRowDynamicRelationship && r.ForeignColumn.ToString() == oldColumnName).Cast<IRowDynamicRelationship>();

                foreach (var relationship in table.DynamicForeignCollection)
                {
                    relationship.ForeignColumn = "L" + value;
                }

                foreach (var relationship in dynamicRelationshipList)
                {
                    relationship.ForeignColumn = "L" + value;
                }
            }
        }

        /// <summary>
        /// Each lambda looks up its child table in the container when it is called, not when it is
        /// assigned.
        /// </summary>
        internal override void InitializeChildRelationShips()
        {
            this.ForeignTalaMessagesChannels.GetTableFunc = () => this.TableContainer.Tables.GetTable<TalaMessageChannels>();
            this.ForeignTpdbUnitClasses.GetTableFunc = () => this.TableContainer.Tables.GetTable<TpdbUnitClasses>();
            this.ForeignTpdbUnits.GetTableFunc = () => this.TableContainer.Tables.GetTable<TpdbUnits>();
        }

        /// <summary>
        /// Links a language's LCID to the DefaultLCID column of message channel rows.
        /// </summary>
        public class RelationshipTcfgLanguagesTalaMessagesChannels : BaseRowRelationShip<TcfgLanguagesColumns, TalaMessageChannelsColumns>
        {
            public override TalaMessageChannelsColumns ForeignColumn => TalaMessageChannelsColumns.DefaultLCID;
            public override TcfgLanguagesColumns PrimaryColumn => TcfgLanguagesColumns.LCID;
        }

        /// <summary>
        /// Links a language's LCID to the Switch column of unit class rows.
        /// </summary>
        public class RelationshipTcfgLanguagesTpdbUnitClasses : BaseRowRelationShip<TcfgLanguagesColumns, TpdbUnitClassesColumns>
        {
            public override TpdbUnitClassesColumns ForeignColumn => TpdbUnitClassesColumns.Switch;
            public override TcfgLanguagesColumns PrimaryColumn => TcfgLanguagesColumns.LCID;
        }

        /// <summary>
        /// Links a language's LCID to the SwitchID column of unit rows.
        /// </summary>
        public class RelationshipTcfgLanguagesTpdbUnits : BaseRowRelationShip<TcfgLanguagesColumns, TpdbUnitsColumns>
        {
            public override TpdbUnitsColumns ForeignColumn => TpdbUnitsColumns.SwitchID;
            public override TcfgLanguagesColumns PrimaryColumn => TcfgLanguagesColumns.LCID;
        }
    }
}

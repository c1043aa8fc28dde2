/*
 * Defines the message table, which finds rows by a ParentID|Name key and owns one link to
 * TalaMessageOutput. The constructor registers the link and an index built from the same key
 * function that FindRowByValueInternal searches with, so callers must pass search strings in that
 * format. InitializeChildRelationShips later connects the link to the TalaMessageOutput table.
 */
namespace RaldeRen.DataAccessLayerMdb
{
    using System;
    using System.Data.Common;
    using System.Linq;
    using RaldeRen.DataAccessLayerMdb.Data;

    /// <summary>
    /// Describes the messages. In particular which parameters appear in the message and to which channels
    /// it will be derived
    /// </summary>
    public class TalaMessages : BaseTable<TalaMessagesColumns>
    {
        /// <summary>
        /// The columns that make up the search key, in the same order that the key function joins
        /// them.
        /// </summary>
        private TalaMessagesColumns[] FindColumns { get; } = new TalaMessagesColumns[] { TalaMessagesColumns.ParentID ,TalaMessagesColumns.Name  };
        #region Fields
        private RelationshipTalaMessagesTalaMessageOutput foreignTalaMessageOutput;
        #endregion Fields
        #region Constructors
        public TalaMessages(TableContainer tableContainer) : 
                base(tableContainer)
        {
            this.ForeignCollection.Add(ForeignTalaMessageOutput);
            this.AddIndex(TalaMessagesFindParentIDNameValue);
        }

        public override Array GetFindColumns()
        {
            return this.FindColumns;
        }

        /// <summary>
        /// Produces keys such as "12|HighTemp" for ParentID 12 and Name HighTemp. Null parts become
        /// empty text, so a row without a Name yields "12|".
        /// </summary>
        internal object TalaMessagesFindParentIDNameValue(Row<TalaMessagesColumns> x)
        {
            return x[TalaMessagesColumns.ParentID]?.ToString() + "|" + x[TalaMessagesColumns.Name]?.ToString();
        }
        #endregion Constructors

        #region Public Methods

        protected Row<TalaMessagesColumns> FindRowByValueInternal(string value)
        {
            // FirstOrDefault returns the first matching row, or null when none matches. If two
            // rows under one parent share a Name, only the first is returned.
            return this.Rows.FindValue(TalaMessagesFindParentIDNameValue, value).FirstOrDefault();
       }

        public override Row FindRowBySearchValue(string value)
        {
            return this.FindRowByValueInternal(value);
        }
        #endregion Public Methods
        #region Public Properties

        /// <summary>
        /// Child relationships to Table  [TalaMessageOutput]
        /// Foreign key is TalaMessageOutput.ParentID . Each message must have at least one entry in the
        /// TalaMessageOutputTable. THese contain the text and channel name
        /// </summary>
        public RelationshipTalaMessagesTalaMessageOutput ForeignTalaMessageOutput
        {
            get
            {
                return this.foreignTalaMessageOutput ?? (this.foreignTalaMessageOutput = new RelationshipTalaMessagesTalaMessageOutput());
            }
        }
        #endregion Public Properties
        ///<summary>
        ///for internal use only! Assigns GettableFuncs for child relationships
        ///</summary>
        internal override void InitializeChildRelationShips()
        {
            this.ForeignTalaMessageOutput.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessageOutput>();
        }
        #region Child Relationship Class

        /// <summary>
        /// Output rows point back to their message through TalaMessageOutput.ParentID, and the same
        /// column is the first part of that table's search key.
        /// </summary>
        public class RelationshipTalaMessagesTalaMessageOutput : BaseRowRelationShip<TalaMessagesColumns, TalaMessageOutputColumns>
        {
            #region Public Properties

            public override TalaMessageOutputColumns ForeignColumn
            {
                get
                {
                    return TalaMessageOutputColumns.ParentID;
                }
            }

            public override TalaMessagesColumns PrimaryColumn
            {
                get
                {
                    return TalaMessagesColumns.ID;
                }
            }
            #endregion Public Properties
        }
        #endregion Child Relationship Class
    }
}

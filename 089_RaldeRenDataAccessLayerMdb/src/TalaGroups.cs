/*
 * Defines the alarm and log group table and the three links that start from a group's ID. Child
 * groups link through ParentID in this same table, messages through TalaMessages.ParentID, and
 * TidxGroups rows through Parameter, with a second column, Type, fixed to "-1". The constructor
 * creates each relationship object through its lazy property and adds it to ForeignCollection.
 * InitializeChildRelationShips later gives each link the function that fetches its child table
 * from the shared TableContainer.
 */
namespace RaldeRen.DataAccessLayerMdb
{
    using System;
    using System.Data.Common;
    using RaldeRen.DataAccessLayerMdb.Data;

    /// <summary>
    /// Table of alarm and log groups. The root groups are held together in this table to ensure there are
    /// no duplicate IDs.
    /// </summary>
    public class TalaGroups : BaseTable<TalaGroupsColumns>
    {
        #region Fields
        /// <summary>
        /// Backing field for the link from a group to its child groups. The constructor reads
        /// ForeignTalaGroups, so this field is set before any caller sees the object.
        /// </summary>
        private RelationshipTalaGroupsTalaGroups foreignTalaGroups;

        private RelationshipTalaGroupsTalaMessages foreignTalaMessages;

        private RelationshipTalaGroupsTidxGroupsColumns foreignTidxGroupsColumns;
        #endregion Fields

        #region Constructors
        public TalaGroups(TableContainer tableContainer) : 
                base(tableContainer)
        {
            // The objects are added through the properties, so the registered objects are the same
            // instances the properties return later. The GetTableFunc values set in
            // InitializeChildRelationShips therefore reach the entries in ForeignCollection.
            this.ForeignCollection.Add(ForeignTalaGroups);
            this.ForeignCollection.Add(ForeignTalaMessages);
            this.ForeignCollection.Add(ForeignTidxGroupsColumns);
        }
        #endregion Constructors

        #region Public Properties

        public RelationshipTalaGroupsTalaGroups ForeignTalaGroups
        {
            get
            {
                // The ?? with assignment builds the instance on the first read and returns the
                // stored one on every later read.
                return this.foreignTalaGroups ?? (this.foreignTalaGroups = new RelationshipTalaGroupsTalaGroups());
            }
        }

        /// <summary>
        /// Child relationships to Table  [TalaMessages]
        /// The TalaGroups.ID is foreign key of TalaMessages.ParentID, the table TalaMessages is "dependent" on TalaGroups
        /// </summary>
        public RelationshipTalaGroupsTalaMessages ForeignTalaMessages
        {
            get
            {
                return this.foreignTalaMessages ?? (this.foreignTalaMessages = new RelationshipTalaGroupsTalaMessages());
            }
        }

        /// <summary>
        /// Child relationships to Table  [TidxGroups]
        /// </summary>
        public RelationshipTalaGroupsTidxGroupsColumns ForeignTidxGroupsColumns
        {
            get
            {
                return this.foreignTidxGroupsColumns ?? (this.foreignTidxGroupsColumns = new RelationshipTalaGroupsTidxGroupsColumns());
            }
        }
        #endregion Public Properties

        ///<summary>
        ///for internal use only! Assigns GettableFuncs for child relationships
        ///</summary>
        internal override void InitializeChildRelationShips()
        {
            // Each lambda looks up the table when it is invoked, not when it is assigned. The
            // child table only has to be present in TableContainer.Tables by the time the link is
            // followed. This class sets no GetTableFunc until this method runs.
            this.ForeignTalaGroups.GetTableFunc = () => TableContainer.Tables.GetTable<TalaGroups>();
            this.ForeignTalaMessages.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessages>();
            this.ForeignTidxGroupsColumns.GetTableFunc = () => TableContainer.Tables.GetTable<TidxGroups>();
        }

        #region Child Relationship Class

        /// <summary>
        /// Self-reference: a row's ParentID matches another row's ID in this same table, which is
        /// how groups nest inside groups.
        /// </summary>
        public class RelationshipTalaGroupsTalaGroups : BaseRowRelationShip<TalaGroupsColumns, TalaGroupsColumns>
        {
            #region Public Properties

            public override TalaGroupsColumns ForeignColumn
            {
                get
                {
                    return TalaGroupsColumns.ParentID;
                }
            }

            public override TalaGroupsColumns PrimaryColumn
            {
                get
                {
                    return TalaGroupsColumns.ID;
                }
            }
            #endregion Public Properties
        }
        public class RelationshipTalaGroupsTalaMessages : BaseRowRelationShip<TalaGroupsColumns, TalaMessagesColumns>
        {
            #region Public Properties

            public override TalaMessagesColumns ForeignColumn
            {
                get
                {
                    return TalaMessagesColumns.ParentID;
                }
            }

            public override TalaGroupsColumns PrimaryColumn
            {
                get
                {
                    return TalaGroupsColumns.ID;
                }
            }
            #endregion Public Properties
        }
        /// <summary>
        /// Besides pairing TidxGroups.Parameter with the group ID, this link names a second foreign
        /// column, Type, with the fixed value "-1". The TidxGroups links in TalaMessageClasses and
        /// TalaTypes use the same columns and differ only in that constant ("-10" and "-12").
        /// </summary>
        public class RelationshipTalaGroupsTidxGroupsColumns : BaseRowRelationShip<TalaGroupsColumns, TidxGroupsColumns>
        {
            #region Public Properties
            public override object SecondForeignValue
            {
                get
                {
                    return "-1";
                }
            }

            /// <summary>
            /// The return type is nullable, so an override may supply no second column; the other
            /// two relationship classes here do not override it.
            /// </summary>
            public override TidxGroupsColumns? SecondForeignColumn
            {
                get
                {
                    return TidxGroupsColumns.Type;
                }
            }

            public override TidxGroupsColumns ForeignColumn
            {
                get
                {
                    return TidxGroupsColumns.Parameter;
                }
            }

            public override TalaGroupsColumns PrimaryColumn
            {
                get
                {
                    return TalaGroupsColumns.ID;
                }
            }
            #endregion Public Properties
        }
        #endregion Child Relationship Class
    }
}

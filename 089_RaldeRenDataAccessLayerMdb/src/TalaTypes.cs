/*
 * Defines the alarm type table and three links that start from a type's ID. TalaMessages links
 * through AlarmTypeID, TalaTypeValues through ParentID, and TidxGroups through Parameter, with a
 * second column, Type, fixed to "-12". The constructor creates and registers the relationship
 * objects through lazy properties. InitializeChildRelationShips supplies the deferred lookups each
 * link uses to reach its child table in TableContainer.Tables.
 */
namespace RaldeRen.DataAccessLayerMdb
{
    using System;
    using System.Data.Common;
    using RaldeRen.DataAccessLayerMdb.Data;

    /// <summary>
    /// The alarm types are combined in this table. Acts as the root group for all alarm types. Ensures
    /// there are not duplicated IDs
    /// </summary>
    public class TalaTypes : BaseTable<TalaTypesColumns>
    {
        #region Fields
        /// <summary>
        /// Backing fields for the three links. Each is filled on the first read of its property,
        /// which the constructor performs.
        /// </summary>
        private RelationshipTalaTypesTalaMessages foreignTalaMessages;

        private RelationshipTalaTypesTidxGroups foreignTidxGroups;

        private RelationshipTalaTypesTalaTypeValues foreignTalaTypeValues;
        #endregion Fields
        #region Constructors
        public TalaTypes(TableContainer tableContainer) : 
                base(tableContainer)
        {
            // ForeignCollection receives the links in the order TalaMessages, TidxGroups,
            // TalaTypeValues, the same order in which InitializeChildRelationShips assigns their
            // lookups.
            this.ForeignCollection.Add(ForeignTalaMessages);
            this.ForeignCollection.Add(ForeignTidxGroups);
            this.ForeignCollection.Add(ForeignTalaTypeValues);
        }
        #endregion Constructors
        #region Public Properties

        /// <summary>
        /// Child relationships to Table  [TalaMessages]
        /// </summary>
        public RelationshipTalaTypesTalaMessages ForeignTalaMessages
        {
            get
            {
                return this.foreignTalaMessages ?? (this.foreignTalaMessages = new RelationshipTalaTypesTalaMessages());
            }
        }

        /// <summary>
        /// Child relationships to Table  [TidxGroups]
        /// </summary>
        public RelationshipTalaTypesTidxGroups ForeignTidxGroups
        {
            get
            {
                return this.foreignTidxGroups ?? (this.foreignTidxGroups = new RelationshipTalaTypesTidxGroups());
            }
        }

        /// <summary>
        /// Child relationships to Table  [TalaTypeValues]
        /// </summary>
        public RelationshipTalaTypesTalaTypeValues ForeignTalaTypeValues
        {
            get
            {
                return this.foreignTalaTypeValues ?? (this.foreignTalaTypeValues = new RelationshipTalaTypesTalaTypeValues());
            }
        }
        #endregion Public Properties

        ///<summary>
        ///for internal use only! Assigns GettableFuncs for child relationships
        ///</summary>
        internal override void InitializeChildRelationShips()
        {
            // Each lambda resolves its table when it is called, not when it is assigned here.
            this.ForeignTalaMessages.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessages>();
            this.ForeignTidxGroups.GetTableFunc = () => TableContainer.Tables.GetTable<TidxGroups>();
            this.ForeignTalaTypeValues.GetTableFunc = () => TableContainer.Tables.GetTable<TalaTypeValues>();
        }

        #region Child Relationship Class

        /// <summary>
        /// Two-column link into TidxGroups: Parameter holds the type ID, and Type is paired with
        /// "-12". That constant separates this link from those of TalaGroups and
        /// TalaMessageClasses.
        /// </summary>
        public class RelationshipTalaTypesTidxGroups : BaseRowRelationShip<TalaTypesColumns, TidxGroupsColumns>
        {
            #region Public Properties
            public override object SecondForeignValue
            {
                get
                {
                    return "-12";
                }
            }

            /// <summary>
            /// Nullable return type, filled here with Type. The other two relationship classes in
            /// this class do not override it.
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

            public override TalaTypesColumns PrimaryColumn
            {
                get
                {
                    return TalaTypesColumns.ID;
                }
            }
            #endregion Public Properties
        }
        /// <summary>
        /// A state row belongs to its type through TalaTypeValues.ParentID. That column is also the
        /// first part of the table's ParentID|Name search key, so state names are looked up per
        /// type.
        /// </summary>
        public class RelationshipTalaTypesTalaTypeValues : BaseRowRelationShip<TalaTypesColumns, TalaTypeValuesColumns>
        {
            #region Public Properties

            public override TalaTypeValuesColumns ForeignColumn
            {
                get
                {
                    return TalaTypeValuesColumns.ParentID;
                }
            }

            public override TalaTypesColumns PrimaryColumn
            {
                get
                {
                    return TalaTypesColumns.ID;
                }
            }
            #endregion Public Properties
        }
        /// <summary>
        /// Uses TalaMessages.AlarmTypeID rather than ParentID, since TalaMessages.ParentID is the
        /// column that TalaGroups links to its group ID.
        /// </summary>
        public class RelationshipTalaTypesTalaMessages : BaseRowRelationShip<TalaTypesColumns, TalaMessagesColumns>
        {
            #region Public Properties

            public override TalaMessagesColumns ForeignColumn
            {
                get
                {
                    return TalaMessagesColumns.AlarmTypeID;
                }
            }

            public override TalaTypesColumns PrimaryColumn
            {
                get
                {
                    return TalaTypesColumns.ID;
                }
            }
            #endregion Public Properties
        }
        #endregion Child Relationship Class
    }
}

/*
 * Defines the message class table and three links from a class's ID to child rows. TalaMessages
 * and TalaTypeValues link through their ClassID column, and TidxGroups through Parameter, with a
 * second column, Type, fixed to "-10". The constructor builds each relationship through its lazily
 * created property and adds it to ForeignCollection. InitializeChildRelationShips then sets each
 * GetTableFunc, which reaches the child table through TableContainer.Tables.
 */
namespace RaldeRen.DataAccessLayerMdb
{
    using System;
    using System.Data.Common;
    using RaldeRen.DataAccessLayerMdb.Data;

    /// <summary>
    /// Held as a group in TidxGroups all the alarm/log message classes are held in one table. A message
    /// class will normally  have multiple messages
    /// </summary>
    public class TalaMessageClasses : BaseTable<TalaMessageClassesColumns>
    {
        #region Fields
        /// <summary>
        /// Backing field for the link to TalaMessages by ClassID. It is set on the first read of
        /// its property, which the constructor performs.
        /// </summary>
        private RelationshipTalaMessageClassesTalaMessages foreignTalaMessages;

        private RelationshipTalaMessageClassesTalaTypeValues foreignTalaTypeValues;

        private RelationshipTalaMessageClassesTidxGroups foreignTidxGroups;
        #endregion Fields
        #region Constructors
        public TalaMessageClasses(TableContainer tableContainer) : 
                base(tableContainer)
        {
            // The three links are registered in this order, and each Add call also creates its
            // relationship object through the lazy property getter.
            this.ForeignCollection.Add(ForeignTalaMessages);
            this.ForeignCollection.Add(ForeignTalaTypeValues);
            this.ForeignCollection.Add(ForeignTidxGroups);
        }
        #endregion Constructors
        #region Public Properties

        /// <summary>
        /// Child relationships to Table  [TalaMessages]
        /// </summary>
        public RelationshipTalaMessageClassesTalaMessages ForeignTalaMessages
        {
            get
            {
                return this.foreignTalaMessages ?? (this.foreignTalaMessages = new RelationshipTalaMessageClassesTalaMessages());
            }
        }

        /// <summary>
        /// Child relationships to Table  [TalaTypeValues]
        /// </summary>
        public RelationshipTalaMessageClassesTalaTypeValues ForeignTalaTypeValues
        {
            get
            {
                return this.foreignTalaTypeValues ?? (this.foreignTalaTypeValues = new RelationshipTalaMessageClassesTalaTypeValues());
            }
        }

        /// <summary>
        /// Child relationships to Table  [TidxGroups]
        /// </summary>
        public RelationshipTalaMessageClassesTidxGroups ForeignTidxGroups
        {
            get
            {
                return this.foreignTidxGroups ?? (this.foreignTidxGroups = new RelationshipTalaMessageClassesTidxGroups());
            }
        }
        #endregion Public Properties

        ///<summary>
        ///for internal use only! Assigns GettableFuncs for child relationships
        ///</summary>
        internal override void InitializeChildRelationShips()
        {
            // Assigns deferred lookups for the three child tables. TalaGroups and TalaTypes
            // install the same TidxGroups lookup, so three parent tables share this one child
            // table.
            this.ForeignTalaMessages.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessages>();
            this.ForeignTalaTypeValues.GetTableFunc = () => TableContainer.Tables.GetTable<TalaTypeValues>();
            this.ForeignTidxGroups.GetTableFunc = () => TableContainer.Tables.GetTable<TidxGroups>();
        }

        #region Child Relationship Class

        /// <summary>
        /// A TalaMessages row belongs to the class whose ID equals its ClassID. The same message
        /// row also carries ParentID for its group and AlarmTypeID for its alarm type.
        /// </summary>
        public class RelationshipTalaMessageClassesTalaMessages : BaseRowRelationShip<TalaMessageClassesColumns, TalaMessagesColumns>
        {
            #region Public Properties

            public override TalaMessagesColumns ForeignColumn
            {
                get
                {
                    return TalaMessagesColumns.ClassID;
                }
            }

            public override TalaMessageClassesColumns PrimaryColumn
            {
                get
                {
                    return TalaMessageClassesColumns.ID;
                }
            }
            #endregion Public Properties
        }
        /// <summary>
        /// Links through TalaTypeValues.ClassID, while TalaTypes reaches the same table through
        /// ParentID, so one type value row can point at both a class and a type.
        /// </summary>
        public class RelationshipTalaMessageClassesTalaTypeValues : BaseRowRelationShip<TalaMessageClassesColumns, TalaTypeValuesColumns>
        {
            #region Public Properties

            public override TalaTypeValuesColumns ForeignColumn
            {
                get
                {
                    return TalaTypeValuesColumns.ClassID;
                }
            }

            public override TalaMessageClassesColumns PrimaryColumn
            {
                get
                {
                    return TalaMessageClassesColumns.ID;
                }
            }
            #endregion Public Properties
        }
        /// <summary>
        /// Two-column link into TidxGroups: Parameter holds the class ID, and Type is paired with
        /// the constant from SecondForeignValue.
        /// </summary>
        public class RelationshipTalaMessageClassesTidxGroups : BaseRowRelationShip<TalaMessageClassesColumns, TidxGroupsColumns>
        {
            #region Public Properties
            public override object SecondForeignValue
            {
                get
                {
                    // This value alone separates this link from the TidxGroups links of TalaGroups
                    // ("-1") and TalaTypes ("-12"), which use the same Type and Parameter columns.
                    return "-10";
                }
            }

            public override TidxGroupsColumns? SecondForeignColumn
            {
                get
                {
                    return TidxGroupsColumns.Type;
                }
            }

            /// <summary>
            /// Parameter stores the ID of the class. TidxGroups rows for classes, groups and types
            /// all keep their ID in this same column.
            /// </summary>
            public override TidxGroupsColumns ForeignColumn
            {
                get
                {
                    return TidxGroupsColumns.Parameter;
                }
            }

            public override TalaMessageClassesColumns PrimaryColumn
            {
                get
                {
                    return TalaMessageClassesColumns.ID;
                }
            }
            #endregion Public Properties
        }
        #endregion Child Relationship Class
    }
}

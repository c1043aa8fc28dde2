/*
 * Maps one table whose rows are keyed by an ID column and looked up by a composite ParentID and
 * Name key. The constructor registers nineteen relationship objects with ForeignCollection and an
 * index built from that key. In each relationship, a column in another table (mostly TextID, plus
 * Sign1 to Sign4 of the message classes table) is paired with this table's ID. The relationships
 * are created lazily by their properties, so the constructor's calls also instantiate them.
 * InitializeChildRelationShips must run afterwards to give each one a way to reach its target
 * table through the shared TableContainer.
 */
namespace RaldeRen.DataAccessLayerMdb
{
    using System;
    using System.Linq;
    using RaldeRen.DataAccessLayerMdb.Data;
    
    public class TidxTexts : BaseTable<TidxTextsColumns>
    {
        /// <summary>
        /// Lists the same two columns, in the same order, that TidxTextsFindParentIDNameValue joins
        /// into the search key. Because this is a get-only auto-property with an initializer, one
        /// array is built per table instance, and GetFindColumns hands out that same array on every
        /// call.
        /// </summary>
        private TidxTextsColumns[] FindColumns { get; } = new[] { TidxTextsColumns.ParentID, TidxTextsColumns.Name };

        /// <summary>
        /// Runs the base constructor first, so ForeignCollection and the row storage it relies on
        /// already exist before the relationships and the index are added.
        /// </summary>
        public TidxTexts(TableContainer tableContainer) : base(tableContainer)
        {
            // Reading each Foreign property creates its relationship and caches it in its field.
            // InitializeChildRelationShips later reads the same properties and so configures these
            // same instances, not new ones.
            ForeignCollection.Add(ForeignTalaGroups);
            ForeignCollection.Add(ForeignTalaMessageClasses);
            ForeignCollection.Add(ForeignTalaMessageClassesSign1);
            ForeignCollection.Add(ForeignTalaMessageClassesSign2);
            ForeignCollection.Add(ForeignTalaMessageClassesSign3);
            ForeignCollection.Add(ForeignTalaMessageClassesSign4);
            ForeignCollection.Add(ForeignTalaTypes);
            ForeignCollection.Add(ForeignTalaTypeValues);
            ForeignCollection.Add(ForeignTalaMessages);
            ForeignCollection.Add(ForeignTlogCategories);
            ForeignCollection.Add(ForeignTlogEvents);
            ForeignCollection.Add(ForeignTchrArchives);
            ForeignCollection.Add(ForeignTchrTrends);
            ForeignCollection.Add(ForeignTusrUserGroups);
            ForeignCollection.Add(ForeignTusrRights);
            ForeignCollection.Add(ForeignTpdbStructMembers);
            ForeignCollection.Add(ForeignTpdbItems);
            ForeignCollection.Add(ForeignTrcpRecipe);
            ForeignCollection.Add(ForeignTrcpRecipeMember);
            // Registers the composite key function. FindRowByValueInternal passes the same method
            // to Rows.FindValue, so any change to the key format must keep both in step.
            AddIndex(TidxTextsFindParentIDNameValue);
        }
        
        /// <summary>
        /// Builds the key as ParentID text, a pipe, then Name text. For example, ParentID 5 and
        /// Name "Title" give "5|Title". A null column turns into nothing because of the ?. operator
        /// and string concatenation, so a null ParentID with Name "X" gives "|X", and two nulls
        /// give "|".
        /// </summary>
        internal object TidxTextsFindParentIDNameValue(Row<TidxTextsColumns> x)
        {
            return x[TidxTextsColumns.ParentID]?.ToString() + "|" + x[TidxTextsColumns.Name]?.ToString(); 
        }
        
        /// <summary>
        /// Returns the column array typed as System.Array to match the base signature. Callers get
        /// the shared instance, not a copy.
        /// </summary>
        public override System.Array GetFindColumns()
        {
            return FindColumns;
        }
        
        
        /// <summary>
        /// The value must already be in the "ParentID|Name" form that
        /// TidxTextsFindParentIDNameValue produces, or nothing will match. If several rows share a
        /// key, only the first one FindValue yields comes back, and FirstOrDefault gives null when
        /// there is none.
        /// </summary>
        protected Row<TidxTextsColumns> FindRowByValueInternal(string value)
        {
            return Rows.FindValue(TidxTextsFindParentIDNameValue, value)
                       .FirstOrDefault();
        }
        
        /// <summary>
        /// Finds the first row with matching value or null if not found.
        /// </summary>
        public override Row FindRowBySearchValue(string value)
        {
            // Delegates to the typed lookup and returns the typed row as the non-generic Row the
            // base class expects.
            return FindRowByValueInternal(value);
        }

        /// <summary>
        /// Turns any value for a dynamic column into its string form before it is serialized. The
        /// precondition is a non-null obj, because calling ToString on null throws
        /// NullReferenceException.
        /// </summary>
        protected override object ChangeSerializeRowDataForDynamicColumns(object obj)
        {
            return obj.ToString();
        }

        #region Foreign Relationship members
        
        /// <summary>
        /// Backing fields for the lazy relationship properties. Each stays null until its property
        /// is first read, which the constructor does for every one of them.
        /// </summary>
        private RelationshipTidxTextsTalaGroups foreignTalaGroups;
        private RelationshipTidxTextsTalaMessageClasses foreignTalaMessageClasses;
        private RelationshipTidxTextsTalaMessageClassesSign1 foreignTalaMessageClassesSign1;
        private RelationshipTidxTextsTalaMessageClassesSign2 foreignTalaMessageClassesSign2;
        private RelationshipTidxTextsTalaMessageClassesSign3 foreignTalaMessageClassesSign3;
        private RelationshipTidxTextsTalaMessageClassesSign4 foreignTalaMessageClassesSign4;
        private RelationshipTidxTextsTalaMessages foreignTalaMessages;
        private RelationshipTidxTextsTalaTypes foreignTalaTypes;
        private RelationshipTidxTextsTalaTypeValues foreignTalaTypeValues;
        private RelationshipTidxTextsTchrArchives foreignTchrArchives;
        private RelationshipTidxTextsTchrTrends foreignTchrTrends;
        private RelationshipTidxTextsTlogCategories foreignTlogCategories;
        private RelationshipTidxTextsTlogEvents foreignTlogEvents;
        private RelationshipTidxTextsTpdbItems foreignTpdbItems;
        private RelationshipTidxTextsTpdbStructMembers foreignTpdbStructMembers;
        private RelationshipTidxTextsTusrRights foreignTusrRights;
        private RelationshipTidxTextsTusrUserGroups foreignTusrUserGroups;
        private RelationshipTidxTextsTrcpRecipe foreignTrcpRecipe;
        private RelationshipTidxTextsTrcpRecipeMember foreignTrcpRecipeMember;

        /// <summary>
        /// Returns the cached relationship or creates and stores one on first access. Once the
        /// constructor has finished, every field holds an instance, and repeated reads return that
        /// same object.
        /// </summary>
        public RelationshipTidxTextsTalaGroups ForeignTalaGroups => foreignTalaGroups ?? (foreignTalaGroups = new RelationshipTidxTextsTalaGroups());
        public RelationshipTidxTextsTalaMessageClasses ForeignTalaMessageClasses => foreignTalaMessageClasses ?? (foreignTalaMessageClasses = new RelationshipTidxTextsTalaMessageClasses());
        public RelationshipTidxTextsTalaMessageClassesSign1 ForeignTalaMessageClassesSign1 => foreignTalaMessageClassesSign1 ?? (foreignTalaMessageClassesSign1 = new RelationshipTidxTextsTalaMessageClassesSign1());
        public RelationshipTidxTextsTalaMessageClassesSign2 ForeignTalaMessageClassesSign2 => foreignTalaMessageClassesSign2 ?? (foreignTalaMessageClassesSign2 = new RelationshipTidxTextsTalaMessageClassesSign2());
        public RelationshipTidxTextsTalaMessageClassesSign3 ForeignTalaMessageClassesSign3 => foreignTalaMessageClassesSign3 ?? (foreignTalaMessageClassesSign3 = new RelationshipTidxTextsTalaMessageClassesSign3());
        public RelationshipTidxTextsTalaMessageClassesSign4 ForeignTalaMessageClassesSign4 => foreignTalaMessageClassesSign4 ?? (foreignTalaMessageClassesSign4 = new RelationshipTidxTextsTalaMessageClassesSign4());
        public RelationshipTidxTextsTalaMessages ForeignTalaMessages => foreignTalaMessages ?? (foreignTalaMessages = new RelationshipTidxTextsTalaMessages());
        public RelationshipTidxTextsTalaTypes ForeignTalaTypes => foreignTalaTypes ?? (foreignTalaTypes = new RelationshipTidxTextsTalaTypes());
        public RelationshipTidxTextsTalaTypeValues ForeignTalaTypeValues => foreignTalaTypeValues ?? (foreignTalaTypeValues = new RelationshipTidxTextsTalaTypeValues());
        public RelationshipTidxTextsTchrArchives ForeignTchrArchives => foreignTchrArchives ?? (foreignTchrArchives = new RelationshipTidxTextsTchrArchives());
        public RelationshipTidxTextsTchrTrends ForeignTchrTrends => foreignTchrTrends ?? (foreignTchrTrends = new RelationshipTidxTextsTchrTrends());
        public RelationshipTidxTextsTlogCategories ForeignTlogCategories => foreignTlogCategories ?? (foreignTlogCategories = new RelationshipTidxTextsTlogCategories());
        public RelationshipTidxTextsTlogEvents ForeignTlogEvents => foreignTlogEvents ?? (foreignTlogEvents = new RelationshipTidxTextsTlogEvents());
        public RelationshipTidxTextsTpdbItems ForeignTpdbItems => foreignTpdbItems ?? (foreignTpdbItems = new RelationshipTidxTextsTpdbItems());
        public RelationshipTidxTextsTpdbStructMembers ForeignTpdbStructMembers => foreignTpdbStructMembers ?? (foreignTpdbStructMembers = new RelationshipTidxTextsTpdbStructMembers());
        public RelationshipTidxTextsTusrRights ForeignTusrRights => foreignTusrRights ?? (foreignTusrRights = new RelationshipTidxTextsTusrRights());
        public RelationshipTidxTextsTusrUserGroups ForeignTusrUserGroups => foreignTusrUserGroups ?? (foreignTusrUserGroups = new RelationshipTidxTextsTusrUserGroups());
        public RelationshipTidxTextsTrcpRecipe ForeignTrcpRecipe => foreignTrcpRecipe ?? (foreignTrcpRecipe = new RelationshipTidxTextsTrcpRecipe());
        public RelationshipTidxTextsTrcpRecipeMember ForeignTrcpRecipeMember => foreignTrcpRecipeMember ?? (foreignTrcpRecipeMember = new RelationshipTidxTextsTrcpRecipeMember());

        /// <summary>
        /// Fills in GetTableFunc for every relationship the constructor registered. The lambdas
        /// capture this instance and call TableContainer.Tables.GetTable each time they run, so the
        /// target table is resolved when the relationship is used, not when it is assigned.
        /// </summary>
        internal override void InitializeChildRelationShips()
        {
            ForeignTalaGroups.GetTableFunc = () => TableContainer.Tables.GetTable<TalaGroups>();
            ForeignTalaMessageClasses.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessageClasses>();
            // Sign1 to Sign4 all resolve to the same TalaMessageClasses table as
            // ForeignTalaMessageClasses. These five relationships differ only in the ForeignColumn
            // their nested classes declare.
            ForeignTalaMessageClassesSign1.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessageClasses>();
            ForeignTalaMessageClassesSign2.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessageClasses>();
            ForeignTalaMessageClassesSign3.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessageClasses>();
            ForeignTalaMessageClassesSign4.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessageClasses>();
            ForeignTalaTypes.GetTableFunc = () => TableContainer.Tables.GetTable<TalaTypes>();
            ForeignTalaTypeValues.GetTableFunc = () => TableContainer.Tables.GetTable<TalaTypeValues>();
            ForeignTalaMessages.GetTableFunc = () => TableContainer.Tables.GetTable<TalaMessages>();
            ForeignTlogCategories.GetTableFunc = () => TableContainer.Tables.GetTable<TlogCategories>();
            ForeignTlogEvents.GetTableFunc = () => TableContainer.Tables.GetTable<TlogEvents>();
            ForeignTchrArchives.GetTableFunc = () => TableContainer.Tables.GetTable<TchrArchives>();
            ForeignTchrTrends.GetTableFunc = () => TableContainer.Tables.GetTable<TchrTrends>();
            ForeignTusrUserGroups.GetTableFunc = () => TableContainer.Tables.GetTable<TusrUserGroups>();
            ForeignTusrRights.GetTableFunc = () => TableContainer.Tables.GetTable<TusrRights>();
            ForeignTpdbStructMembers.GetTableFunc = () => TableContainer.Tables.GetTable<TpdbStructMembers>();
            ForeignTpdbItems.GetTableFunc = () => TableContainer.Tables.GetTable<TpdbItems>();
            ForeignTrcpRecipe.GetTableFunc = () => TableContainer.Tables.GetTable<TrcpRecipe>();
            ForeignTrcpRecipeMember.GetTableFunc = () => TableContainer.Tables.GetTable<TrcpRecipeMember>();
        }

        /// <summary>
        /// Each nested relationship class declares only a column pair. PrimaryColumn is ID of this
        /// table in every class below, and ForeignColumn is the referring column in the other
        /// table. How rows are matched through that pair is left to BaseRowRelationShip.
        /// </summary>
        public class RelationshipTidxTextsTalaGroups : BaseRowRelationShip<TidxTextsColumns, TalaGroupsColumns>
        {
            public override TalaGroupsColumns ForeignColumn => TalaGroupsColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs this table's ID with TextID of TalaMessageClasses. Four more classes below pair
        /// the same ID with Sign1 to Sign4, so one message class row can point at up to five text
        /// rows.
        /// </summary>
        public class RelationshipTidxTextsTalaMessageClasses : BaseRowRelationShip<TidxTextsColumns, TalaMessageClassesColumns>
        {
            public override TalaMessageClassesColumns ForeignColumn => TalaMessageClassesColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Same target table and primary column as RelationshipTidxTextsTalaMessageClasses, but the
        /// relationship runs through Sign1.
        /// </summary>
        public class RelationshipTidxTextsTalaMessageClassesSign1 : BaseRowRelationShip<TidxTextsColumns, TalaMessageClassesColumns>
        {
            public override TalaMessageClassesColumns ForeignColumn => TalaMessageClassesColumns.Sign1;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Same pattern as the Sign1 relationship, but through the Sign2 column.
        /// </summary>
        public class RelationshipTidxTextsTalaMessageClassesSign2 : BaseRowRelationShip<TidxTextsColumns, TalaMessageClassesColumns>
        {
            public override TalaMessageClassesColumns ForeignColumn => TalaMessageClassesColumns.Sign2;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Same pattern as the Sign1 relationship, but through the Sign3 column.
        /// </summary>
        public class RelationshipTidxTextsTalaMessageClassesSign3 : BaseRowRelationShip<TidxTextsColumns, TalaMessageClassesColumns>
        {
            public override TalaMessageClassesColumns ForeignColumn => TalaMessageClassesColumns.Sign3;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Same pattern as the Sign1 relationship, but through the Sign4 column, the last of the
        /// four.
        /// </summary>
        public class RelationshipTidxTextsTalaMessageClassesSign4 : BaseRowRelationShip<TidxTextsColumns, TalaMessageClassesColumns>
        {
            public override TalaMessageClassesColumns ForeignColumn => TalaMessageClassesColumns.Sign4;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TalaMessages. Its GetTableFunc resolves the TalaMessages table.
        /// </summary>
        public class RelationshipTidxTextsTalaMessages : BaseRowRelationShip<TidxTextsColumns, TalaMessagesColumns>
        {
            public override TalaMessagesColumns ForeignColumn => TalaMessagesColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TalaTypes. In the constructor it is added before
        /// ForeignTalaTypeValues, so its position in ForeignCollection follows that order, not the
        /// order of these class declarations.
        /// </summary>
        public class RelationshipTidxTextsTalaTypes : BaseRowRelationShip<TidxTextsColumns, TalaTypesColumns>
        {
            public override TalaTypesColumns ForeignColumn => TalaTypesColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TalaTypeValues. Its GetTableFunc resolves the TalaTypeValues
        /// table.
        /// </summary>
        public class RelationshipTidxTextsTalaTypeValues : BaseRowRelationShip<TidxTextsColumns, TalaTypeValuesColumns>
        {
            public override TalaTypeValuesColumns ForeignColumn => TalaTypeValuesColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TchrArchives. Its GetTableFunc resolves the TchrArchives table.
        /// </summary>
        public class RelationshipTidxTextsTchrArchives : BaseRowRelationShip<TidxTextsColumns, TchrArchivesColumns>
        {
            public override TchrArchivesColumns ForeignColumn => TchrArchivesColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TchrTrends. Its GetTableFunc resolves the TchrTrends table.
        /// </summary>
        public class RelationshipTidxTextsTchrTrends : BaseRowRelationShip<TidxTextsColumns, TchrTrendsColumns>
        {
            public override TchrTrendsColumns ForeignColumn => TchrTrendsColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TlogCategories. Its GetTableFunc resolves the TlogCategories
        /// table.
        /// </summary>
        public class RelationshipTidxTextsTlogCategories : BaseRowRelationShip<TidxTextsColumns, TlogCategoriesColumns>
        {
            public override TlogCategoriesColumns ForeignColumn => TlogCategoriesColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TlogEvents. Its GetTableFunc resolves the TlogEvents table.
        /// </summary>
        public class RelationshipTidxTextsTlogEvents : BaseRowRelationShip<TidxTextsColumns, TlogEventsColumns>
        {
            public override TlogEventsColumns ForeignColumn => TlogEventsColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TpdbItems. It is registered after ForeignTpdbStructMembers in
        /// the constructor.
        /// </summary>
        public class RelationshipTidxTextsTpdbItems : BaseRowRelationShip<TidxTextsColumns, TpdbItemsColumns>
        {
            public override TpdbItemsColumns ForeignColumn => TpdbItemsColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TpdbStructMembers. Its GetTableFunc resolves the
        /// TpdbStructMembers table.
        /// </summary>
        public class RelationshipTidxTextsTpdbStructMembers : BaseRowRelationShip<TidxTextsColumns, TpdbStructMembersColumns>
        {
            public override TpdbStructMembersColumns ForeignColumn => TpdbStructMembersColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TusrRights. It is registered after ForeignTusrUserGroups in the
        /// constructor.
        /// </summary>
        public class RelationshipTidxTextsTusrRights : BaseRowRelationShip<TidxTextsColumns, TusrRightsColumns>
        {
            public override TusrRightsColumns ForeignColumn => TusrRightsColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TusrUserGroups. Its GetTableFunc resolves the TusrUserGroups
        /// table.
        /// </summary>
        public class RelationshipTidxTextsTusrUserGroups : BaseRowRelationShip<TidxTextsColumns, TusrUserGroupsColumns>
        {
            public override TusrUserGroupsColumns ForeignColumn => TusrUserGroupsColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TrcpRecipe. Its GetTableFunc resolves the TrcpRecipe table.
        /// </summary>
        public class RelationshipTidxTextsTrcpRecipe : BaseRowRelationShip<TidxTextsColumns, TrcpRecipeColumns>
        {
            public override TrcpRecipeColumns ForeignColumn => TrcpRecipeColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

        /// <summary>
        /// Pairs ID with TextID of TrcpRecipeMember. It is the last relationship added in the
        /// constructor and the last one wired in InitializeChildRelationShips.
        /// </summary>
        public class RelationshipTidxTextsTrcpRecipeMember : BaseRowRelationShip<TidxTextsColumns, TrcpRecipeMemberColumns>
        {
            public override TrcpRecipeMemberColumns ForeignColumn => TrcpRecipeMemberColumns.TextID;
            public override TidxTextsColumns PrimaryColumn => TidxTextsColumns.ID;
        }

		#endregion        
    }
}

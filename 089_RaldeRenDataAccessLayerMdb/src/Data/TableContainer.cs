/*
 * Builds the set of tables over one database connection and prepares them for use. The connection
 * constructor registers TcfgSystem first and reads the database version from it, then registers
 * the remaining tables, initializes TcfgLanguages' parent relationships and indexes, and rewrites
 * matching TidxGroups rows so their Parameter holds a TalaMessageClasses ID. The string
 * constructor only records a version and leaves Tables null.
 */
using System;
using System.Data.Common;
using System.Linq;
using RaldeRen.DataAccessLayerMdb.Extentions;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    public class TableContainer
    {
        internal BaseTable ConnectionStartTable;

        private const string DBVersionField = "DBVersion";
        private const string GlobalField = "Global";

        public TableContainer(DbConnection connection)
        {
            // Must exist before any Add call; each table below is also constructed with this
            // container.
            this.Tables = new LazyTableDictionary(connection, this);

            this.Tables.Add(new TcfgSystem(this));
            var tcfgSystem = this.Tables.GetTable<TcfgSystem>();
            // The search value is the two constants joined by a pipe: Global|DBVersion.
            var versionRow = (Row<TcfgSystemColumns>)tcfgSystem.FindRowBySearchValue(GlobalField + "|" + DBVersionField);
            // CurrentVersion is get-only, so only a constructor can set it; it is filled before
            // the remaining tables are constructed.
            this.CurrentVersion = versionRow[TcfgSystemColumns.Value].ToString();


            this.Tables.Add(new TcfgLanguages(this));



            this.Tables.Add(new TidxGroups(this));


            this.Tables.Add(new TidxTexts(this));


            this.Tables.Add(new TalaGroups(this));

            this.Tables.Add(new TalaMessageClasses(this));


            this.Tables.Add(new TalaTypes(this));

            this.Tables.Add(new TalaMessages(this));

            this.Tables.Add(new TalaTypeValues(this));

            this.Tables.Add(new TalaMessageChannels(this));

            this.Tables.Add(new TalaMessageOutput(this));


            this.Tables.Add(new TlogCategories(this));


            this.Tables.Add(new TlogEvents(this));
       


            this.Tables.Add(new TchrArchives(this));

            this.Tables.Add(new TchrTrends(this));



            this.Tables.Add(new TusrBadPasswords(this));

            this.Tables.Add(new TusrUserGroups(this));

            this.Tables.Add(new TusrRights(this));

            this.Tables.Add(new TusrUsers(this));

            this.Tables.Add(new TusrGroupConnections(this));

            this.Tables.Add(new TusrConnections(this));


            this.Tables.Add(new TpdbUnitClasses(this));

            this.Tables.Add(new TpdbUnits(this));

            this.Tables.Add(new TpdbStructDefs(this));

            this.Tables.Add(new TpdbStructMembers(this));

            this.Tables.Add(new TpdbMultiplex(this));

            this.Tables.Add(new TpdbMultiplexStates(this));

            this.Tables.Add(new TpdbMultiplexOuts(this));

            this.Tables.Add(new TpdbMultiplexItems(this));

            this.Tables.Add(new TpdbMappingGroups(this));

            this.Tables.Add(new TpdbMappingStates(this));

            this.Tables.Add(new TpdbMappingOuts(this));

            this.Tables.Add(new TpdbMappingItems(this));

            this.Tables.Add(new TpdbDevices(this));

            this.Tables.Add(new TpdbItems(this));

            this.Tables.Add(new TpdbGroups(this));

            this.Tables.Add(new TpdbConnections(this));


            this.Tables.Add(new TrcpRecipe(this));

            this.Tables.Add(new TrcpRecipeMember(this));


            this.Tables.Add(new TpsvGroups(this));

            this.Tables.Add(new TpsvSupervisions(this));

            this.Tables.Add(new TcfgPlugInDependencies(this));
            this.Tables.Add(new TcfgPlugInPlaceHolders(this));
            this.Tables.Add(new TcfgServerProjects(this));
            this.Tables.Add(new TcfgPlugInSourceProjects(this));

            this.Tables.Add(new TidxFonts(this));
            this.Tables.Add(new TidxFontClasses(this));

            // Only the language table has its parent relationships initialized and indexes rebuilt
            // here, and it is kept in an internal property.
            this.TcfgLanguages = this.Tables.GetTable<TcfgLanguages>();
            this.TcfgLanguages.InitializeParentRelationShips();
            this.TcfgLanguages.RebuildIndexes();


            var tidxGroups = this.Tables.GetTable<TidxGroups>();
            var tmsgClasses = this.Tables.GetTable<TalaMessageClasses>();
            // Selects groups with Type -1 and Parameter 0 whose Name equals a message class Name
            // by ordinal comparison. Cells are parsed through ToString, so a null cell throws
            // NullReferenceException and a number outside Int16 range throws OverflowException.
            var joined = from tg in tidxGroups.Rows
                                       where Convert.ToInt16(tg[TidxGroupsColumns.Type].ToString()) == -1 &&
                                             Convert.ToInt16(tg[TidxGroupsColumns.Parameter].ToString()) == 0
                                       join tmc in tmsgClasses.Rows on tg[TidxGroupsColumns.Name].ToString() equals tmc[TalaMessageClassesColumns.Name].ToString()
                                       select new { GroupRow = tg, MessageRow = tmc };
            // Example: a group with Type -1, Parameter 0 and Name Alarm, plus a class named Alarm
            // with ID 7, ends with Type -10 and Parameter 7. If several classes share the name,
            // each pair is written and the last wins. Writes go through the row indexer and follow
            // its state rules.
            foreach (var pair in joined)
            {
                pair.GroupRow[TidxGroupsColumns.Type] = -10;
                pair.GroupRow[TidxGroupsColumns.Parameter] = pair.MessageRow[TalaMessageClassesColumns.ID];
            }
            // Indexes are rebuilt only after the loop, once every matched row holds its new
            // values.
            tidxGroups.RebuildIndexes();
            tmsgClasses.RebuildIndexes();
        }

        public TableContainer(string currentVersion)
        {
            // Leaves Tables and TcfgLanguages null, so no table can be looked up through this
            // container.
            this.CurrentVersion = currentVersion;
        }

        public LazyTableDictionary Tables { get; internal set; }
        public string CurrentVersion { get; }
        internal TcfgLanguages TcfgLanguages { get; set; }
    }
}

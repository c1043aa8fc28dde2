/*
 * Links each archive row's ID to two child tables: trend rows through their ArchiveID column, and
 * group rows through their Parameter column. The group link also names a second column, Type, with
 * the fixed string "-2". Both relationships are created on first access through their properties
 * and registered in ForeignCollection by the constructor. Their table lookups are set only in
 * InitializeChildRelationShips, and each lambda fetches its table from the container when it is
 * called.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
    public class TchrArchives : BaseTable<TchrArchivesColumns>
    {
        private RelationshipTchrArchivesTchrTrends foreignTchrTrends;

        private RelationshipTchrArchivesTidxGroupsColumns foreignTidxGroups;

        public TchrArchives(TableContainer tableContainer)
            : base(tableContainer)
        {
            this.ForeignCollection.Add(this.ForeignTchrTrends);
            this.ForeignCollection.Add(this.ForeignTidxGroups);
        }

        public TchrArchives.RelationshipTchrArchivesTchrTrends ForeignTchrTrends
        {
            get
            {
                if (this.foreignTchrTrends == null)
                {
                    this.foreignTchrTrends = new TchrArchives.RelationshipTchrArchivesTchrTrends();
                }

                return this.foreignTchrTrends;
            }
        }

        public TchrArchives.RelationshipTchrArchivesTidxGroupsColumns ForeignTidxGroups
        {
            get
            {
                if (this.foreignTidxGroups == null)
                {
                    this.foreignTidxGroups = new TchrArchives.RelationshipTchrArchivesTidxGroupsColumns();
                }

                return this.foreignTidxGroups;
            }
        }

        internal override void InitializeChildRelationShips()
        {
            this.ForeignTchrTrends.GetTableFunc = () => this.TableContainer.Tables.GetTable<TchrTrends>();
            this.ForeignTidxGroups.GetTableFunc = () => this.TableContainer.Tables.GetTable<TidxGroups>();
        }

        public class RelationshipTchrArchivesTchrTrends : BaseRowRelationShip<TchrArchivesColumns, TchrTrendsColumns>
        {
            public override TchrTrendsColumns ForeignColumn => TchrTrendsColumns.ArchiveID;
            public override TchrArchivesColumns PrimaryColumn => TchrArchivesColumns.ID;
        }

        public class RelationshipTchrArchivesTidxGroupsColumns : BaseRowRelationShip<TchrArchivesColumns, TidxGroupsColumns>
        {
            /// <summary>
            /// Pairs the group Type column with the fixed string "-2" in addition to the match of
            /// ID to Parameter.
            /// </summary>
            public override object SecondForeignValue => "-2";
            public override TidxGroupsColumns? SecondForeignColumn => TidxGroupsColumns.Type;
            public override TidxGroupsColumns ForeignColumn => TidxGroupsColumns.Parameter;
            public override TchrArchivesColumns PrimaryColumn => TchrArchivesColumns.ID;
        }
    }
}

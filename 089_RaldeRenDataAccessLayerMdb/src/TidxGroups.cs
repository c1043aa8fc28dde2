/*
 * Links this table's rows to child rows in two places, both matched through a ParentID column
 * against this table's ID. One is other rows of this same table; the other is TidxTexts rows. The
 * constructor adds both relationship objects to ForeignCollection. InitializeChildRelationShips
 * later gives each relationship a function that looks up its target table in the shared
 * TableContainer.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	public class TidxGroups : BaseTable<TidxGroupsColumns>
	{
		private RelationshipTidxGroupsTidxGroups foreignTidxGroups;
		private RelationshipTidxGroupsTidxTexts foreignTidxTexts;


		public TidxGroups(TableContainer tableContainer) : base(tableContainer) 
		{
			// Reading the property here creates the relationship, so the instance stored in
			// ForeignCollection is the same one InitializeChildRelationShips configures later.
			this.ForeignCollection.Add(this.ForeignTidxGroups);
			this.ForeignCollection.Add(this.ForeignTidxTexts);

		}

		public RelationshipTidxGroupsTidxGroups ForeignTidxGroups => this.foreignTidxGroups 
			?? (this.foreignTidxGroups = new RelationshipTidxGroupsTidxGroups());

		public RelationshipTidxGroupsTidxTexts ForeignTidxTexts => this.foreignTidxTexts 
			?? (this.foreignTidxTexts = new RelationshipTidxGroupsTidxTexts());

		internal override void InitializeChildRelationShips()
		{
			
			this.ForeignTidxGroups.GetTableFunc = () =>
			{
				var returnTable = TableContainer.Tables.GetTable<TidxGroups>();

				return returnTable;
			};

			this.ForeignTidxTexts.GetTableFunc = () =>
			{
				var returnTable = TableContainer.Tables.GetTable<TidxTexts>();

				return returnTable;
			};

						
		}


		/// <summary>
		/// Self-relationship: a row's ParentID holds another row's ID from this same table, which
		/// forms a parent-child tree.
		/// </summary>
		public class RelationshipTidxGroupsTidxGroups : BaseRowRelationShip<TidxGroupsColumns, TidxGroupsColumns>
		{
			public override TidxGroupsColumns ForeignColumn => TidxGroupsColumns.ParentID;

			public override TidxGroupsColumns PrimaryColumn => TidxGroupsColumns.ID;
		}

		public class RelationshipTidxGroupsTidxTexts : BaseRowRelationShip<TidxGroupsColumns, TidxTextsColumns>
		{
			public override TidxTextsColumns ForeignColumn => TidxTextsColumns.ParentID;

			public override TidxGroupsColumns PrimaryColumn => TidxGroupsColumns.ID;
		}
	}
}

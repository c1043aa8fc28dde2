/*
 * Wraps an item-adaptor row with no editable properties of its own and no edit dialogs.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;


	/// <summary>
	/// Represents an item adaptor
	/// </summary>
	public class ItemAdaptorNode : MelveLor.Development.DataRowObjectBase
	{
 		public ItemAdaptorNode(IDataPage dataPage ,DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		public override Type[] EditDialogTypes
		{
			get
			{
				// Null, not an empty array, so callers must test for null before using it.
				return null;
			}
		}
	}
}

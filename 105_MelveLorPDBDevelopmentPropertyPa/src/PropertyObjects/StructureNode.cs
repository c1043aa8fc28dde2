/*
 * Exposes a structure row's name, comment and offset-ordering flag as properties over DataRow
 * columns. Each setter writes its column before calling OnChanged. EditDialogTypes returns a fresh
 * single-page array on every get.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable]
	public class StructureNode : DataRowObjectBase
	{
		public StructureNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Structure) };
			}
		}

		/// <summary>
		/// Uses column Comment, whereas the alarm and group objects store their comments in Cmt.
		/// </summary>
		public string Comment
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "Comment"); }
			set { _dataRow["Comment"] = value; OnChanged(); }
		}

		public string Name
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "Name"); }
			set { _dataRow["Name"] = value; OnChanged(); }
		}

		public bool OrderByOffset
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "OrderByOffset"); }
			set { _dataRow["OrderByOffset"] = value; OnChanged();}
		}
	}
}

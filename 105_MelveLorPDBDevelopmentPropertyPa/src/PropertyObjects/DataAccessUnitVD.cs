/*
 * Specializes the unit row object by naming the unit-process edit dialog; the row's properties are
 * inherited unchanged from the base.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	[Serializable]
	public class DataAccessUnitVD : DataAccessUnitsRowObject
	{
		public DataAccessUnitVD(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}
		
		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.DataAccess.UnitProcess)};
			}
		}
	}
}

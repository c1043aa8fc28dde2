/*
 * Specializes the unit row object by naming the unit-language edit dialog; all data properties
 * come from the shared base class.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	[Serializable]
	public class DataAccessUnitLD : DataAccessUnitsRowObject 
	{
		public DataAccessUnitLD(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}
		
		public override  Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.DataAccess.UnitLanguage)};
			}
		}
	}
}

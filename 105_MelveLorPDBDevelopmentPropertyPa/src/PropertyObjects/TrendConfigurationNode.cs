/*
 * Exposes the trend configuration row to one edit dialog through a single FilePath property, whose
 * setter writes the DBPath column and then calls OnChanged.
 */
using System;
using System.Data;


namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	public class TrendConfigurationNode : MelveLor.Development.DataRowObjectBase 
	{
		public TrendConfigurationNode(IDataPage dataPage, DataRow dataRow)  : base (dataPage, dataRow)
		{
		}
		 
		public override System.Type[] EditDialogTypes 
		{
			get {return new Type[]{typeof(EditDialogs.Trend.Configuration)};}
		}

		//		<xs:element name="DBPath" type="xs:string"/>
		public string FilePath
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "DBPath");}				
			set
			{
				_dataRow["DBPath"] = value;
				OnChanged();
			}
		}
	}
}

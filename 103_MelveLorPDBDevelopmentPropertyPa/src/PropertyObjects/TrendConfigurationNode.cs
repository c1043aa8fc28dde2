/*
 * Presents a trend configuration row as a property object with two typed properties and plug-in
 * access to any column by name. Both typed properties sit on columns with different names,
 * FlushFileBuffers and DBPath. Every write goes to the row first and then raises OnChanged.
 */
using System;
using System.Linq;
using System.Data;

using MelveLor.Development;
using RaldeRen.Controls;
using MelveLor.PDB.Helper;
using RaldeRen.Development.PDB;


namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class TrendConfigurationNode : DataRowObjectBase, IPlugInDataRowExtension
    {
        public TrendConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        /// <summary>
        /// The trailing comma is allowed in a C# array initializer and adds no element, so two
        /// types are returned.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] 
                {
                    typeof(PropertyPages.EditDialogs.Trend.Configurations.Common), 
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common),
                };
            }
        }

        #region IPlugInDataRowExtension Member

        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();

            }

        }

        #endregion

        /// <summary>
        /// This reads and writes the "FlushFileBuffers" column, so the property name and the column
        /// name do not match.
        /// </summary>
        public bool BypassWindowsCashe
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "FlushFileBuffers"); }
            set { _dataRow["FlushFileBuffers"] = value; OnChanged(); }
        }

        // The members below are taken from 105's copy of this class; its pages use them.
		//		<xs:element name="DBPath" type="xs:string"/>
		public string FilePath
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "DBPath");}				
			// The setter writes "DBPath" before calling OnChanged, the same order as the other
			// properties.
			set
			{
				_dataRow["DBPath"] = value;
				OnChanged();
			}
		}
    }
}

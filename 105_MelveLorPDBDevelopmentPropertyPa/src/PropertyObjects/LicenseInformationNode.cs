/*
 * Presents the license cells of a project row, CN and CK, as LicenseCustomer and LicenseKey. It
 * also picks which license dialogs to offer based on the current project type.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	public class LicenseInformationNode : DataRowObjectBase
	{
		public LicenseInformationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
		}

		public override Type[] EditDialogTypes
		{
			get
			{
                // The project type is checked on every read, so the result follows the type at the
                // moment of asking. A RuntimeOnly project is offered only LicenseInformations;
                // every other type also gets LicenseSpecific.
                if (Project.ProjectInfo.ProjectType == ProjectTypes.RuntimeOnly)
                {
                    return new Type[] 
                    {
                        typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.LicenseInformations),
                    };
                }
                else
                {
				    return new Type[] 
				    {
                        typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.LicenseInformations),
                        typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.LicenseSpecific)
				    };
                }
			}
        }

        public string LicenseCustomer
        {
            // Both getters use a direct string cast, so the CN and CK cells must hold strings.
            // DBNull throws InvalidCastException.
            get { return (string)_dataRow["CN"]; }
            set { _dataRow["CN"] = value; OnChanged(); }
        }

        public string LicenseKey
        {
            get { return (string)_dataRow["CK"]; }
            set { _dataRow["CK"] = value; OnChanged(); }
        }
	}
}

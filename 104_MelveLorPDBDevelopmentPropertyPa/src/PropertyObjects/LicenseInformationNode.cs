/*
 * Exposes one license row of the project configuration as typed properties for the property pages,
 * and picks which edit dialogs show it. Each setter writes straight into the wrapped DataRow and
 * then calls the base OnChanged.
 */
using System;
using System.Data;
using SybeRen.PDB.Provider.Shared;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class LicenseInformationNode : DataRowObjectBase
    {
        public LicenseInformationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // Projects of the additional-database type get only the LicenseInformations
                // dialog. Every other project type also gets LicenseSpecific, so the list holds
                // one or two entries.
                if (((IProjectInfo)Project.ProjectInfo).ProjectType == ProjectTypes.StandardForProcessControl_AdditionalDatabase)
                {
                    return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.LicenseInformations) };
                }
                else
                {
                    return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.LicenseInformations),
                        typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.LicenseSpecific) };
                }
            }
        }

        public string LicenseCustomer
        {
            get
            {
                // This is a direct string cast, so a DBNull in column CN makes the getter throw
                // InvalidCastException instead of returning null; CK below behaves the same.
                return (string)this._dataRow["CN"];
            }
            set
            {
                this._dataRow["CN"] = value;
                OnChanged();
            }
        }

        public string LicenseKey
        {
            get
            {
                return (string)this._dataRow["CK"];
            }
            set
            {
                this._dataRow["CK"] = value;
                OnChanged();
            }
        }
    }
}

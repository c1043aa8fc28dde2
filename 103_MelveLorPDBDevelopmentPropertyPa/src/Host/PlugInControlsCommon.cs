using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Shared.PlugIn.Controls
{
    // The generic plug-in page of the shared project database library (SybeRen.PDB.Shared, 097),
    // which does not reference the studio's page base class (140); it is built here beside the
    // property objects that list it.

    /// <summary>
    /// The plug-in page of a node: whether the row comes from a plug-in project (external), is
    /// shared with plug-in projects, and from which source project. The plug-in system sets these
    /// values, so the page only shows them.
    /// </summary>
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        private readonly CheckBox chkExternal = new CheckBox { AutoSize = true, Enabled = false, Location = new Point(12, 12), Name = "chkExternal", Text = "External" };
        private readonly CheckBox chkShared = new CheckBox { AutoSize = true, Enabled = false, Location = new Point(12, 36), Name = "chkShared", Text = "Shared" };
        private readonly Label lblSourceProject = new Label { AutoSize = true, Location = new Point(12, 62), Name = "lblSourceProject" };

        public Common()
        {
            Controls.Add(chkExternal);
            Controls.Add(chkShared);
            Controls.Add(lblSourceProject);
        }

        public string Caption
        {
            get { return GetText("PlugIn"); }
        }

        public object DataSource
        {
            set
            {
                IPlugInDataRowExtension plugIn = value as IPlugInDataRowExtension;
                chkExternal.Checked = plugIn != null && (bool)plugIn.GetPlugInValue(PlugInHelper.ExternalColumn, false);
                chkShared.Checked = plugIn != null && (bool)plugIn.GetPlugInValue(PlugInHelper.SharedColumn, false);
                lblSourceProject.Text = plugIn == null ? string.Empty : CGlobal.GetStringValue(plugIn.GetPlugInValue(PlugInHelper.SourceProjectNameColumn, string.Empty));
            }
        }

        public void SaveData()
        {
        }
    }
}

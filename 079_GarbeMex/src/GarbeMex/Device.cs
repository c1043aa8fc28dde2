/*
 * Shows a dialog for creating or editing one device entry in the shared list
 * CoDeSysHelper._Devices, where _DeviceIndex selects the entry and -1 means a new one. The
 * constructor fills the communication type and collects the aliases and device types of the other
 * devices, then pre-fills the fields when editing. The user picks an XML export file, alias,
 * device type and namespace index. OK checks the input and writes a new DeviceItem back into the
 * list, so _DeviceIndex must be set before the form is constructed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.PDB.Helper;

namespace GarbeMex
{
    public partial class Device : Form
    {
        #region Variablen
        // OPC-UA Browser: Index der benutzten Zeilen
        private int[] usedLineIndexes;
        // Array mit Informationen über verwendete Aliase der OPC-UA-Browser
        private string[] usedAliases;
        // Array mit Informationen über verwendete Gerätetypen der OPC-UA-Browser
        private string[] usedDeviceTypes;
        #endregion

        #region csEigene Funktionen

        public Device()
        {
            InitializeComponent();

            MelveLor.Development.CText.LoadTexts(System.Reflection.Assembly.GetExecutingAssembly(), "GarbeMex.Resources.Texts", this);
            MelveLor.Development.CText.LoadTexts(this);

            // cbxType ends up with a single entry, and the same GetText call selects it again, so
            // SelectedItem matches the string that was added.
            cbxType.Items.Clear();

            cbxType.Items.Add(MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper.GetText("CoDeSysV3"));

            cbxType.SelectedItem = MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper.GetText("CoDeSysV3");

            // benutzte Indexe herausfinden
            DetermineUsedIndexes();

            // benutzte Aliase herausfinden
            DetermineUsedAliases();

            // benutzte Gerätearten herausfinden
            DetermineUsedDeviceType();

            // Falls das Gerät schon angelegt worden ist -> dessen Attribute werden übernommen
            if (MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._DeviceIndex != -1)
            {
                // Edit mode copies the stored values into the controls; lblFile shows only the
                // file name, while fileName keeps the full path for saving.
                DeviceItem actualDevice = MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._DeviceIndex];
                txtAlias.Text = actualDevice.Alias;
                // IndexOf returns -1 if the stored type is not in the list, which leaves the combo
                // box with no selection.
                cbxDeviceType.SelectedIndex = cbxDeviceType.Items.IndexOf(actualDevice.DeviceType);
                fileName = actualDevice.Filename;
                lblFile.Text = System.IO.Path.GetFileName(fileName);

                // A stored filename ending in "L" (for example ".xml") selects the CoDeSysV3 entry
                // again, the only item in cbxType.
                if (MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._DeviceIndex].Filename.ToUpper().EndsWith("L"))
                {
                    cbxType.SelectedItem = MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper.GetText("CoDeSysV3");
                }
            }

        }

        /// <summary>
        /// Alle verwendeten Aliase der anderen Geräte werden herausgefunden, und im Array usedAliases gespeichert
        /// </summary>
        private void DetermineUsedAliases()
        {
            // If the lookup throws, for example while no device is selected, the exception is
            // swallowed and actAlias keeps its empty default.
            try
            {
                DeviceItem actualDevice = MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._DeviceIndex];
                actAlias = actualDevice.Alias;
            }
            catch { }

            // Editing reserves one slot fewer, because the edited device's own alias is skipped.
            // Example: aliases A, B, C while editing B gives a two-slot array holding A and C.
            if (actAlias == "")
                usedAliases = new string[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices.Count];
            else
                usedAliases = new string[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices.Count - 1];
            int index = 0;
            foreach (DeviceItem loopDevice in MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices)
            {
                string alias = loopDevice.Alias;
                // Every alias equal to actAlias is skipped, so slots that are not filled stay
                // null.
                if (alias != actAlias)
                {
                    usedAliases[index] = alias;
                    index++;
                }
            }
        }

		/// <summary>
		/// Alle verwendeten Gerätearten der anderen Geräte werden herausgefunden, und im Array usedDeviceTypes gespeichert
		/// </summary>
		private void DetermineUsedDeviceType()
        {
            // Works like DetermineUsedAliases. A failed lookup leaves actDeviceType empty, which
            // reserves Count slots instead of Count - 1.
            try
            {
                DeviceItem actualDevice = MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._DeviceIndex];
                actDeviceType = actualDevice.DeviceType;
            }
            catch { }

            if (actDeviceType == "")
                usedDeviceTypes = new string[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices.Count];
            else
                usedDeviceTypes = new string[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices.Count - 1];
            int index = 0;
            foreach (DeviceItem loopDevice in MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices)
            {
                string deviceType = loopDevice.DeviceType;
                if (deviceType != actDeviceType)
                {
                    usedDeviceTypes[index] = deviceType;
                    index++;
                }
            }
        }

        /// <summary>
        /// Das Array usedLineIndexes für die benutzten Indexe anlegen
        /// </summary>
        private void DetermineUsedIndexes()
        {
            // The fetched device is discarded. The array size depends only on actLineIndex, and
            // its entries keep the default 0.
            try
            {
                DeviceItem actualDevice = MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._DeviceIndex];
            }
            catch { }

            if (actLineIndex == -1)
                usedLineIndexes = new int[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices.Count];
            else
                usedLineIndexes = new int[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices.Count - 1];
        }

        #endregion

        #region Eigenschaften
        /// <summary>
        /// Field initializers run before the constructor body, so these defaults are in place when
        /// the Determine methods read them.
        /// </summary>
        private string fileName = "";
        private int actLineIndex = -1;

        private string actAlias = "";

        private string actDeviceType = "";
        #endregion Eigenschaften

        private void btnOk_Click(object sender, EventArgs e)
        {
            bool alias = true;
            bool okKlick = false;

            // Resetting to None keeps the modal dialog open when a check below fails. Only a fully
            // valid input reaches the OK result at the end.
            DialogResult = DialogResult.None;

            // Compares against every device except the one being edited, so keeping an unchanged
            // alias is allowed.
            for (int i = 0; i < MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices.Count; i++)
            {
                if ((i != MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._DeviceIndex) && (MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices[i].Alias == txtAlias.Text))
                    alias = false;
            }

            // Only the first failing check is reported, in this order: alias in use, empty alias,
            // no file chosen, no device type.
            if (!alias)
            {
                MessageBox.Show(MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper.GetTextParams("AliasInUse", new object[] { txtAlias.Text }));
            }
            else if (txtAlias.Text == "")
            {
                MessageBox.Show(MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper.GetText("AliasEmpty"));
            }
            else if (lblFile.Text == "")
            {
                MessageBox.Show(MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper.GetText("FileEmpty"));
            }
            else if (cbxDeviceType.Text == "")
            {
                MessageBox.Show(MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper.GetText("LineEmpty"));
            }
            else
            {
                okKlick = true;
            }

            if (okKlick)
            {
                DeviceItem device = new DeviceItem();
                device.Alias = txtAlias.Text;
                device.Filename = fileName;
                device.DeviceType = cbxDeviceType.SelectedItem.ToString();
                // The namespace index is stored as the raw text from the box, which defaults to
                // "4".
                device.NamespaceIndex = txtNamespaceIndex.Text;

                // -1 appends a new entry; otherwise the edited entry is replaced by a new object
                // in place.
                if (MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._DeviceIndex == -1) // neues Device anlegen?
                {
                    MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices.Add(device);
                }
                else // bearbeiten
                {
                    MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._Devices[MelveLor.CoDeSysOPCUA.Brw.CoDeSysHelper._DeviceIndex] = device;
                }
                DialogResult = DialogResult.OK;
            }
        }

        private void btnFile_Click(object sender, EventArgs e)
        {
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "XML-Files (*.xml)|*.xml";
            try
            {
                // Presets the dialog from the current path, for example C:\proj\a.xml gives the
                // folder C:\proj and the name a.xml. If the path has no backslash, LastIndexOf
                // returns -1 and Substring throws, so the dialog keeps its defaults.
                openFileDialog.InitialDirectory = fileName.Substring(0, fileName.LastIndexOf('\\'));
                openFileDialog.FileName = fileName.Substring(fileName.LastIndexOf('\\') + 1);
            }
            catch { }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Only a confirmed choice replaces fileName. Cancel keeps the previous file.
                fileName = openFileDialog.FileName;
                lblFile.Text = System.IO.Path.GetFileName(fileName);
            }
        }

        /// <summary>
        /// Gives live feedback only: red means the text matches another device's alias from
        /// usedAliases. btnOk_Click checks again against the list itself.
        /// </summary>
        private void txtAlias_TextChanged(object sender, EventArgs e)
        {
            foreach (string loopAlias in usedAliases)
            {
                if (loopAlias == txtAlias.Text)
                {
                    txtAlias.ForeColor = Color.Red;
                    return;
                }
            }
            txtAlias.ForeColor = Color.Black;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Looks first for the German help file, then for the English one, both under
            // DriversPath. If neither exists, the click does nothing.
            string helpFile = MelveLor.PDB.Helper.RaldeRenInfoHelper.RaldeRenInfo.DriversPath + "\\MelveLor\\LogicAndMotionV3\\2.0\\LogicAndMotionV3.chm";
            if (System.IO.File.Exists(helpFile) == true)
                Help.ShowHelp(this, helpFile, HelpNavigator.Topic, "10_Browser.htm");
            else
            {
                helpFile = MelveLor.PDB.Helper.RaldeRenInfoHelper.RaldeRenInfo.DriversPath + "\\MelveLor\\LogicAndMotionV3\\2.0\\LogicAndMotionV3_EN.chm";
                if (System.IO.File.Exists(helpFile) == true)
                    Help.ShowHelp(this, helpFile, HelpNavigator.Topic, "10_Browser.htm");
            }
        }

        private void cbxDeviceType_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every typed character is discarded, so the editable combo box can only take a listed
            // type. Picking from the list or using the arrow keys still works, since those keys do
            // not raise KeyPress.
            e.Handled = true;
        }
    }
}

/*
 * A user control of checkboxes that turns the trace flags of an OPC channel on or off. Assigning
 * an OPCChannelNode to DataSource does three things in order. It hooks the DriverHelper events,
 * fills each checkbox from DriverHelper.ReadParameter using the config value that DialogsHelper
 * finds for that box, and only then attaches the CheckedChanged handlers, so loading never writes
 * back. After that, every click is written straight to DriverHelper.AddParameter, and the node's
 * ApplyChanges runs when focus leaves the control or when loading changed the configuration XML. A
 * DriverChanged event writes all current box states again, and disposal unhooks the handlers and
 * disposes the DriverHelper instance.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1FlexGrid;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.XMLConstants;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    /// <summary>
    /// This control defines the trace portion of the OPC driver channel 
    /// settings dialog.
    /// </summary>
    public class Traces : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Channel node bound through DataSource. It stays null until a value of type
        /// OPCChannelNode is assigned, and SaveData does nothing while it is null.
        /// </summary>
        private OPCChannelNode _opc = null;
        /// <summary>
        /// The checkboxes are created, tagged and placed by InitializeComponent. The loops below
        /// reach them through the Controls collection, not through these field names, so a new box
        /// is picked up by loading and saving once it is added to Controls.
        /// </summary>
        private System.Windows.Forms.CheckBox chkIOPCItemMgtOn;
        private System.Windows.Forms.CheckBox chkIEnumOPCItemAttributesOn;
        private System.Windows.Forms.CheckBox chkIOPCPublicGroupStateMgtOn;
        private System.Windows.Forms.CheckBox chkIOPCGroupStateMgtOn;
        private System.Windows.Forms.CheckBox chkIOPCSyncIOOn;
        private System.Windows.Forms.CheckBox chkIOPCItemPropertiesOn;
        private System.Windows.Forms.CheckBox chkIOPCCommonOn;
        private System.Windows.Forms.CheckBox chkIPersistFileOn;
        private System.Windows.Forms.CheckBox chkIOPCServerPublicGroupsOn;
        private System.Windows.Forms.CheckBox chkIOPCServerOn;
        private System.Windows.Forms.CheckBox chkIConnectionPointContainerOn;
        private System.Windows.Forms.CheckBox chkIOPCAsyncIOOn;
        private System.Windows.Forms.CheckBox chkIOPCDataCallbackOn;
        private System.Windows.Forms.CheckBox chkIOPCAdviseSinkOn;
        private System.Windows.Forms.CheckBox chkIVWOPCSimIOOn;
        private System.Windows.Forms.CheckBox chkIVWOPCItemStructOn;
        private System.Windows.Forms.CheckBox chkIVWOPCCfgServerOn;
        private System.Windows.Forms.CheckBox chkICallrServerOn;
        private System.Windows.Forms.CheckBox chkICallrProgramGroupOn;
        private System.Windows.Forms.CheckBox chkICallrItemConfigOn;
        private System.Windows.Forms.CheckBox chkICallrItemMgtOn;
        private System.Windows.Forms.CheckBox chkICallrProgramOn;
        private System.Windows.Forms.CheckBox chkIDataObjectOn;
        private System.Windows.Forms.CheckBox chkIOPCAsyncIO2On;
        private System.Windows.Forms.CheckBox chkPLCWriteOn;
        private System.Windows.Forms.CheckBox chkPLCReadOn;
        private System.Windows.Forms.CheckBox chkInitPLCHeaderOn;
        private System.Windows.Forms.CheckBox chkInitPortOn;
        private System.Windows.Forms.CheckBox chkInitItemsOn;
        private System.Windows.Forms.CheckBox chkIOPCShutdownOn;
        /// <summary>
        /// Created inside the components container, so it is disposed together with that container
        /// in Dispose.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox chkIOPCBrowseServerAddressSpaceOn;
        /// <summary>
        /// Designer-owned container. Dispose releases it only after the CheckedChanged handlers and
        /// DriverHelper hooks have been removed.
        /// </summary>
        private IContainer components;

        //-----constructor
        #region Traces
        /// <summary>
        /// The constructor.
        /// </summary>
        public Traces()
        {
            // Builds the checkboxes and adds them to Controls. It must run before anything that
            // walks Controls, otherwise those loops find nothing.
            InitializeComponent();

            // Both this call and CreateEvents have empty bodies, so no CheckedChanged handler
            // exists until DataSource is set.
            InitTagProperties();
            CreateEvents();
        }
        #endregion

        //-----control events
        #region CreateEvents
        /// <summary>
        /// Creates needed events in the dialog.
        /// </summary>
        private void CreateEvents()
        {
        }
        #endregion

        #region DeleteEvents
        /// <summary>
        /// Deletes events in the dialog.
        /// </summary>
        private void DeleteEvents()
        {
            // Only the CheckedChanged handlers are removed here; the DriverHelper subscriptions
            // are removed separately in DeleteManageData.
            DeleteGridRefreshEvents();
        }
        #endregion

        #region DisposeObjects
        /// <summary>
        /// Dispose all objects in the dialog.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            // Runs only on explicit disposal; with disposing false neither the handlers nor
            // DriverHelper are touched.
            if (disposing)
            {
                DeleteEvents();
                // Besides removing this control's subscriptions, this also disposes
                // DriverHelper.Instance.
                DeleteManageData();
            }
        }
        #endregion

        //Disables controls in this dialog if a keyword is set in parameter DisabledInWizards (Settings.xml)
        #region SetControlsDisabled
        internal void SetControlsDisabled(string[] disableControls)
        {
            // Each string must equal one of the case labels exactly, including letter case;
            // strings that match no label are skipped and a null array throws as soon as foreach
            // starts. Only Enabled changes, so a disabled box keeps its loaded Checked value and
            // is still loaded and written by the loops over Controls.
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "ICallrItemConfigOn":
                        chkICallrItemConfigOn.Enabled = false;
                        break;
                    case "ICallrItemMgtOn":
                        chkICallrItemMgtOn.Enabled = false;
                        break;
                    case "ICallrProgramGroupOn":
                        chkICallrProgramGroupOn.Enabled = false;
                        break;
                    case "ICallrProgramOn":
                        chkICallrProgramOn.Enabled = false;
                        break;
                    case "chkICallrServerOn":
                        chkICallrServerOn.Enabled = false;
                        break;
                    case "chkIConnectionPointContainerOn":
                        chkIConnectionPointContainerOn.Enabled = false;
                        break;
                    case "chkIDataObjectOn":
                        chkIDataObjectOn.Enabled = false;
                        break;
                    case "chkIEnumOPCItemAttributesOn":
                        chkIEnumOPCItemAttributesOn.Enabled = false;
                        break;
                    case "chkInitItemsOn":
                        chkInitItemsOn.Enabled = false;
                        break;
                    case "chkInitPLCHeaderOn":
                        chkInitPLCHeaderOn.Enabled = false;
                        break;
                    case "chkInitPortOn":
                        chkInitPortOn.Enabled = false;
                        break;
                    case "chkIOPCAdviseSinkOn":
                        chkIOPCAdviseSinkOn.Enabled = false;
                        break;
                    case "chkIOPCAsyncIO2On":
                        chkIOPCAsyncIO2On.Enabled = false;
                        break;
                    case "chkIOPCAsyncIOOn":
                        chkIOPCAsyncIOOn.Enabled = false;
                        break;
                    case "chkIOPCCommonOn":
                        chkIOPCCommonOn.Enabled = false;
                        break;
                    case "chkIOPCDataCallbackOn":
                        chkIOPCDataCallbackOn.Enabled = false;
                        break;
                    case "chkIOPCGroupStateMgtOn":
                        chkIOPCGroupStateMgtOn.Enabled = false;
                        break;
                    case "chkIOPCItemMgtOn":
                        chkIOPCItemMgtOn.Enabled = false;
                        break;
                    case "chkIOPCItemPropertiesOn":
                        chkIOPCItemPropertiesOn.Enabled = false;
                        break;
                    case "chkIOPCPublicGroupStateMgtOn":
                        chkIOPCPublicGroupStateMgtOn.Enabled = false;
                        break;
                    case "chkIOPCServerOn":
                        chkIOPCServerOn.Enabled = false;
                        break;
                    case "chkIOPCServerPublicGroupsOn":
                        chkIOPCServerPublicGroupsOn.Enabled = false;
                        break;
                    case "chkIOPCShutdownOn":
                        chkIOPCShutdownOn.Enabled = false;
                        break;
                    case "chkIOPCSyncIOOn":
                        chkIOPCSyncIOOn.Enabled = false;
                        break;
                    case "chkIPersistFileOn":
                        chkIPersistFileOn.Enabled = false;
                        break;
                    case "chkIVWOPCCfgServerOn":
                        chkIVWOPCCfgServerOn.Enabled = false;
                        break;
                    case "chkIVWOPCItemStructOn":
                        chkIVWOPCItemStructOn.Enabled = false;
                        break;
                    case "chkIVWOPCSimIOOn":
                        chkIVWOPCSimIOOn.Enabled = false;
                        break;
                    case "chkPLCReadOn":
                        chkPLCReadOn.Enabled = false;
                        break;
                    case "chkPLCWriteOn":
                        chkPLCWriteOn.Enabled = false;
                        break;
                }
            }
        }
        #endregion

        #region SetControlsInvisible
        /// <summary>
        /// Matches strings the same way as SetControlsDisabled but hides the box. A hidden box
        /// stays in Controls, so DataSource still loads it and Instance_DriverChanged still writes
        /// its state.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string s in InvisibleControls)
            {
                switch (s)
                {
                    case "ICallrItemConfigOn":
                        chkICallrItemConfigOn.Visible = false;
                        break;
                    case "ICallrItemMgtOn":
                        chkICallrItemMgtOn.Visible = false;
                        break;
                    case "ICallrProgramGroupOn":
                        chkICallrProgramGroupOn.Visible = false;
                        break;
                    case "ICallrProgramOn":
                        chkICallrProgramOn.Visible = false;
                        break;
                    case "chkICallrServerOn":
                        chkICallrServerOn.Visible = false;
                        break;
                    case "chkIConnectionPointContainerOn":
                        chkIConnectionPointContainerOn.Visible = false;
                        break;
                    case "chkIDataObjectOn":
                        chkIDataObjectOn.Visible = false;
                        break;
                    case "chkIEnumOPCItemAttributesOn":
                        chkIEnumOPCItemAttributesOn.Visible = false;
                        break;
                    case "chkInitItemsOn":
                        chkInitItemsOn.Visible = false;
                        break;
                    case "chkInitPLCHeaderOn":
                        chkInitPLCHeaderOn.Visible = false;
                        break;
                    case "chkInitPortOn":
                        chkInitPortOn.Visible = false;
                        break;
                    case "chkIOPCAdviseSinkOn":
                        chkIOPCAdviseSinkOn.Visible = false;
                        break;
                    case "chkIOPCAsyncIO2On":
                        chkIOPCAsyncIO2On.Visible = false;
                        break;
                    case "chkIOPCAsyncIOOn":
                        chkIOPCAsyncIOOn.Visible = false;
                        break;
                    case "chkIOPCCommonOn":
                        chkIOPCCommonOn.Visible = false;
                        break;
                    case "chkIOPCDataCallbackOn":
                        chkIOPCDataCallbackOn.Visible = false;
                        break;
                    case "chkIOPCGroupStateMgtOn":
                        chkIOPCGroupStateMgtOn.Visible = false;
                        break;
                    case "chkIOPCItemMgtOn":
                        chkIOPCItemMgtOn.Visible = false;
                        break;
                    case "chkIOPCItemPropertiesOn":
                        chkIOPCItemPropertiesOn.Visible = false;
                        break;
                    case "chkIOPCPublicGroupStateMgtOn":
                        chkIOPCPublicGroupStateMgtOn.Visible = false;
                        break;
                    case "chkIOPCServerOn":
                        chkIOPCServerOn.Visible = false;
                        break;
                    case "chkIOPCServerPublicGroupsOn":
                        chkIOPCServerPublicGroupsOn.Visible = false;
                        break;
                    case "chkIOPCShutdownOn":
                        chkIOPCShutdownOn.Visible = false;
                        break;
                    case "chkIOPCSyncIOOn":
                        chkIOPCSyncIOOn.Visible = false;
                        break;
                    case "chkIPersistFileOn":
                        chkIPersistFileOn.Visible = false;
                        break;
                    case "chkIVWOPCCfgServerOn":
                        chkIVWOPCCfgServerOn.Visible = false;
                        break;
                    case "chkIVWOPCItemStructOn":
                        chkIVWOPCItemStructOn.Visible = false;
                        break;
                    case "chkIVWOPCSimIOOn":
                        chkIVWOPCSimIOOn.Visible = false;
                        break;
                    case "chkPLCReadOn":
                        chkPLCReadOn.Visible = false;
                        break;
                    case "chkPLCWriteOn":
                        chkPLCWriteOn.Visible = false;
                        break;
                }
            }
        }
        #endregion

        //-----properties
        #region IPropertyDialog members
        /// <summary>
        /// The title of the group box.
        /// </summary>
        public string Caption
        {
            // Read-only; each access calls GetText again, so nothing is cached in this control.
            get { return GetText("grpTraces"); }
        }

        /// <summary>
        /// The data to work with.
        /// </summary>
        public object DataSource
        {
            // Write-only. Assigning anything that is not an OPCChannelNode, including null, sets
            // _opc to null and returns without touching the checkboxes or DriverHelper.
            set
            {
                _opc = value as OPCChannelNode;
                if (_opc != null)
                {
                    // Subscribes this control to DriverHelper's SetDefaultValues and DriverChanged
                    // events on every assignment of a non-null node. The InnerXml text captured
                    // next is the snapshot compared after loading.
                    CreateManageData();
                    //Check if something has been changed
                    string oldData = _opc.OpcConfiguration.InnerXml;
                    // The handlers must be off while boxes are filled: setting Checked raises
                    // CheckedChanged, and CheckBoxChanged would then write each value back through
                    // AddParameter during loading.
                    DeleteGridRefreshEvents();
                    // Runs while the handlers are detached; its body is empty.
                    InitMe();

                    // Only direct children are visited, and the exact type test skips any class
                    // derived from CheckBox.
                    foreach (System.Windows.Forms.Control ctrlItem in this.Controls)
                    {
                        if (ctrlItem.GetType() == typeof(System.Windows.Forms.CheckBox))
                        {
                            CheckBox chkBox = ctrlItem as CheckBox;
                            // A box for which GetConfigValue returns null keeps its designer
                            // state, which is unchecked because the designer code never sets
                            // Checked.
                            ConfigValue configValue = DialogsHelper.GetConfigValue(chkBox);
                            if (configValue != null)
                            {
                                // ReadParameter gets "0" as its default value, and
                                // GetCheckBoxValue maps the returned text to the bool assigned to
                                // Checked.
                                chkBox.Checked = DriverHelper.Instance.GetCheckBoxValue(
                                    DriverHelper.Instance.ReadParameter(configValue.Section, configValue.Entry, "0", true));
                            }
                        }
                    }
                    // Reattached only after every box is filled, so clicks from now on reach
                    // CheckBoxChanged. Because DeleteGridRefreshEvents ran first, repeated
                    // DataSource assignments do not stack a second handler on a box.
                    CreateGridRefreshEvents();
                    //Refresh only if something has been changed
                    if (oldData != _opc.OpcConfiguration.InnerXml)
                    {
                        // Reached only when loading altered the channel's configuration XML text.
                        // If the InnerXml strings are equal, ApplyChanges is not called here.
                        SaveData();
                    }
                }
            }
        }

        /// <summary>
        /// Saves data, old style, should be avoided!
        /// </summary>
        public void SaveData()
        {
            // Without a bound node this is a no-op, so OnLeave does nothing before DataSource is
            // set.
            if (_opc != null)
            {
                _opc.ApplyChanges();
            }
        }
        #endregion

        //-----InitVariables
        #region InitTagProperties
        private void InitTagProperties()
        {
        }
        #endregion

        #region InitMe
        private void InitMe()
        {
        }
        #endregion

        #region OnLeave
        //-----events
        /// <summary>
        /// The focus was changed, save data.
        /// </summary>
        /// <param name="e">event argument</param>
        protected override void OnLeave(EventArgs e)
        {
            // Saving comes before the base call, so the node's changes are applied before any
            // Leave handlers attached to this control are raised.
            SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region Enable_Disable_GridRefreshEvent
        /// <summary>
        /// Attaches CheckBoxChanged to every direct CheckBox child. Calling this twice without
        /// DeleteGridRefreshEvents in between would attach the handler twice, and each click would
        /// then be written twice.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            foreach (System.Windows.Forms.Control ctrlItem in this.Controls)
            {
                if (ctrlItem.GetType() == typeof(System.Windows.Forms.CheckBox))
                {
                    CheckBox cb = ctrlItem as CheckBox;
                    if (cb != null) cb.CheckedChanged += new EventHandler(CheckBoxChanged);
                }
            }
        }

        /// <summary>
        /// A new delegate for the same method on the same instance compares equal to the attached
        /// one, so -= detaches it. Removing a handler that was never attached does nothing.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            foreach (System.Windows.Forms.Control ctrlItem in this.Controls)
            {
                if (ctrlItem.GetType() == typeof(System.Windows.Forms.CheckBox))
                {
                    CheckBox cb = ctrlItem as CheckBox;
                    if (cb != null) cb.CheckedChanged -= new EventHandler(CheckBoxChanged);
                }
            }
        }
        #endregion

        #region CheckBoxChanged

        /// <summary>
        /// Writes a box's new state immediately through AddParameter, under the section and entry
        /// that GetConfigValue returns for it. ApplyChanges is not called here; that waits for
        /// OnLeave.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                ConfigValue configValue = DialogsHelper.GetConfigValue(chkBox);
                // Boxes without a config value are ignored, so clicking them changes nothing in
                // DriverHelper.
                if (configValue != null)
                {
                    DriverHelper.Instance.AddParameter(configValue.Section, configValue.Entry, DriverHelper.Instance.GetCheckBoxValue(chkBox), true);
                }
            }
        }
        #endregion

        // Manage DriverHelper data

        #region CreateManageData
        private void CreateManageData()
        {
            // The matching removals are in DeleteManageData, which runs only on disposal.
            DriverHelper.Instance.SetDefaultValues += new EventHandler(Instance_SetDefaultValues);
            DriverHelper.Instance.DriverChanged += new EventHandler(Instance_DriverChanged);
        }
        #endregion
        #region DeleteManageData
        /// <summary>
        /// Does nothing when Instance is null. Otherwise both handlers are removed before the
        /// instance is disposed, so the handlers are gone from the object before disposal.
        /// </summary>
        private void DeleteManageData()
        {
            if (DriverHelper.Instance != null)
            {
                DriverHelper.Instance.SetDefaultValues -= new EventHandler(Instance_SetDefaultValues);
                DriverHelper.Instance.DriverChanged -= new EventHandler(Instance_DriverChanged);
                DriverHelper.Instance.Dispose();
            }
        }
        #endregion

        #region Instance_SetDefaultValues
        /// <summary>
        /// Takes no action, so a SetDefaultValues event leaves the checkboxes and the stored
        /// parameters as they are.
        /// </summary>
        private void Instance_SetDefaultValues(object sender, EventArgs e)
        {
            //do nothing
        }
        #endregion

        #region Instance_DriverChanged
        /// <summary>
        /// Unlike DataSource, this reads nothing: it writes every box's current Checked state
        /// through AddParameter again, so the states on screen are stored again after the driver
        /// changes.
        /// </summary>
        private void Instance_DriverChanged(object sender, EventArgs e)
        {
            //the driver has changed, so we have to load our parameters new (because name has changed, e.g. in multi channel declaration!)
            //---------
            foreach (System.Windows.Forms.Control ctrlItem in this.Controls)
            {
                // Uses the same exact-type filter and config-value lookup as loading, so it covers
                // exactly the boxes that DataSource filled.
                if (ctrlItem.GetType() == typeof(System.Windows.Forms.CheckBox))
                {
                    CheckBox chkBox = ctrlItem as CheckBox;
                    if (chkBox != null)
                    {
                        ConfigValue configValue = DialogsHelper.GetConfigValue(chkBox);
                        if (configValue != null)
                        {
                            // The CheckedChanged handlers stay attached during this loop, but
                            // writing a parameter does not change Checked, so no CheckedChanged
                            // events are raised.
                            DriverHelper.Instance.AddParameter(configValue.Section, configValue.Entry, DriverHelper.Instance.GetCheckBoxValue(chkBox), true);
                        }
                    }
                }
            }
        }
        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Handlers and DriverHelper hooks are released first, then components, then the base
            // class; with disposing false, only base.Dispose does any work.
            DisposeObjects(disposing);
            if( disposing )
            {
                if(components != null)
                {
                    // This also disposes toolTip, which was created inside this container.
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkIOPCItemMgtOn = new System.Windows.Forms.CheckBox();
            this.chkIEnumOPCItemAttributesOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCPublicGroupStateMgtOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCGroupStateMgtOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCSyncIOOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCItemPropertiesOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCCommonOn = new System.Windows.Forms.CheckBox();
            this.chkIPersistFileOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCServerPublicGroupsOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCServerOn = new System.Windows.Forms.CheckBox();
            this.chkIConnectionPointContainerOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCAsyncIOOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCDataCallbackOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCAdviseSinkOn = new System.Windows.Forms.CheckBox();
            this.chkIVWOPCSimIOOn = new System.Windows.Forms.CheckBox();
            this.chkIVWOPCItemStructOn = new System.Windows.Forms.CheckBox();
            this.chkIVWOPCCfgServerOn = new System.Windows.Forms.CheckBox();
            this.chkICallrServerOn = new System.Windows.Forms.CheckBox();
            this.chkICallrProgramGroupOn = new System.Windows.Forms.CheckBox();
            this.chkICallrItemConfigOn = new System.Windows.Forms.CheckBox();
            this.chkICallrItemMgtOn = new System.Windows.Forms.CheckBox();
            this.chkICallrProgramOn = new System.Windows.Forms.CheckBox();
            this.chkIDataObjectOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCAsyncIO2On = new System.Windows.Forms.CheckBox();
            this.chkPLCWriteOn = new System.Windows.Forms.CheckBox();
            this.chkPLCReadOn = new System.Windows.Forms.CheckBox();
            this.chkInitPLCHeaderOn = new System.Windows.Forms.CheckBox();
            this.chkInitPortOn = new System.Windows.Forms.CheckBox();
            this.chkInitItemsOn = new System.Windows.Forms.CheckBox();
            this.chkIOPCShutdownOn = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chkIOPCBrowseServerAddressSpaceOn = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkIOPCItemMgtOn
            // 
            this.chkIOPCItemMgtOn.AutoSize = true;
            this.chkIOPCItemMgtOn.Location = new System.Drawing.Point(3, 195);
            this.chkIOPCItemMgtOn.Name = "chkIOPCItemMgtOn";
            this.chkIOPCItemMgtOn.Size = new System.Drawing.Size(95, 17);
            this.chkIOPCItemMgtOn.TabIndex = 21;
            this.chkIOPCItemMgtOn.TabStop = false;
            this.chkIOPCItemMgtOn.Tag = "VWOPC/Trace/OPC/IOPCItemMgtOn";
            this.chkIOPCItemMgtOn.Text = "_IOPCItemMgt";
            this.chkIOPCItemMgtOn.UseVisualStyleBackColor = true;
            // 
            // chkIEnumOPCItemAttributesOn
            // 
            this.chkIEnumOPCItemAttributesOn.AutoSize = true;
            this.chkIEnumOPCItemAttributesOn.Location = new System.Drawing.Point(3, 178);
            this.chkIEnumOPCItemAttributesOn.Name = "chkIEnumOPCItemAttributesOn";
            this.chkIEnumOPCItemAttributesOn.Size = new System.Drawing.Size(148, 17);
            this.chkIEnumOPCItemAttributesOn.TabIndex = 20;
            this.chkIEnumOPCItemAttributesOn.Tag = "VWOPC/Trace/OPC/IEnumOPCItemAttributesOn";
            this.chkIEnumOPCItemAttributesOn.Text = "_IEnumOPCItemAttributes";
            this.chkIEnumOPCItemAttributesOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCPublicGroupStateMgtOn
            // 
            this.chkIOPCPublicGroupStateMgtOn.AutoSize = true;
            this.chkIOPCPublicGroupStateMgtOn.Location = new System.Drawing.Point(3, 160);
            this.chkIOPCPublicGroupStateMgtOn.Name = "chkIOPCPublicGroupStateMgtOn";
            this.chkIOPCPublicGroupStateMgtOn.Size = new System.Drawing.Size(158, 17);
            this.chkIOPCPublicGroupStateMgtOn.TabIndex = 19;
            this.chkIOPCPublicGroupStateMgtOn.Tag = "VWOPC/Trace/OPC/IOPCPublicGroupStateMgtOn";
            this.chkIOPCPublicGroupStateMgtOn.Text = "_IOPCPublicGroupStateMgt";
            this.chkIOPCPublicGroupStateMgtOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCGroupStateMgtOn
            // 
            this.chkIOPCGroupStateMgtOn.AutoSize = true;
            this.chkIOPCGroupStateMgtOn.Location = new System.Drawing.Point(3, 142);
            this.chkIOPCGroupStateMgtOn.Name = "chkIOPCGroupStateMgtOn";
            this.chkIOPCGroupStateMgtOn.Size = new System.Drawing.Size(129, 17);
            this.chkIOPCGroupStateMgtOn.TabIndex = 18;
            this.chkIOPCGroupStateMgtOn.Tag = "VWOPC/Trace/OPC/IOPCGroupStateMgtOn";
            this.chkIOPCGroupStateMgtOn.Text = "_IOPCGroupStateMgt";
            this.chkIOPCGroupStateMgtOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCSyncIOOn
            // 
            this.chkIOPCSyncIOOn.AutoSize = true;
            this.chkIOPCSyncIOOn.Location = new System.Drawing.Point(3, 124);
            this.chkIOPCSyncIOOn.Name = "chkIOPCSyncIOOn";
            this.chkIOPCSyncIOOn.Size = new System.Drawing.Size(92, 17);
            this.chkIOPCSyncIOOn.TabIndex = 17;
            this.chkIOPCSyncIOOn.Tag = "VWOPC/Trace/OPC/IOPCSyncIOOn";
            this.chkIOPCSyncIOOn.Text = "_IOPCSyncIO";
            this.chkIOPCSyncIOOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCItemPropertiesOn
            // 
            this.chkIOPCItemPropertiesOn.AutoSize = true;
            this.chkIOPCItemPropertiesOn.Location = new System.Drawing.Point(3, 106);
            this.chkIOPCItemPropertiesOn.Name = "chkIOPCItemPropertiesOn";
            this.chkIOPCItemPropertiesOn.Size = new System.Drawing.Size(124, 17);
            this.chkIOPCItemPropertiesOn.TabIndex = 16;
            this.chkIOPCItemPropertiesOn.Tag = "VWOPC/Trace/OPC/IOPCItemPropertiesOn";
            this.chkIOPCItemPropertiesOn.Text = "_IOPCItemProperties";
            this.chkIOPCItemPropertiesOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCCommonOn
            // 
            this.chkIOPCCommonOn.AutoSize = true;
            this.chkIOPCCommonOn.Location = new System.Drawing.Point(3, 88);
            this.chkIOPCCommonOn.Name = "chkIOPCCommonOn";
            this.chkIOPCCommonOn.Size = new System.Drawing.Size(98, 17);
            this.chkIOPCCommonOn.TabIndex = 15;
            this.chkIOPCCommonOn.Tag = "VWOPC/Trace/OPC/IOPCCommonOn";
            this.chkIOPCCommonOn.Text = "_IOPCCommon";
            this.chkIOPCCommonOn.UseVisualStyleBackColor = true;
            // 
            // chkIPersistFileOn
            // 
            this.chkIPersistFileOn.AutoSize = true;
            this.chkIPersistFileOn.Location = new System.Drawing.Point(3, 70);
            this.chkIPersistFileOn.Name = "chkIPersistFileOn";
            this.chkIPersistFileOn.Size = new System.Drawing.Size(82, 17);
            this.chkIPersistFileOn.TabIndex = 14;
            this.chkIPersistFileOn.Tag = "VWOPC/Trace/OPC/IPersistFileOn";
            this.chkIPersistFileOn.Text = "_IPersistFile";
            this.chkIPersistFileOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCServerPublicGroupsOn
            // 
            this.chkIOPCServerPublicGroupsOn.AutoSize = true;
            this.chkIOPCServerPublicGroupsOn.Location = new System.Drawing.Point(3, 36);
            this.chkIOPCServerPublicGroupsOn.Name = "chkIOPCServerPublicGroupsOn";
            this.chkIOPCServerPublicGroupsOn.Size = new System.Drawing.Size(151, 17);
            this.chkIOPCServerPublicGroupsOn.TabIndex = 13;
            this.chkIOPCServerPublicGroupsOn.Tag = "VWOPC/Trace/OPC/IOPCServerPublicGroupsOn";
            this.chkIOPCServerPublicGroupsOn.Text = "_IOPCServerPublicGroups";
            this.chkIOPCServerPublicGroupsOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCServerOn
            // 
            this.chkIOPCServerOn.AutoSize = true;
            this.chkIOPCServerOn.Location = new System.Drawing.Point(3, 18);
            this.chkIOPCServerOn.Name = "chkIOPCServerOn";
            this.chkIOPCServerOn.Size = new System.Drawing.Size(88, 17);
            this.chkIOPCServerOn.TabIndex = 12;
            this.chkIOPCServerOn.Tag = "VWOPC/Trace/OPC/IOPCServerOn";
            this.chkIOPCServerOn.Text = "_IOPCServer";
            this.chkIOPCServerOn.UseVisualStyleBackColor = true;
            // 
            // chkIConnectionPointContainerOn
            // 
            this.chkIConnectionPointContainerOn.AutoSize = true;
            this.chkIConnectionPointContainerOn.Location = new System.Drawing.Point(3, 0);
            this.chkIConnectionPointContainerOn.Name = "chkIConnectionPointContainerOn";
            this.chkIConnectionPointContainerOn.Size = new System.Drawing.Size(158, 17);
            this.chkIConnectionPointContainerOn.TabIndex = 11;
            this.chkIConnectionPointContainerOn.Tag = "VWOPC/Trace/OPC/IConnectionPointContainerOn";
            this.chkIConnectionPointContainerOn.Text = "_IConnectionPointContainer";
            this.chkIConnectionPointContainerOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCAsyncIOOn
            // 
            this.chkIOPCAsyncIOOn.AutoSize = true;
            this.chkIOPCAsyncIOOn.Location = new System.Drawing.Point(262, 0);
            this.chkIOPCAsyncIOOn.Name = "chkIOPCAsyncIOOn";
            this.chkIOPCAsyncIOOn.Size = new System.Drawing.Size(97, 17);
            this.chkIOPCAsyncIOOn.TabIndex = 22;
            this.chkIOPCAsyncIOOn.Tag = "VWOPC/Trace/OPC/IOPCAsyncIOOn";
            this.chkIOPCAsyncIOOn.Text = "_IOPCAsyncIO";
            this.chkIOPCAsyncIOOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCDataCallbackOn
            // 
            this.chkIOPCDataCallbackOn.AutoSize = true;
            this.chkIOPCDataCallbackOn.Location = new System.Drawing.Point(449, 0);
            this.chkIOPCDataCallbackOn.Name = "chkIOPCDataCallbackOn";
            this.chkIOPCDataCallbackOn.Size = new System.Drawing.Size(121, 17);
            this.chkIOPCDataCallbackOn.TabIndex = 34;
            this.chkIOPCDataCallbackOn.Tag = "VWOPC/Trace/VWOPC/IOPCDataCallbackOn";
            this.chkIOPCDataCallbackOn.Text = "_IOPCDataCallback";
            this.chkIOPCDataCallbackOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCAdviseSinkOn
            // 
            this.chkIOPCAdviseSinkOn.AutoSize = true;
            this.chkIOPCAdviseSinkOn.Location = new System.Drawing.Point(262, 195);
            this.chkIOPCAdviseSinkOn.Name = "chkIOPCAdviseSinkOn";
            this.chkIOPCAdviseSinkOn.Size = new System.Drawing.Size(110, 17);
            this.chkIOPCAdviseSinkOn.TabIndex = 33;
            this.chkIOPCAdviseSinkOn.Tag = "VWOPC/Trace/VWOPC/IOPCAdviseSinkOn";
            this.chkIOPCAdviseSinkOn.Text = "_IOPCAdviseSink";
            this.chkIOPCAdviseSinkOn.UseVisualStyleBackColor = true;
            // 
            // chkIVWOPCSimIOOn
            // 
            this.chkIVWOPCSimIOOn.AutoSize = true;
            this.chkIVWOPCSimIOOn.Location = new System.Drawing.Point(262, 178);
            this.chkIVWOPCSimIOOn.Name = "chkIVWOPCSimIOOn";
            this.chkIVWOPCSimIOOn.Size = new System.Drawing.Size(103, 17);
            this.chkIVWOPCSimIOOn.TabIndex = 32;
            this.chkIVWOPCSimIOOn.Tag = "VWOPC/Trace/VWOPC/IVWOPCSimIOOn";
            this.chkIVWOPCSimIOOn.Text = "_IVWOPCSimIO";
            this.chkIVWOPCSimIOOn.UseVisualStyleBackColor = true;
            // 
            // chkIVWOPCItemStructOn
            // 
            this.chkIVWOPCItemStructOn.AutoSize = true;
            this.chkIVWOPCItemStructOn.Location = new System.Drawing.Point(262, 160);
            this.chkIVWOPCItemStructOn.Name = "chkIVWOPCItemStructOn";
            this.chkIVWOPCItemStructOn.Size = new System.Drawing.Size(123, 17);
            this.chkIVWOPCItemStructOn.TabIndex = 31;
            this.chkIVWOPCItemStructOn.Tag = "VWOPC/Trace/VWOPC/IVWOPCItemStructOn";
            this.chkIVWOPCItemStructOn.Text = "_IVWOPCItemStruct";
            this.chkIVWOPCItemStructOn.UseVisualStyleBackColor = true;
            // 
            // chkIVWOPCCfgServerOn
            // 
            this.chkIVWOPCCfgServerOn.AutoSize = true;
            this.chkIVWOPCCfgServerOn.Location = new System.Drawing.Point(262, 142);
            this.chkIVWOPCCfgServerOn.Name = "chkIVWOPCCfgServerOn";
            this.chkIVWOPCCfgServerOn.Size = new System.Drawing.Size(122, 17);
            this.chkIVWOPCCfgServerOn.TabIndex = 30;
            this.chkIVWOPCCfgServerOn.Tag = "VWOPC/Trace/VWOPC/IVWOPCCfgServerOn";
            this.chkIVWOPCCfgServerOn.Text = "_IVWOPCCfgServer";
            this.chkIVWOPCCfgServerOn.UseVisualStyleBackColor = true;
            // 
            // chkICallrServerOn
            // 
            this.chkICallrServerOn.AutoSize = true;
            this.chkICallrServerOn.Location = new System.Drawing.Point(262, 124);
            this.chkICallrServerOn.Name = "chkICallrServerOn";
            this.chkICallrServerOn.Size = new System.Drawing.Size(86, 17);
            this.chkICallrServerOn.TabIndex = 29;
            this.chkICallrServerOn.Tag = "VWOPC/Trace/VWOPC/ICallrServerOn";
            this.chkICallrServerOn.Text = "_ICallrServer";
            this.chkICallrServerOn.UseVisualStyleBackColor = true;
            // 
            // chkICallrProgramGroupOn
            // 
            this.chkICallrProgramGroupOn.AutoSize = true;
            this.chkICallrProgramGroupOn.Location = new System.Drawing.Point(262, 106);
            this.chkICallrProgramGroupOn.Name = "chkICallrProgramGroupOn";
            this.chkICallrProgramGroupOn.Size = new System.Drawing.Size(123, 17);
            this.chkICallrProgramGroupOn.TabIndex = 28;
            this.chkICallrProgramGroupOn.Tag = "VWOPC/Trace/VWOPC/ICallrProgramGroupOn";
            this.chkICallrProgramGroupOn.Text = "_ICallrProgramGroup";
            this.chkICallrProgramGroupOn.UseVisualStyleBackColor = true;
            // 
            // chkICallrItemConfigOn
            // 
            this.chkICallrItemConfigOn.AutoSize = true;
            this.chkICallrItemConfigOn.Location = new System.Drawing.Point(262, 88);
            this.chkICallrItemConfigOn.Name = "chkICallrItemConfigOn";
            this.chkICallrItemConfigOn.Size = new System.Drawing.Size(105, 17);
            this.chkICallrItemConfigOn.TabIndex = 27;
            this.chkICallrItemConfigOn.Tag = "VWOPC/Trace/VWOPC/ICallrItemConfigOn";
            this.chkICallrItemConfigOn.Text = "_ICallrItemConfig";
            this.chkICallrItemConfigOn.UseVisualStyleBackColor = true;
            // 
            // chkICallrItemMgtOn
            // 
            this.chkICallrItemMgtOn.AutoSize = true;
            this.chkICallrItemMgtOn.Location = new System.Drawing.Point(262, 70);
            this.chkICallrItemMgtOn.Name = "chkICallrItemMgtOn";
            this.chkICallrItemMgtOn.Size = new System.Drawing.Size(93, 17);
            this.chkICallrItemMgtOn.TabIndex = 26;
            this.chkICallrItemMgtOn.Tag = "VWOPC/Trace/VWOPC/ICallrItemMgtOn";
            this.chkICallrItemMgtOn.Text = "_ICallrItemMgt";
            this.chkICallrItemMgtOn.UseVisualStyleBackColor = true;
            // 
            // chkICallrProgramOn
            // 
            this.chkICallrProgramOn.AutoSize = true;
            this.chkICallrProgramOn.Location = new System.Drawing.Point(262, 53);
            this.chkICallrProgramOn.Name = "chkICallrProgramOn";
            this.chkICallrProgramOn.Size = new System.Drawing.Size(94, 17);
            this.chkICallrProgramOn.TabIndex = 25;
            this.chkICallrProgramOn.Tag = "VWOPC/Trace/VWOPC/ICallrProgramOn";
            this.chkICallrProgramOn.Text = "_ICallrProgram";
            this.chkICallrProgramOn.UseVisualStyleBackColor = true;
            // 
            // chkIDataObjectOn
            // 
            this.chkIDataObjectOn.AutoSize = true;
            this.chkIDataObjectOn.Location = new System.Drawing.Point(262, 35);
            this.chkIDataObjectOn.Name = "chkIDataObjectOn";
            this.chkIDataObjectOn.Size = new System.Drawing.Size(89, 17);
            this.chkIDataObjectOn.TabIndex = 24;
            this.chkIDataObjectOn.Tag = "VWOPC/Trace/OPC/IDataObjectOn";
            this.chkIDataObjectOn.Text = "_IDataObject";
            this.chkIDataObjectOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCAsyncIO2On
            // 
            this.chkIOPCAsyncIO2On.AutoSize = true;
            this.chkIOPCAsyncIO2On.Location = new System.Drawing.Point(262, 17);
            this.chkIOPCAsyncIO2On.Name = "chkIOPCAsyncIO2On";
            this.chkIOPCAsyncIO2On.Size = new System.Drawing.Size(103, 17);
            this.chkIOPCAsyncIO2On.TabIndex = 23;
            this.chkIOPCAsyncIO2On.Tag = "VWOPC/Trace/OPC/IOPCAsyncIO2On";
            this.chkIOPCAsyncIO2On.Text = "_IOPCAsyncIO2";
            this.chkIOPCAsyncIO2On.UseVisualStyleBackColor = true;
            // 
            // chkPLCWriteOn
            // 
            this.chkPLCWriteOn.AutoSize = true;
            this.chkPLCWriteOn.Location = new System.Drawing.Point(449, 107);
            this.chkPLCWriteOn.Name = "chkPLCWriteOn";
            this.chkPLCWriteOn.Size = new System.Drawing.Size(77, 17);
            this.chkPLCWriteOn.TabIndex = 40;
            this.chkPLCWriteOn.Tag = "VWOPC/Trace/Device/PLCWriteOn";
            this.chkPLCWriteOn.Text = "_PLCWrite";
            this.chkPLCWriteOn.UseVisualStyleBackColor = true;
            // 
            // chkPLCReadOn
            // 
            this.chkPLCReadOn.AutoSize = true;
            this.chkPLCReadOn.Location = new System.Drawing.Point(449, 89);
            this.chkPLCReadOn.Name = "chkPLCReadOn";
            this.chkPLCReadOn.Size = new System.Drawing.Size(78, 17);
            this.chkPLCReadOn.TabIndex = 39;
            this.chkPLCReadOn.Tag = "VWOPC/Trace/Device/PLCReadOn";
            this.chkPLCReadOn.Text = "_PLCRead";
            this.chkPLCReadOn.UseVisualStyleBackColor = true;
            // 
            // chkInitPLCHeaderOn
            // 
            this.chkInitPLCHeaderOn.AutoSize = true;
            this.chkInitPLCHeaderOn.Location = new System.Drawing.Point(449, 71);
            this.chkInitPLCHeaderOn.Name = "chkInitPLCHeaderOn";
            this.chkInitPLCHeaderOn.Size = new System.Drawing.Size(101, 17);
            this.chkInitPLCHeaderOn.TabIndex = 38;
            this.chkInitPLCHeaderOn.Tag = "VWOPC/Trace/Device/InitPLCHeaderOn";
            this.chkInitPLCHeaderOn.Text = "_InitPLCHeader";
            this.chkInitPLCHeaderOn.UseVisualStyleBackColor = true;
            // 
            // chkInitPortOn
            // 
            this.chkInitPortOn.AutoSize = true;
            this.chkInitPortOn.Location = new System.Drawing.Point(449, 54);
            this.chkInitPortOn.Name = "chkInitPortOn";
            this.chkInitPortOn.Size = new System.Drawing.Size(65, 17);
            this.chkInitPortOn.TabIndex = 37;
            this.chkInitPortOn.Tag = "VWOPC/Trace/Device/InitPortOn";
            this.chkInitPortOn.Text = "_InitPort";
            this.chkInitPortOn.UseVisualStyleBackColor = true;
            // 
            // chkInitItemsOn
            // 
            this.chkInitItemsOn.AutoSize = true;
            this.chkInitItemsOn.Location = new System.Drawing.Point(449, 36);
            this.chkInitItemsOn.Name = "chkInitItemsOn";
            this.chkInitItemsOn.Size = new System.Drawing.Size(71, 17);
            this.chkInitItemsOn.TabIndex = 36;
            this.chkInitItemsOn.Tag = "VWOPC/Trace/Device/InitItemsOn";
            this.chkInitItemsOn.Text = "_InitItems";
            this.chkInitItemsOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCShutdownOn
            // 
            this.chkIOPCShutdownOn.AutoSize = true;
            this.chkIOPCShutdownOn.Location = new System.Drawing.Point(449, 18);
            this.chkIOPCShutdownOn.Name = "chkIOPCShutdownOn";
            this.chkIOPCShutdownOn.Size = new System.Drawing.Size(105, 17);
            this.chkIOPCShutdownOn.TabIndex = 35;
            this.chkIOPCShutdownOn.TabStop = false;
            this.chkIOPCShutdownOn.Tag = "VWOPC/Trace/VWOPC/IOPCShutdownOn";
            this.chkIOPCShutdownOn.Text = "_IOPCShutdown";
            this.chkIOPCShutdownOn.UseVisualStyleBackColor = true;
            // 
            // chkIOPCBrowseServerAddressSpaceOn
            // 
            this.chkIOPCBrowseServerAddressSpaceOn.AutoSize = true;
            this.chkIOPCBrowseServerAddressSpaceOn.Location = new System.Drawing.Point(3, 53);
            this.chkIOPCBrowseServerAddressSpaceOn.Name = "chkIOPCBrowseServerAddressSpaceOn";
            this.chkIOPCBrowseServerAddressSpaceOn.Size = new System.Drawing.Size(206, 17);
            this.chkIOPCBrowseServerAddressSpaceOn.TabIndex = 41;
            this.chkIOPCBrowseServerAddressSpaceOn.Tag = "VWOPC/Trace/OPC/IOPCBrowseServerAddressSpaceOn";
            this.chkIOPCBrowseServerAddressSpaceOn.Text = "_IOPCBrowseServerAddressSpaceOn";
            this.chkIOPCBrowseServerAddressSpaceOn.UseVisualStyleBackColor = true;
            // 
            // Traces
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkIOPCBrowseServerAddressSpaceOn);
            this.Controls.Add(this.chkPLCWriteOn);
            this.Controls.Add(this.chkPLCReadOn);
            this.Controls.Add(this.chkInitPLCHeaderOn);
            this.Controls.Add(this.chkInitPortOn);
            this.Controls.Add(this.chkInitItemsOn);
            this.Controls.Add(this.chkIOPCShutdownOn);
            this.Controls.Add(this.chkIOPCDataCallbackOn);
            this.Controls.Add(this.chkIOPCAdviseSinkOn);
            this.Controls.Add(this.chkIVWOPCSimIOOn);
            this.Controls.Add(this.chkIVWOPCItemStructOn);
            this.Controls.Add(this.chkIVWOPCCfgServerOn);
            this.Controls.Add(this.chkICallrServerOn);
            this.Controls.Add(this.chkICallrProgramGroupOn);
            this.Controls.Add(this.chkICallrItemConfigOn);
            this.Controls.Add(this.chkICallrItemMgtOn);
            this.Controls.Add(this.chkICallrProgramOn);
            this.Controls.Add(this.chkIDataObjectOn);
            this.Controls.Add(this.chkIOPCAsyncIO2On);
            this.Controls.Add(this.chkIOPCAsyncIOOn);
            this.Controls.Add(this.chkIOPCItemMgtOn);
            this.Controls.Add(this.chkIEnumOPCItemAttributesOn);
            this.Controls.Add(this.chkIOPCPublicGroupStateMgtOn);
            this.Controls.Add(this.chkIOPCGroupStateMgtOn);
            this.Controls.Add(this.chkIOPCSyncIOOn);
            this.Controls.Add(this.chkIOPCItemPropertiesOn);
            this.Controls.Add(this.chkIOPCCommonOn);
            this.Controls.Add(this.chkIPersistFileOn);
            this.Controls.Add(this.chkIOPCServerPublicGroupsOn);
            this.Controls.Add(this.chkIOPCServerOn);
            this.Controls.Add(this.chkIConnectionPointContainerOn);
            this.Name = "Traces";
            this.Size = new System.Drawing.Size(576, 210);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

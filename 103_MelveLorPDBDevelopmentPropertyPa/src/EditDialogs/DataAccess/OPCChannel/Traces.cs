/*
 * Shows a grid of checkboxes that switch trace settings for an OPC channel node and writes each
 * change to the driver configuration. Assigning a node through DataSource hooks its VirtualChanged
 * event and the DriverHelper events, loads each checkbox through DriverHelper with its change
 * handlers detached, then reattaches them. After that, every checkbox change passes the box's Tag
 * string and its current value to DriverHelper.WriteConfig. The node's ApplyChanges runs when the
 * page is left, and also once during loading if the configuration's entry count changed. The
 * page's Enabled state follows the node's virtual flags. Disposal removes the handlers and
 * disposes the DriverHelper instance.
 */
#region Using Directives

using System;
using System.Windows.Forms;

#endregion

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    /// <summary>
    /// Caption is the IPropertyDialog member shown here. Each checkbox maps to one configuration
    /// key through its Tag.
    /// </summary>
    public class Traces : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        #region Variables

        /// <summary>
        /// Bound channel node, or null until DataSource receives an OPCChannelNode. Every method
        /// that uses it checks for null first.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCChannelNode _opc;

        /// <summary>
        /// Designer container that owns the tooltip, so disposing it in Dispose also disposes the
        /// tooltip.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Each checkbox's Tag, set in InitializeComponent, is the configuration key that
        /// CheckBoxChanged writes. Its Name is what the disable methods match against.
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
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox chkIOPCBrowseServerAddressSpaceOn;

        #endregion

        #region Construction

        public Traces()
        {
            // Must run first, because the later calls and all event wiring need the checkboxes to
            // exist.
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }

        private void CreateEvents()
        {
        }

        /// <summary>
        /// Removes the VirtualChanged handler from the current node and the CheckedChanged handler
        /// from each checkbox. Removing a handler that was never added is a no-op in .NET, so
        /// calling this twice does no harm.
        /// </summary>
        private void DeleteEvents()
        {
            DeleteVirtualizationEvents();
            DeleteGridRefreshEvents();
        }

        #endregion

        #region Helper

        /// <summary>
        /// Only runs on an explicit Dispose, not from a finalizer. It runs before the designer
        /// components are released, so the checkboxes still exist when their handlers are detached.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
                DeleteManageData();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Matches each string exactly, including case, against a fixed set of keys. Unknown
        /// strings are ignored, and a null array throws when foreach runs. The first four keys have
        /// no "chk" prefix and the rest do, so "ICallrItemConfigOn" disables chkICallrItemConfigOn,
        /// but "chkICallrItemConfigOn" matches nothing.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string disableControl in disableControls)
            {
                switch (disableControl)
                {
                    case "ICallrItemConfigOn": this.chkICallrItemConfigOn.Enabled = false; break;
                    case "ICallrItemMgtOn": this.chkICallrItemMgtOn.Enabled = false; break;
                    case "ICallrProgramGroupOn": this.chkICallrProgramGroupOn.Enabled = false; break;
                    case "ICallrProgramOn": this.chkICallrProgramOn.Enabled = false; break;
                    case "chkICallrServerOn": this.chkICallrServerOn.Enabled = false; break;
                    case "chkIConnectionPointContainerOn": this.chkIConnectionPointContainerOn.Enabled = false; break;
                    case "chkIDataObjectOn": this.chkIDataObjectOn.Enabled = false; break;
                    case "chkIEnumOPCItemAttributesOn": this.chkIEnumOPCItemAttributesOn.Enabled = false; break;
                    case "chkInitItemsOn": this.chkInitItemsOn.Enabled = false; break;
                    case "chkInitPLCHeaderOn": this.chkInitPLCHeaderOn.Enabled = false; break;
                    case "chkInitPortOn": this.chkInitPortOn.Enabled = false; break;
                    case "chkIOPCAdviseSinkOn": this.chkIOPCAdviseSinkOn.Enabled = false; break;
                    case "chkIOPCAsyncIO2On": this.chkIOPCAsyncIO2On.Enabled = false; break;
                    case "chkIOPCAsyncIOOn": this.chkIOPCAsyncIOOn.Enabled = false; break;
                    case "chkIOPCCommonOn": this.chkIOPCCommonOn.Enabled = false; break;
                    case "chkIOPCDataCallbackOn": this.chkIOPCDataCallbackOn.Enabled = false; break;
                    case "chkIOPCGroupStateMgtOn": this.chkIOPCGroupStateMgtOn.Enabled = false; break;
                    case "chkIOPCItemMgtOn": this.chkIOPCItemMgtOn.Enabled = false; break;
                    case "chkIOPCItemPropertiesOn": this.chkIOPCItemPropertiesOn.Enabled = false; break;
                    case "chkIOPCPublicGroupStateMgtOn": this.chkIOPCPublicGroupStateMgtOn.Enabled = false; break;
                    case "chkIOPCServerOn": this.chkIOPCServerOn.Enabled = false; break;
                    case "chkIOPCServerPublicGroupsOn": this.chkIOPCServerPublicGroupsOn.Enabled = false; break;
                    case "chkIOPCShutdownOn": this.chkIOPCShutdownOn.Enabled = false; break;
                    case "chkIOPCSyncIOOn": this.chkIOPCSyncIOOn.Enabled = false; break;
                    case "chkIPersistFileOn": this.chkIPersistFileOn.Enabled = false; break;
                    case "chkIVWOPCCfgServerOn": this.chkIVWOPCCfgServerOn.Enabled = false; break;
                    case "chkIVWOPCItemStructOn": this.chkIVWOPCItemStructOn.Enabled = false; break;
                    case "chkIVWOPCSimIOOn": this.chkIVWOPCSimIOOn.Enabled = false; break;
                    case "chkPLCReadOn": this.chkPLCReadOn.Enabled = false; break;
                    case "chkPLCWriteOn": this.chkPLCWriteOn.Enabled = false; break;
                }
            }
        }

        /// <summary>
        /// Uses the same key set and prefix rules as SetControlsDisabled. Like that method, it
        /// clears Enabled on the matching checkbox.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string InvisibleControl in InvisibleControls)
            {
                switch (InvisibleControl)
                {
                    case "ICallrItemConfigOn": this.chkICallrItemConfigOn.Enabled = false; break;
                    case "ICallrItemMgtOn": this.chkICallrItemMgtOn.Enabled = false; break;
                    case "ICallrProgramGroupOn": this.chkICallrProgramGroupOn.Enabled = false; break;
                    case "ICallrProgramOn": this.chkICallrProgramOn.Enabled = false; break;
                    case "chkICallrServerOn": this.chkICallrServerOn.Enabled = false; break;
                    case "chkIConnectionPointContainerOn": this.chkIConnectionPointContainerOn.Enabled = false; break;
                    case "chkIDataObjectOn": this.chkIDataObjectOn.Enabled = false; break;
                    case "chkIEnumOPCItemAttributesOn": this.chkIEnumOPCItemAttributesOn.Enabled = false; break;
                    case "chkInitItemsOn": this.chkInitItemsOn.Enabled = false; break;
                    case "chkInitPLCHeaderOn": this.chkInitPLCHeaderOn.Enabled = false; break;
                    case "chkInitPortOn": this.chkInitPortOn.Enabled = false; break;
                    case "chkIOPCAdviseSinkOn": this.chkIOPCAdviseSinkOn.Enabled = false; break;
                    case "chkIOPCAsyncIO2On": this.chkIOPCAsyncIO2On.Enabled = false; break;
                    case "chkIOPCAsyncIOOn": this.chkIOPCAsyncIOOn.Enabled = false; break;
                    case "chkIOPCCommonOn": this.chkIOPCCommonOn.Enabled = false; break;
                    case "chkIOPCDataCallbackOn": this.chkIOPCDataCallbackOn.Enabled = false; break;
                    case "chkIOPCGroupStateMgtOn": this.chkIOPCGroupStateMgtOn.Enabled = false; break;
                    case "chkIOPCItemMgtOn": this.chkIOPCItemMgtOn.Enabled = false; break;
                    case "chkIOPCItemPropertiesOn": this.chkIOPCItemPropertiesOn.Enabled = false; break;
                    case "chkIOPCPublicGroupStateMgtOn": this.chkIOPCPublicGroupStateMgtOn.Enabled = false; break;
                    case "chkIOPCServerOn": this.chkIOPCServerOn.Enabled = false; break;
                    case "chkIOPCServerPublicGroupsOn": this.chkIOPCServerPublicGroupsOn.Enabled = false; break;
                    case "chkIOPCShutdownOn": this.chkIOPCShutdownOn.Enabled = false; break;
                    case "chkIOPCSyncIOOn": this.chkIOPCSyncIOOn.Enabled = false; break;
                    case "chkIPersistFileOn": this.chkIPersistFileOn.Enabled = false; break;
                    case "chkIVWOPCCfgServerOn": this.chkIVWOPCCfgServerOn.Enabled = false; break;
                    case "chkIVWOPCItemStructOn": this.chkIVWOPCItemStructOn.Enabled = false; break;
                    case "chkIVWOPCSimIOOn": this.chkIVWOPCSimIOOn.Enabled = false; break;
                    case "chkPLCReadOn": this.chkPLCReadOn.Enabled = false; break;
                    case "chkPLCWriteOn": this.chkPLCWriteOn.Enabled = false; break;
                }
            }
        }

        #endregion

        #region Properties: IPropertyDialog

        public string Caption
        {
            // The text comes from the base class's GetText lookup for the key "grpTraces".
            get { return GetText("grpTraces"); }
        }

        #endregion

        #region Properties: IDataPropertyDialog

        /// <summary>
        /// Set-only. A value that is null or not an OPCChannelNode leaves _opc null once the old
        /// node's handler is removed, and nothing else changes. The checkboxes and Enabled keep
        /// their earlier state.
        /// </summary>
        public object DataSource
        {
            set
            {
                // Runs while _opc still refers to the previous node, so that node's VirtualChanged
                // handler is removed before the field is replaced.
                DeleteVirtualizationEvents();
                _opc = value as PDB.Development.PropertyPages.PropertyObjects.OPCChannelNode;

                if (_opc != null)
                {
                    CreateVirtualizationEvents();
                    // Subscribes to the DriverHelper SetDefaultValues and DriverChanged events on
                    // every successful assignment.
                    CreateManageData();

                    // The entry count is captured before the checkboxes are loaded. For example,
                    // 10 entries before and 12 after triggers one SaveData, while an unchanged
                    // count skips it.
                    int temp = _opc.OpcConfiguration.Count;

                    // Handlers are removed before they are re-added at the end of loading. This
                    // keeps repeated DataSource assignments from stacking duplicate CheckedChanged
                    // subscriptions.
                    DeleteGridRefreshEvents();
                    InitMe();

                    // Avoid multiple SaveData calls of OPCConfiguration because checking the boxes leads
                    // to a new configuration. So save me only once at the end ...
                    foreach (System.Windows.Forms.Control item in this.Controls)
                    {
                        // The exact-type test skips controls derived from CheckBox. Only direct
                        // children of this control are visited, not checkboxes nested in
                        // containers.
                        if (item.GetType() == typeof(System.Windows.Forms.CheckBox))
                        {
                            System.Windows.Forms.CheckBox checkBox = item as System.Windows.Forms.CheckBox;
                            if (checkBox != null)
                                DriverHelper.Instance.SetCheckBoxState(checkBox, false);
                        }
                    }

                    // From here on, any Checked change goes to DriverHelper.WriteConfig again.
                    CreateGridRefreshEvents();

                    if (temp != _opc.OpcConfiguration.Count)
                        SaveData();

                    // Runs last, so the Enabled state reflects the node as it stands after
                    // loading.
                    SetVirtualStates();
                }
            }
        }

        /// <summary>
        /// Does nothing while no node is bound; otherwise the node's ApplyChanges is called.
        /// </summary>
        public void SaveData()
        {
            if (_opc != null)
                _opc.ApplyChanges();
        }

        #endregion

        #region Tag Properties

        private void InitTagProperties()
        {
        }

        private void InitMe()
        {
        }

        #endregion

        #region Events: Control

        protected override void OnLeave(EventArgs e)
        {
            // Saving comes before base.OnLeave, so Leave subscribers run after the node has
            // applied its changes.
            SaveData();
            base.OnLeave(e);
        }

        #endregion

        #region Virtualization

        /// <summary>
        /// Worked cases: IsVirtualVisible true and IsVirtual true gives Enabled false. Any other
        /// combination gives Enabled true. With no node bound, Enabled is left as it was.
        /// </summary>
        private void SetVirtualStates()
        {
            if (_opc != null)
            {
                // The page is locked only while the node reports IsVirtualVisible. Otherwise it
                // is enabled, so a lock from an earlier virtual channel does not remain. A virtual
                // channel locks the whole page, including every checkbox.
                Enabled = !_opc.IsVirtualVisible || !_opc.IsVirtual;
            }
        }

        /// <summary>
        /// Raised by the bound node. It re-evaluates the page lock whenever the node's virtual
        /// state changes.
        /// </summary>
        private void _opc_VirtualChanged(object sender, EventArgs e)
        {
            SetVirtualStates();
        }

        /// <summary>
        /// Pairs with DeleteVirtualizationEvents. DataSource removes the old subscription before
        /// calling this, so one node never holds two handlers from this page.
        /// </summary>
        private void CreateVirtualizationEvents()
        {
            if (_opc != null)
                _opc.VirtualChanged += new EventHandler(_opc_VirtualChanged);
        }

        private void DeleteVirtualizationEvents()
        {
            if (_opc != null)
                _opc.VirtualChanged -= new EventHandler(_opc_VirtualChanged);
        }

#endregion

#region Grid Member

    /// <summary>
    /// Uses the same exact-type, direct-child selection as the DataSource load loop, so the same
    /// set of checkboxes gets handlers.
    /// </summary>
    private void CreateGridRefreshEvents()
    {
        foreach (Control inner in this.Controls)
        {
            if (inner.GetType() == typeof(CheckBox))
            {
                CheckBox chkBox = inner as CheckBox;
                if (chkBox != null)
                    chkBox.CheckedChanged += new EventHandler(CheckBoxChanged);
            }
        }

    
    }

    /// <summary>
    /// Delegate removal compares target and method, so the new EventHandler here removes the
    /// instance added in CreateGridRefreshEvents.
    /// </summary>
    private void DeleteGridRefreshEvents()
    {
        foreach (Control inner in this.Controls)
        {
            if (inner.GetType() == typeof(CheckBox))
            {
                CheckBox chkBox = inner as CheckBox;
                if (chkBox != null)
                    chkBox.CheckedChanged -= new EventHandler(CheckBoxChanged);
            }
        }

    
    }

    /// <summary>
    /// Every Checked change, by user or code, while handlers are attached writes the box's Tag key
    /// and its value from DriverHelper.GetCheckBoxValue. Tag.ToString assumes a non-null Tag, as
    /// set for each checkbox in InitializeComponent.
    /// </summary>
    void CheckBoxChanged(object sender, EventArgs e)
    {
        CheckBox chkBox = sender as CheckBox;
        if (chkBox != null)
            DriverHelper.Instance.WriteConfig(chkBox.Tag.ToString(), (DriverHelper.Instance.GetCheckBoxValue(chkBox)));
    }

    #endregion

    #region ManageData

    /// <summary>
    /// Subscribes this page to the shared DriverHelper instance. The handlers stay until
    /// DeleteManageData runs at disposal.
    /// </summary>
    private void CreateManageData()
    {
        DriverHelper.Instance.SetDefaultValues += new EventHandler(Instance_SetDefaultValues);
        DriverHelper.Instance.DriverChanged += new EventHandler(Instance_DriverChanged);
    }

    /// <summary>
    /// DriverHelper.Instance is null-checked only here. Besides removing this page's handlers, it
    /// disposes the DriverHelper instance itself.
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

    /// <summary>
    /// Passes each checkbox's current Checked value back to DriverHelper.SetCheckBoxState. If that
    /// changes Checked while grid handlers are attached, CheckBoxChanged writes the new value
    /// through.
    /// </summary>
    void Instance_DriverChanged(object sender, EventArgs e)
    {
        foreach (Control inner in this.Controls)
        {
            if (inner.GetType() == typeof(CheckBox))
            {
                CheckBox chkBox = inner as CheckBox;
                if (chkBox != null)
                    DriverHelper.Instance.SetCheckBoxState(chkBox, chkBox.Checked);
            }
        }
        
    }

    void Instance_SetDefaultValues(object sender, EventArgs e)
    {
    }

    #endregion

    #region Dispose

        /// <summary>
        /// Disposes the designer components. Subscriptions and the helper are released first
        /// through DisposeObjects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposeObjects(disposing);
            // The null check covers a disposal before InitializeComponent created the container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class is disposed last, after this page's handlers and components are
            // released.
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components                         = new System.ComponentModel.Container();
            this.chkIOPCItemMgtOn                   = new System.Windows.Forms.CheckBox();
            this.chkIEnumOPCItemAttributesOn        = new System.Windows.Forms.CheckBox();
            this.chkIOPCPublicGroupStateMgtOn       = new System.Windows.Forms.CheckBox();
            this.chkIOPCGroupStateMgtOn             = new System.Windows.Forms.CheckBox();
            this.chkIOPCSyncIOOn                    = new System.Windows.Forms.CheckBox();
            this.chkIOPCItemPropertiesOn            = new System.Windows.Forms.CheckBox();
            this.chkIOPCCommonOn                    = new System.Windows.Forms.CheckBox();
            this.chkIPersistFileOn                  = new System.Windows.Forms.CheckBox();
            this.chkIOPCServerPublicGroupsOn        = new System.Windows.Forms.CheckBox();
            this.chkIOPCServerOn                    = new System.Windows.Forms.CheckBox();
            this.chkIConnectionPointContainerOn     = new System.Windows.Forms.CheckBox();
            this.chkIOPCAsyncIOOn                   = new System.Windows.Forms.CheckBox();
            this.chkIOPCDataCallbackOn              = new System.Windows.Forms.CheckBox();
            this.chkIOPCAdviseSinkOn                = new System.Windows.Forms.CheckBox();
            this.chkIVWOPCSimIOOn                   = new System.Windows.Forms.CheckBox();
            this.chkIVWOPCItemStructOn              = new System.Windows.Forms.CheckBox();
            this.chkIVWOPCCfgServerOn               = new System.Windows.Forms.CheckBox();
            this.chkICallrServerOn                  = new System.Windows.Forms.CheckBox();
            this.chkICallrProgramGroupOn            = new System.Windows.Forms.CheckBox();
            this.chkICallrItemConfigOn              = new System.Windows.Forms.CheckBox();
            this.chkICallrItemMgtOn                 = new System.Windows.Forms.CheckBox();
            this.chkICallrProgramOn                 = new System.Windows.Forms.CheckBox();
            this.chkIDataObjectOn                   = new System.Windows.Forms.CheckBox();
            this.chkIOPCAsyncIO2On                  = new System.Windows.Forms.CheckBox();
            this.chkPLCWriteOn                      = new System.Windows.Forms.CheckBox();
            this.chkPLCReadOn                       = new System.Windows.Forms.CheckBox();
            this.chkInitPLCHeaderOn                 = new System.Windows.Forms.CheckBox();
            this.chkInitPortOn                      = new System.Windows.Forms.CheckBox();
            this.chkInitItemsOn                     = new System.Windows.Forms.CheckBox();
            this.chkIOPCShutdownOn                  = new System.Windows.Forms.CheckBox();
            this.toolTip                            = new System.Windows.Forms.ToolTip(this.components);
            this.chkIOPCBrowseServerAddressSpaceOn  = new System.Windows.Forms.CheckBox();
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
            this.chkIOPCItemMgtOn.Tag = "Trace.OPC.IOPCItemMgtOn";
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
            this.chkIEnumOPCItemAttributesOn.Tag = "Trace.OPC.IEnumOPCItemAttributesOn";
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
            this.chkIOPCPublicGroupStateMgtOn.Tag = "Trace.OPC.IOPCPublicGroupStateMgtOn";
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
            this.chkIOPCGroupStateMgtOn.Tag = "Trace.OPC.IOPCGroupStateMgtOn";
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
            this.chkIOPCSyncIOOn.Tag = "Trace.OPC.IOPCSyncIOOn";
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
            this.chkIOPCItemPropertiesOn.Tag = "Trace.OPC.IOPCItemPropertiesOn";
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
            this.chkIOPCCommonOn.Tag = "Trace.OPC.IOPCCommonOn";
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
            this.chkIPersistFileOn.Tag = "Trace.OPC.IPersistFileOn";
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
            this.chkIOPCServerPublicGroupsOn.Tag = "Trace.OPC.IOPCServerPublicGroupsOn";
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
            this.chkIOPCServerOn.Tag = "Trace.OPC.IOPCServerOn";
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
            this.chkIConnectionPointContainerOn.Tag = "Trace.OPC.IConnectionPointContainerOn";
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
            this.chkIOPCAsyncIOOn.Tag = "Trace.OPC.IOPCAsyncIOOn";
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
            this.chkIOPCDataCallbackOn.Tag = "Trace.VWOPC.IOPCDataCallbackOn";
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
            this.chkIOPCAdviseSinkOn.Tag = "Trace.VWOPC.IOPCAdviseSinkOn";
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
            this.chkIVWOPCSimIOOn.Tag = "Trace.VWOPC.IVWOPCSimIOOn";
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
            this.chkIVWOPCItemStructOn.Tag = "Trace.VWOPC.IVWOPCItemStructOn";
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
            this.chkIVWOPCCfgServerOn.Tag = "Trace.VWOPC.IVWOPCCfgServerOn";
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
            this.chkICallrServerOn.Tag = "Trace.VWOPC.ICallrServerOn";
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
            this.chkICallrProgramGroupOn.Tag = "Trace.VWOPC.ICallrProgramGroupOn";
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
            this.chkICallrItemConfigOn.Tag = "Trace.VWOPC.ICallrItemConfigOn";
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
            this.chkICallrItemMgtOn.Tag = "Trace.VWOPC.ICallrItemMgtOn";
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
            this.chkICallrProgramOn.Tag = "Trace.VWOPC.ICallrProgramOn";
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
            this.chkIDataObjectOn.Tag = "Trace.OPC.IDataObjectOn";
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
            this.chkIOPCAsyncIO2On.Tag = "Trace.OPC.IOPCAsyncIO2On";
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
            this.chkPLCWriteOn.Tag = "Trace.Device.PLCWriteOn";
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
            this.chkPLCReadOn.Tag = "Trace.Device.PLCReadOn";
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
            this.chkInitPLCHeaderOn.Tag = "Trace.Device.InitPLCHeaderOn";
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
            this.chkInitPortOn.Tag = "Trace.Device.InitPortOn";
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
            this.chkInitItemsOn.Tag = "Trace.Device.InitItemsOn";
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
            this.chkIOPCShutdownOn.Tag = "Trace.VWOPC.IOPCShutdownOn";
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
            this.chkIOPCBrowseServerAddressSpaceOn.Tag = "Trace.OPC.IOPCBrowseServerAddressSpaceOn";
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

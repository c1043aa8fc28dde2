/*
 * Presents a WinForms user control for four channel system settings (a minimum cycle time, an
 * error buffer size and two flags), bound to an OPCChannelNode passed in through DataSource.
 * DriverHelper.Instance stores the values, keyed by each control's Tag. The DataSource setter
 * loads the values while the change handlers are detached, then reattaches the handlers so every
 * later edit is written at once. The whole control is disabled while the node is both virtual and
 * shown as virtual. Leaving the control, or a change in the size of the node's configuration
 * during loading, applies the node's changes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    /// <summary>
    /// Summary description for SystemConfig.
    /// </summary>
    public class SystemConfig : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node currently being edited. It stays null until DataSource receives an OPCChannelNode,
        /// and every method that touches it checks for null first.
        /// </summary>
        OPCChannelNode _opc;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The input controls carry their config key in Tag (for example "MinCycleTime"). The
        /// change handlers, DataSource and Instance_DriverChanged pass that key to DriverHelper.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl numMinCycleTime;
        private System.Windows.Forms.Label lblMinCycleTime;
    
        private MelveLor.Development.EditControl.EditControl numErrorBufferSize;
        private System.Windows.Forms.Label lblErrorBufferSize;
        private System.Windows.Forms.CheckBox chkDesignModeOn;
        private System.Windows.Forms.CheckBox chkTraceErrorOn;
        private System.Windows.Forms.Label lblMinCycleTimeUnit;
        private System.Windows.Forms.Label lblErrorBufferSizeUnit;

        /// <summary>
        /// Only builds the designer layout, because InitTagProperties and CreateEvents are empty.
        /// No handlers are attached until DataSource is set.
        /// </summary>
        public SystemConfig()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }

        #region private Funktionen

        private void CreateEvents()
        {
        }

        /// <summary>
        /// Detaches the node's VirtualChanged handler and the four control change handlers. It is
        /// reached only through disposal.
        /// </summary>
        private void DeleteEvents()
        {
            DeleteVirtualizationEvents();
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Event and DriverHelper cleanup runs only on explicit disposal, when disposing is true.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
                DeleteManageData();
            }
        }

        /// <summary>
        /// Disables input controls named by their Tag keys: "ErrorBufferSize", "MinCycleTime",
        /// "DesignModeOn" or "TraceErrorOn". Unknown names are ignored, nothing is re-enabled and
        /// labels stay enabled. A null array throws in the foreach.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "ErrorBufferSize":
                        numErrorBufferSize.Enabled = false;
                        break;     
                    case "MinCycleTime":
                        numMinCycleTime.Enabled = false;
                        break;
                    case "DesignModeOn":
                        chkDesignModeOn.Enabled = false;
                        break;
                    case "TraceErrorOn":
                        chkTraceErrorOn.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Hides input controls using the same key names as SetControlsDisabled. Their labels and
        /// unit labels stay visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "ErrorBufferSize":
                        numErrorBufferSize.Visible = false;
                        break;     
                    case "MinCycleTime":
                        numMinCycleTime.Visible = false;
                        break;
                    case "DesignModeOn":
                        chkDesignModeOn.Visible = false;
                        break;
                    case "TraceErrorOn":
                        chkTraceErrorOn.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Interface Implementation

        public string Caption
        {
            // Title text looked up through the base class's GetText with the key
            // "grpSystemConfig".
            get { return GetText("grpSystemConfig"); }
        }

        public object DataSource
        {
            set
            {
                // Unhooks VirtualChanged from the previous node before _opc is replaced, since
                // that node can no longer be reached afterwards. Removal works with a new delegate
                // because delegates compare equal by target and method.
                DeleteVirtualizationEvents();

                // A value that is null or not an OPCChannelNode leaves _opc null. The setter then
                // does nothing more, so the controls keep their old values.
                _opc = value as OPCChannelNode;
                if (_opc != null)
                {
                    CreateVirtualizationEvents();
                    CreateManageData();

                    // Size of the node's configuration before loading, compared again after
                    // loading.
                    int countMainControls = _opc.OpcConfiguration.Count;

                    // Change handlers are detached while values are set from code. Otherwise any
                    // assignment that raises CheckedChanged or ValueChanged would write the value
                    // straight back through WriteConfig.
                    DeleteGridRefreshEvents();

                    InitMe();

                    // ReadConfig receives the Tag key and 100u as its second argument. The
                    // unsigned literal matches the DWord data type of both edit controls.
                    numMinCycleTime.Value     = DriverHelper.Instance.ReadConfig(numMinCycleTime.Tag.ToString(), 100u);
                    // SetCheckBoxState receives false for design mode and true for error tracing
                    // here, whereas Instance_DriverChanged passes each box's current Checked
                    // state.
                    DriverHelper.Instance.SetCheckBoxState(chkDesignModeOn, false);
                    DriverHelper.Instance.SetCheckBoxState(chkTraceErrorOn, true);
                    numErrorBufferSize.Value  = DriverHelper.Instance.ReadConfig(numErrorBufferSize.Tag.ToString(), 100u);

                    // Reattached only after all four values are loaded, so from here on every user
                    // edit is written immediately.
                    CreateGridRefreshEvents();

                    // A different count means loading changed the size of the node's
                    // configuration. The change is then applied at once instead of waiting for
                    // OnLeave.
                    if (countMainControls != _opc.OpcConfiguration.Count)
                    {
                        SaveData();
                    }

                    // VirtualAspects
                    SetVirtualStates();
                }
            }
        }

        /// <summary>
        /// Applies the node's pending changes, and does nothing while no node is assigned. It is
        /// called from DataSource and OnLeave and is public for other callers.
        /// </summary>
        public void SaveData()
        {
            if (_opc != null)
            {
                _opc.ApplyChanges();
            }
        }

        #endregion

        private void InitTagProperties()
        {
        }

        private void InitMe()
        {
        }

        /// <summary>
        /// Changes are applied whenever focus moves out of this control. After that, base.OnLeave
        /// raises the Leave event.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

		#region IVirtualization Member

        private void SetVirtualStates()
        {
            if (_opc != null)
            {
                // The control is disabled only when IsVirtualVisible and IsVirtual are both true:
                // true/true gives !true || !true = false, while true/false gives true. Disabling
                // the user control also disables all its child controls.
                Enabled = !_opc.IsVirtualVisible || !_opc.IsVirtual;
            }
        }

        private void _opc_VirtualChanged(object sender, EventArgs e)
        {
            SetVirtualStates();
        }

        private void CreateVirtualizationEvents()
        {
            if (_opc != null)
            {
                _opc.VirtualChanged += new EventHandler(_opc_VirtualChanged);
            }
        }

        private void DeleteVirtualizationEvents()
        {
            if (_opc != null)
            {
                _opc.VirtualChanged -= new EventHandler(_opc_VirtualChanged);
            }
        }

        #endregion

        /// <summary>
        /// Must stay paired with DeleteGridRefreshEvents, since attaching twice would write every
        /// change twice.
        /// </summary>
        private void CreateGridRefreshEvents()
        {

            chkDesignModeOn.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkTraceErrorOn.CheckedChanged += new EventHandler(CheckBoxChanged);
            numErrorBufferSize.ValueChanged  += new ValueChangedEventHandler(TextBoxChanged);
        	numMinCycleTime.ValueChanged  += new ValueChangedEventHandler(TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            chkDesignModeOn.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkTraceErrorOn.CheckedChanged -= new EventHandler(CheckBoxChanged);
            numErrorBufferSize.ValueChanged  -= new ValueChangedEventHandler(TextBoxChanged);
        	numMinCycleTime.ValueChanged  -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Shared by both numeric fields, told apart by the sender. The current value is written as
        /// a string under the control's Tag key.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            
            MelveLor.Development.EditControl.EditControl net = sender as MelveLor.Development.EditControl.EditControl;
            if (net != null)
            {
                DriverHelper.Instance.WriteConfig(net.Tag.ToString(), net.Value.ToString());
            }
        }

        /// <summary>
        /// Writes the check box state under its Tag key, with the stored value produced by
        /// DriverHelper.GetCheckBoxValue.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox cbx = sender as CheckBox;
            if (cbx != null)
            {
                DriverHelper.Instance.WriteConfig(cbx.Tag.ToString(), DriverHelper.Instance.GetCheckBoxValue(cbx));
            }
        }

        /// <summary>
        /// Subscribes to DriverHelper.Instance's SetDefaultValues and DriverChanged events. It runs
        /// on every non-null DataSource assignment.
        /// </summary>
        private void CreateManageData()
        {
            DriverHelper.Instance.SetDefaultValues += new EventHandler(Instance_SetDefaultValues);
            DriverHelper.Instance.DriverChanged += new EventHandler(Instance_DriverChanged);
        }

        /// <summary>
        /// Removes both subscriptions and then disposes DriverHelper.Instance, if Instance is not
        /// null.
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
        /// After a driver change, the values currently shown are written again under their Tag
        /// keys. Numeric values are passed as Value here, not as strings.
        /// </summary>
        void Instance_DriverChanged(object sender, EventArgs e)
        {
            DriverHelper.Instance.WriteConfig(numMinCycleTime.Tag.ToString(), numMinCycleTime.Value);
            DriverHelper.Instance.SetCheckBoxState(chkDesignModeOn, chkDesignModeOn.Checked);
            DriverHelper.Instance.SetCheckBoxState(chkTraceErrorOn, chkTraceErrorOn.Checked);
            DriverHelper.Instance.WriteConfig(numErrorBufferSize.Tag.ToString(), numErrorBufferSize.Value);
        }

        /// <summary>
        /// No action is taken when DriverHelper raises SetDefaultValues.
        /// </summary>
        private void Instance_SetDefaultValues(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Handlers and DriverHelper subscriptions are removed before the designer components
            // are disposed.
            DisposeObjects(disposing);

            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }

            }

            base.Dispose( disposing );
        }

        #region Vom Komponenten-Designer generierter Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.numMinCycleTime = new MelveLor.Development.EditControl.EditControl();
            this.lblMinCycleTime = new System.Windows.Forms.Label();
            this.numErrorBufferSize = new MelveLor.Development.EditControl.EditControl();
            this.lblErrorBufferSize = new System.Windows.Forms.Label();
            this.chkDesignModeOn = new System.Windows.Forms.CheckBox();
            this.chkTraceErrorOn = new System.Windows.Forms.CheckBox();
            this.lblMinCycleTimeUnit = new System.Windows.Forms.Label();
            this.lblErrorBufferSizeUnit = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numMinCycleTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numErrorBufferSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // numMinCycleTime
            // 
            this.numMinCycleTime.DataType = MelveLor.Development.EditControl.DataTypes.DWord;
            this.numMinCycleTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Exception;
            this.numMinCycleTime.LimitMax = 9999999;
            this.numMinCycleTime.Location = new System.Drawing.Point(187, 0);
            this.numMinCycleTime.Name = "numMinCycleTime";
            this.numMinCycleTime.Size = new System.Drawing.Size(76, 20);
            this.numMinCycleTime.TabIndex = 12;
            this.numMinCycleTime.Tag = "MinCycleTime";
            this.numMinCycleTime.Text = "numMinCycleTime";
            // 
            // lblMinCycleTime
            // 
            this.lblMinCycleTime.Location = new System.Drawing.Point(2, 2);
            this.lblMinCycleTime.Name = "lblMinCycleTime";
            this.lblMinCycleTime.Size = new System.Drawing.Size(184, 16);
            this.lblMinCycleTime.TabIndex = 11;
            this.lblMinCycleTime.Tag = "MinCycleTime";
            this.lblMinCycleTime.Text = "_minimale Zykluszeit";
            this.lblMinCycleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numErrorBufferSize
            // 
            this.numErrorBufferSize.DataType = MelveLor.Development.EditControl.DataTypes.DWord;
            this.numErrorBufferSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Exception;
            this.numErrorBufferSize.LimitMax = 4294967295D;
            this.numErrorBufferSize.Location = new System.Drawing.Point(187, 72);
            this.numErrorBufferSize.Name = "numErrorBufferSize";
            this.numErrorBufferSize.Size = new System.Drawing.Size(76, 20);
            this.numErrorBufferSize.TabIndex = 14;
            this.numErrorBufferSize.Tag = "ErrorBufferSize";
            this.numErrorBufferSize.Text = "numErrorBufferSize";
            // 
            // lblErrorBufferSize
            // 
            this.lblErrorBufferSize.Location = new System.Drawing.Point(2, 74);
            this.lblErrorBufferSize.Name = "lblErrorBufferSize";
            this.lblErrorBufferSize.Size = new System.Drawing.Size(184, 16);
            this.lblErrorBufferSize.TabIndex = 13;
            this.lblErrorBufferSize.Text = "_Größe des internen Fehlerpuffers";
            this.lblErrorBufferSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkDesignModeOn
            // 
            this.chkDesignModeOn.AutoSize = true;
            this.chkDesignModeOn.Location = new System.Drawing.Point(187, 26);
            this.chkDesignModeOn.Name = "chkDesignModeOn";
            this.chkDesignModeOn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkDesignModeOn.Size = new System.Drawing.Size(299, 17);
            this.chkDesignModeOn.TabIndex = 15;
            this.chkDesignModeOn.Tag = "DesignModeOn";
            this.chkDesignModeOn.Text = "_Entwicklungsmodus- keine Verbindung  zu der Hardware";
            this.chkDesignModeOn.UseVisualStyleBackColor = true;
            // 
            // chkTraceErrorOn
            // 
            this.chkTraceErrorOn.AutoSize = true;
            this.chkTraceErrorOn.Location = new System.Drawing.Point(187, 49);
            this.chkTraceErrorOn.Name = "chkTraceErrorOn";
            this.chkTraceErrorOn.Size = new System.Drawing.Size(142, 17);
            this.chkTraceErrorOn.TabIndex = 16;
            this.chkTraceErrorOn.Tag = "TraceErrorOn";
            this.chkTraceErrorOn.Text = "_Alle Fehler aufzeichnen";
            this.chkTraceErrorOn.UseVisualStyleBackColor = true;
            // 
            // lblMinCycleTimeUnit
            // 
            this.lblMinCycleTimeUnit.Location = new System.Drawing.Point(265, 1);
            this.lblMinCycleTimeUnit.Name = "lblMinCycleTimeUnit";
            this.lblMinCycleTimeUnit.Size = new System.Drawing.Size(60, 16);
            this.lblMinCycleTimeUnit.TabIndex = 17;
            this.lblMinCycleTimeUnit.Tag = "MinCycleTime";
            this.lblMinCycleTimeUnit.Text = "_ms";
            this.lblMinCycleTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblErrorBufferSizeUnit
            // 
            this.lblErrorBufferSizeUnit.Location = new System.Drawing.Point(265, 74);
            this.lblErrorBufferSizeUnit.Name = "lblErrorBufferSizeUnit";
            this.lblErrorBufferSizeUnit.Size = new System.Drawing.Size(60, 16);
            this.lblErrorBufferSizeUnit.TabIndex = 18;
            this.lblErrorBufferSizeUnit.Tag = "MinCycleTime";
            this.lblErrorBufferSizeUnit.Text = "_Zeilen";
            this.lblErrorBufferSizeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SystemConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblErrorBufferSizeUnit);
            this.Controls.Add(this.lblMinCycleTimeUnit);
            this.Controls.Add(this.chkTraceErrorOn);
            this.Controls.Add(this.chkDesignModeOn);
            this.Controls.Add(this.numErrorBufferSize);
            this.Controls.Add(this.lblErrorBufferSize);
            this.Controls.Add(this.numMinCycleTime);
            this.Controls.Add(this.lblMinCycleTime);
            this.Name = "SystemConfig";
            this.Size = new System.Drawing.Size(500, 94);
            ((System.ComponentModel.ISupportInitialize)(this.numMinCycleTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numErrorBufferSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

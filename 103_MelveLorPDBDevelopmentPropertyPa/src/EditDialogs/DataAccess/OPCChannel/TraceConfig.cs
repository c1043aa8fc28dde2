/*
 * Presents a WinForms user control for the channel's trace settings (a trace-to-file flag, the
 * number of entries per log file and a time/date format), bound to an OPCChannelNode through
 * DataSource. DriverHelper.Instance holds the values, keyed by each control's Tag. The DataSource
 * setter fills the format list, loads the values with the change handlers detached, then
 * reattaches them so every later edit is written immediately. The node's virtual state decides
 * whether the control is enabled, and leaving the control applies the node's changes.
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
    /// Summary description for TraceConfig.
    /// </summary>
    public class TraceConfig : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited. It stays null until DataSource receives an OPCChannelNode, and every
        /// method that touches it checks for null first.
        /// </summary>
        OPCChannelNode _opc;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// chkTraceToFileOn, numTraceLines and cboDateFormat hold in their Tag the keys that the
        /// handlers pass to DriverHelper.
        /// </summary>
        private System.Windows.Forms.CheckBox chkTraceToFileOn;
        private MelveLor.Development.EditControl.EditControl numTraceLines;
        private System.Windows.Forms.Label lblTraceLines;
        private System.Windows.Forms.Label lblDateFormat;
        private System.Windows.Forms.ComboBox cboDateFormat;

        /// <summary>
        /// Only lays out the controls. The date format list stays empty until InitMe runs from
        /// DataSource.
        /// </summary>
        public TraceConfig()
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

        private void DeleteEvents()
        {
            DeleteVirtualizationEvents();
            DeleteGridRefreshEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
                DeleteManageData();
            }
        }

        /// <summary>
        /// Disables input controls by key: "TraceLines", "DateFormat" or "TraceToFileOn". Other
        /// names are skipped, nothing is re-enabled and a null array throws.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "TraceLines":
                        numTraceLines.Enabled = false;
                        break;    
                    case "DateFormat":
                        cboDateFormat.Enabled = false;
                        break;    
                    case "TraceToFileOn":
                        chkTraceToFileOn.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Hides the same three inputs, while lblTraceLines and lblDateFormat remain visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "TraceLines":
                        numTraceLines.Visible = false;
                        break;    
                    case "DateFormat":
                        cboDateFormat.Visible = false;
                        break;    
                    case "TraceToFileOn":
                        chkTraceToFileOn.Visible = false;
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
            // Title text looked up through GetText with the key "grpTraceConfig".
            get { return GetText("grpTraceConfig"); }
        }

        public object DataSource
        {
            set
            {
                // Unsubscribes from the old node before the reference is replaced, since it could
                // not be reached afterwards.
                DeleteVirtualizationEvents();

                _opc = value as OPCChannelNode;
                if (_opc != null)
                {
                    CreateVirtualizationEvents();
                    CreateManageData();

                    int countMainControls = _opc.OpcConfiguration.Count;

                    // Detached so that setting SelectedIndex, which raises SelectedIndexChanged,
                    // does not write a value back while loading.
                    DeleteGridRefreshEvents();

                    // The list is rebuilt before the index lookup below, which works against
                    // cboDateFormat's current items.
                    InitMe();

                    // The stored format string, with "dd.mm.yyyy - hh:mm:ss" as ReadConfig's
                    // second argument, is turned by GetComboBoxValue into the index to select.
                    // That string is the second item added by InitMe.
                    cboDateFormat.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboDateFormat, DriverHelper.Instance.ReadConfig(cboDateFormat.Tag.ToString(), "dd.mm.yyyy - hh:mm:ss").ToString());
                    // 10000u is the second argument for the entry count. It is unsigned to match
                    // the DWord edit control.
                    numTraceLines.Value = DriverHelper.Instance.ReadConfig(numTraceLines.Tag.ToString(), 10000u);
                    // SetCheckBoxState receives false here, while Instance_DriverChanged passes
                    // the box's current Checked state.
                    DriverHelper.Instance.SetCheckBoxState(chkTraceToFileOn, false);

                    CreateGridRefreshEvents();

                    // If loading changed the size of the node's configuration, the change is
                    // applied at once.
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
        /// Applies the node's changes, and does nothing while no node is assigned.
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

        /// <summary>
        /// Clears the list first so repeated DataSource assignments do not duplicate the seven
        /// entries. Each item is built with the same string as both constructor arguments.
        /// </summary>
        private void InitMe()
        {
            cboDateFormat.Items.Clear();
            ComboBoxItemString cbi;
            cbi = new ComboBoxItemString("dd.mm.yy - hh:mm", "dd.mm.yy - hh:mm");
            cboDateFormat.Items.Add(cbi);
            cbi = new ComboBoxItemString("dd.mm.yyyy - hh:mm:ss", "dd.mm.yyyy - hh:mm:ss");
            cboDateFormat.Items.Add(cbi);
            cbi = new ComboBoxItemString("hh:mm:ss", "hh:mm:ss");
            cboDateFormat.Items.Add(cbi);
            cbi = new ComboBoxItemString("hh:mm:ss:ms", "hh:mm:ss:ms");
            cboDateFormat.Items.Add(cbi);
            cbi = new ComboBoxItemString("mm/dd/yy - hh:mm", "mm/dd/yy - hh:mm");
            cboDateFormat.Items.Add(cbi);
            cbi = new ComboBoxItemString("mm/dd/yyyy - hh:mm:ss", "mm/dd/yyyy - hh:mm:ss");
            cboDateFormat.Items.Add(cbi);
            cbi = new ComboBoxItemString("mm/dd/yy - h:mm:ss AM/PM", "mm/dd/yy - h:mm:ss AM/PM");
            cboDateFormat.Items.Add(cbi);
        }

        /// <summary>
        /// Applies the node's changes when focus leaves the control, then lets the base raise
        /// Leave.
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
                // Disabled only when the node is both virtual and shown as virtual:
                // IsVirtualVisible true and IsVirtual true gives false, and any false flag keeps
                // the control enabled.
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
        /// The combo box gets its own handler because its value comes from the selected item, not
        /// from an edit control's Value or a check state.
        /// </summary>
        private void CreateGridRefreshEvents()
        {

            chkTraceToFileOn.CheckedChanged += new EventHandler(CheckBoxChanged);
            numTraceLines.ValueChanged  += new ValueChangedEventHandler(TextBoxChanged);
            cboDateFormat.SelectedIndexChanged += new EventHandler(cboDateFormat_SelectedIndexChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            chkTraceToFileOn.CheckedChanged -= new EventHandler(CheckBoxChanged);
            numTraceLines.ValueChanged  -= new ValueChangedEventHandler(TextBoxChanged);
            cboDateFormat.SelectedIndexChanged -= new EventHandler(cboDateFormat_SelectedIndexChanged);
        }

        /// <summary>
        /// The sender is checked against cboDateFormat as well as for type, so only this list
        /// writes under its Tag key. The value written is what GetComboBoxValue extracts from the
        /// combo box.
        /// </summary>
        void cboDateFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbx = sender as ComboBox;
            if (cbx != null && cbx == cboDateFormat)
            {
                DriverHelper.Instance.WriteConfig(cbx.Tag.ToString(), ComboBoxItemString.GetComboBoxValue(cbx));
            }
        }

        /// <summary>
        /// Writes numTraceLines' current value as a string under its Tag key.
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
        /// Writes the check box state under its Tag key, as computed by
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
        /// Registers for DriverHelper.Instance's SetDefaultValues and DriverChanged events on every
        /// non-null DataSource assignment.
        /// </summary>
        private void CreateManageData()
        {
            DriverHelper.Instance.SetDefaultValues += new EventHandler(Instance_SetDefaultValues);
            DriverHelper.Instance.DriverChanged += new EventHandler(Instance_DriverChanged);
        }

        /// <summary>
        /// Removes both subscriptions and disposes DriverHelper.Instance, if Instance is not null.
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
        /// After a driver change, the selected format, the entry count and the check box state are
        /// written again from the controls.
        /// </summary>
        void Instance_DriverChanged(object sender, EventArgs e)
        {
            DriverHelper.Instance.WriteConfig(cboDateFormat.Tag.ToString(), ComboBoxItemString.GetComboBoxValue(cboDateFormat));
            DriverHelper.Instance.WriteConfig(numTraceLines.Tag.ToString(), numTraceLines.Value);
            DriverHelper.Instance.SetCheckBoxState(chkTraceToFileOn, chkTraceToFileOn.Checked);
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
            // Event handlers and DriverHelper subscriptions are removed first, then the designer
            // components are disposed.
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
            this.chkTraceToFileOn = new System.Windows.Forms.CheckBox();
            this.numTraceLines = new MelveLor.Development.EditControl.EditControl();
            this.lblTraceLines = new System.Windows.Forms.Label();
            this.lblDateFormat = new System.Windows.Forms.Label();
            this.cboDateFormat = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.numTraceLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkTraceToFileOn
            // 
            this.chkTraceToFileOn.AutoSize = true;
            this.chkTraceToFileOn.Location = new System.Drawing.Point(186, 2);
            this.chkTraceToFileOn.Name = "chkTraceToFileOn";
            this.chkTraceToFileOn.Size = new System.Drawing.Size(247, 17);
            this.chkTraceToFileOn.TabIndex = 12;
            this.chkTraceToFileOn.Tag = "TraceToFileOn";
            this.chkTraceToFileOn.Text = "_Die Traceausgaben in die Logdatei schreiben";
            this.chkTraceToFileOn.UseVisualStyleBackColor = true;
            // 
            // numTraceLines
            // 
            this.numTraceLines.DataType = MelveLor.Development.EditControl.DataTypes.DWord;
            this.numTraceLines.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Exception;
            this.numTraceLines.LimitMax = 4294967295D;
            this.numTraceLines.Location = new System.Drawing.Point(186, 24);
            this.numTraceLines.Name = "numTraceLines";
            this.numTraceLines.Size = new System.Drawing.Size(172, 20);
            this.numTraceLines.TabIndex = 16;
            this.numTraceLines.Tag = "TraceLines";
            this.numTraceLines.Text = "numTraceLines";
            // 
            // lblTraceLines
            // 
            this.lblTraceLines.Location = new System.Drawing.Point(1, 26);
            this.lblTraceLines.Name = "lblTraceLines";
            this.lblTraceLines.Size = new System.Drawing.Size(184, 16);
            this.lblTraceLines.TabIndex = 15;
            this.lblTraceLines.Tag = "TraceLines";
            this.lblTraceLines.Text = "_Anzahl Einträge pro Logdatei";
            this.lblTraceLines.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDateFormat
            // 
            this.lblDateFormat.Location = new System.Drawing.Point(1, 52);
            this.lblDateFormat.Name = "lblDateFormat";
            this.lblDateFormat.Size = new System.Drawing.Size(184, 16);
            this.lblDateFormat.TabIndex = 17;
            this.lblDateFormat.Text = "_Zeit-/ Datumsformat";
            this.lblDateFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDateFormat
            // 
            this.cboDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDateFormat.FormattingEnabled = true;
            this.cboDateFormat.Location = new System.Drawing.Point(186, 50);
            this.cboDateFormat.Name = "cboDateFormat";
            this.cboDateFormat.Size = new System.Drawing.Size(172, 21);
            this.cboDateFormat.TabIndex = 18;
            this.cboDateFormat.Tag = "DateFormat";
            // 
            // TraceConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboDateFormat);
            this.Controls.Add(this.lblDateFormat);
            this.Controls.Add(this.numTraceLines);
            this.Controls.Add(this.lblTraceLines);
            this.Controls.Add(this.chkTraceToFileOn);
            this.Name = "TraceConfig";
            this.Size = new System.Drawing.Size(449, 73);
            ((System.ComponentModel.ISupportInitialize)(this.numTraceLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

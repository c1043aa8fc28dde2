/*
 * A property-page panel that shows three settings of an OPC channel node and writes user edits
 * back to it: the computer name, whether the OPC server configuration is managed in the project,
 * and whether bad-quality values are ignored. The property engine assigns the node through
 * DataSource. That setter detaches the change handlers, copies the node's values into the
 * controls, then reattaches the handlers, so loading does not write anything back. After that,
 * each checkbox toggle or text edit goes straight to the node, and SaveData, which also runs when
 * the panel loses focus, calls ApplyChanges on it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;



namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    /// <summary>
    /// Dialog <Extended> Object
    /// </summary>
    public class Extended : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The node being edited. It stays null until DataSource receives an OPCChannelNode, and
        /// any other value assigned there also leaves it null.
        /// </summary>
        private OPCChannelNode _opc = null;
        private System.ComponentModel.IContainer components;
        private CheckBox chkManageOPCconfig;
        private EditControl txtComputerName;
        private Label lblComputerName;
        private CheckBox chkIgnorBadQualityValues;



        #region Construction & Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public Extended()
        {
            InitializeComponent();
        }

        #endregion Construction & Destruction
        #region Event handling

        /// <summary>
        /// Creates all local events.
        /// </summary>
        private void CreateEvents()
        {
        }

        /// <summary>
        /// Deletes all local events. 
        /// </summary>
        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }
        #endregion Event handling

        #region Dispose
        // **********************************************************
        // implement the rules for the using Dispose, Disposing    *
        // and whoever is necessary                                 *
        // **********************************************************
        /// <summary>
        /// Dispose of all objects.
        /// </summary>
        /// <param name="disposing">Boolean</param>
        private void DisposeObjects(bool disposing)
        {
            if (disposing == true)
            {
                DeleteEvents();               // Event Handling
            }
        }
        /// <summary>
        /// OnLeave
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(System.EventArgs e)
        {
            // Applies the edits already written to the node when focus moves away, before the base
            // class raises Leave.
            SaveData();
            base.OnLeave(e);
        }
        #endregion Dispose

        #region Interface: IDialog

        /// <summary>
        /// Property <Caption>
        /// </summary>
        public string Caption
        {
            // The caption is looked up by resource key rather than hard-coded.
            get {return GetText("grpExtended");}
        }

        /// <summary>
        /// Property <DataSource>
        /// </summary>
        /// <value>
        /// The <DataSource> property is only set by the Property Engine!
        /// </value>
        public object DataSource  
		{
            set
            {
                _opc = value as OPCChannelNode;
                // The handlers must be removed before the controls are filled, otherwise setting
                // Checked and Value below would fire CheckBoxChanged and TextBoxChanged and write
                // the same values straight back into the node.
                DeleteGridRefreshEvents();
                // A null or non-OPCChannelNode value returns with the handlers still detached, so
                // later edits reach no node and the controls keep whatever they showed before.
                if (_opc == null) return;

                txtComputerName.Value = CGlobal.GetStringValue(_opc.ComputerName);

                chkManageOPCconfig.Checked = _opc.ManageOPCconfig;
                chkIgnorBadQualityValues.Checked = _opc.IgnoreBadQualityValues;
                // The manage-configuration option can be changed only when DevicesHelper2 reports
                // the node's OPC server name as a MelveLor OPC server; otherwise the checkbox
                // stays disabled, as it is created disabled by the designer.
                chkManageOPCconfig.Enabled = Selection.Dialogs.Devices.DevicesHelper2.IsMelveLorOPCServer(_opc.OPCServerName);

                // The handlers are reattached only after every control holds the node's values.
                CreateGridRefreshEvents();
            }
        }
        /// <summary>
        /// Save all data
        /// </summary>
        /// <remarks>
        /// The <SaveData()> Method is only called by the Property Engine!
        /// </remarks>
        public void SaveData()
        {
            // Without a node there is nothing to apply, for example when OnLeave runs before
            // DataSource was ever set.
            if (_opc == null)return;
            _opc.ApplyChanges();
        }      

        #endregion Interface: IDialog

        #region Methods

        private void CreateGridRefreshEvents()
        {
            this.chkManageOPCconfig.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkIgnorBadQualityValues.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.txtComputerName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            // Removal works with fresh delegate instances because delegates compare equal by
            // target and method.
            this.chkManageOPCconfig.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkIgnorBadQualityValues.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.txtComputerName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl tb = sender as EditControl;
            if (tb == null) return;

            // Only the computer-name control is handled here, and the cast assumes its Value holds
            // a string.
            if (tb == this.txtComputerName)
                _opc.ComputerName = (string)tb.Value;
        }

        private void CheckBoxChanged(object sender, System.EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox == null) return;

            // One handler serves both checkboxes, telling them apart by reference and copying
            // Checked into the matching node property.
            if (chkBox == this.chkManageOPCconfig )
                _opc.ManageOPCconfig = chkBox.Checked;
            else if (chkBox == this.chkIgnorBadQualityValues )
                _opc.IgnoreBadQualityValues = chkBox.Checked;
        }
        #endregion Methods

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it may be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkManageOPCconfig = new System.Windows.Forms.CheckBox();
            this.txtComputerName = new MelveLor.Development.EditControl.EditControl();
            this.lblComputerName = new System.Windows.Forms.Label();
            this.chkIgnorBadQualityValues = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkManageOPCconfig
            // 
            this.chkManageOPCconfig.Enabled = false;
            this.chkManageOPCconfig.Location = new System.Drawing.Point(6, 2);
            this.chkManageOPCconfig.Name = "chkManageOPCconfig";
            this.chkManageOPCconfig.Size = new System.Drawing.Size(413, 17);
            this.chkManageOPCconfig.TabIndex = 0;
            this.chkManageOPCconfig.Text = "_Verwalte die OPC-Server Konfiguaration in MelveLor Projekt";
            this.chkManageOPCconfig.UseVisualStyleBackColor = true;
            // 
            // txtComputerName
            // 
            this.txtComputerName.LimitMax = 255D;
            this.txtComputerName.Location = new System.Drawing.Point(127, 55);
            this.txtComputerName.Name = "txtComputerName";
            this.txtComputerName.Size = new System.Drawing.Size(413, 20);
            this.txtComputerName.TabIndex = 3;
            this.txtComputerName.Text = "txtComputerName";
            this.txtComputerName.Visible = false;
            // 
            // lblComputerName
            // 
            this.lblComputerName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComputerName.Location = new System.Drawing.Point(6, 56);
            this.lblComputerName.Name = "lblComputerName";
            this.lblComputerName.Size = new System.Drawing.Size(121, 14);
            this.lblComputerName.TabIndex = 2;
            this.lblComputerName.Text = "_Rechnername";
            this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblComputerName.Visible = false;
            // 
            // chkIgnorBadQualityValues
            // 
            this.chkIgnorBadQualityValues.AutoSize = true;
            this.chkIgnorBadQualityValues.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkIgnorBadQualityValues.Location = new System.Drawing.Point(6, 20);
            this.chkIgnorBadQualityValues.Name = "chkIgnorBadQualityValues";
            this.chkIgnorBadQualityValues.Size = new System.Drawing.Size(139, 17);
            this.chkIgnorBadQualityValues.TabIndex = 1;
            this.chkIgnorBadQualityValues.Text = "_IgnorBadQualityValues";
            this.chkIgnorBadQualityValues.UseVisualStyleBackColor = true;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkIgnorBadQualityValues);
            this.Controls.Add(this.txtComputerName);
            this.Controls.Add(this.lblComputerName);
            this.Controls.Add(this.chkManageOPCconfig);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(543, 38);
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Designer generated code
        #endregion Component Designer generated code
    }
}

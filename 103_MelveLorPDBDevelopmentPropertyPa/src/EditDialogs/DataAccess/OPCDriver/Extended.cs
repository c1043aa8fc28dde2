/*
 * A WinForms property page that edits the extended settings of a driver channel node. Setting
 * DataSource loads the controls: most values come from DriverHelper.Instance.ReadConfig, keyed by
 * each control's Tag and falling back to a default string, and the two check boxes come from the
 * node itself. Change handlers are detached before loading and reattached afterwards, so filling
 * the controls writes nothing back. Each later edit is written at once, either through WriteConfig
 * or to a node property. SaveData calls ApplyChanges on the node; it runs when focus leaves the
 * page, and also after a load that changed the node's configuration count.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

using System.ComponentModel;
using System.Drawing;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
    public class Extended : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node bound through DataSource, or null when the value given is not a DRVChannelNode. The
        /// change handlers that dereference it are attached only while it is non-null.
        /// </summary>
        private DRVChannelNode _drv = null;

        #region Constructor and Destructor
        public Extended()
        {
            InitializeComponent();

            this.CreateEvents();
        }

        /// <summary>
        /// Called from Dispose. When disposing, it detaches the control handlers, removes the
        /// SetDefaultValues subscription and disposes the shared DriverHelper.Instance.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                this.DeleteEvents();
                DeleteManageData();
            }
        }
        #endregion


        #region Events
        /// <summary>
        /// Attaches nothing; control handlers are attached only by CreateGridRefreshEvents, after a
        /// data source has been loaded.
        /// </summary>
        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            this.DeleteGridRefreshEvents();
        }
        #endregion


        #region Methods

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        /// <summary>
        /// Runs on every DataSource load: it subscribes to SetDefaultValues, then rebuilds the
        /// window-style list before a stored value is selected.
        /// </summary>
        private void InitMe()
        {
            CreateManageData();

            FillWindowStyles();
        }

        /// <summary>
        /// Rebuilds the list in the same order as the DriverWindowSytle values, so item index and
        /// value match, for example index 3 is DebugInfo with value 3. The text of each item comes
        /// from GetText.
        /// </summary>
        private void FillWindowStyles()
        {
            this.cboWindowsStyle.Items.Clear();
            ComboBoxItemInt32 item = null;

            // InVisible
            item = new ComboBoxItemInt32(this.GetText("windowstyleInVisible"), (int)DriverWindowSytle.InVisible);
            this.cboWindowsStyle.Items.Add(item);

            // Icon
            item = new ComboBoxItemInt32(this.GetText("windowstyleIcon"), (int)DriverWindowSytle.Icon);
            this.cboWindowsStyle.Items.Add(item);

            // Visible
            item = new ComboBoxItemInt32(this.GetText("windowstyleVisible"), (int)DriverWindowSytle.Visible);
            this.cboWindowsStyle.Items.Add(item);

            // DebugInfo
            item = new ComboBoxItemInt32(this.GetText("windowstyleDebugInfo"), (int)DriverWindowSytle.DebugInfo);
            this.cboWindowsStyle.Items.Add(item);

            // windowstyleManualStart
            item = new ComboBoxItemInt32(this.GetText("windowstyleManualStart"), (int)DriverWindowSytle.ManualStart);
            this.cboWindowsStyle.Items.Add(item);

            // Gives the combo a selection before DataSource looks up the stored style.
            this.cboWindowsStyle.SelectedIndex = 0;
        }
        #endregion


        #region Public Interface IPopertyDialog
        public string Caption
        {
            // Caption comes from the localized text key grpExtended.
            get { return this.GetMyText("grpExtended"); }
        }

        public object DataSource
        {
            set
            {
                _drv = value as DRVChannelNode;
                DeleteGridRefreshEvents();
                if (_drv != null)
                {
                    // Taken before any ReadConfig call, so the comparison below can tell whether
                    // loading added entries to the node's configuration.
                    int var_OldCount = _drv.DriverConfiguration.Count;

                    this.InitMe();

                    // Each key is the control's Tag set in InitializeComponent, for example
                    // "Cycle" for numMainCycle with "30" used when no value is stored.
                    this.txtTestAdress.Value = CGlobal.GetStringValue(DriverHelper.Instance.ReadConfig(this.txtTestAdress.Tag.ToString(), "Dummy"));
                    this.numMainCycle.Value = DriverHelper.Instance.ReadConfig(this.numMainCycle.Tag.ToString(), "30");
                    this.numSubCycle.Value = DriverHelper.Instance.ReadConfig(this.numSubCycle.Tag.ToString(), "1");
                    this.numTestCount.Value = DriverHelper.Instance.ReadConfig(this.numTestCount.Tag.ToString(), "10");

                    // The stored style string becomes a number, with 0 as the fallback, and that
                    // number is then matched against the values of the combo items.
                    int var_Value = CGlobal.GetNumericValue(DriverHelper.Instance.ReadConfig(this.cboWindowsStyle.Tag.ToString(), "0"), 0);
                    this.cboWindowsStyle.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboWindowsStyle, var_Value);

                    this.chkStartValuesNotReadSynchron.Checked = _drv.DontReadStartValuesSynchronous;
                    this.chkDrvEnableSynchronousCommunication.Checked = _drv.AllowSynchronousCommunication;

                    // Attached only after every control holds its loaded value, so the assignments
                    // above do not trigger WriteConfig or change the node.
                    this.CreateGridRefreshEvents();

                    // bugfix mit dem neuen Seriellen Treiber, beim anklicken wird von des ganze ein Config-Parameter angelegt, dadurch kommt es hier zu einem Fehler in einen neuen Parameterw (RX36704)
                    if (var_OldCount != _drv.DriverConfiguration.Count)
                    {
                        this.SaveData();
                    }
                }
            }
        }

        public void SaveData()
        {
            // Without a bound node there is nothing to apply.
            if (_drv != null)
                _drv.ApplyChanges();
        }

        /// <summary>
        /// Leaving the page applies the pending node changes before the base handling runs.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// Attaches one shared handler per control kind; each handler tells its controls apart by
        /// comparing the sender against the fields.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkDrvEnableSynchronousCommunication.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkStartValuesNotReadSynchron.CheckedChanged += new EventHandler(CheckBoxChanged);

            this.txtTestAdress.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtVersion.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.numMainCycle.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.numSubCycle.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.numTestCount.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.cboWindowsStyle.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
        }

        /// <summary>
        /// Detaching a handler that is not attached has no effect, so this can run before the first
        /// CreateGridRefreshEvents.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.chkDrvEnableSynchronousCommunication.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkStartValuesNotReadSynchron.CheckedChanged -= new EventHandler(CheckBoxChanged);

            this.txtTestAdress.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtVersion.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.numMainCycle.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.numSubCycle.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.numTestCount.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.cboWindowsStyle.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
        }

        /// <summary>
        /// Writes the edited value under the same key its load used. The numeric fields go through
        /// GetNumericValue with the same defaults as their ReadConfig calls (30, 1 and 10) before
        /// they are turned back into strings.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl var_TextType = sender as EditControl;
            if (var_TextType != null)
            {
                if (var_TextType == this.txtTestAdress)
                {
                    DriverHelper.Instance.WriteConfig(this.txtTestAdress.Tag.ToString(), Convert.ToString(var_TextType.Value));
                }
                else if (var_TextType == this.txtVersion)
                {
                    // txtVersion has no Tag in InitializeComponent, so it uses a fixed key.
                    DriverHelper.Instance.WriteConfig("txtVersion", Convert.ToString(var_TextType.Value));
                }
                else if (var_TextType == this.numMainCycle)
                {
                    DriverHelper.Instance.WriteConfig(this.numMainCycle.Tag.ToString(), Convert.ToString(CGlobal.GetNumericValue(var_TextType.Value, 30u)));
                }
                else if (var_TextType == this.numSubCycle)
                {
                    DriverHelper.Instance.WriteConfig(this.numSubCycle.Tag.ToString(), Convert.ToString(CGlobal.GetNumericValue(var_TextType.Value, 1u)));
                }
                else if (var_TextType == this.numTestCount)
                {
                    DriverHelper.Instance.WriteConfig(this.numTestCount.Tag.ToString(), Convert.ToString(CGlobal.GetNumericValue(var_TextType.Value, 10u)));
                }
            }
        }

        /// <summary>
        /// Unlike the other handlers, the check boxes change properties on the bound node, not
        /// driver configuration entries.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox var_CheckBox = sender as CheckBox;
            if (var_CheckBox != null)
            {
                if (var_CheckBox == this.chkStartValuesNotReadSynchron)
                {
                    _drv.DontReadStartValuesSynchronous = var_CheckBox.Checked;
                }
                else if (var_CheckBox == this.chkDrvEnableSynchronousCommunication)
                {
                    _drv.AllowSynchronousCommunication = var_CheckBox.Checked;
                }
            }
        }

        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox var_TextType = sender as ComboBox;
            if (var_TextType != null)
            {
                if (var_TextType == this.cboWindowsStyle)
                {
                    // Stores the selected item's integer value, not its index, under the
                    // "Windowstyle" key.
                    DriverHelper.Instance.WriteConfig(this.cboWindowsStyle.Tag.ToString(), Convert.ToString(ComboBoxItemInt32.GetComboBoxValue(var_TextType)));
                }
            }
        }
        #endregion


        #region DataManagement

        private void CreateManageData()
        {
            DriverHelper.Instance.SetDefaultValues += new EventHandler(_manageData_SetDefaultValues);
        }

        /// <summary>
        /// Besides removing the subscription, this disposes the shared DriverHelper.Instance, which
        /// other users of that instance would also see.
        /// </summary>
        private void DeleteManageData()
        {
            if (DriverHelper.Instance != null)
            {
                DriverHelper.Instance.SetDefaultValues -= new EventHandler(_manageData_SetDefaultValues);
                DriverHelper.Instance.Dispose();
            }
        }

        private void _manageData_SetDefaultValues(object sender, EventArgs e)
        {
        }
        #endregion


        #region Dispose, Initialize
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs before base.Dispose, so the child controls still exist when their handlers are
            // detached.
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkStartValuesNotReadSynchron = new System.Windows.Forms.CheckBox();
            this.chkDrvEnableSynchronousCommunication = new System.Windows.Forms.CheckBox();
            this.lblDriverVersion = new System.Windows.Forms.Label();
            this.txtVersion = new MelveLor.Development.EditControl.EditControl();
            this.lblWindowsStyle = new System.Windows.Forms.Label();
            this.numMainCycle = new MelveLor.Development.EditControl.EditControl();
            this.lblMainCycle = new System.Windows.Forms.Label();
            this.numSubCycle = new MelveLor.Development.EditControl.EditControl();
            this.lblSubCycle = new System.Windows.Forms.Label();
            this.txtTestAdress = new MelveLor.Development.EditControl.EditControl();
            this.lblTestAdress = new System.Windows.Forms.Label();
            this.cboWindowsStyle = new System.Windows.Forms.ComboBox();
            this.numTestCount = new MelveLor.Development.EditControl.EditControl();
            this.lblTestCount = new System.Windows.Forms.Label();
            this.sepCommunication = new MelveLor.Development.Seperator();
            this.sepInformation = new MelveLor.Development.Seperator();
            this.sepTime = new MelveLor.Development.Seperator();
            this.sepTestMode = new MelveLor.Development.Seperator();
            this.lblUnitSubCycle = new System.Windows.Forms.Label();
            this.lblUnitMainCycle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMainCycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSubCycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTestAdress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTestCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkStartValuesNotReadSynchron
            // 
            this.chkStartValuesNotReadSynchron.AutoSize = true;
            this.chkStartValuesNotReadSynchron.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkStartValuesNotReadSynchron.Location = new System.Drawing.Point(200, 31);
            this.chkStartValuesNotReadSynchron.Name = "chkStartValuesNotReadSynchron";
            this.chkStartValuesNotReadSynchron.Size = new System.Drawing.Size(194, 17);
            this.chkStartValuesNotReadSynchron.TabIndex = 2;
            this.chkStartValuesNotReadSynchron.Text = "_Startwerte nicht synchron einlesen";
            this.chkStartValuesNotReadSynchron.UseVisualStyleBackColor = true;
            // 
            // chkDrvEnableSynchronousCommunication
            // 
            this.chkDrvEnableSynchronousCommunication.AutoSize = true;
            this.chkDrvEnableSynchronousCommunication.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkDrvEnableSynchronousCommunication.Location = new System.Drawing.Point(200, 14);
            this.chkDrvEnableSynchronousCommunication.Name = "chkDrvEnableSynchronousCommunication";
            this.chkDrvEnableSynchronousCommunication.Size = new System.Drawing.Size(218, 17);
            this.chkDrvEnableSynchronousCommunication.TabIndex = 1;
            this.chkDrvEnableSynchronousCommunication.Text = "_Synchrone Kommunikation ermöglichen";
            this.chkDrvEnableSynchronousCommunication.UseVisualStyleBackColor = true;
            // 
            // lblDriverVersion
            // 
            this.lblDriverVersion.Location = new System.Drawing.Point(48, 62);
            this.lblDriverVersion.Name = "lblDriverVersion";
            this.lblDriverVersion.Size = new System.Drawing.Size(151, 16);
            this.lblDriverVersion.TabIndex = 4;
            this.lblDriverVersion.Text = "_Aktuelle Treiberversion";
            this.lblDriverVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtVersion
            // 
            this.txtVersion.LimitMax = 255;
            this.txtVersion.Location = new System.Drawing.Point(200, 61);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.ReadOnly = true;
            this.txtVersion.Size = new System.Drawing.Size(346, 20);
            this.txtVersion.TabIndex = 5;
            this.txtVersion.Text = "txtVersion";
            // 
            // lblWindowsStyle
            // 
            this.lblWindowsStyle.Location = new System.Drawing.Point(48, 88);
            this.lblWindowsStyle.Name = "lblWindowsStyle";
            this.lblWindowsStyle.Size = new System.Drawing.Size(151, 16);
            this.lblWindowsStyle.TabIndex = 6;
            this.lblWindowsStyle.Text = "_Fensterstiel";
            this.lblWindowsStyle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numMainCycle
            // 
            this.numMainCycle.DataType = MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numMainCycle.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
            this.numMainCycle.LimitMax = 250;
            this.numMainCycle.LimitMin = 1;
            this.numMainCycle.Location = new System.Drawing.Point(200, 123);
            this.numMainCycle.Name = "numMainCycle";
            this.numMainCycle.Size = new System.Drawing.Size(76, 20);
            this.numMainCycle.TabIndex = 10;
            this.numMainCycle.Tag = "Cycle";
            this.numMainCycle.Text = "numMainCycle";
            // 
            // lblMainCycle
            // 
            this.lblMainCycle.Location = new System.Drawing.Point(48, 125);
            this.lblMainCycle.Name = "lblMainCycle";
            this.lblMainCycle.Size = new System.Drawing.Size(151, 16);
            this.lblMainCycle.TabIndex = 9;
            this.lblMainCycle.Text = "_Hauptzyklus";
            this.lblMainCycle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSubCycle
            // 
            this.numSubCycle.DataType = MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numSubCycle.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
            this.numSubCycle.LimitMax = 1000000000000D;
            this.numSubCycle.LimitMin = 1;
            this.numSubCycle.Location = new System.Drawing.Point(456, 123);
            this.numSubCycle.Name = "numSubCycle";
            this.numSubCycle.Size = new System.Drawing.Size(76, 20);
            this.numSubCycle.TabIndex = 12;
            this.numSubCycle.Tag = "Sleep";
            this.numSubCycle.Text = "numSubCycle";
            // 
            // lblSubCycle
            // 
            this.lblSubCycle.Location = new System.Drawing.Point(302, 125);
            this.lblSubCycle.Name = "lblSubCycle";
            this.lblSubCycle.Size = new System.Drawing.Size(151, 16);
            this.lblSubCycle.TabIndex = 11;
            this.lblSubCycle.Text = "_Zyklus zwischen Zeit";
            this.lblSubCycle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTestAdress
            // 
            this.txtTestAdress.LimitMax = 255;
            this.txtTestAdress.Location = new System.Drawing.Point(200, 159);
            this.txtTestAdress.Name = "txtTestAdress";
            this.txtTestAdress.Size = new System.Drawing.Size(346, 20);
            this.txtTestAdress.TabIndex = 15;
            this.txtTestAdress.Tag = "Testaddress";
            this.txtTestAdress.Text = "txtTestAdress";
            // 
            // lblTestAdress
            // 
            this.lblTestAdress.Location = new System.Drawing.Point(48, 161);
            this.lblTestAdress.Name = "lblTestAdress";
            this.lblTestAdress.Size = new System.Drawing.Size(151, 16);
            this.lblTestAdress.TabIndex = 14;
            this.lblTestAdress.Text = "_Testadresse";
            this.lblTestAdress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboWindowsStyle
            // 
            this.cboWindowsStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWindowsStyle.FormattingEnabled = true;
            this.cboWindowsStyle.Location = new System.Drawing.Point(200, 85);
            this.cboWindowsStyle.Name = "cboWindowsStyle";
            this.cboWindowsStyle.Size = new System.Drawing.Size(346, 21);
            this.cboWindowsStyle.TabIndex = 7;
            this.cboWindowsStyle.Tag = "Windowstyle";
            // 
            // numTestCount
            // 
            this.numTestCount.DataType = MelveLor.Development.EditControl.DataTypes.UInt32;
            this.numTestCount.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Limit;
            this.numTestCount.LimitMax = 250;
            this.numTestCount.LimitMin = 1;
            this.numTestCount.Location = new System.Drawing.Point(200, 185);
            this.numTestCount.Name = "numTestCount";
            this.numTestCount.Size = new System.Drawing.Size(346, 20);
            this.numTestCount.TabIndex = 17;
            this.numTestCount.Tag = "Testcount";
            this.numTestCount.Text = "numTestCount";
            // 
            // lblTestCount
            // 
            this.lblTestCount.Location = new System.Drawing.Point(48, 187);
            this.lblTestCount.Name = "lblTestCount";
            this.lblTestCount.Size = new System.Drawing.Size(151, 16);
            this.lblTestCount.TabIndex = 16;
            this.lblTestCount.Text = "_Testanzahl";
            this.lblTestCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sepCommunication
            // 
            this.sepCommunication.Location = new System.Drawing.Point(0, -1);
            this.sepCommunication.Name = "sepCommunication";
            this.sepCommunication.Size = new System.Drawing.Size(556, 13);
            this.sepCommunication.TabIndex = 0;
            this.sepCommunication.Text = "_Kommunikation";
            // 
            // sepInformation
            // 
            this.sepInformation.Location = new System.Drawing.Point(0, 46);
            this.sepInformation.Name = "sepInformation";
            this.sepInformation.Size = new System.Drawing.Size(556, 13);
            this.sepInformation.TabIndex = 3;
            this.sepInformation.Text = "_Information";
            // 
            // sepTime
            // 
            this.sepTime.Location = new System.Drawing.Point(0, 107);
            this.sepTime.Name = "sepTime";
            this.sepTime.Size = new System.Drawing.Size(556, 13);
            this.sepTime.TabIndex = 8;
            this.sepTime.Text = "_Zeiten";
            // 
            // sepTestMode
            // 
            this.sepTestMode.Location = new System.Drawing.Point(0, 145);
            this.sepTestMode.Name = "sepTestMode";
            this.sepTestMode.Size = new System.Drawing.Size(556, 13);
            this.sepTestMode.TabIndex = 13;
            this.sepTestMode.Text = "_Testmodus";
            // 
            // lblUnitSubCycle
            // 
            this.lblUnitSubCycle.Location = new System.Drawing.Point(533, 124);
            this.lblUnitSubCycle.Name = "lblUnitSubCycle";
            this.lblUnitSubCycle.Size = new System.Drawing.Size(21, 16);
            this.lblUnitSubCycle.TabIndex = 21;
            this.lblUnitSubCycle.Text = "ms";
            this.lblUnitSubCycle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUnitMainCycle
            // 
            this.lblUnitMainCycle.Location = new System.Drawing.Point(277, 124);
            this.lblUnitMainCycle.Name = "lblUnitMainCycle";
            this.lblUnitMainCycle.Size = new System.Drawing.Size(21, 16);
            this.lblUnitMainCycle.TabIndex = 20;
            this.lblUnitMainCycle.Text = "ms";
            this.lblUnitMainCycle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblUnitSubCycle);
            this.Controls.Add(this.lblUnitMainCycle);
            this.Controls.Add(this.numTestCount);
            this.Controls.Add(this.lblTestCount);
            this.Controls.Add(this.sepCommunication);
            this.Controls.Add(this.sepInformation);
            this.Controls.Add(this.sepTime);
            this.Controls.Add(this.sepTestMode);
            this.Controls.Add(this.cboWindowsStyle);
            this.Controls.Add(this.txtTestAdress);
            this.Controls.Add(this.lblTestAdress);
            this.Controls.Add(this.numSubCycle);
            this.Controls.Add(this.lblSubCycle);
            this.Controls.Add(this.numMainCycle);
            this.Controls.Add(this.lblMainCycle);
            this.Controls.Add(this.lblWindowsStyle);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.lblDriverVersion);
            this.Controls.Add(this.chkStartValuesNotReadSynchron);
            this.Controls.Add(this.chkDrvEnableSynchronousCommunication);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(558, 208);
            ((System.ComponentModel.ISupportInitialize)(this.txtVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMainCycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSubCycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTestAdress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTestCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Consts, Enums
        /// <summary>
        /// Integer values that the window-style combo stores in the configuration; FillWindowStyles
        /// adds them in this order starting at 0.
        /// </summary>
        private enum DriverWindowSytle : int
        {
            InVisible = 0,
            Icon = 1,
            Visible = 2,
            DebugInfo = 3,
            ManualStart = 4
        }
        #endregion

        /// <summary>
        /// InitializeComponent never assigns this, which is why Dispose checks it for null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private CheckBox chkStartValuesNotReadSynchron;
        private CheckBox chkDrvEnableSynchronousCommunication;
        private Label lblDriverVersion;
        private EditControl txtVersion;
        private Label lblWindowsStyle;
        /// <summary>
        /// UInt32 limited to 1–250, shown in ms, and stored under the key "Cycle".
        /// </summary>
        private EditControl numMainCycle;
        private Label lblMainCycle;
        /// <summary>
        /// UInt32 with a minimum of 1, shown in ms, and stored under the key "Sleep".
        /// </summary>
        private EditControl numSubCycle;
        private Label lblSubCycle;
        /// <summary>
        /// Free text of up to 255 characters, stored under the key "Testaddress", with "Dummy"
        /// loaded when nothing is stored.
        /// </summary>
        private EditControl txtTestAdress;
        private Label lblTestAdress;
        /// <summary>
        /// Drop-down list only, so the selection is always one of the items added by
        /// FillWindowStyles.
        /// </summary>
        private ComboBox cboWindowsStyle;
        private Seperator sepTestMode;
        private Seperator sepTime;
        private Seperator sepInformation;
        private Seperator sepCommunication;
        /// <summary>
        /// UInt32 limited to 1–250, stored under the key "Testcount".
        /// </summary>
        private EditControl numTestCount;
        private Label lblTestCount;
        private Label lblUnitSubCycle;
        private Label lblUnitMainCycle;
    }
}

/*
 * Lets the user edit a security configuration node with four controls: an authorization mode list,
 * minimum and maximum user name lengths, and a store-full-names check box. Setting DataSource
 * first detaches the change handlers. It then fills the mode list from the node's
 * "AuthorizationMode" enumeration values, copies the node's current values into the controls, and
 * reattaches the handlers. From then on, each edit is written straight into the node. SaveData,
 * which also runs when focus leaves the page, asks the node to apply what the handlers have
 * written.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The node being edited. It is null when DataSource received anything other than a
        /// SecuritySystemConfigurationNode; the handlers then stay detached and SaveData does
        /// nothing.
        /// </summary>
        private SecuritySystemConfigurationNode _config;
        private IContainer components;
        private Label lblAuthorizationMode;
        private ComboBox cboAuthorizationMode;
        private EditControl numUserMinimumLength;
        private EditControl numUserMaximumLength;
        private Label lblUserMaximumLength;
        private Label lblUserMinimumLength;
        private CheckBox chkStoreFullUserNames;

        public Common()
        {
            InitializeComponent();

            CreateEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
        }

        internal void SetControlsInvisible(string[] disableControls)
        {
        }
        public string Caption
        {
            get { return GetMyText("grpStandard"); }
        }

        public object DataSource
        {
            set
            {
                this._config = value as SecuritySystemConfigurationNode;
                // Handlers come off before the controls are loaded, so the assignments below do
                // not write the loaded values back into this node or into a previously bound one.
                // Because they are always removed here first, binding twice never subscribes them
                // twice.
                DeleteGridRefreshEvents();
                if (this._config != null)
                {
                    InitMe();
                    // The node's enum value is cast to int, and the result of
                    // ComboBoxItemInt32.GetComboBoxValue is used as the list index.
                    this.cboAuthorizationMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(this.cboAuthorizationMode, (int)this._config.AuthorizationMode);
                    this.numUserMaximumLength.Value = this._config.UserNameMaximumLength;
                    this.numUserMinimumLength.Value = this._config.UserNameMinimumLength;
                    this.chkStoreFullUserNames.Checked = this._config.StoreFullUserNames;

                    // Handlers are attached only after all four controls hold the node's values.
                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (this._config != null)
            {
                // The handlers have already stored each edit in the node, so this only asks the
                // node to apply them.
                this._config.ApplyChanges();
            }
        }

        private void InitMe()
        {
            // This runs only inside the null check in DataSource, because FillSystems reads
            // _config.
            FillSystems();
        }
        private string GetMyText(string name)
        {
            return GetText(name);
        }

        private void FillSystems()
        {
            // The list is refilled from the node's configuration entry on every DataSource
            // assignment, so a different node can offer different modes.
            ComboBoxItemInt32.FillComboBoxEnums(this.cboAuthorizationMode, _config.Configuration["AuthorizationMode"].EnumerationValues.ToArray());

        }

        #region Übernahme der Daten

        protected override void OnLeave(EventArgs e)
        {
            // Saving on leave keeps edits when the user moves to another page without an explicit
            // save.
            SaveData();
            base.OnLeave(e);
        }

        #endregion
        #region GridRefreshEvents

        /// <summary>
        /// Each subscription here has a matching removal in DeleteGridRefreshEvents; a handler
        /// added here without a removal there would fire twice after rebinding.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.cboAuthorizationMode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.numUserMaximumLength.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.numUserMinimumLength.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.chkStoreFullUserNames.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);

        }

        private void DeleteGridRefreshEvents()
        {
            cboAuthorizationMode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            numUserMaximumLength.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numUserMinimumLength.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            chkStoreFullUserNames.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            // One handler serves both numeric fields and tells them apart by reference.
            // CGlobal.GetNumericValue is given 0 as its default.
            EditControl textBox = sender as EditControl;
            if (textBox != null)
            {
                if (textBox == this.numUserMaximumLength)
                {
                    this._config.UserNameMaximumLength = CGlobal.GetNumericValue(textBox.Value, 0);
                }
                else if (textBox == this.numUserMinimumLength)
                {
                    this._config.UserNameMinimumLength = CGlobal.GetNumericValue(textBox.Value, 0);
                }
            }
        }

        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null && comboBox == this.cboAuthorizationMode)
            {
                // The selected item's integer value is cast back to AuthorizationModes.
                this._config.AuthorizationMode = (AuthorizationModes)ComboBoxItemInt32.GetComboBoxValue(comboBox);
            }
        }
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null && checkBox == this.chkStoreFullUserNames)
            {
                this._config.StoreFullUserNames = this.chkStoreFullUserNames.Checked;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAuthorizationMode = new System.Windows.Forms.Label();
            this.cboAuthorizationMode = new System.Windows.Forms.ComboBox();
            this.numUserMinimumLength = new MelveLor.Development.EditControl.EditControl();
            this.numUserMaximumLength = new MelveLor.Development.EditControl.EditControl();
            this.lblUserMaximumLength = new System.Windows.Forms.Label();
            this.lblUserMinimumLength = new System.Windows.Forms.Label();
            this.chkStoreFullUserNames = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numUserMinimumLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUserMaximumLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAuthorizationMode
            // 
            this.lblAuthorizationMode.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblAuthorizationMode.Location = new System.Drawing.Point(1, 2);
            this.lblAuthorizationMode.Name = "lblAuthorizationMode";
            this.lblAuthorizationMode.Size = new System.Drawing.Size(180, 16);
            this.lblAuthorizationMode.TabIndex = 0;
            this.lblAuthorizationMode.Text = "_System";
            this.lblAuthorizationMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboAuthorizationMode
            // 
            this.cboAuthorizationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAuthorizationMode.FormattingEnabled = true;
            this.cboAuthorizationMode.Location = new System.Drawing.Point(182, 0);
            this.cboAuthorizationMode.Name = "cboAuthorizationMode";
            this.cboAuthorizationMode.Size = new System.Drawing.Size(246, 21);
            this.cboAuthorizationMode.TabIndex = 1;
            // 
            // numUserMinimumLength
            // 
            this.numUserMinimumLength.DataType = MelveLor.Development.EditControl.DataTypes.Integer32;
            this.numUserMinimumLength.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
            this.numUserMinimumLength.LimitMax = 2147483647D;
            this.numUserMinimumLength.Location = new System.Drawing.Point(182, 27);
            this.numUserMinimumLength.Name = "numUserMinimumLength";
            this.numUserMinimumLength.Size = new System.Drawing.Size(84, 20);
            this.numUserMinimumLength.TabIndex = 7;
            this.numUserMinimumLength.Text = "numUserMinimumLength";
            // 
            // numUserMaximumLength
            // 
            this.numUserMaximumLength.DataType = MelveLor.Development.EditControl.DataTypes.Integer32;
            this.numUserMaximumLength.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
            this.numUserMaximumLength.LimitMax = 2147483647D;
            this.numUserMaximumLength.Location = new System.Drawing.Point(182, 53);
            this.numUserMaximumLength.Name = "numUserMaximumLength";
            this.numUserMaximumLength.Size = new System.Drawing.Size(84, 20);
            this.numUserMaximumLength.TabIndex = 9;
            this.numUserMaximumLength.Text = "numUserMaximumLength";
            // 
            // lblUserMaximumLength
            // 
            this.lblUserMaximumLength.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblUserMaximumLength.Location = new System.Drawing.Point(18, 53);
            this.lblUserMaximumLength.Name = "lblUserMaximumLength";
            this.lblUserMaximumLength.Size = new System.Drawing.Size(163, 16);
            this.lblUserMaximumLength.TabIndex = 8;
            this.lblUserMaximumLength.Text = "_Maximale Benuzernamenlänge";
            this.lblUserMaximumLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblUserMinimumLength
            // 
            this.lblUserMinimumLength.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblUserMinimumLength.Location = new System.Drawing.Point(18, 28);
            this.lblUserMinimumLength.Name = "lblUserMinimumLength";
            this.lblUserMinimumLength.Size = new System.Drawing.Size(163, 16);
            this.lblUserMinimumLength.TabIndex = 6;
            this.lblUserMinimumLength.Text = "_Minimale Benuzernamenlänge";
            this.lblUserMinimumLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkStoreFullUserNames
            // 
            this.chkStoreFullUserNames.AutoSize = true;
            this.chkStoreFullUserNames.Location = new System.Drawing.Point(182, 79);
            this.chkStoreFullUserNames.Name = "chkStoreFullUserNames";
            this.chkStoreFullUserNames.Size = new System.Drawing.Size(219, 17);
            this.chkStoreFullUserNames.TabIndex = 14;
            this.chkStoreFullUserNames.Text = "_'voller Name' in Laufzeitdaten speichern";
            this.chkStoreFullUserNames.UseVisualStyleBackColor = true;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkStoreFullUserNames);
            this.Controls.Add(this.numUserMinimumLength);
            this.Controls.Add(this.numUserMaximumLength);
            this.Controls.Add(this.lblUserMaximumLength);
            this.Controls.Add(this.lblUserMinimumLength);
            this.Controls.Add(this.lblAuthorizationMode);
            this.Controls.Add(this.cboAuthorizationMode);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(430, 189);
            ((System.ComponentModel.ISupportInitialize)(this.numUserMinimumLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUserMaximumLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}

/*
 * Lets the user edit a UnitClassLDNode's name, default language and comment. On the first binding,
 * the language list is filled from the node's "Languages" configuration entry. DataSource unhooks
 * the handlers, loads the node into the controls and hooks them again, so later edits are written
 * straight into the node. A name edit is validated and reverted on rejection or on
 * ConstraintException. SaveData, run when the control loses focus, calls ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
    /// <summary>
    /// Summary description for UnitClassLanguage.
    /// </summary>
    public class UnitClassLanguage : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited. InitMe and FillLangauges read it, so it must be set before they run,
        /// and DataSource sets it first.
        /// </summary>
        private UnitClassLDNode _unitclass;

        private System.ComponentModel.IContainer components;
        private EditControl txtComment;
        private Label lblComment;
        private EditControl txtName;
        private Label lblName;
        private Label lblLanguage;
        private ComboBox cboLanguage;

        public UnitClassLanguage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }

        private void CreateEvents()
        {

        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
                this.DeleteEvents();
        }

        /// <summary>
        /// The keys are "Name", "Language" and "Comment", and unknown keys are ignored. The labels
        /// are never touched.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "Language":
                        this.cboLanguage.Enabled = false;
                        break;
                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;

                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled. Hiding an input leaves its label visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "Language":
                        this.cboLanguage.Visible = false;
                        break;
                    case "Comment":
                        this.txtComment.Visible = false;
                        break;
                }
            }
        }

        #region IPropertyDialog Member

        public string Caption
        {
            get
            {
                return GetMyText("grpStandard");
            }
        }

        public object DataSource
        {
            set
            {
                _unitclass = value as UnitClassLDNode;
                // Handlers come off before the fields are filled. Otherwise setting SelectedIndex
                // would run ComboBoxChanged and write the loaded language back into the node.
                DeleteGridRefreshEvents();

                if (_unitclass != null)
                {
                    // The combo must be filled before SelectedIndex is set below, or there would
                    // be no item to select.
                    InitMe();

                    this.txtName.Value = CGlobal.GetStringValue(_unitclass.Name);
                    // ComboBoxItemInt32 maps the node's stored language value to an index in the
                    // filled combo list.
                    this.cboLanguage.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboLanguage, _unitclass.DefaultLanguage);
                    this.txtComment.Value = CGlobal.GetStringValue(_unitclass.Comment);

                    // Handlers are hooked only once all three controls show the node's values.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// The handlers have already pushed each edit into the node. This only calls ApplyChanges,
        /// and does nothing with no node bound.
        /// </summary>
        public void SaveData()
        {
            if (_unitclass != null)
            {
                _unitclass.ApplyChanges();
            }
        }

        #endregion

        private void InitTagProperties()
        {

        }

        private void InitMe()
        {
            FillLangauges();
        }

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        private void FillLangauges()
        {
            // The list is filled only while it is empty. Binding a second node keeps the items
            // loaded from the first node's configuration.
            if (this.cboLanguage.Items.Count == 0)
                ComboBoxItemInt32.FillComboBoxEnums(cboLanguage, _unitclass.Configuration["Languages"].EnumerationValues.ToArray());
        }

        /// <summary>
        /// Every focus loss commits the node's pending edits before base Leave handling.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        #region EditGrid-Refresh-Events

        private void CreateGridRefreshEvents()
        {
            this.cboLanguage.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            this.cboLanguage.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// The sender selects the branch. A name goes through IsInputAllowed and reverts to
        /// e.PreviousValue if rejected; a comment is stored directly.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl control = sender as EditControl;
            if (control != null)
            {
                if (control == this.txtName)
                {
                    try
                    {
                        if (Global.IsInputAllowed("Name", _unitclass.Table, control.Value, true))
                            _unitclass.Name = (string)control.Value;
                        else
                            control.Value = (string)e.PreviousValue;
                    }
                    catch (ConstraintException)
                    {
                        // A violated constraint on the node's table raises ConstraintException
                        // when the name is set. The message shows the attempted name, then the
                        // field reverts.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)control.Value), GTH.MessageDefinitionExistsCaption);
                        control.Value = (string)e.PreviousValue;
                    }
                }

                else if (control == this.txtComment)
                    _unitclass.Comment = (string)control.Value;

            }
        }

        /// <summary>
        /// ComboBoxItemInt32 reads the integer value of the selected item, which becomes the node's
        /// default language.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo != null)
            {
                if (combo == this.cboLanguage)
                    _unitclass.DefaultLanguage = ComboBoxItemInt32.GetComboBoxValue(combo);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed, then DisposeObjects unhooks the handlers, then the base
            // control is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboLanguage = new System.Windows.Forms.ComboBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboLanguage
            // 
            this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboLanguage.FormattingEnabled = true;
            this.cboLanguage.Location = new System.Drawing.Point(102, 26);
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Size = new System.Drawing.Size(357, 21);
            this.cboLanguage.TabIndex = 3;
            // 
            // lblLanguage
            // 
            this.lblLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLanguage.Location = new System.Drawing.Point(1, 28);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(100, 16);
            this.lblLanguage.TabIndex = 2;
            this.lblLanguage.Text = "_Standardsprache";
            this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment
            // 
            this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtComment.LimitMax = 255;
            this.txtComment.Location = new System.Drawing.Point(102, 53);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(356, 20);
            this.txtComment.TabIndex = 5;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 54);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(100, 16);
            this.lblComment.TabIndex = 4;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtName.LimitMax = 255;
            this.txtName.Location = new System.Drawing.Point(102, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(357, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(100, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UnitClassLanguage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboLanguage);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtName);
            this.Name = "UnitClassLanguage";
            this.Size = new System.Drawing.Size(461, 74);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

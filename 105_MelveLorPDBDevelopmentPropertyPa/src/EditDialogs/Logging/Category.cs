/*
 * Edits one logging category node on a property page. Setting DataSource copies the node's active
 * flag, comment, name, localized text and parameter names into the controls. It then attaches
 * change handlers that write each edit straight back into the node. Name edits are checked before
 * they are stored, and they are rolled back when rejected or when they clash with a table
 * constraint. The find button opens a localized-text picker for the text field. Leaving the page
 * calls SaveData, which commits the node with ApplyChanges, and disposing detaches the handlers.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MelveLor.PDB;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging {
    /// <summary>
    /// Serves as an IPropertyDialog through Caption, DataSource and SaveData; the host supplies the
    /// node and reads the caption.
    /// </summary>
    public class Category : PropertyDialogBase, IPropertyDialog {
        #region Fields

        #region PropertyObjects
        /// <summary>
        /// Null until DataSource receives a CategoryNode, and null again if it later receives
        /// anything else; while null, the change handlers stay detached.
        /// </summary>
        CategoryNode _categoryNode;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private CheckBox chkActiveAtRuntime;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private Label lblComment;
        private MelveLor.Development.EditControl.EditControl txtName;
        private Label lblName;
        private Button btnText;
        private MelveLor.Development.EditControl.EditControl txtText;
        private Label lblText;
        #endregion

        #endregion

        #region Methods

        #region Constructors & Destructors

        #region public Category()
        /// <summary>
        /// InitializeComponent must run first because the other two steps use the controls it
        /// creates; the value handlers are not attached here but only once a node is set.
        /// </summary>
        public Category() {
            InitializeComponent();
            CreateEvents();
            InitTagProperties();
        }
        #endregion

        #endregion

        #region Events

        #region void CreateEvents()
        /// <summary>
        /// The find button's click stays wired for the control's whole lifetime, unlike the value
        /// handlers that DataSource attaches and detaches.
        /// </summary>
        void CreateEvents() {
            this.btnText.Click += new EventHandler(this.SelectText);
        }
        #endregion

        #region void DeleteEvents()
        /// <summary>
        /// Called only from DisposeObjects when disposing is true, so it removes both the click
        /// handler and any value handlers still attached.
        /// </summary>
        void DeleteEvents() {
            this.btnText.Click -= new EventHandler(this.SelectText);
            this.DeleteGridRefreshEvents();
        }
        #endregion

        #endregion

        #region Init, Dispose

        #region private void DisposeObjects(bool disposing)
        void DisposeObjects(bool disposing) {
            if (disposing) {
                this.DeleteEvents();
            }
        }
        #endregion

        #region protected override void Dispose(bool disposing)
        /// <summary>
        /// Disposes the designer container first, then detaches the handlers, then lets the base
        /// class release the control itself.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            this.DisposeObjects(disposing);
            base.Dispose(disposing);
        }
        #endregion

        #region private void InitializeComponent()
        /// <summary>
        /// The designer sets btnText.Tag to "NO"; InitTagProperties overwrites it right after this
        /// runs in the constructor.
        /// </summary>
        private void InitializeComponent() {
            this.btnText = new Button();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.lblText = new Label();
            this.chkActiveAtRuntime = new CheckBox();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnText
            // 
            this.btnText.Image = Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(405, 25);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 22);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(85, 26);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(318, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 27);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(83, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkActiveAtRuntime
            // 
            this.chkActiveAtRuntime.AutoSize = true;
            this.chkActiveAtRuntime.Checked = true;
            this.chkActiveAtRuntime.CheckState = CheckState.Checked;
            this.chkActiveAtRuntime.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkActiveAtRuntime.Location = new System.Drawing.Point(85, 76);
            this.chkActiveAtRuntime.Name = "chkActiveAtRuntime";
            this.chkActiveAtRuntime.Size = new System.Drawing.Size(114, 17);
            this.chkActiveAtRuntime.TabIndex = 7;
            this.chkActiveAtRuntime.Text = "_Zur Laufzeit &aktiv";
            this.chkActiveAtRuntime.UseVisualStyleBackColor = true;
            // 
            // txtComment
            // 
            this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(85, 52);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(342, 20);
            this.txtComment.TabIndex = 6;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 53);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(83, 16);
            this.lblComment.TabIndex = 5;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(85, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(342, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(83, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Category
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.chkActiveAtRuntime);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtComment);
            this.Name = "Category";
            this.Size = new System.Drawing.Size(429, 93);
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region internal void SetControlsDisabled(string[] disableControls)
        /// <summary>
        /// The array must not be null. "Text" disables both the edit control and its find button,
        /// labels are left enabled, and unrecognised entries are ignored; for example {"Name",
        /// "Foo"} disables only txtName.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls) {
            foreach (string s in disableControls) {
                switch (s) {
                    case "ActiveAtRuntime":
                        this.chkActiveAtRuntime.Enabled = false;
                        break;
                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "Text":
                        this.btnText.Enabled = false;
                        this.txtText.Enabled = false;
                        break;
                }
            }
        }
        #endregion

        #region internal void SetControlsInvisible(string[] InvisibleControls)
        /// <summary>
        /// Same key handling as SetControlsDisabled, but it hides the controls; labels stay
        /// visible, so a hidden field leaves its label behind.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls) {
            foreach (string s in InvisibleControls) {
                switch (s) {
                    case "ActiveAtRuntime":
                        this.chkActiveAtRuntime.Visible = false;
                        break;
                    case "Comment":
                        this.txtComment.Visible = false;
                        break;
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "Text":
                        this.btnText.Visible = false;
                        this.txtText.Visible = false;
                        break;
                }
            }
        }
        #endregion

        #endregion

        #region Properties
        /// <summary>
        /// The title comes from the base class text lookup under the key grpStandard.
        /// </summary>
        public string Caption {
            get {
                return this.GetMyText("grpStandard");
            }
        }
        public object DataSource {
            set {
                this._categoryNode = value as CategoryNode;
                // Handlers come off before the controls are filled, so loading values is not
                // written back into the node as edits; this also stops repeated assignments from
                // stacking duplicate handlers.
                this.DeleteGridRefreshEvents();
                if (this._categoryNode != null) {
                    this.chkActiveAtRuntime.Checked = this._categoryNode.ActiveAtRuntime;
                    this.txtComment.Value = CGlobal.GetStringValue(this._categoryNode.Comment);
                    this.txtName.Value = CGlobal.GetStringValue(this._categoryNode.Name);
                    // A name that the configuration marks as a system name is shown read-only.
                    this.txtName.ReadOnly = this.IsSystemName(this._categoryNode.Name);
                    this.txtText.Value = CGlobal.GetStringValue(this._categoryNode.LocalizedText);
                    this.txtText.ParamNames = CGlobal.GetStringValue(this._categoryNode.ParamNames);
                    // Reattached only when a node is present, so with a null or non-CategoryNode
                    // source the controls stay disconnected from any data.
                    this.CreateGridRefreshEvents();
                }
            }
        }
        #endregion

        #region public void SaveData()
        /// <summary>
        /// Edits are already in the node through the change handlers; this only commits them, and
        /// does nothing when no node is set.
        /// </summary>
        public void SaveData() {
            if (this._categoryNode != null) {
                this._categoryNode.ApplyChanges();
            }
        }
        #endregion

        #region private void InitMe()
        private void InitMe() {
        }
        #endregion

        #region private void InitTagProperties()
        /// <summary>
        /// Each find button carries its target edit control in Tag, and SelectText reads it back to
        /// know which field to fill.
        /// </summary>
        void InitTagProperties() {
            this.btnText.Tag = this.txtText;
        }
        #endregion

        #region private string GetMyText(string name)
        private string GetMyText(string name) {
            return base.GetText(name);
        }
        #endregion

        #region private bool IsSystemName(string name)
        /// <summary>
        /// Requires _categoryNode to be set. Returns true only when the node has a configuration,
        /// its Name entry declares system names, and that entry reports this name as one; if any of
        /// the three fails, the result is false.
        /// </summary>
        bool IsSystemName(string name) {
            bool rV = false;

            if (this._categoryNode.Configuration != null && this._categoryNode.Configuration["Name"].HasSystemNames && this._categoryNode.Configuration["Name"].IsSystemName(name)) {
                rV = true;
            }

            return rV;
        }
        #endregion

        #region private void SelectText(object sender, EventArgs e)
        private void SelectText(object sender, EventArgs e) {
            Button b = (Button)sender;
            if (b != null & b.Tag != null) {
                EditControl.EditControl txtText;
                txtText = (EditControl.EditControl)b.Tag;

                // Opens the localized-text picker with the field's current text and parameter
                // names, using the node's project communicator, so a node must be set before the
                // button is clicked.
                CommonDialogs.LocalizedTextInfo localizedTextInfo = CommonDialogs.SelectLocalizedText(this._categoryNode.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)txtText.Value, txtText.ParamNames), txtText.Font);
                // A null result leaves the field unchanged; otherwise the chosen text and
                // parameter names replace its contents.
                if ((localizedTextInfo != null)) {                    
                    txtText.Value = localizedTextInfo.Text;
                    txtText.ParamNames = localizedTextInfo.Paramnames;
                }
            }
        }
        #endregion

        #region protected override void OnLeave(EventArgs e)
        /// <summary>
        /// The node is committed before the base class raises Leave.
        /// </summary>
        protected override void OnLeave(EventArgs e) {
            this.SaveData();
            base.OnLeave(e);
        }
        #endregion
        #region private void CreateGridRefreshEvents()
        /// <summary>
        /// Attached only by DataSource once a node exists, because each handler below dereferences
        /// _categoryNode.
        /// </summary>
        private void CreateGridRefreshEvents() {
            this.chkActiveAtRuntime.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.txtName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged += new EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        }
        #endregion
        #region private void DeleteGridRefreshEvents()
        private void DeleteGridRefreshEvents() {
            this.chkActiveAtRuntime.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged -= new EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        }
        #endregion
        #region private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        private void TextBoxChanged(object sender, ValueChangedEventArgs e) {
            EditControl.EditControl editControl;
			editControl = sender as EditControl.EditControl;
			if (editControl != null) {
				if (editControl == this.txtName) {
                    try {
                        // The name is stored only if Global.IsInputAllowed accepts it for the
                        // node's table; otherwise the field reverts to the value it held before
                        // this change.
                        if (Global.IsInputAllowed("Name", this._categoryNode.Table, editControl.Value, true)) {
                            this._categoryNode.Name = (string)editControl.Value;
                        }
                        else {
                            editControl.Value = (string)e.PreviousValue;
                        }
                    }
                    catch(ConstraintException) {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)editControl.Value), GTH.MessageDefinitionExistsCaption);
                        editControl.Value = (string)e.PreviousValue;
                    }
                }
                else if (editControl == this.txtText) {
                    // Text and comment are stored without any check.
                    this._categoryNode.LocalizedText = (string)editControl.Value;
                }
                else if (editControl == this.txtComment) {
                    this._categoryNode.Comment = (string)editControl.Value;
                }
            }
        }
        #endregion
        #region private void ParamNamesChanged(object sender, EventArgs e)
        /// <summary>
        /// On this page only txtText carries parameter names, so any other sender is ignored.
        /// </summary>
        private void ParamNamesChanged(object sender, EventArgs e) {
            EditControl.EditControl editControl;
            editControl = sender as EditControl.EditControl;
            if (editControl != null) {
                if (editControl == this.txtText) {
                    this._categoryNode.ParamNames = editControl.ParamNames;
                }
            }
        }
        #endregion
        #region private void CheckBoxChanged(object sender, EventArgs e)
        private void CheckBoxChanged(object sender, EventArgs e) {
            CheckBox checkBox;
            checkBox = sender as CheckBox;
            if (checkBox != null) {
                if (checkBox == this.chkActiveAtRuntime) {
                    // The node follows the checkbox state directly and is committed later by
                    // SaveData.
                    this._categoryNode.ActiveAtRuntime = checkBox.Checked;
                }
            }
        }
        #endregion
        #endregion
    }
}

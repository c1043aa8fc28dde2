/*
 * Edits one logging event row on a property page, with two localizable fields: a display text and
 * a logging text. Setting DataSource copies the name, comment, active flag and both texts, each
 * with its own parameter names, into the controls. It then attaches handlers that write each
 * change straight back into the row. Name edits are validated and rolled back when rejected or
 * when they clash with a table constraint. Leaving the page commits the row with ApplyChanges, and
 * disposing detaches the handlers.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MelveLor.PDB;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging {
    /// <summary>
    /// Serves as an IPropertyDialog through Caption, DataSource and SaveData over an
    /// EventDataRowObject.
    /// </summary>
    public class Event : PropertyDialogBase, IPropertyDialog {
        #region Fields

        #region PropertyObjects
        /// <summary>
        /// Null until DataSource receives an EventDataRowObject, and reset to null by any other
        /// value; the change handlers are attached only while it is set.
        /// </summary>
        EventDataRowObject _event;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private CheckBox chkActiveAtRuntime;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private Label lblComment;
        private MelveLor.Development.EditControl.EditControl txtName;
        private Label lblName;
        private Button btnLogText;
        private MelveLor.Development.EditControl.EditControl txtLogText;
        private Label lblLogText;
        private Button btnText;
        private MelveLor.Development.EditControl.EditControl txtText;
        private Label lblText;
        #endregion

        #endregion

        #region Methods

        #region Constructors & Destructors

        #region public Event()
        /// <summary>
        /// InitializeComponent must come first because the wiring and tag steps use the controls it
        /// creates.
        /// </summary>
        public Event() {
            InitializeComponent();
            CreateEvents();
            InitTagProperties();
        }
        #endregion

        #endregion

        #region Events

        #region void CreateEvents()
        /// <summary>
        /// Each find button gets its own click handler; the value handlers are managed separately
        /// by DataSource.
        /// </summary>
        void CreateEvents() {
            this.btnLogText.Click += new EventHandler(this.SelectLogText);
            this.btnText.Click += new EventHandler(this.SelectText);
        }
        #endregion

        #region void DeleteEvents()
        /// <summary>
        /// Runs only during disposal and removes both the button clicks and any value handlers
        /// still attached.
        /// </summary>
        void DeleteEvents() {
            this.btnLogText.Click -= new EventHandler(this.SelectLogText);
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
        /// Disposes the designer container, detaches handlers, then hands off to the base class.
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
        /// Both find buttons start with the designer Tag "NO", which InitTagProperties replaces
        /// with their edit controls.
        /// </summary>
        private void InitializeComponent() {
            this.btnLogText = new Button();
            this.txtLogText = new MelveLor.Development.EditControl.EditControl();
            this.lblLogText = new Label();
            this.chkActiveAtRuntime = new CheckBox();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new Label();
            this.btnText = new Button();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.lblText = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtLogText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLogText
            // 
            this.btnLogText.Image = Gifs.Find;
            this.btnLogText.Location = new System.Drawing.Point(429, 49);
            this.btnLogText.Name = "btnLogText";
            this.btnLogText.Size = new System.Drawing.Size(22, 21);
            this.btnLogText.TabIndex = 7;
            this.btnLogText.Tag = "NO";
            // 
            // txtLogText
            // 
            this.txtLogText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtLogText.LimitMax = 255D;
            this.txtLogText.Location = new System.Drawing.Point(85, 49);
            this.txtLogText.Name = "txtLogText";
            this.txtLogText.Size = new System.Drawing.Size(342, 20);
            this.txtLogText.TabIndex = 6;
            this.txtLogText.Text = "txtLogText";
            // 
            // lblLogText
            // 
            this.lblLogText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLogText.Location = new System.Drawing.Point(1, 50);
            this.lblLogText.Name = "lblLogText";
            this.lblLogText.Size = new System.Drawing.Size(83, 16);
            this.lblLogText.TabIndex = 5;
            this.lblLogText.Text = "_Logging Text";
            this.lblLogText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkActiveAtRuntime
            // 
            this.chkActiveAtRuntime.AutoSize = true;
            this.chkActiveAtRuntime.Checked = true;
            this.chkActiveAtRuntime.CheckState = CheckState.Checked;
            this.chkActiveAtRuntime.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkActiveAtRuntime.Location = new System.Drawing.Point(85, 98);
            this.chkActiveAtRuntime.Name = "chkActiveAtRuntime";
            this.chkActiveAtRuntime.Size = new System.Drawing.Size(114, 17);
            this.chkActiveAtRuntime.TabIndex = 10;
            this.chkActiveAtRuntime.Text = "_Zur Laufzeit &aktiv";
            this.chkActiveAtRuntime.UseVisualStyleBackColor = true;
            // 
            // txtComment
            // 
            this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(85, 74);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(342, 20);
            this.txtComment.TabIndex = 9;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 75);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(83, 16);
            this.lblComment.TabIndex = 8;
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
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(83, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnText
            // 
            this.btnText.Image = Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(429, 24);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(85, 24);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(342, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 25);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(83, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Event
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.btnLogText);
            this.Controls.Add(this.txtLogText);
            this.Controls.Add(this.lblLogText);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.chkActiveAtRuntime);
            this.Name = "Event";
            this.Size = new System.Drawing.Size(452, 113);
            ((System.ComponentModel.ISupportInitialize)(this.txtLogText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region internal void SetControlsDisabled(string[] disableControls)
        /// <summary>
        /// The array must not be null. "LogText" disables the logging-text field together with its
        /// find button; labels are untouched, and any string outside the four cases is ignored.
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
                    case "LogText":
                        this.btnLogText.Enabled = false;
                        this.txtLogText.Enabled = false;
                        break;
                }
            }
        }
        #endregion

        #region internal void SetControlsInvisible(string[] InvisibleControls)
        /// <summary>
        /// Mirrors SetControlsDisabled but hides the controls; their labels stay visible.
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
                    case "LogText":
                        this.btnLogText.Visible = false;
                        this.txtLogText.Visible = false;
                        break;
                }
            }
        }
        #endregion

        #endregion

        #region Properties
        /// <summary>
        /// The title is looked up through the base class text lookup under the key grpStandard.
        /// </summary>
        public string Caption {
            get {
                return this.GetMyText("grpStandard");
            }
        }
        public object DataSource {
            set {
                this._event = value as EventDataRowObject;
                // Handlers are removed before the fields are filled, so loading does not write
                // values back into the row, and repeated assignments never stack duplicate
                // handlers.
                this.DeleteGridRefreshEvents();
                if (this._event != null) {
                    this.txtName.Value = CGlobal.GetStringValue(this._event.Name);
                    // A configured system name makes the name field read-only.
                    this.txtName.ReadOnly = this.IsSystemName(this._event.Name);
                    this.txtComment.Value = CGlobal.GetStringValue(this._event.Comment);
                    this.chkActiveAtRuntime.Checked = this._event.ActiveAtRuntime;
                    this.txtLogText.Value = CGlobal.GetStringValue(this._event.LogText);
                    // The logging text and the display text keep separate parameter-name lists,
                    // stored in ParamNamesLogText and ParamNames respectively.
                    this.txtLogText.ParamNames = CGlobal.GetStringValue(this._event.ParamNamesLogText);
                    this.txtText.Value = CGlobal.GetStringValue(this._event.LocalizedText);
                    this.txtText.ParamNames = CGlobal.GetStringValue(this._event.ParamNames);
                    // Reattached only for a valid row, so a null or foreign source leaves the
                    // controls disconnected.
                    this.CreateGridRefreshEvents();
                }
            }
        }
        #endregion

        #region public void SaveData()
        /// <summary>
        /// Commits the values the handlers have already written into the row; with no row set it
        /// does nothing.
        /// </summary>
        public void SaveData() {
            if (this._event != null) {
                this._event.ApplyChanges();
            }
        }
        #endregion

        #region private void InitMe()
        private void InitMe() {
        }
        #endregion

        #region private void InitTagProperties()
        /// <summary>
        /// Tag ties each find button to the edit control it fills, so the click handlers find their
        /// target through the sender.
        /// </summary>
        void InitTagProperties() {
            this.btnLogText.Tag = this.txtLogText;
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
        /// Requires _event to be set. True only when the row has a configuration whose Name entry
        /// both declares system names and lists this name; otherwise false.
        /// </summary>
        bool IsSystemName(string name) {
            bool rV = false;

            if (this._event.Configuration != null && this._event.Configuration["Name"].HasSystemNames && this._event.Configuration["Name"].IsSystemName(name)) {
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
                // names through the row's project communicator, so a row must be set first.
                CommonDialogs.LocalizedTextInfo localizedTextInfo = CommonDialogs.SelectLocalizedText(this._event.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)txtText.Value, txtText.ParamNames), txtText.Font);
                // A null result leaves the field as it was; otherwise both the text and the
                // parameter names are replaced.
                if ((localizedTextInfo != null)) {
                    txtText.Value = localizedTextInfo.Text;
                    txtText.ParamNames = localizedTextInfo.Paramnames;
                }
            }
        }
        #endregion

        #region private void SelectLogText(object sender, EventArgs e)
        private void SelectLogText(object sender, EventArgs e) {
            Button b = (Button)sender;
            if (b != null & b.Tag != null) {
                DataRowCollection rows = this._event.DataPage.Items;
                EditControl.EditControl txtLogText;
                txtLogText = (EditControl.EditControl)b.Tag;
                string logText = "";
                if ((logText != null)) {
                    txtLogText.Value = logText;
                }
            }
        }
        #endregion

        #region protected override void OnLeave(EventArgs e)
        /// <summary>
        /// Leaving the page commits the row before the base class raises Leave.
        /// </summary>
        protected override void OnLeave(EventArgs e) {
            this.SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region private void CreateGridRefreshEvents()
        /// <summary>
        /// Attached by DataSource only once _event is non-null, since each handler writes into it;
        /// the two text fields share TextBoxChanged and ParamNamesChanged, which branch on the
        /// sender.
        /// </summary>
        private void CreateGridRefreshEvents() {
            this.chkActiveAtRuntime.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.txtName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtLogText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtLogText.ParamNamesChanged += new EventHandler(this.ParamNamesChanged);
            this.txtText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged += new EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
        }
        #endregion
        #region private void DeleteGridRefreshEvents()
        /// <summary>
        /// Also runs at the start of every DataSource assignment, which keeps the handler set
        /// single.
        /// </summary>
        private void DeleteGridRefreshEvents() {
            this.chkActiveAtRuntime.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtLogText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtLogText.ParamNamesChanged -= new EventHandler(this.ParamNamesChanged);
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
                        // The name is stored only when Global.IsInputAllowed accepts it for the
                        // row's table; a rejected value is replaced by the event's previous value.
                        if (Global.IsInputAllowed("Name", this._event.Table, editControl.Value, true)) {
                            this._event.Name = (string)editControl.Value;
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
				else if (editControl == this.txtLogText) {
					// The logging text, display text and comment are written without validation.
					this._event.LogText = (string)editControl.Value;
				}
				else if (editControl == this.txtText) {
					this._event.LocalizedText = (string)editControl.Value;
				}
				else if (editControl == this.txtComment) {
					this._event.Comment = (string)editControl.Value;
                }
			}
        }
        #endregion
        #region private void ParamNamesChanged(object sender, EventArgs e)
        private void ParamNamesChanged(object sender, EventArgs e) {
            EditControl.EditControl editControl;
            editControl = sender as EditControl.EditControl;
            if (editControl != null) {
                // The sender decides the target: the logging-text field updates ParamNamesLogText
                // and the display-text field updates ParamNames.
                if (editControl == this.txtLogText) {
                    this._event.ParamNamesLogText = editControl.ParamNames;
                }
                else if (editControl == this.txtText) {
                    this._event.ParamNames = editControl.ParamNames;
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
					// The active flag follows the checkbox immediately and is committed on leave.
					this._event.ActiveAtRuntime = checkBox.Checked;
                }
			}
        }
        #endregion
        #endregion
    }
}

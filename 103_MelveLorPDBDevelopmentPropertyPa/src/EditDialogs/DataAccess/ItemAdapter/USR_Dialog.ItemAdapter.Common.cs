/*
 * A WinForms property page for editing the name, comment and enabled flag of an ItemadaptorNode.
 * Assigning DataSource unhooks the change handlers, copies the node's values into the controls,
 * then hooks the handlers again. From then on, each edit is checked with Global.IsInputAllowed and
 * either written into the node or reset to the control's previous value. The edits held by the
 * node are committed through ApplyChanges when SaveData runs, which also happens when the page
 * loses focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.ItemAdapter
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The node being edited. It stays null if DataSource receives anything other than an
        /// ItemadaptorNode; in that case the handlers remain detached and SaveData does nothing.
        /// </summary>
        private ItemadaptorNode _itemadaptorNode = null;

        private IContainer components;
        private EditControl txtComment;
        private Label lblComment;
        private EditControl txtName;
        private Label lblName;
        private CheckBox chkEnabled;
        private CheckBox chkVirtualAdaptor;

        public Common()
        {
            InitializeComponent();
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
                DeleteEvents();
        }

        /// <summary>
        /// Matches each key against "Name", "Comment" and "Enabled" and ignores any other string.
        /// The labels stay enabled, and a null array throws when the foreach starts.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string item in disableControls)
            {
                switch (item)
                {
                    case "Name":
                        txtName.Enabled = false;
                        break;
                    case "Comment":
                        txtComment.Enabled = false;
                        break;
                    case "Enabled":
                        chkEnabled.Enabled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Uses the same keys as SetControlsDisabled. Only the input controls are hidden; their
        /// labels stay visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string item in InvisibleControls)
            {
                switch (item)
                {
                    case "Name":
                        txtName.Visible = false;
                        break;
                    case "Comment":
                        txtComment.Visible = false;
                        break;
                    case "Enabled":
                        chkEnabled.Visible = false;
                        break;
                }
            }
        }
        #region IPropertyDialog-Implementierungen
        public string Caption => GetText("grpCommon");
        public object DataSource
        {
            set
            {
                _itemadaptorNode = value as ItemadaptorNode;
                // The handlers are detached before the values are loaded, so filling the controls
                // does not write the same values back into the node. Detaching first also stops
                // repeated assignments from attaching the handlers twice.
                DeleteGridRefreshEvents();
                if (_itemadaptorNode != null)
                {
                    InitMe();

                    txtName.Value = CGlobal.GetStringValue(_itemadaptorNode.Name);
                    txtComment.Value = CGlobal.GetStringValue(_itemadaptorNode.Comment);
                    chkEnabled.Checked = _itemadaptorNode.Enabled;

                    CreateGridRefreshEvents();
                }
            }
        }
        /// <summary>
        /// Commits whatever the change handlers have already written into the node.
        /// </summary>
        public void SaveData()
        {
            if (_itemadaptorNode != null)
                _itemadaptorNode.ApplyChanges();
        }
        #endregion

        #region Events
        protected override void OnLeave(EventArgs e)
        {
            // Saving comes before the base call so that leaving the page commits its edits.
            SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region private Funktionen
        private void InitMe()
        {

        }
        #endregion

        #region Events für Oberflächenrefresh
        private void CreateGridRefreshEvents()
        {
            txtName.ValueChanged += TextBoxChanged;
            txtComment.ValueChanged += TextBoxChanged;

            chkEnabled.CheckedChanged += CheckBoxChanged;

            chkVirtualAdaptor.CheckedChanged += CheckBoxChanged;
        }
        /// <summary>
        /// Removing a handler that is not attached does nothing. This lets DataSource and
        /// DeleteEvents call this method whether or not CreateGridRefreshEvents has run.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            txtName.ValueChanged -= TextBoxChanged;
            txtComment.ValueChanged -= TextBoxChanged;

            chkEnabled.CheckedChanged -= CheckBoxChanged;

            chkVirtualAdaptor.CheckedChanged -= CheckBoxChanged;
        }

        /// <summary>
        /// Works out which editor raised the event. If the new text passes Global.IsInputAllowed,
        /// it is stored on the node; otherwise the editor is reset to e.PreviousValue.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl ec = sender as EditControl;
            if (ec != null)
            {
                if (ec == txtName)
                {
                    try
                    {
                        if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Adaptor.Name.ClipboardName, _itemadaptorNode.Table, ec.Value, true))
                            _itemadaptorNode.Name = ec.Value as string;

                        else
                            ec.Value = e.PreviousValue as string;
                    }
                    catch (ConstraintException)
                    {
                        // Assigning Name can throw a ConstraintException from System.Data. The
                        // user sees the definition-exists message for the rejected text, and the
                        // previous name is put back.
                        MessageBox.Show(GTH.MessageDefinitionExists(ec.Value as string), GTH.MessageDefinitionExistsCaption);
                        ec.Value = e.PreviousValue as string;
                    }
                }
                else if (ec == txtComment)
                {
                    // The comment path handles no ConstraintException; only the IsInputAllowed
                    // check can reject it.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Adaptor.Comment.ClipboardName, _itemadaptorNode.Table, ec.Value, true))
                        _itemadaptorNode.Comment = ec.Value as string;

                    else
                        ec.Value = e.PreviousValue as string;

                }
            }
        }

        /// <summary>
        /// Checkbox changes are written straight into the node without an input check.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                if (cb == chkEnabled)
                    _itemadaptorNode.Enabled = cb.Checked;

                else if (cb == chkVirtualAdaptor)
                    _itemadaptorNode.VirtualAdaptor = cb.Checked;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            // Runs after the designer components are disposed and unhooks this page's handlers
            // before the base class disposes.
            this.DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the name row sits at y=2, the comment row at y=28 and the checkboxes at
        /// y=54. Both editors have LimitMax 255, and chkVirtualAdaptor starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtComment = new EditControl();
            this.lblComment = new Label();
            this.txtName = new EditControl();
            this.lblName = new Label();
            this.chkEnabled = new CheckBox();
            this.chkVirtualAdaptor = new CheckBox();
            ((ISupportInitialize)(this.txtComment)).BeginInit();
            ((ISupportInitialize)(this.txtName)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new Point(134, 28);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new Size(363, 20);
            this.txtComment.TabIndex = 16;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = SystemColors.ControlText;
            this.lblComment.Location = new Point(1, 29);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new Size(134, 16);
            this.lblComment.TabIndex = 15;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new Point(134, 2);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(363, 20);
            this.txtName.TabIndex = 14;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.Location = new Point(1, 3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(134, 16);
            this.lblName.TabIndex = 13;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new Point(134, 54);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new Size(108, 17);
            this.chkEnabled.TabIndex = 19;
            this.chkEnabled.Text = "_Definition aktive";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // chkVirtualAdaptor
            // 
            this.chkVirtualAdaptor.AutoSize = true;
            this.chkVirtualAdaptor.Location = new Point(321, 54);
            this.chkVirtualAdaptor.Name = "chkVirtualAdaptor";
            this.chkVirtualAdaptor.Size = new Size(159, 17);
            this.chkVirtualAdaptor.TabIndex = 20;
            this.chkVirtualAdaptor.Text = "_Adapter für virtuelle Kanäle";
            this.chkVirtualAdaptor.UseVisualStyleBackColor = true;
            this.chkVirtualAdaptor.Visible = false;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chkVirtualAdaptor);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new Size(498, 73);
            ((ISupportInitialize)(this.txtComment)).EndInit();
            ((ISupportInitialize)(this.txtName)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

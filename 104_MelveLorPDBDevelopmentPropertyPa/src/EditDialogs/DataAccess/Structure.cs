/*
 * Lets the user edit a StructureNode's name, comment and order-by-offset flag. DataSource loads
 * the node into the controls with the change handlers unhooked, then hooks them so later edits go
 * straight into the node. SaveData, run when the control loses focus, calls the node's
 * ApplyChanges. A name edit is first checked with Global.IsInputAllowed. If the check rejects it,
 * the field reverts to the previous text. If the node throws ConstraintException, a message is
 * shown and the field also reverts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
    /// <summary>
    /// Summary description for Structure.
    /// </summary>
    public class Structure : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited. It is null when DataSource gets anything other than a StructureNode;
        /// then SaveData does nothing and no handler is hooked.
        /// </summary>
        private StructureNode _structure;

        private System.ComponentModel.IContainer components;
        private CheckBox chkOrderNumber;
        private EditControl txtComment;
        private Label lblComment;
        private EditControl txtName;
        private Label lblName;

        public Structure()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // InitTagProperties and CreateEvents set nothing up. Handlers are attached only by
            // DataSource.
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
        /// The keys are "Name", "OrderByOffset" and "Comment", and unknown keys are ignored. Only
        /// the input controls change; their labels stay enabled.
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
                    case "OrderByOffset":
                        this.chkOrderNumber.Enabled = false;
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
                    case "OrderByOffset":
                        this.chkOrderNumber.Visible = false;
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
                _structure = value as StructureNode;
                // Handlers come off before the fields are filled, so loading does not trigger the
                // name check or write values back into the node.
                DeleteGridRefreshEvents();

                if (_structure != null)
                {
                    InitMe();

                    this.txtName.Value = CGlobal.GetStringValue(_structure.Name);
                    this.chkOrderNumber.Checked = _structure.OrderByOffset;
                    this.txtComment.Value = CGlobal.GetStringValue(_structure.Comment);

                    // Handlers are hooked only for a bound node. Since they are always removed
                    // above, rebinding never doubles them.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Edits are already stored on the node by the handlers. This only calls ApplyChanges and
        /// is skipped when nothing is bound.
        /// </summary>
        public void SaveData()
        {
            if (_structure != null)
            {
                _structure.ApplyChanges();
            }
        }

        #endregion

        private void InitTagProperties()
        {
        }

        private void InitMe()
        {
        }

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        /// <summary>
        /// Leaving the control commits whatever the handlers have written so far.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        #region EditGrid-Refresh-Events

        private void CreateGridRefreshEvents()
        {
            this.chkOrderNumber.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            this.chkOrderNumber.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Both edit boxes share this handler, and the sender picks the branch. Name edits are
        /// validated and may be rolled back; comment edits are stored unchecked.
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
                        // When the check rejects the text, the field is set back to
                        // e.PreviousValue and the node keeps its old name. Example: changing "A"
                        // to "B" and being rejected shows "A" again.
                        if (Global.IsInputAllowed("Name", _structure.Table, control.Value, true))
                            _structure.Name = (string)control.Value;
                        else
                            control.Value = (string)e.PreviousValue;
                    }
                    catch (ConstraintException)
                    {
                        // ConstraintException from System.Data means assigning the name violated a
                        // constraint of the node's table. The user sees the definition-exists
                        // message and the field reverts to the previous text.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)control.Value), GTH.MessageDefinitionExistsCaption);
                        control.Value = (string)e.PreviousValue;
                    }
                }

                else if (control == this.txtComment)
                    _structure.Comment = (string)control.Value;

            }
        }

        /// <summary>
        /// chkOrderNumber is the only checkbox, so any other sender is ignored.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == this.chkOrderNumber)
                    _structure.OrderByOffset = chk.Checked;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed, then the handlers are unhooked through DisposeObjects,
            // then the base control.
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
            this.chkOrderNumber = new System.Windows.Forms.CheckBox();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkOrderNumber
            // 
            this.chkOrderNumber.AutoSize = true;
            this.chkOrderNumber.Checked = true;
            this.chkOrderNumber.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOrderNumber.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkOrderNumber.Location = new System.Drawing.Point(81, 28);
            this.chkOrderNumber.Name = "chkOrderNumber";
            this.chkOrderNumber.Size = new System.Drawing.Size(181, 17);
            this.chkOrderNumber.TabIndex = 2;
            this.chkOrderNumber.Text = "_Ordnungsnummer als Byteoffset";
            this.chkOrderNumber.UseVisualStyleBackColor = true;
            // 
            // txtComment
            // 
            this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtComment.LimitMax = 255;
            this.txtComment.Location = new System.Drawing.Point(80, 52);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(351, 20);
            this.txtComment.TabIndex = 4;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 53);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(78, 16);
            this.lblComment.TabIndex = 3;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtName.LimitMax = 255;
            this.txtName.Location = new System.Drawing.Point(80, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(351, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(78, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Structure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkOrderNumber);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Name = "Structure";
            this.Size = new System.Drawing.Size(433, 74);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

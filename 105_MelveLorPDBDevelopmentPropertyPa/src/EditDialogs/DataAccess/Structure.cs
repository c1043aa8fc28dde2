/*
 * Edits the name, byte-offset ordering flag and comment of a structure node in a small WinForms
 * panel. Assigning DataSource detaches the change handlers, copies the node's values into the
 * controls and then re-attaches the handlers, so later edits flow straight back into the node
 * through TextBoxChanged and CheckBoxChanged. Name edits are checked for conflicts within the
 * node's table and are reverted to the previous value when refused. Leaving the panel calls
 * SaveData, which asks the node to apply its pending changes, and disposal detaches the handlers
 * again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
    /// <summary>
    /// Panel bound to one StructureNode at a time; it keeps no copy of the values, and each
    /// accepted edit is written to the node as soon as it happens.
    /// </summary>
    public class Structure : PropertyDialogBase, IPropertyDialog
    {
        #region Variables

        /// <summary>
        /// Null until DataSource receives a StructureNode, and set back to null by any other value;
        /// while null, SaveData does nothing and the change handlers stay detached.
        /// </summary>
        private StructureNode _structure;

        #endregion Variables

        #region Constructors

        public Structure()
        {
            //
            // Windows Form-Designer Unterstützung
            //
            InitializeComponent();

            InitTagProperties();
            // Change handlers are not attached here; they are attached only once DataSource has
            // bound a node.
            CreateEvents();
        }

        #endregion Constructors

        #region Dispose Bereiche

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            // Detaching handlers that were never attached is harmless, because removing a delegate
            // that is not in an event's invocation list leaves the event unchanged.
            DeleteGridRefreshEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        /// <summary>
        /// Ordnet aufgelistete Controls die Eigenschaft Enalble=False zu
        /// </summary>

        internal void SetControlsDisabled(string[] disableControls)
        {
            // Names are matched exactly and case-sensitively. Unknown names are skipped, an empty
            // array changes nothing, and a null array throws. Only the input controls are
            // disabled, their labels are not, and nothing in this class enables them again; for
            // example {"Name", "Foo"} disables txtName alone.
            foreach (string controlName in disableControls)
            {
                switch (controlName)
                {
                    case "Name":
                        txtName.Enabled = false; break;
                    case "OrderByOffset":
                        chkOrderNumber.Enabled = false; break;
                    case "Comment":
                        txtComment.Enabled = false; break;
                }
            }
        }

        /// <summary>
        /// Ordnet aufgelistete Controls die Eigenschaft Visible=False zu
        /// </summary>

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            // Matching works as in SetControlsDisabled, but the control is hidden; its label stays
            // visible.
            foreach (string controlName in InvisibleControls)
            {
                switch (controlName)
                {
                    case "Name":
                        txtName.Visible = false; break;
                    case "OrderByOffset":
                        chkOrderNumber.Visible = false; break;
                    case "Comment":
                        txtComment.Visible = false; break;
                }
            }
        }

        #endregion Dispose Bereiche

        #region Properties

        public string Caption
        {
            // The caption comes from the base class text lookup with the key "grpStandard" and
            // does not depend on the bound node.
            get { return GetMyText("grpStandard"); }
        }

        public object DataSource
        {
            set
            {
                _structure = value as StructureNode;
                // Handlers come off before the controls are filled, so change events raised while
                // loading a node cannot write the loaded values back, nor into the previously
                // bound node. Because -= with a new delegate matches by target and method, this
                // also keeps repeated assignments from subscribing twice.
                DeleteGridRefreshEvents();
                if (_structure != null)
                {
                    InitMe();
                    txtName.Value = CGlobal.GetStringValue(_structure.Name);
                    chkOrderNumber.Checked = _structure.OrderByOffset;
                    txtComment.Value = CGlobal.GetStringValue(_structure.Comment);

                    // Handlers are attached only after every control holds the new node's values.
                    CreateGridRefreshEvents();
                }
            }
        }

        #endregion Properties

        #region IPropertyPage Member

        #region ISaveProperties Member

        /// <summary>
        /// SaveProperties
        /// </summary>
        public void SaveData()
        {
            // Applies the edits already written into the node by the handlers; with no node bound
            // nothing happens.
            if (_structure != null)
            {
                _structure.ApplyChanges();
            }
        }

        #endregion ISaveProperties Member

        #endregion IPropertyPage Member

        #region Methoden

        #region Initialisierung

        #region Initialisierung

        private void InitTagProperties()
        {
        }

        private void InitMe()
        {
        }

        #endregion Initialisierung

        #region Ressourcen lesen

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        #endregion Ressourcen lesen

        #endregion Initialisierung

        #region Events

        protected override void OnLeave(EventArgs e)
        {
            // Committing when focus leaves the panel means edits reach ApplyChanges without an
            // explicit save step.
            SaveData();
            base.OnLeave(e);
        }

        private void CreateGridRefreshEvents()
        {
            // Both edit controls share TextBoxChanged, which tells them apart by comparing the
            // sender.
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

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            // Senders that are not an EditControl are ignored.
            EditControl tb = sender as EditControl;
            if (tb != null)
            {
                if (tb == this.txtName)
                {
                    try
                    {
                        //Namenskonflikt bei gleicher Table (Table=ParentType)
                        if (Global.IsInputAllowed("Name", _structure.Table, tb.Value, true))
                        {
                            // The node's name changes only when IsInputAllowed approves the new
                            // value for the node's table.
                            _structure.Name = (string)tb.Value;
                        }
                        else
                        {
                            // A refused name is put back into the control from the value it held
                            // before the edit, and the node keeps its old name.
                            tb.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (ConstraintException)
                    {
                        // A ConstraintException from the check or from the assignment is shown in
                        // a message box, and the control is reset to its previous value so it does
                        // not show a name the node rejected.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)tb.Value), GTH.MessageDefinitionExistsCaption);
                        tb.Value = (string)e.PreviousValue;
                    }
                }
                else if (tb == this.txtComment)
                {
                    // The comment is copied to the node without any check.
                    _structure.Comment = (string)tb.Value;
                }
            }
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                if (cb == this.chkOrderNumber)
                {
                    // The checkbox state goes directly into the node's ordering flag.
                    _structure.OrderByOffset = cb.Checked;
                }
            }
        }

        #endregion Events

        #region Window Form Designer generierter Code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Designer components are disposed first, then the handlers are detached, and
                // finally the base class disposes the child controls.
                components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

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
            this.txtComment.LimitMax = 255D;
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
            this.txtName.LimitMax = 255D;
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

        private EditControl txtComment;
        private Label lblComment;
        private EditControl txtName;
        private Label lblName;
        private CheckBox chkOrderNumber;

        #endregion Window Form Designer generierter Code

        #endregion Methoden
    }
}

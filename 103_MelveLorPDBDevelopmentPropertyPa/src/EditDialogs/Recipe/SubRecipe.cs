/*
 * A property page that edits one sub-recipe row: its sub-recipe class, a variable name, a sort
 * index and a comment. Setting DataSource detaches the change handlers, fills the combo box,
 * copies the row's values into the controls and then reattaches the handlers. After that, each
 * edit is written straight into the row object, and rejected input is reverted to the control's
 * previous value. SaveData applies the row's changes and also runs whenever focus leaves the page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

using ItemComplexFilter = RaldeRen.Controls.Design.ItemComplexFilter;
using ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe
{
    public class SubRecipe : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The row being edited; it stays null until DataSource receives a SubRecipeDataRowObject,
        /// and the change handlers that write into it are attached only after it is set.
        /// </summary>
        private SubRecipeDataRowObject _recipeDataRow;
        private System.ComponentModel.IContainer components;
        private EditControl txtFileName;
        private System.Windows.Forms.ComboBox cboSubRecipe;
        private System.Windows.Forms.Label lblSubRecipe;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Button btnFileName;
        private EditControl numSortIndex;
        private EditControl txtComment;
        private System.Windows.Forms.Label lblSortIndex;
        private System.Windows.Forms.Label lblComment;

        public SubRecipe() : base()
        {
            // RaldeRen-Designer-Unterstützung
            InitializeComponent();

            CreateEvents();
            // Must run after InitializeComponent, which sets btnFileName.Tag to the string "NO";
            // SelectItem casts the Tag to EditControl, so that cast would fail without this
            // overwrite.
            InitTagProperties();
        }

        #region Init

        private void CreateEvents()
        {
            btnFileName.Click += SelectItem;
        }

        /// <summary>
        /// Runs only from Dispose with disposing true, so the page stops reacting to its controls
        /// once it is torn down.
        /// </summary>
        private void DeleteEvents()
        {
            btnFileName.Click -= SelectItem;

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
        /// Key "FileName" disables both the text box and its browse button, and key "SubRecipe"
        /// disables the combo box; any other key is ignored.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string disableControl in disableControls)
            {
                switch (disableControl)
                {
                    case ("FileName"):
                        txtFileName.Enabled = false;
                        btnFileName.Enabled = false;
                        break;

                    case ("SubRecipe"):
                        cboSubRecipe.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled but hides the controls instead of disabling
        /// them.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string InvisibleControl in InvisibleControls)
            {

                switch (InvisibleControl)
                {
                    case ("FileName"):
                        txtFileName.Visible = false;
                        btnFileName.Visible = false;
                        break;

                    case ("SubRecipe"):
                        cboSubRecipe.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region MelveLor-Interface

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
                // A value of any other type leaves _recipeDataRow null, so the handlers stay
                // detached and the controls keep their old contents.
                _recipeDataRow = value as SubRecipeDataRowObject;
                // Detaching first keeps the assignments below from running the change handlers,
                // and it stops repeated DataSource sets from stacking duplicate subscriptions.
                DeleteGridRefreshEvents();
                if (_recipeDataRow != null)
                {
                    InitMe();
                    txtFileName.Value = CGlobal.GetStringValue(_recipeDataRow.VarRecipe);

                    // Turns the stored sub-recipe ID into the index of the matching combo box
                    // item.
                    cboSubRecipe.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSubRecipe, _recipeDataRow.SubRecipeID);
                    numSortIndex.Value = _recipeDataRow.SortIndex;
                    txtComment.Value = CGlobal.GetStringValue(_recipeDataRow.Comment);

                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            // Does nothing until a row has been loaded.
            if (_recipeDataRow != null)
            {
                _recipeDataRow.ApplyChanges();
            }
        }

        #endregion

        #region local

        private void InitMe()
        {
            FillSubRecipes();
        }

        private void InitTagProperties()
        {
            btnFileName.Tag = txtFileName;
        }


        private string GetMyText(string name)
        {
            return GetText(name);
        }

        private void FillSubRecipes()
        {
            // The combo box is filled only once, so its items come from the ChildID enumeration of
            // the first row loaded.
            if (cboSubRecipe.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboSubRecipe, _recipeDataRow.Configuration["ChildID"].EnumerationValues.ToArray());
            }
        }

        private void SelectItem(object sender, EventArgs e)
        {
            if (_recipeDataRow != null)
            {
                Button btn = (Button)sender;
                // The Tag must hold the EditControl to fill; InitTagProperties sets it for
                // btnFileName.
                if ((btn != null) && (btn.Tag != null))
                {
                    EditControl editControl = (EditControl)btn.Tag;
                    ItemSelectionDialogSettings settings = new ItemSelectionDialogSettings();
                    settings.ItemComplexFilter = ItemComplexFilter.Variable;
                    settings.ItemDataTypeFilter = ItemDataTypeFilter.All;
                    settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.All;
                    // The current text seeds the selection dialog; the cast assumes the control
                    // holds a string.
                    settings.Item = (string)editControl.Value;
                    ItemSelectionDialogSettings selectedItem = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectItem(_recipeDataRow.Project.Communicator, settings);
                    // A null result leaves the text box unchanged; the row itself is updated only
                    // through the ValueChanged handler.
                    if (selectedItem != null)
                    {
                        editControl.Value = selectedItem.Item;
                    }
                }
            }
        }

        /// <summary>
        /// Saves before leaving, so edits are applied even without an explicit SaveData call.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        private void CreateGridRefreshEvents()
        {
            cboSubRecipe.SelectedIndexChanged += ComboBoxChanged;
            txtFileName.ValueChanged += TextBoxChanged;
            txtComment.ValueChanged += TextBoxChanged;
            numSortIndex.ValueChanged += TextBoxChanged;
            txtFileName.KeyUp += TxtFileName_KeyUp;
            cboSubRecipe.KeyUp += CboSubRecipe_KeyUp;

        }

        private void DeleteGridRefreshEvents()
        {
            cboSubRecipe.SelectedIndexChanged -= ComboBoxChanged;
            txtFileName.ValueChanged -= TextBoxChanged;
            txtComment.ValueChanged -= TextBoxChanged;
            numSortIndex.ValueChanged -= TextBoxChanged;
            txtFileName.KeyUp -= TxtFileName_KeyUp;
            cboSubRecipe.KeyUp -= CboSubRecipe_KeyUp;
        }

        /// <summary>
        /// One handler serves all three EditControls and picks its branch by comparing the sender
        /// with each field.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl tb = sender as EditControl;
            if (tb != null)
            {
                if (tb == txtFileName)
                {
                    try
                    {
                        // The new value is checked against the row's table; if it is refused, the
                        // control is set back to e.PreviousValue and the row keeps its old value.
                        if (Global.IsInputAllowed(PDBNamesHelper.Instance.RecipeSystem.SubRecipeItem.ItemFileName.ClipboardName, _recipeDataRow.Table, tb.Value, true))
                        {
                            _recipeDataRow.VarRecipe = (string)tb.Value;
                        }
                        else
                        {
                            tb.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (ConstraintException)
                    {
                        // A ConstraintException from writing VarRecipe shows the rejected name in
                        // a message box and restores the previous text.
                        MessageBox.Show(GTH.MessageDefinitionExists((string)tb.Value), GTH.MessageDefinitionExistsCaption);
                        tb.Value = (string)e.PreviousValue;
                    }
                }
                else if (tb == numSortIndex)
                {
                    // A value that cannot be read as a number is stored as 0.
                    _recipeDataRow.SortIndex = CGlobal.GetNumericValue(tb.Value, 0);
                }
                else if (tb == txtComment)
                {
                    // The comment is checked under the RecipeItem comment name rather than a
                    // SubRecipeItem one.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.RecipeSystem.RecipeItem.Comment.ClipboardName, _recipeDataRow.Table, tb.Value, true))
                    {
                        _recipeDataRow.Comment = (string)tb.Value;
                    }
                    else
                    {
                        tb.Value = (string)e.PreviousValue;
                    }
                }
            }
        }

        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                if (cb == cboSubRecipe)
                {
                    // Stores the ID of the selected item, not its index.
                    _recipeDataRow.SubRecipeID = ComboBoxItemInt32.GetComboBoxValue(cb);
                }
            }
        }

        private void TxtFileName_KeyUp(object sender, KeyEventArgs e)
        {
            // Key handling is left to Global.GoToVariable, which gets the key event and the
            // current row.
            Global.GoToVariable(sender, e, _recipeDataRow);
        }

        private void CboSubRecipe_KeyUp(object sender, KeyEventArgs e)
        {
            ComboBoxItemInt32 cboxItem = cboSubRecipe.SelectedItem as ComboBoxItemInt32;
            // With nothing selected, the key press is ignored.
            if (cboxItem != null)
            {
                // Looks up the recipe definition by the selected item's display text.
                Global.GoToDefinition(e, _recipeDataRow, SystemTypes.Definition, NodeTypes.DefinitionRecipe, cboxItem.DisplayText, System.String.Empty);
            }
        }


        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // DisposeObjects detaches every handler before the base control is disposed.
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// numSortIndex is held to the Int32 range with a hard limit and a maximum of 9 typed
        /// characters; the file name and comment fields cap at 255.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnFileName = new System.Windows.Forms.Button();
            this.cboSubRecipe = new System.Windows.Forms.ComboBox();
            this.lblSubRecipe = new System.Windows.Forms.Label();
            this.txtFileName = new EditControl();
            this.lblFileName = new System.Windows.Forms.Label();
            this.numSortIndex = new EditControl();
            this.txtComment = new EditControl();
            this.lblSortIndex = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSortIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnFileName
            // 
            this.btnFileName.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnFileName.Location = new System.Drawing.Point(466, 26);
            this.btnFileName.Name = "btnFileName";
            this.btnFileName.Size = new System.Drawing.Size(22, 22);
            this.btnFileName.TabIndex = 4;
            this.btnFileName.Tag = "NO";
            // 
            // cboSubRecipe
            // 
            this.cboSubRecipe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSubRecipe.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboSubRecipe.FormattingEnabled = true;
            this.cboSubRecipe.Location = new System.Drawing.Point(114, 0);
            this.cboSubRecipe.Name = "cboSubRecipe";
            this.cboSubRecipe.Size = new System.Drawing.Size(374, 21);
            this.cboSubRecipe.TabIndex = 1;
            // 
            // lblSubRecipe
            // 
            this.lblSubRecipe.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSubRecipe.Location = new System.Drawing.Point(1, 1);
            this.lblSubRecipe.Name = "lblSubRecipe";
            this.lblSubRecipe.Size = new System.Drawing.Size(112, 16);
            this.lblSubRecipe.TabIndex = 0;
            this.lblSubRecipe.Text = "_Unterrezeptklasse";
            this.lblSubRecipe.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFileName
            // 
            this.txtFileName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtFileName.LimitMax = 255D;
            this.txtFileName.Location = new System.Drawing.Point(114, 27);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(349, 20);
            this.txtFileName.TabIndex = 3;
            this.txtFileName.Text = "txtFileName";
            // 
            // lblFileName
            // 
            this.lblFileName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFileName.Location = new System.Drawing.Point(1, 27);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(112, 16);
            this.lblFileName.TabIndex = 2;
            this.lblFileName.Text = "_Dateiname";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSortIndex
            // 
            this.numSortIndex.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.numSortIndex.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.HardLimit;
            this.numSortIndex.LimitMax = 2147483647D;
            this.numSortIndex.LimitMin = -2147483648D;
            this.numSortIndex.Location = new System.Drawing.Point(114, 53);
            this.numSortIndex.MaxLength = 9;
            this.numSortIndex.Name = "numSortIndex";
            this.numSortIndex.Size = new System.Drawing.Size(62, 20);
            this.numSortIndex.TabIndex = 6;
            this.numSortIndex.Text = "numSortIndex";
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(114, 79);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(376, 20);
            this.txtComment.TabIndex = 8;
            this.txtComment.Text = "txtComment";
            // 
            // lblSortIndex
            // 
            this.lblSortIndex.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblSortIndex.Location = new System.Drawing.Point(2, 54);
            this.lblSortIndex.Name = "lblSortIndex";
            this.lblSortIndex.Size = new System.Drawing.Size(111, 16);
            this.lblSortIndex.TabIndex = 5;
            this.lblSortIndex.Text = "_Sort Index";
            this.lblSortIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(2, 80);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(111, 16);
            this.lblComment.TabIndex = 7;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SubRecipe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numSortIndex);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblSortIndex);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.btnFileName);
            this.Controls.Add(this.cboSubRecipe);
            this.Controls.Add(this.lblSubRecipe);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.txtFileName);
            this.Name = "SubRecipe";
            this.Size = new System.Drawing.Size(490, 105);
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSortIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

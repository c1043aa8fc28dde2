/*
 * Binds one SubRecipeDataRowObject to a property page made of a sub-recipe combo box, a file-name
 * edit with a selection button, a sort index, a comment and an enabled check box. Assigning
 * DataSource detaches the change handlers, fills the combo once from the row's "Type" enumeration,
 * copies the row values into the controls and then reattaches the handlers. After that, each user
 * edit is written straight into the row by a handler. Leaving the page calls SaveData, which calls
 * ApplyChanges on the row, and disposing detaches all handlers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.Dialogs.MessageDialogs;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Common;
using MelveLor.Development.Selection.Dialogs;

using MelveLor.PDB.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe
{
    /// <summary>
    /// Property dialog to edit SubRecipe configuration data.
    /// </summary>
    public class SubRecipe : PropertyDialogBase, IPropertyDialog
    {
        #region Members

		/// <summary>
		/// The row being edited. It is null until DataSource receives a SubRecipeDataRowObject, and
		/// it becomes null again if anything else is assigned.
		/// </summary>
		SubRecipeDataRowObject _recipeDataRow;

       #endregion

        #region Construction and destruction

	    /// <summary>
        /// The constructor.
        /// </summary>
        public SubRecipe()
        {
            //
            // Required for designer support
            //
            InitializeComponent();

            //
            // Create events
            //
            this.CreateEvents();

            //
            // set tag properties
            //
            this.InitTagProperties();
        }

        /// <summary>
        /// Creates the events of the page itselves
        /// and all child controls.
        /// </summary>
        private void CreateEvents()
        {
            // Only the button click is wired here. The value-change handlers are attached by
            // CreateGridRefreshEvents once a row has been loaded.
            this.btnFileName.Click += new EventHandler(this.SelectItem);
        }

		/// <summary>
		/// Deletes all refrencing events of the page.
		/// </summary>
		private void DeleteEvents()
        {
            // refrensh events
            this.btnFileName.Click -= new EventHandler(this.SelectItem);

            // Removing handlers that were never attached is a no-op for .NET events, so this also
            // works when no row was ever loaded.
            this.DeleteGridRefreshEvents();
        }

		/// <summary>
		/// Disposes all unused objects.
		/// </summary>
		/// <param name="disposing"></param>
		private void DisposeObjects(bool disposing)
		{
            // Handlers are detached only on an explicit Dispose(true), not on a finalizer pass.
            if (disposing)
            {
                this.DeleteEvents();
            }
        }

        #region Methods necessary for custom generators

	    /// <summary>
	    /// The key "FileName" disables both the text edit and its selection button, and "SubRecipe"
	    /// disables the combo box. Any other string is ignored, and a null array throws in the
	    /// foreach.
	    /// </summary>
	    internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string toClear in disableControls)
            {
                switch (toClear)
                {
                    case "FileName":
                        this.txtFileName.Enabled = false;
                        this.btnFileName.Enabled = false;
                        break;
                    case "SubRecipe":
                        this.cboSubRecipe.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled but hides the controls instead of disabling
        /// them. Unknown keys are ignored.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string toClear in InvisibleControls)
            {
                switch (toClear)
                {
                    case "FileName":
                        this.txtFileName.Visible = false;
                        this.btnFileName.Visible = false;
                        break;
                    case "SubRecipe":
                        this.cboSubRecipe.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #endregion

        #region IPropertyDialog methods and properties

        /// <summary>
        /// Returns the caption of the page.
        /// </summary>
        public string Caption
        {
            // The caption is the localized text stored under the key "grpStandard".
            get { return GetMyText("grpStandard"); }
        }

        /// <summary>
        /// Set the container to use for the page controls
        /// </summary>
        public object DataSource
        {
            set
            {
                this._recipeDataRow = value as SubRecipeDataRowObject;
                // Detaching first keeps the control updates below from firing handlers that would
                // write the old values back into the row. It also stops a second assignment from
                // subscribing the handlers twice.
                this.DeleteGridRefreshEvents();

                if (this._recipeDataRow != null)
                {
                    //
                    // Fill and init all controls
                    //
                    this.InitMe();

                    //
                    // Fill the controls
                    //

                    this.txtFileName.Value = CGlobal.GetStringValue(this._recipeDataRow.VarRecipe);
                    // Selects the combo entry that matches the row's SubRecipeID. The combo must
                    // already be filled by InitMe for this to find anything.
                    this.cboSubRecipe.SelectedIndex = ComboBoxItemString.GetComboBoxValue(this.cboSubRecipe, this._recipeDataRow.SubRecipeID);

                    this.numSortIndex.Value = this._recipeDataRow.SortIndex;
                    this.txtComment.Value = CGlobal.GetStringValue(this._recipeDataRow.Comment);
                    this.chkEnabled.Checked = this._recipeDataRow.DefinitionActive;

                    // Reattached only after every control holds the row's values, so from here on
                    // only user changes reach the row.
                    this.CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// To save changes immediatelly by leaving the page.
        /// </summary>
        public void SaveData()
        {
            // Without a loaded row, there is nothing to apply.
            if (this._recipeDataRow != null)
            {
                this._recipeDataRow.ApplyChanges();
            }
        }

        #endregion

        #region Local methods

        private void InitMe()
        {
            this.FillSubRecipes();
        }

        /// <summary>
        /// Sets the parent buttons in tag properties.
        /// </summary>
        private void InitTagProperties()
        {
            // Replaces the designer's "NO" tag with the edit control. SelectItem reads the tag
            // back to know which edit receives the selection.
            this.btnFileName.Tag = this.txtFileName;
        }

        /// <summary>
        /// Returns a locale text by name.
        /// </summary>
        /// <param name="name"></param>
		/// <returns></returns>
		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

        private void FillSubRecipes()
        {
            // The combo is filled only while it is empty. A later DataSource keeps the list built
            // from the first row's "Type" enumeration.
            if (this.cboSubRecipe.Items.Count == 0)
            {
                ComboBoxItemString.FillComboBoxEnums(this.cboSubRecipe, this._recipeDataRow.Configuration["Type"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// To open the selection dialog and set the textbox value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void SelectItem(object sender, EventArgs e)
        {
            if (this._recipeDataRow != null)
            {
                Button button = sender as Button;

                if (button != null && button.Tag != null)
                {
                    MelveLor.Development.EditControl.EditControl edit = button.Tag as MelveLor.Development.EditControl.EditControl;
                    ItemSelectionDialogSettings settings;

                    settings = new ItemSelectionDialogSettings();
                    // Seeds the selection dialog with the current text so it can start from it.
                    settings.Item = (string) edit.Value;

                    settings = CommonDialogs.SelectItem(this._recipeDataRow.Project.Communicator, settings);

                    // A null result from the dialog leaves the text unchanged.
                    if (settings != null)
                    {
                        edit.Value = settings.Item;
                    }
                }
            }
        }

        #endregion

		#region Event handling

		protected override void OnLeave(System.EventArgs e)
		{
			// Saving runs before the base OnLeave, so the row is applied before any Leave
			// subscribers run.
			this.SaveData();
			base.OnLeave(e);
		}

		/// <summary>
		/// One TextBoxChanged handler serves the file name, the comment and the sort index, telling
		/// them apart by the sender.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
            this.cboSubRecipe.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            
            this.txtFileName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.KeyUp += new KeyEventHandler(this.TxtFileName_KeyUp);

            this.cboSubRecipe.KeyUp += new KeyEventHandler(this.CboSubRecipe_KeyUp);

            this.txtComment.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.numSortIndex.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);

            this.chkEnabled.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            
        }

		private void DeleteGridRefreshEvents()
		{
            // Each -= builds a new delegate, but delegate equality compares the target and the
            // method, so the matching subscription is removed.
            this.cboSubRecipe.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);

            this.txtFileName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtFileName.KeyUp -= new KeyEventHandler(this.TxtFileName_KeyUp);

            this.cboSubRecipe.KeyUp -= new KeyEventHandler(this.CboSubRecipe_KeyUp);

            this.txtComment.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numSortIndex.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

            this.chkEnabled.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
		}


        /// <summary>
        /// Updates the data container for cross references,
        /// if a check box has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
			CheckBox checkBox = sender as CheckBox;

			// Only chkEnabled is mapped. Any other check box sender is ignored.
			if (checkBox != null && checkBox == this.chkEnabled)
			{
				this._recipeDataRow.DefinitionActive = checkBox.Checked;
			}
        }

        /// <summary>
        /// Updates the data container for cross references,
        /// if a text box has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl textBox = sender as MelveLor.Development.EditControl.EditControl;

			if (textBox != null)
			{
                if (textBox == this.txtFileName)
				{
                    try
                    {
                        // When the row rejects the name with a ConstraintException, the message
                        // reports that the definition already exists. The edit is then reset to
                        // the previous value, so the row keeps its old name.
                        this._recipeDataRow.VarRecipe = (string) textBox.Value;
                    }
                    catch (ConstraintException)
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)textBox.Value), GTH.MessageDefinitionExistsCaption);
                        textBox.Value = (string)e.PreviousValue;
                    }
				}
                else if (textBox == this.txtComment)
				{
                    // The comment is stored only if Global.IsInputAllowed accepts it for the row's
                    // table. Otherwise the edit reverts to its previous value.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.RecipeSystem.SubRecipeItem.Comment.ClipboardName, this._recipeDataRow.Table, textBox.Value, true))
					{
                        this._recipeDataRow.Comment = (string) textBox.Value;
					}
					else
					{
                        textBox.Value = (string)e.PreviousValue;
					}
				}
				else if (textBox == this.numSortIndex)
				{					
					// Converts the edit value to a number, with 0 as the fallback value passed to
					// GetNumericValue.
					this._recipeDataRow.SortIndex = CGlobal.GetNumericValue(textBox.Value, 0);
                }
            }
        }
		// ComboBoxChanged

		/// <summary>
		/// Updates the data container for cross references,
		/// if a combo box has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;

            if (comboBox != null && comboBox == this.cboSubRecipe)
			{
                // Stores the identifier of the newly selected entry. Because the combo uses
                // DropDownList style, only listed entries can be chosen.
                this._recipeDataRow.SubRecipeID = ComboBoxItemString.GetComboBoxValue(comboBox);
            }
        }

        /// <summary>
        /// Opens the definition page of the selected item in the combo box,
        /// if Modifier/Ctrl and DoubleClicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtFileName_KeyUp(object sender, KeyEventArgs e)
		{
			// The key event and the row are passed on unchanged. Global.GoToVariable decides what
			// to do with the key and the sender.
			Global.GoToVariable(sender, e, this._recipeDataRow);
        }

        /// <summary>
        /// Opens the definition page of the selected item in the combo box,
        /// if Modifier/Ctrl and DoubleClicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CboSubRecipe_KeyUp(object sender, KeyEventArgs e)
		{
			ComboBoxItemString selectedItem = cboSubRecipe.SelectedItem as ComboBoxItemString;

            // Nothing happens when no entry is selected or the selection is not a
            // ComboBoxItemString.
            if (selectedItem != null)
            {
                // The entry's display text is passed as the name of the sub-recipe definition to
                // open.
                Global.GoToDefinition(e, this._recipeDataRow, SystemTypes.RecipeDefinition, NodeTypes.RecipeDefinitionSubRecipe, selectedItem.DisplayText, string.Empty);
            }
        }

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are disposed first. Handlers are then detached in
			// DisposeObjects, and base.Dispose runs last.
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			this.DisposeObjects(disposing);
			
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnFileName = new System.Windows.Forms.Button();
			this.cboSubRecipe = new System.Windows.Forms.ComboBox();
			this.lblSubRecipe = new System.Windows.Forms.Label();
			this.txtFileName = new MelveLor.Development.EditControl.EditControl();
			this.lblFileName = new System.Windows.Forms.Label();
			this.numSortIndex = new MelveLor.Development.EditControl.EditControl();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblSortIndex = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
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
			this.numSortIndex.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
			this.numSortIndex.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Both;
			this.numSortIndex.LimitMax = 2147483647D;
			this.numSortIndex.LimitMin = -2147483648D;
			this.numSortIndex.Location = new System.Drawing.Point(113, 55);
			this.numSortIndex.MaxLength = 9;
			this.numSortIndex.Name = "numSortIndex";
			this.numSortIndex.Size = new System.Drawing.Size(62, 20);
			this.numSortIndex.TabIndex = 6;
			this.numSortIndex.Text = "numSortIndex";
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(113, 81);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(376, 20);
			this.txtComment.TabIndex = 8;
			this.txtComment.Text = "txtComment";
			// 
			// lblSortIndex
			// 
			this.lblSortIndex.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblSortIndex.Location = new System.Drawing.Point(1, 56);
			this.lblSortIndex.Name = "lblSortIndex";
			this.lblSortIndex.Size = new System.Drawing.Size(111, 16);
			this.lblSortIndex.TabIndex = 5;
			this.lblSortIndex.Text = "_Sort Index";
			this.lblSortIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 82);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(111, 16);
			this.lblComment.TabIndex = 7;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkEnabled.Location = new System.Drawing.Point(113, 107);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(102, 17);
			this.chkEnabled.TabIndex = 9;
			this.chkEnabled.Text = "_Definition aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// SubRecipe
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkEnabled);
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
			this.Size = new System.Drawing.Size(490, 130);
			((System.ComponentModel.ISupportInitialize)(this.txtFileName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSortIndex)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        #region Private members

		/// <summary>
		/// InitializeComponent never assigns this field, so it stays null, and Dispose checks for
		/// that.
		/// </summary>
		private IContainer components;

        private MelveLor.Development.EditControl.EditControl txtFileName;
        private System.Windows.Forms.ComboBox cboSubRecipe;
        private System.Windows.Forms.Label lblSubRecipe;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Button btnFileName;
        /// <summary>
        /// The integer type allows the full Int32 range, but MaxLength 9 caps how many characters
        /// can be typed.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl numSortIndex;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private System.Windows.Forms.Label lblSortIndex;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.CheckBox chkEnabled;

		#endregion

        #endregion
    }
}

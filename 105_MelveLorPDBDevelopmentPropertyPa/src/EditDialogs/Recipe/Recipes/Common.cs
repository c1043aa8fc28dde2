/*
 * Edits the common settings of a RecipeNode: name, file name, path, extension, comment, active
 * flag and maximum file count. Setting DataSource detaches the change handlers, copies the node's
 * values into the controls, applies the project's restriction limits and then reattaches the
 * handlers. From then on, each edit is written straight into the node by a handler chosen by
 * sender. SaveData, also run from OnLeave, commits those edits through ApplyChanges. The browse
 * button finds its text box through its Tag and fills it from an item selection dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using EditControl = MelveLor.Development.EditControl;

using ItemComplexFilter = RaldeRen.Controls.Design.ItemComplexFilter;
using ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes
{
	public class Common : PropertyDialogBase, IPropertyDialog
    {
		#region Member
        /// <summary>
        /// Set by the DataSource setter; null when the value given was not a RecipeNode, and the
        /// change handlers are attached only while it is non-null.
        /// </summary>
        private RecipeNode _recipeNode;
		private System.ComponentModel.IContainer components;
		#endregion Member

		#region Constructor, Destructor, Dispose
		/// <summary>
		/// InitializeComponent must run first because CreateEvents and InitTagProperties use the
		/// controls it creates.
		/// </summary>
		public Common()
		{
			InitializeComponent();
            CreateEvents();
			// Replaces the designer's Tag string on the browse button with the text box;
			// SelectItem casts the Tag to an EditControl, so a string there would make that cast
			// throw.
			InitTagProperties();
		}

        private void CreateEvents()
        {
            this.btnFileName.Click += new EventHandler(this.SelectItem);
        }

        /// <summary>
        /// Detaches both the browse handler and the change handlers; removing a delegate that is
        /// not attached has no effect, so this works whether or not a node was ever loaded.
        /// </summary>
        private void DeleteEvents()
        {
            this.btnFileName.Click -= new EventHandler(this.SelectItem);
            this.DeleteGridRefreshEvents();
        }

		private void DisposeObjects(bool disposing)
		{
			if (disposing == true)
			{
				this.DeleteEvents();

			}
		}
		#endregion Constructor, Destructor, Dispose

		#region Public methods applied by the property dialog host
		/// <summary>
		/// Sets controls in the dialog disabled
		/// </summary>
		/// <param name="disableControls">Names of controls to disable</param>
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Names without a case are ignored. "FileName" disables both the text box and its
			// browse button so the field cannot be changed by either. The restriction step only
			// lowers Enabled, so a control disabled here stays disabled whether this runs before
			// or after DataSource.
			foreach (string controlName in disableControls)
			{
				switch (controlName)
				{
					case "Enabled":
						this.chkEnabled.Enabled = false;
						break;
					case "Comment":
						this.txtComment.Enabled = false;
						break;
					case "Name":
						this.txtName.Enabled = false;
						break;
					case "FilePath":
						this.txtFilePath.Enabled = false;
						break;
					case "FileExtension" :
						this.txtFileExtension.Enabled = false;
						break;
					case "FileName":
						this.txtFileName.Enabled = false;
						this.btnFileName.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Sets controls in the dialog unvisible
		/// </summary>
		/// <param name="InvisibleControls">Names of controls to set unvisible</param>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			// Same names as SetControlsDisabled; "FileName" hides the text box and the browse
			// button together so no orphan button remains.
			foreach (string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "Enabled":
						this.chkEnabled.Visible = false;
						break;
					case "Comment":
						this.txtComment.Visible = false;
						break;
					case "Name":
						this.txtName.Visible = false;
						break;
					case "FilePath":
						this.txtFilePath.Visible = false;
						break;
					case "FileExtension" :
						this.txtFileExtension.Visible = false;
						break;
					case "FileName":
						this.txtFileName.Visible = false;
						this.btnFileName.Visible = false;
						break;						
				}
			}
		}
		/// <summary>
		/// Returns the caption of the property page to the property dialog host
		/// </summary>
		public string Caption
		{
			// The caption is the localized text under the key "grpStandard", read through the base
			// text lookup.
			get { return this.GetMyText("grpStandard"); }
		}

		/// <summary>
		/// Gets or sets the data to be edited
		/// </summary>
		public object DataSource
		{
			set
			{
			    // A value of any other type yields null, and the controls then keep whatever they
			    // showed before.
			    this._recipeNode = value as RecipeNode;
			    // Handlers are removed before the controls are filled, so loading values does not
			    // write them back into the node. It also keeps repeated assignments from attaching
			    // the same handler twice.
			    this.DeleteGridRefreshEvents();

				if (_recipeNode != null)
				{
					this.chkEnabled.Checked			= _recipeNode.DefinitionActive;
					this.txtComment.Value			= CGlobal.GetStringValue(_recipeNode.Comment);
					this.txtName.Value				= CGlobal.GetStringValue(_recipeNode.Name);
					this.txtFilePath.Value			= CGlobal.GetStringValue(_recipeNode.FilePath);
					this.txtFileExtension.Value		= CGlobal.GetStringValue(_recipeNode.FileExtension);
					this.txtFileName.Value			= CGlobal.GetStringValue(_recipeNode.RecipeFileName);
					this.numMaxFilesCount.Value		= _recipeNode.MaxFiles;

					// Restrictions are applied after the values are loaded and before the handlers
					// are attached, so changing limits here writes nothing into the node.
					this.RestrictionSetParameter();

					this.CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Saves the current settings to the data source
		/// </summary>
		public void SaveData()
		{
			// The handlers have already copied each edit into the node; this only commits them and
			// does nothing when no node is loaded.
			if (_recipeNode != null)
			{
				_recipeNode.ApplyChanges();
			}
		}
		#endregion Public methods applied by the property dialog host

		#region Private methods
		private void InitMe()
		{
		}

		/// <summary>
		/// Initializes the tag properties of the options so that the current focused control of the property dialog can be retrieved.
		/// You can for example create a separate help button for each control or a single one which is used for 
		/// all controls.
		/// </summary>
		private void InitTagProperties()
		{
            // Links the browse button to the field it fills, so SelectItem can serve any button by
            // reading its Tag.
            this.btnFileName.Tag = txtFileName;
		}

		/// <summary>
		/// Returns the text terms of the property text files
		/// </summary>
		/// <param name="name">Name of the property text important for the control or an exception message</param>
		/// <returns></returns>
		private string GetMyText(string name)
		{
			return base.GetText(name);
		}		

        /// <summary>
        /// Prepares the selection dialog and handles the result after succeeding.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectItem(object sender, EventArgs e)
        {
            Button sndr = (Button)sender;

            if ((sndr != null) & (sndr.Tag != null))
            {
                EditControl.EditControl textBox = (EditControl.EditControl)sndr.Tag;
            
                // The dialog is limited to non-complex variables of every data type except
                // Reference. The AND with the complement clears just the Reference flag from
                // AllTypes. The current text is passed in as the preselected item.
                ItemSelectionDialogSettings configuration = new ItemSelectionDialogSettings();
                configuration.ItemComplexFilter = ItemComplexFilter.NonComplexVariableTypes;
                configuration.ItemDataTypeFilter = ItemDataTypeFilter.AllTypes
                                                   & ~ItemDataTypeFilter.Reference;                                    
                configuration.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.AllTypes;
                configuration.Item = (string)textBox.Value;

                ItemSelectionDialogSettings result = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectItem(
                    _recipeNode.Project.Communicator, configuration);

                // A null result means the selection was not confirmed, and the text box is left as
                // it was. Otherwise the new value reaches the node through the txtFileName change
                // handler.
                if (result != null)
                {
                    textBox.Value = result.Item;
                }
            }
        }

		/// <summary>
		/// Handles the OnLeave-event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLeave(EventArgs e)
		{
			// Focus leaving the page commits the edits before the base handling runs.
			this.SaveData();
			base.OnLeave(e);
		}	

		/// <summary>
		/// Adds events which are used for a correct update and easier handling
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			// All text fields share TextBoxChanged, which tells them apart by sender; the check
			// box and the numeric field have their own handlers.
			this.chkEnabled.CheckedChanged					+= new EventHandler(this.CheckBoxChanged);
			this.txtName.ValueChanged						+= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFileExtension.ValueChanged				+= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFileName.ValueChanged					+= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFilePath.ValueChanged					+= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtComment.ValueChanged					+= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaxFilesCount.ValueChanged				+= new EditControl.ValueChangedEventHandler(this.numMaxFilesCount_ValueChanged);
		}

		/// <summary>
		/// Removes events which are added in CreateGridRefreshEvents()
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			// Removal matches target and method, so the new delegate instances here remove the
			// ones added in CreateGridRefreshEvents.
			this.chkEnabled.CheckedChanged					-= new EventHandler(this.CheckBoxChanged);
			this.txtName.ValueChanged						-= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFileExtension.ValueChanged				-= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFileName.ValueChanged					-= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtFilePath.ValueChanged					-= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtComment.ValueChanged					-= new EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.numMaxFilesCount.ValueChanged				-= new EditControl.ValueChangedEventHandler(this.numMaxFilesCount_ValueChanged);
		}

		/// <summary>
		/// Validates, what happens when the text is changed of the textbox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBoxChanged(object sender, EditControl.ValueChangedEventArgs e)
		{
		    EditControl.EditControl thisSender = sender as EditControl.EditControl;
			if (thisSender != null)
			{
				// Only the name is validated; the other text fields are copied into the node
				// unchecked.
				if (thisSender == this.txtName)
                {
                    try
                    {
                        // InputAllowed Methode ausführen und abfangen, ob eventuell MessageBox erscheint, wenn ja wird dieser Wert übergeben
                        if (Global.IsInputAllowed("Name", _recipeNode.Table, thisSender.Value, true))
                        {
                            _recipeNode.Name = (string)thisSender.Value;
                        }
                        else
                        {
                            thisSender.Value = (string)e.PreviousValue;
                        }
                    }
                    catch (System.Data.ConstraintException)
                    {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)thisSender.Value),
                                        GTH.MessageDefinitionExistsCaption);
                        thisSender.Value = (string)e.PreviousValue;
                    }
                }
				else if (thisSender == this.txtFileExtension)
				{
					this._recipeNode.FileExtension = (string)thisSender.Value;
				}
				else if (thisSender == this.txtFileName)
				{
					this._recipeNode.RecipeFileName = (string)thisSender.Value;
				}
				else if (thisSender == this.txtComment)
				{
					this._recipeNode.Comment = (string)thisSender.Value;
				}
				else if (thisSender == this.txtFilePath)
				{
					this._recipeNode.FilePath = (string)thisSender.Value;
				}
			}
		}

		/// <summary>
		/// Validates, what happens when the checked state of checkbox is changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckBoxChanged(object sender, EventArgs e)
		{
		    CheckBox checkBox = sender as CheckBox;
		    if (checkBox != null && checkBox == this.chkEnabled)
		    {
		        // The handler is attached only to chkEnabled, and the second check keeps it from
		        // acting on any other check box.
		        this._recipeNode.DefinitionActive = checkBox.Checked; 
		    }
		}

		/// <summary>
		/// Validates, what happens when the text is changed of the numeric
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void numMaxFilesCount_ValueChanged(object sender, EditControl.ValueChangedEventArgs e)
		{
		    EditControl.EditControl thisSender = sender as EditControl.EditControl;
		    if (thisSender != null && thisSender == this.numMaxFilesCount)
		    {
		        // The conversion needs a value from 0 to UInt32.MaxValue. The designer's limit
		        // check with maximum 65536, or the restricted limits, bounds what the field
		        // accepts.
		        this._recipeNode.MaxFiles = Convert.ToUInt32(thisSender.Value);
		    }
		}

		/// <summary>
		/// Restricts the parameter
		/// </summary>
		private void RestrictionSetParameter()
		{
			// With no helper for the project's communicator, no restriction applies and all
			// controls keep their current state.
			MelveLor.Development.Helper.RestrictionHelper hlp =	MelveLor.Development.Helper.RestrictionHelper.GetRestrictionHelper(_recipeNode.Project.Communicator);

			if (hlp != null)
			{
				// Each line runs only if the control is still enabled, so restrictions can disable
				// a field but never re-enable one disabled by SetControlsDisabled. Name, file name
				// and comment are not restricted here.
				if (this.txtFilePath.Enabled	== true)								this.txtFilePath.Enabled			= hlp.IsGroupParamterEnabled(SystemTypes.PDB, NodeTypes.Recipe, "FilePath");
				if (this.txtFileExtension.Enabled	== true)							this.txtFileExtension.Enabled		= hlp.IsGroupParamterEnabled(SystemTypes.PDB, NodeTypes.Recipe, "FileExtension");
				if (this.chkEnabled.Enabled	== true)									this.chkEnabled.Enabled				= hlp.IsGroupParamterEnabled(SystemTypes.PDB, NodeTypes.Recipe, "Enabled");

				// The MaxFilesCount parameter can disable the field and replace its bounds. For
				// example, a MaxValue of 100 sets LimitMax to 100 in place of the designer's
				// 65536; a missing MinValue leaves LimitMin unchanged.
				MelveLor.Development.Restriction.Parameter	param = hlp.GetGroupParameter(SystemTypes.PDB, NodeTypes.Recipe, "MaxFilesCount");
				if (param != null)
				{
					if (this.numMaxFilesCount.Enabled == true)										this.numMaxFilesCount.Enabled		= param.Enabled;
					if (param.MaxValue.HasValue == true)											this.numMaxFilesCount.LimitMax			= (int)param.MaxValue.Value;
					if (param.MinValue.HasValue == true)											this.numMaxFilesCount.LimitMin			= (int)param.MinValue.Value;
				}
			}
		}
		#endregion Private methods		
		
		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is disposed only on an explicit Dispose, not from a
			// finalizer; base.Dispose then releases the control itself.
			if (disposing)
			{
                if (components != null)
				{
                    components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.txtFileName = new MelveLor.Development.EditControl.EditControl();
			this.txtFilePath = new MelveLor.Development.EditControl.EditControl();
			this.txtFileExtension = new MelveLor.Development.EditControl.EditControl();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.lblFileName = new System.Windows.Forms.Label();
			this.btnFileName = new System.Windows.Forms.Button();
			this.lblFileExtension = new System.Windows.Forms.Label();
			this.lblFilePath = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.numMaxFilesCount = new MelveLor.Development.EditControl.EditControl();
			this.lblMaxFilesCount = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFileName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFileExtension)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point(129, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(395, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// txtFileName
			// 
			this.txtFileName.LimitMax = 255D;
			this.txtFileName.Location = new System.Drawing.Point(129, 25);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(372, 20);
			this.txtFileName.TabIndex = 3;
			this.txtFileName.Text = "txtFileName";
			// 
			// txtFilePath
			// 
			this.txtFilePath.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtFilePath.LimitMax = 255D;
			this.txtFilePath.Location = new System.Drawing.Point(129, 50);
			this.txtFilePath.Name = "txtFilePath";
			this.txtFilePath.Size = new System.Drawing.Size(395, 20);
			this.txtFilePath.TabIndex = 6;
			this.txtFilePath.Text = "txtFilePath";
			// 
			// txtFileExtension
			// 
			this.txtFileExtension.LimitMax = 2D;
			this.txtFileExtension.Location = new System.Drawing.Point(129, 75);
			this.txtFileExtension.MaxLength = 2;
			this.txtFileExtension.Name = "txtFileExtension";
			this.txtFileExtension.Size = new System.Drawing.Size(52, 20);
			this.txtFileExtension.TabIndex = 8;
			this.txtFileExtension.Text = "txtFileExtension";
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(129, 125);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(395, 20);
			this.txtComment.TabIndex = 10;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(3, 126);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(126, 16);
			this.lblComment.TabIndex = 9;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkEnabled.Location = new System.Drawing.Point(129, 151);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(102, 17);
			this.chkEnabled.TabIndex = 11;
			this.chkEnabled.Text = "_Definition aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// lblFileName
			// 
			this.lblFileName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFileName.Location = new System.Drawing.Point(3, 26);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(126, 16);
			this.lblFileName.TabIndex = 2;
			this.lblFileName.Text = "_Dateiname";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnFileName
			// 
			this.btnFileName.Image = ((System.Drawing.Image)(Gifs.Find));
			this.btnFileName.Location = new System.Drawing.Point(502, 24);
			this.btnFileName.Name = "btnFileName";
			this.btnFileName.Size = new System.Drawing.Size(22, 21);
			this.btnFileName.TabIndex = 4;
			this.btnFileName.Tag = "NO";
			// 
			// lblFileExtension
			// 
			this.lblFileExtension.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFileExtension.Location = new System.Drawing.Point(3, 75);
			this.lblFileExtension.Name = "lblFileExtension";
			this.lblFileExtension.Size = new System.Drawing.Size(126, 16);
			this.lblFileExtension.TabIndex = 7;
			this.lblFileExtension.Text = "_Dateiendung";
			this.lblFileExtension.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblFilePath
			// 
			this.lblFilePath.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFilePath.Location = new System.Drawing.Point(3, 51);
			this.lblFilePath.Name = "lblFilePath";
			this.lblFilePath.Size = new System.Drawing.Size(126, 16);
			this.lblFilePath.TabIndex = 5;
			this.lblFilePath.Text = "_Dateipfad";
			this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(3, 1);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(126, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numMaxFilesCount
			// 
			this.numMaxFilesCount.DataType = MelveLor.Development.EditControl.DataTypes.NUMERIC;
			this.numMaxFilesCount.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MIN_AND_MAX_VALUE;
			this.numMaxFilesCount.LimitMax = 65536D;
			this.numMaxFilesCount.Location = new System.Drawing.Point(129, 100);
			this.numMaxFilesCount.Name = "numMaxFilesCount";
			this.numMaxFilesCount.Size = new System.Drawing.Size(52, 20);
			this.numMaxFilesCount.TabIndex = 13;
			this.numMaxFilesCount.Text = "numMaxFilesCount";
			// 
			// lblMaxFilesCount
			// 
			this.lblMaxFilesCount.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMaxFilesCount.Location = new System.Drawing.Point(3, 101);
			this.lblMaxFilesCount.Name = "lblMaxFilesCount";
			this.lblMaxFilesCount.Size = new System.Drawing.Size(126, 16);
			this.lblMaxFilesCount.TabIndex = 12;
			this.lblMaxFilesCount.Text = "_Maximale Azahl Dateien";
			this.lblMaxFilesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numMaxFilesCount);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.btnFileName);
			this.Controls.Add(this.txtFileExtension);
			this.Controls.Add(this.txtFileName);
			this.Controls.Add(this.txtFilePath);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblMaxFilesCount);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.lblFileExtension);
			this.Controls.Add(this.lblFilePath);
			this.Controls.Add(this.lblName);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(524, 172);
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFileName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFileExtension)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxFilesCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private MelveLor.Development.EditControl.EditControl txtName;
		private MelveLor.Development.EditControl.EditControl txtFileName;
		private MelveLor.Development.EditControl.EditControl txtFilePath;
		private MelveLor.Development.EditControl.EditControl txtComment;
		/// <summary>
		/// Its MaxLength and LimitMax in InitializeComponent limit it to two characters.
		/// </summary>
		private MelveLor.Development.EditControl.EditControl txtFileExtension;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.Label lblFileName;
		private System.Windows.Forms.Button btnFileName;
		private System.Windows.Forms.Label lblFileExtension;
		private System.Windows.Forms.Label lblFilePath;
		private System.Windows.Forms.Label lblName;
		/// <summary>
		/// Numeric field checked against both LimitMin and LimitMax; RestrictionSetParameter can
		/// overwrite those bounds per project.
		/// </summary>
		private MelveLor.Development.EditControl.EditControl numMaxFilesCount;
		private System.Windows.Forms.Label lblMaxFilesCount;
	}
}

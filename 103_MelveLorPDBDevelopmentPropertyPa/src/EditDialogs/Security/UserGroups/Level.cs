/*
 * Shows and edits the standard settings of a UserGroupLevelNode: name, localized text with its
 * parameter names, numeric level and comment. DataSource loads the node's values with the change
 * handlers detached, then reattaches them. After that, edits to name, text and comment must pass
 * Global.IsInputAllowed; a rejected value is replaced by the editor's previous value, and the
 * level is converted with CGlobal.GetNumericValue. The button next to the text editor opens a
 * localized-text selection dialog and writes the chosen text and parameter names into that editor.
 * ApplyChanges on the node runs from SaveData or when focus leaves the page.
 */
using System;
using C1.Win.C1FlexGrid;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups
{
	/// <summary>
	/// Property page for the standard settings of a user group level.
	/// </summary>
	public class Level : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Node being edited; null until DataSource receives a UserGroupLevelNode.
		/// </summary>
		private UserGroupLevelNode _userGroup;
		private System.ComponentModel.IContainer components;
		
		private MelveLor.Development.EditControl.EditControl numLevel;
		/// <summary>
		/// Its Tag starts as the string NO from the designer; InitTagProperties replaces it with
		/// txtText, which SelectText casts back to an EditControl.
		/// </summary>
		private System.Windows.Forms.Button btnText;
		private System.Windows.Forms.Label lblLevel;
		private MelveLor.Development.EditControl.EditControl txtComment;
		private MelveLor.Development.EditControl.EditControl txtText;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.Label lblText;
		private MelveLor.Development.EditControl.EditControl txtName;
		private System.Windows.Forms.Label lblName;

		public Level()
		{
			// InitializeComponent must run first; InitTagProperties must then run before any click
			// reaches SelectText.
			InitializeComponent();
			CreateEvents();
			InitTagProperties();
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// release all objects
		/// </summary>
		/// <param name="disposing"> true if managed objects should be released</param>
		///-----------------------------------------------------------------------------------------
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}
			
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// create the events for the property editors
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void CreateEvents()
		{
			// The Click handler is attached once for the page's lifetime, not per data source like
			// the refresh handlers.
			btnText.Click += new System.EventHandler(this.SelectText);
		}

		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// delete the events for the property editors
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void DeleteEvents()
		{
			// A new delegate for the same instance and method compares equal to the attached one,
			// so this removes it.
			btnText.Click -= new System.EventHandler(this.SelectText);
			DeleteGridRefreshEvents();
		}
		/// <summary>
		/// Only the four editors are affected; their labels and btnText keep their state. Unknown
		/// names are ignored.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string controlName in disableControls)
			{
				switch (controlName)
				{
					case "Comment":
						txtComment.Enabled = false;
						break;
					case "Level":
						numLevel.Enabled = false;
						break;
					case "Name":
						txtName.Enabled = false;
						break;
					case "Text":
						txtText.Enabled = false;
						break;
				}
			}
		}
		/// <summary>
		/// Hides only the matching editor; its label and btnText stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach(string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "Comment":
						txtComment.Visible = false;
						break;
					case "Level":
						numLevel.Visible = false;
						break;
					case "Name":
						txtName.Visible = false;
						break;
					case "Text":
						txtText.Visible = false;
						break;
				}
			}
		}
		public string Caption
		{
			// Caption comes from the localized text under the key grpStandard.
			get	{return GetMyText("grpStandard"); }		
		}

		public object DataSource
		{
			set {
				// Any value that is not a UserGroupLevelNode gives null; the handlers are then
				// removed and nothing is loaded.
				this._userGroup =value as UserGroupLevelNode;
				// Detaching first keeps the loads below from running TextBoxChanged validation or
				// writing back into the node.
				this.DeleteGridRefreshEvents();

				if (this._userGroup !=null)
				{
					this.InitMe();

					// String values pass through CGlobal.GetStringValue before reaching the
					// editors.
					this.txtName.Value = CGlobal.GetStringValue(this._userGroup.Name);
					this.txtText.Value = CGlobal.GetStringValue(this._userGroup.LocalizedText);
					// ParamNames is loaded together with the text, so the selection dialog and
					// GoToText get a matching pair.
					this.txtText.ParamNames = CGlobal.GetStringValue(this._userGroup.ParamNames);
					this.numLevel.Value = this._userGroup.Level;
					this.txtComment.Value = CGlobal.GetStringValue(this._userGroup.Comment);
					// Reattached only after every field is loaded.
					this.CreateGridRefreshEvents();
				}
			}
		}
		public  void SaveData()
		{
			if (this._userGroup != null)
			{
				this._userGroup.ApplyChanges();
			}
		}
		protected override void OnLeave(System.EventArgs e)
		{
			// Pending edits are applied before base.OnLeave raises the Leave event.
			this.SaveData();
			base.OnLeave (e);
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// Initialisation of the Controls
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void InitTagProperties()
		{
			// Links the button to the editor it fills; SelectText reads the target editor from
			// this Tag.
			btnText.Tag = this.txtText;
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// initialisation of the page when the data source is set
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void InitMe()
		{
		}

		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// get the text values of the controls 
		/// </summary>
		/// <param name="name">name of the text</param>
		/// <returns>the text</returns>
		///-----------------------------------------------------------------------------------------
		private string GetMyText(string name)
		{
			return GetText(name);
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// Shows the selection of a localized text
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		///-----------------------------------------------------------------------------------------
		private void SelectText(object sender, System.EventArgs e)
		{
			// Any Button whose Tag holds an EditControl can use this handler; the node is reached
			// through _userGroup.Project.
			System.Windows.Forms.Button cmd = (System.Windows.Forms.Button) sender;
			
			if (cmd != null  && cmd.Tag != null)
			{
				EditControl ec;

				MelveLor.Development.Selection.Dialogs.CommonDialogs.LocalizedTextInfo ti;
				
				ec = (EditControl) cmd.Tag;
				// The dialog starts from the editor's current text (cast to string) and parameter
				// names, and uses the editor's font.
				ti = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectLocalizedText(this._userGroup.Project.Communicator, new MelveLor.Development.Selection.Dialogs.CommonDialogs.LocalizedTextInfo((string) ec.Value, ec.ParamNames), ec.Font);

				if(ti != null)
				{
					// A null result means nothing was chosen, and the editor stays unchanged.
					// Otherwise only the editor is updated here; the node is updated only through
					// the editor's change handlers.
					ec.Value = ti.Text;
					ec.ParamNames = ti.Paramnames;
				}
			}
		}

		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// creates the events to recognize changes of the controls
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void CreateGridRefreshEvents()
		{	
			txtName.ValueChanged += TextBoxChanged;
			txtText.ValueChanged += TextBoxChanged;
			// Parameter names have their own event, because they can change without the text value
			// changing.
			txtText.ParamNamesChanged += ParamNamesChanged;
			txtComment.ValueChanged += TextBoxChanged;
			numLevel.ValueChanged += TextBoxChanged;
			// KeyUp on the text editor goes to Global.GoToText only while a node is loaded.
			txtText.KeyUp += TxtText_KeyUp;
		}

		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// deletes the events to recognize changes of the controls
		/// </summary>
		///-----------------------------------------------------------------------------------------
		private void DeleteGridRefreshEvents()
		{
			// Mirrors CreateGridRefreshEvents line for line; both must change together.
			txtName.ValueChanged -= TextBoxChanged;
			txtText.ValueChanged -= TextBoxChanged;
			txtText.ParamNamesChanged -= ParamNamesChanged;
			txtComment.ValueChanged -= TextBoxChanged;
			numLevel.ValueChanged -= TextBoxChanged;
			txtText.KeyUp -= TxtText_KeyUp;
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// validates the changed value and writes it back to the user group
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		///-----------------------------------------------------------------------------------------
		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			// Senders that are not EditControls are ignored; the branches match the sender by
			// reference.
			MelveLor.Development.EditControl.EditControl to = sender as MelveLor.Development.EditControl.EditControl;
			
			if (to != null)
			{
				if (to == txtName)
				{
					try
					{
						// The check receives the name field's clipboard name, the node's table and
						// the new value. Only an allowed value reaches the node.
						if (Global.IsInputAllowed(PDBNamesHelper.Instance.UserSystem.Group.Name.ClipboardName, this._userGroup.Table, to.Value, true))
						{
							this._userGroup.Name = (string)to.Value;
						}
						else
						{
							// A rejected name is replaced by the value held before this change, so
							// editor and node stay in agreement.
							to.Value = (string)e.PreviousValue;
						}
					}
					catch (System.Data.ConstraintException )
					{
						// If writing the name breaks a System.Data constraint, the user gets the
						// definition-exists message and the editor goes back to the previous name.
						MessageBox.Show(GTH.MessageDefinitionExists((string)to.Value), GTH.MessageDefinitionExistsCaption);
						to.Value = (string)e.PreviousValue;
					}
				}
				else if (to == txtText)
				{
					// The text field's clipboard name is not fixed; it is looked up through the
					// project's communicator.
					if (Global.IsInputAllowed(Global.GetTextClipBoardName(this._userGroup.Project.Communicator), this._userGroup.Table, to.Value, true))
					{
						this._userGroup.LocalizedText = (string) to.Value;
					}
					else
					{
						to.Value = (string) e.PreviousValue;
					}
				}
				else if (to == txtComment)
				{
					// Same allow-or-revert rule as the name, but without constraint handling.
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.UserSystem.Group.Comment.ClipboardName, this._userGroup.Table, to.Value, true))
					{
						this._userGroup.Comment = (string)to.Value;
					}
					else
					{
						to.Value = (string)e.PreviousValue;
					}
				}
				else if (to == numLevel)
				{
					// The level goes through no IsInputAllowed check; CGlobal.GetNumericValue
					// converts the value, with 0 passed as its second argument.
					this._userGroup.Level = CGlobal.GetNumericValue(to.Value, 0);
				}
			}
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// Validate Text and Paramnames
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		///-----------------------------------------------------------------------------------------
		private void ParamNamesChanged(object sender, System.EventArgs e)
		{ 
			EditControl ec = sender as EditControl;
			
			// Only the text editor's parameter names are copied to the node, unchecked.
			if(ec != null &&  ec == this.txtText)
			{
				this._userGroup.ParamNames =ec.ParamNames;
			}
		}
		///-----------------------------------------------------------------------------------------
		/// <summary>
		/// common dispose routine
		/// </summary>
		/// <param name="disposing"> true if managed objects should be released</param>
		///-----------------------------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// The resource manager supplies the button image. The numeric level editor gets LimitMax
		/// 2147483647, and the three text editors get LimitMax 255.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Level));
			this.numLevel = new MelveLor.Development.EditControl.EditControl();
			this.btnText = new System.Windows.Forms.Button();
			this.lblLevel = new System.Windows.Forms.Label();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.txtText = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.lblText = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numLevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// numLevel
			// 
			this.numLevel.DataType = MelveLor.Development.EditControl.DataTypes.typeNumNumeric;
			this.numLevel.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.UpperAndLowerLimit;
			this.numLevel.LimitMax = 2.147483647E+09;
			this.numLevel.Location = new System.Drawing.Point(112, 54);
			this.numLevel.Name = "numLevel";
			this.numLevel.Size = new System.Drawing.Size(113, 20);
			this.numLevel.TabIndex = 6;
			this.numLevel.Text = "numLevel";
			// 
			// btnText
			// 
			this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
			this.btnText.Location = new System.Drawing.Point(455, 26);
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size(22, 21);
			this.btnText.TabIndex = 4;
			this.btnText.Tag = "NO";
			// 
			// lblLevel
			// 
			this.lblLevel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLevel.Location = new System.Drawing.Point(3, 55);
			this.lblLevel.Name = "lblLevel";
			this.lblLevel.Size = new System.Drawing.Size(109, 16);
			this.lblLevel.TabIndex = 5;
			this.lblLevel.Text = "_Autorisierungsebene";
			this.lblLevel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtComment
			// 
			this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtComment.LimitMax = 255;
			this.txtComment.Location = new System.Drawing.Point(113, 81);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(364, 20);
			this.txtComment.TabIndex = 8;
			this.txtComment.Text = "txtComment";
			// 
			// txtText
			// 
			this.txtText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtText.LimitMax = 255;
			this.txtText.Location = new System.Drawing.Point(113, 27);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(340, 20);
			this.txtText.TabIndex = 3;
			this.txtText.Text = "txtText";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(3, 81);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(109, 16);
			this.lblComment.TabIndex = 7;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblText
			// 
			this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblText.Location = new System.Drawing.Point(3, 28);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(109, 16);
			this.lblText.TabIndex = 2;
			this.lblText.Text = "_Text";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtName.LimitMax = 255;
			this.txtName.Location = new System.Drawing.Point(113, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(364, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(3, 1);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(109, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Level
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numLevel);
			this.Controls.Add(this.btnText);
			this.Controls.Add(this.lblLevel);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Name = "Level";
			this.Size = new System.Drawing.Size(477, 103);
			((System.ComponentModel.ISupportInitialize)(this.numLevel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void TxtText_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Passes the key event, the node, and the node's name, localized text and parameter
			// names to Global.GoToText.
			Global.GoToText(e, this._userGroup, this._userGroup.Name, this._userGroup.LocalizedText, this._userGroup.ParamNames);
		}
	}
}

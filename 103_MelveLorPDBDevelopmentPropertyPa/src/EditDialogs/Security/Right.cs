/*
 * Edits one rights row in a property page: its name, its localized text with parameter names, its
 * comment, and which user groups it is connected to. Assigning DataSource detaches the change
 * handlers, fills the controls from the row, then reattaches them, so loading values does not run
 * the edit handlers. Each later edit is checked with Global.IsInputAllowed and written into the
 * row object, or the control is set back to its previous value. Group check changes update the
 * matching connection in the row's Groups. SaveData, also run when focus leaves the page, calls
 * ApplyChanges on the row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security
{
	public class Right : PropertyDialogBase, IPropertyDialog
	{
		#region Fields

		/// <summary>
		/// Row being edited; it is null until DataSource receives a RightsDataRowObject. The change
		/// handlers use it without a null check, which holds because DataSource attaches them only
		/// when it is not null.
		/// </summary>
		private RightsDataRowObject _right = null;

		#region Controls

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.CheckedListBox lstUsergroups;
		private System.Windows.Forms.Label lblUsergroups;

		private EditControl txtComment;
		private EditControl txtText;

		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.Label lblText;

		private EditControl txtName;
		private System.Windows.Forms.Label lblName;

		private System.Windows.Forms.Button btnText;

		#endregion

		#endregion

		#region Methods

		#region Constructor and Destructor

		public Right()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			// Only the text-selection button is hooked here; the edit handlers are attached by
			// DataSource once a row exists.
			CreateEvents();

			// Must run after InitializeComponent, because it replaces the "NO" Tag set by the
			// designer with the text control that SelectText reads.
			InitTagProperties();

			// Removes the designer's empty placeholder item, so the first InitMe sees an empty
			// list and fills it.
			lstUsergroups.Items.Clear();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		#endregion

		#region Events

		private void CreateEvents()
		{
			btnText.Click	+= new EventHandler(SelectText);
		}

		private void DeleteEvents()
		{
			btnText.Click	-= new EventHandler(SelectText);
			// Also removes the edit handlers; removing a delegate that was never added does
			// nothing, so this holds whether or not a row was loaded.
			DeleteGridRefreshEvents();
		}

		#endregion

		#region IPropertyDialog Properties

		public string Caption
		{
			get
			{
				return (GetMyText("grpStandard"));
			}
		}

		public object DataSource
		{
			set
			{
				_right = value as RightsDataRowObject;
				// Detached first so that the assignments below do not run TextBoxChanged. If the
				// value is not a RightsDataRowObject, the handlers stay off and the controls keep
				// their old contents.
				DeleteGridRefreshEvents();

				if (_right != null)
				{
					InitMe();

					txtName.Value		= CGlobal.GetStringValue(_right.Name);
					txtText.Value		= CGlobal.GetStringValue(_right.LocalizedText);
					txtText.ParamNames	= CGlobal.GetStringValue(_right.ParamNames);
					txtComment.Value	= CGlobal.GetStringValue(_right.Comment);

					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if (_right != null)
			{
				_right.ApplyChanges();
			}
		}

		#endregion
									  
		#region public Instance Methods

		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave(e);
		}

		#endregion

		#region internal Instance Methods

		/// <summary>
		/// Names other than the listed cases are ignored; SetControlsInvisible matches names the
		/// same way.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string ctrlName in disableControls)
            {
                switch (ctrlName.ToString())
                {
                    case "Comment":
                        txtComment.Enabled = false;
                        break;

                    case "Name":
                        txtName.Enabled = false;
                        break;

                    case "omment":
                        txtComment.Enabled = false;
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string ctrlName in InvisibleControls)
            {
                switch (ctrlName.ToString())
                {
                    case "Comment":
                        txtComment.Visible = false;
                        break;

                    case "Name":
                        txtName.Visible = false;
                        break;

                    case "omment":
                        txtComment.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region Support Methods

		private void InitTagProperties()
		{
			btnText.Tag		= txtText;
		}

		/// <summary>
		/// The first call fills the list from the row's groups. Later calls only sync check marks
		/// by name; groups missing from the list are not added. For example, if the list holds
		/// "Admin" unchecked and the row's Admin connection is true, SetItemChecked(i, true) runs.
		/// The edit handlers are detached while this runs, so GroupsChanged is not triggered.
		/// </summary>
		private void InitMe()
		{
			GroupToElementsConnections gotAccessControl = _right.Groups;

			if (lstUsergroups.Items.Count == 0)
			{
				foreach (GroupToElementConnection gtec in gotAccessControl)
				{
					lstUsergroups.Items.Add(gtec.Name, gtec.Connected);
				}
			}
			else
			{
				foreach (GroupToElementConnection gtec in gotAccessControl)
				{
					for (int i = 0; i < lstUsergroups.Items.Count; i++)
					{
						if (lstUsergroups.Items[i].ToString() == gtec.Name  &&  lstUsergroups.GetItemChecked(i) != gtec.Connected)
						{
							lstUsergroups.SetItemChecked(i, gtec.Connected);
						}
					}
				}
			}
		}

		private string GetMyText(string name)			
		{
			return (GetText(name));
		}	

		/// <summary>
		/// The button's Tag holds the target EditControl. The chosen text and parameter names are
		/// written to that control, not directly to the row. A null result (nothing selected)
		/// leaves the control unchanged.
		/// </summary>
		private void SelectText(object sender, EventArgs e)
		{
			Button button = (Button)sender;

			if (button != null && button.Tag != null)
			{
				EditControl ec				= (EditControl) button.Tag;

				CommonDialogs.LocalizedTextInfo selected	= CommonDialogs.SelectLocalizedText(_right.Project.Communicator, new CommonDialogs.LocalizedTextInfo(Convert.ToString(ec.Value), ec.ParamNames), ec.Font);

				if (selected != null)
				{
					ec.Value		= selected.Text;
					ec.ParamNames	= selected.Paramnames;												  
				}
			}
		}

		#region Grid Refresh Events

		/// <summary>
		/// Must stay paired with DeleteGridRefreshEvents. DataSource always deletes before it
		/// creates, so no handler is attached twice.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			txtName.ValueChanged			+= new ValueChangedEventHandler(TextBoxChanged);
			txtText.ValueChanged			+= new ValueChangedEventHandler(TextBoxChanged);
			txtText.ParamNamesChanged		+= new EventHandler(ParamNamesChanged);
			txtComment.ValueChanged			+= new ValueChangedEventHandler(TextBoxChanged);
			lstUsergroups.ItemCheck			+= new ItemCheckEventHandler(GroupsChanged);
			lstUsergroups.KeyUp				+= new KeyEventHandler(LstUsergroups_KeyUp);
			txtText.KeyUp					+= new KeyEventHandler(TxtText_KeyUp);
		}

		private void DeleteGridRefreshEvents()
		{
			txtName.ValueChanged			-= new ValueChangedEventHandler(TextBoxChanged);
			txtText.ValueChanged			-= new ValueChangedEventHandler(TextBoxChanged);
			txtText.ParamNamesChanged		-= new EventHandler(ParamNamesChanged);
			txtComment.ValueChanged			-= new ValueChangedEventHandler(TextBoxChanged);
			lstUsergroups.ItemCheck			-= new ItemCheckEventHandler(GroupsChanged);
			lstUsergroups.KeyUp				-= new KeyEventHandler(LstUsergroups_KeyUp);
			txtText.KeyUp					-= new KeyEventHandler(TxtText_KeyUp);
		}

		/// <summary>
		/// Dispatches on the sender. A rejected value is undone by writing e.PreviousValue back to
		/// the control.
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
						if (Global.IsInputAllowed(PDBNamesHelper.Instance.UserSystem.Right.Name.ClipboardName, _right.Table, ec.Value, true))
						{
							_right.Name	= (string)ec.Value;
						}
						else
						{
							ec.Value	= (string)e.PreviousValue;
						}
					}
					catch (ConstraintException)
					{
						// Reached when the row's table rejects the new name through a constraint.
						// The user is told the definition exists, and the old name is restored.
						MessageBox.Show(GTH.MessageDefinitionExists((string)ec.Value), GTH.MessageDefinitionExistsCaption);
						ec.Value	= (string)e.PreviousValue;
					}
				}
				else if (ec == txtText)
				{
					// The text's clipboard name comes from the project's communicator, not from
					// the names helper used for Name and Comment.
					if (Global.IsInputAllowed(Global.GetTextClipBoardName(_right.Project.Communicator), _right.Table, ec.Value, true))
					{
						_right.LocalizedText	= (string)ec.Value;
					}
					else
					{
						ec.Value				= (string)e.PreviousValue;
					}
				}
				else if (ec == txtComment)
				{
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.UserSystem.Right.Comment.ClipboardName, _right.Table, ec.Value, true))
					{
						_right.Comment	= (string)ec.Value;
					}
					else
					{
						ec.Value		= (string)e.PreviousValue;
					}
				}
			}
		}		

		private void ParamNamesChanged(object sender, EventArgs e)
		{
			EditControl ec = sender as EditControl;

			if (ec != null && ec == txtText)
			{
				_right.ParamNames	= ec.ParamNames;
			}
		}

		/// <summary>
		/// ItemCheck fires before the box changes, so the new state is taken from e.NewValue. The
		/// group is found by the selected item's text, and only the first connection with that name
		/// is updated.
		/// </summary>
		private void GroupsChanged(object sender, ItemCheckEventArgs e)
		{
			if (e.Index > -1)
			{
				string	groupname		= lstUsergroups.SelectedItem.ToString();
				CheckState	checkstate	= e.NewValue;

				foreach (GroupToElementConnection gtec in _right.Groups)
				{
					if (gtec.Name == groupname)
					{
						gtec.Connected	= (checkstate == CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Hands the key event and the selected group name to GoToDefinition; with no selection,
		/// nothing happens.
		/// </summary>
		private void LstUsergroups_KeyUp(object sender, KeyEventArgs e)
		{
			string objName = lstUsergroups.SelectedItem?.ToString();
			if (!string.IsNullOrEmpty(objName))
			{
				Global.GoToDefinition(e, _right, SystemTypes.User, NodeTypes.UserGroup, objName, string.Empty);
			}
		}

		private void TxtText_KeyUp(object sender, KeyEventArgs e)
		{
			// Passes the row's stored name, text and parameter names, not the control contents.
			Global.GoToText(e, _right, _right.Name, _right.LocalizedText, _right.ParamNames);
		}

		#endregion

		#endregion

		#region Dispose

		/// <summary>
		/// Disposes the designer components, then unhooks the handlers through DisposeObjects, and
		/// only then calls the base class.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
      
			DisposeObjects(disposing);

			base.Dispose( disposing );
		}

		#endregion  

		#region Component Designer generated code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Right));
			this.btnText = new System.Windows.Forms.Button();
			this.lstUsergroups = new System.Windows.Forms.CheckedListBox();
			this.lblUsergroups = new System.Windows.Forms.Label();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.txtText = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.lblText = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// btnText
			// 
			this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
			this.btnText.Location = new System.Drawing.Point(449, 24);
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size(22, 22);
			this.btnText.TabIndex = 4;
			this.btnText.Tag = "NO";
			// 
			// lstUsergroups
			// 
			this.lstUsergroups.CheckOnClick = true;
			this.lstUsergroups.FormattingEnabled = true;
			this.lstUsergroups.IntegralHeight = false;
			this.lstUsergroups.Items.AddRange(new object[] {
															   ""});
			this.lstUsergroups.Location = new System.Drawing.Point(101, 50);
			this.lstUsergroups.Name = "lstUsergroups";
			this.lstUsergroups.Size = new System.Drawing.Size(368, 104);
			this.lstUsergroups.TabIndex = 6;
			// 
			// lblUsergroups
			// 
			this.lblUsergroups.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUsergroups.Location = new System.Drawing.Point(1, 48);
			this.lblUsergroups.Name = "lblUsergroups";
			this.lblUsergroups.Size = new System.Drawing.Size(99, 16);
			this.lblUsergroups.TabIndex = 5;
			this.lblUsergroups.Text = "_Benutzergruppen";
			this.lblUsergroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtComment
			// 
			this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtComment.LimitMax = 255;
			this.txtComment.Location = new System.Drawing.Point(101, 159);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(368, 20);
			this.txtComment.TabIndex = 8;
			this.txtComment.Text = "txtComment";
			// 
			// txtText
			// 
			this.txtText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtText.LimitMax = 255;
			this.txtText.Location = new System.Drawing.Point(101, 25);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(346, 20);
			this.txtText.TabIndex = 3;
			this.txtText.Text = "txtText";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 162);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(99, 16);
			this.lblComment.TabIndex = 7;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblText
			// 
			this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblText.Location = new System.Drawing.Point(1, 25);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(99, 16);
			this.lblText.TabIndex = 2;
			this.lblText.Text = "_Text";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtName.LimitMax = 255;
			this.txtName.Location = new System.Drawing.Point(101, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(368, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(1, 1);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(99, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Right
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnText);
			this.Controls.Add(this.lstUsergroups);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblUsergroups);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.lblComment);
			this.Name = "Right";
			this.Size = new System.Drawing.Size(472, 181);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		#endregion
	}
}

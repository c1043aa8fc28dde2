/*
 * Edits the name, switch variable and comment of a UnitClassVDNode through three edit controls.
 * Assigning DataSource stores the node, detaches the change handlers, copies the node's values
 * into the fields, and only then reattaches the handlers, so only later edits reach them. Each
 * edit is checked with Global.IsInputAllowed and either written to the node or reverted to the
 * previous value. The browse button fills the switch field from an item selection dialog. Leaving
 * the control calls SaveData, which applies the node's pending changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;


using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
	/// <summary>
	/// Summary description for UnitClassProcess.
	/// </summary>
	public class UnitClassProcess : PropertyDialogBase, IPropertyDialog
	{
		#region State
		
		/// <summary>
		/// Node being edited; null until DataSource receives a UnitClassVDNode, and null again if
		/// any other object is assigned.
		/// </summary>
		UnitClassVDNode		_unitclass = null;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private EditControl txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblSwitchItem;
		private System.Windows.Forms.Button btnSwitchItem;
		private MelveLor.Development.EditControl.EditControl txtSwitchItem;
		/// <summary>
		/// InitTagProperties must run after InitializeComponent, because it replaces the designer's
		/// "NO" Tag with the edit control that SelectNumericItem reads from the button.
		/// </summary>
		public UnitClassProcess()
		{
			InitializeComponent();
			CreateEvents();
			InitTagProperties();
		}

		private void CreateEvents()
		{
			btnSwitchItem.Click+=new EventHandler(SelectNumericItem);
		}

		/// <summary>
		/// Removing a delegate that was never added has no effect in C#, so this can run whether or
		/// not a node was ever loaded.
		/// </summary>
		private void DeleteEvents()
		{
			btnSwitchItem.Click-=new EventHandler(SelectNumericItem);
			DeleteGridRefreshEvents();
		}

		
		private void DisposeObjects( bool disposing )
		{
			if(disposing)
			{
				DeleteEvents();
			}
		}

		/// <summary>
		/// Only the keys "Name", "SwitchVariable" and "Comment" are recognised; other keys are
		/// ignored. Labels and the browse button keep their state.
		/// </summary>
		internal void SetControlsDisabled(string[]  disableControls)
		{
			foreach(string disablecontrol in disableControls)
			{
				switch (disablecontrol)
				{
					case "Name" :
						txtName.Enabled = false;
						break;
					case "SwitchVariable" :
						txtSwitchItem.Enabled = false;
						break;
					case "Comment":
						txtComment.Enabled = false;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Uses the same keys as SetControlsDisabled; only the edit controls are hidden, not their
		/// labels or the browse button.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach(string disablecontrol in InvisibleControls)
			{
				switch (disablecontrol)
				{
					case "Name":
						txtName.Visible = false;
						break;
					case "SwitchVariable":
						txtSwitchItem.Visible = false;
						break;
					case "Comment":
						txtComment.Visible = false;
						break;
					default:
						break;
				}
			}
		}
		#endregion
		#region IPropertyDialog Members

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
				// Handlers are removed before they are added again, so assigning DataSource
				// repeatedly does not subscribe TextBoxChanged more than once.
				_unitclass = value as UnitClassVDNode;
				DeleteGridRefreshEvents();
				if(_unitclass!=null)
				{
					InitMe();
	
					// Setzen Werte

					txtName.Value = CGlobal.GetStringValue(_unitclass.Name);
					txtSwitchItem.Value = CGlobal.GetStringValue(_unitclass.SwitchVariable);
					txtComment.Value = CGlobal.GetStringValue(_unitclass.Comment);
				
					CreateGridRefreshEvents();

				}
			}
		}

		/// <summary>
		/// Does nothing when no node is loaded.
		/// </summary>
		public void SaveData()
		{
			if(_unitclass!=null)
			{
				_unitclass.ApplyChanges();
			}
		}

		#endregion
		
		#region Private Methods

// scs exceptions if localized resource can't be found - needed for localization and resource generation
#pragma warning disable 0436

		private void InitTagProperties()
		{
			// SelectNumericItem casts the button's Tag to EditControl, so this link determines
			// which field receives the selected item.
			btnSwitchItem.Tag = txtSwitchItem;

		}

// scs exceptions if localized resource can't be found - needed for localization and resource generation
#pragma warning restore 0436

		private void InitMe()
		{
		}


		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		/// <summary>
		/// Builds a selection filter from the project type, the node's system and node type, and
		/// the button's clipboard name. It prefills the filter with the field's current text and
		/// writes back a selection only when the dialog returns one.
		/// </summary>
		private void SelectNumericItem(object sender,EventArgs e)
		{
			Button button = (Button)sender;
			if(button!=null && button.Tag!=null)
			{
				EditControl txtbox = (EditControl)button.Tag;
				ItemSelectionDialogSettings settings 
					= ItemSelectionDialogFilter.GetFilter(_unitclass.Project.ProjectInfo.ProjectType,
					ItemSelectionDialogFilter.ProviderType.Current,
					_unitclass.SystemType,
					_unitclass.NodeType,
					false,
					GetClipboardName(button));
				settings.Item = CGlobal.GetStringValue(txtbox.Value);
				ItemSelectionDialogSettings select = CommonDialogs.SelectItem(_unitclass.Project.Communicator,settings);
				if(select!=null)
				{
					txtbox.Value = select.Item;
				}
			}
		}

		/// <summary>
		/// Returns "ItemSwitch" for the switch button and an empty string for any other button.
		/// </summary>
		private string GetClipboardName(Button btn)
		{
			string   name ="";
			if(btn == btnSwitchItem)
			{
				name ="ItemSwitch";
			}
			return name;
		}
              #endregion
		#region Event Handling Methods

		/// <summary>
		/// Saving before base.OnLeave applies the node's changes whenever focus leaves this page.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave(e);
		}

		#region Refresh der sichten wenn etwas in der Objektliste geändert wird

		private void CreateGridRefreshEvents()
		{
			this.txtName.ValueChanged+=new ValueChangedEventHandler(TextBoxChanged);
			this.txtSwitchItem.ValueChanged+=new ValueChangedEventHandler(TextBoxChanged);
			this.txtComment.ValueChanged+=new ValueChangedEventHandler(TextBoxChanged);
			this.txtSwitchItem.KeyUp +=new KeyEventHandler(TxtSwitchItem_KeyUp);
			}
		
		private void DeleteGridRefreshEvents()
		{
			this.txtName.ValueChanged-=new ValueChangedEventHandler(TextBoxChanged);
			this.txtSwitchItem.ValueChanged-=new ValueChangedEventHandler(TextBoxChanged);
			this.txtComment.ValueChanged-=new ValueChangedEventHandler(TextBoxChanged);
			this.txtSwitchItem.KeyUp -=new KeyEventHandler(TxtSwitchItem_KeyUp);

		}

	/// <summary>
	/// Each field is validated against its own clipboard name and the node's table. A rejected
	/// value is replaced by e.PreviousValue. For the name, a ConstraintException from the
	/// assignment (System.Data raises it, for example, on a unique-key violation) shows the
	/// definition-exists message and restores the old name.
	/// </summary>
	private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
		EditControl txtbox = sender as EditControl;
		if(txtbox!=null)
			{
			if (txtbox == txtName)
				{
					try
					{
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.UnitClassVD.Name.ClipboardName, _unitclass.Table, txtbox.Value, true))
						{
							_unitclass.Name = (string)txtbox.Value;
						}
						else
						{
							txtbox.Value = (string)e.PreviousValue;
					}
				}
				catch (ConstraintException )
				{
					MessageBox.Show(GTH.MessageDefinitionExists((string)txtbox.Value), GTH.MessageDefinitionExistsCaption);
					txtbox.Value = (string)e.PreviousValue;
				}
			}
			else if (txtbox == txtSwitchItem)
				{
				if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.UnitClassVD.SwitchVariable.ClipboardName, _unitclass.Table, txtbox.Value, true))
					{
						_unitclass.SwitchVariable = (string)txtbox.Value;
					}
					else
					{
					txtbox.Value = (string)e.PreviousValue;
					}
				}
				else if (txtbox == txtComment)
					{
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.UnitClassVD.Comment.ClipboardName, _unitclass.Table, txtbox.Value, true))
						{
							_unitclass.Comment = (string)txtbox.Value;	
						}
						else
						{
						txtbox.Value = (string)e.PreviousValue;
						}
				}
			}
		}
	

		/// <summary>
		/// Passes the key event and the current node to Global.GoToVariable.
		/// </summary>
		private void TxtSwitchItem_KeyUp(object sender, KeyEventArgs e)
		{
			Global.GoToVariable(sender, e, this._unitclass);
		}

		#endregion

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// DisposeObjects detaches this control's handlers before the base class disposes the
			// controls.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			DisposeObjects( disposing );
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.lblSwitchItem = new System.Windows.Forms.Label();
			this.btnSwitchItem = new System.Windows.Forms.Button();
			this.txtSwitchItem = new MelveLor.Development.EditControl.EditControl();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtSwitchItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSwitchItem
			// 
			this.lblSwitchItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSwitchItem.Location = new System.Drawing.Point(1, 28);
			this.lblSwitchItem.Name = "lblSwitchItem";
			this.lblSwitchItem.Size = new System.Drawing.Size(101, 16);
			this.lblSwitchItem.TabIndex = 2;
			this.lblSwitchItem.Text = "_Umschaltvariable";
			this.lblSwitchItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSwitchItem
			// 
			this.btnSwitchItem.Image = Gifs.Find;
			this.btnSwitchItem.Location = new System.Drawing.Point(438, 27);
			this.btnSwitchItem.Name = "btnSwitchItem";
			this.btnSwitchItem.Size = new System.Drawing.Size(22, 21);
			this.btnSwitchItem.TabIndex = 4;
			this.btnSwitchItem.Tag = "NO";
			// 
			// txtSwitchItem
			// 
			this.txtSwitchItem.LimitMax = 255D;
			this.txtSwitchItem.Location = new System.Drawing.Point(103, 27);
			this.txtSwitchItem.Name = "txtSwitchItem";
			this.txtSwitchItem.Size = new System.Drawing.Size(332, 20);
			this.txtSwitchItem.TabIndex = 3;
			// 
			// txtComment
			// 
			this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(103, 53);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(355, 20);
			this.txtComment.TabIndex = 6;
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 54);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(101, 16);
			this.lblComment.TabIndex = 5;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point(103, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(355, 20);
			this.txtName.TabIndex = 1;
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(1, 2);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(101, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// UnitClassProcess
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblSwitchItem);
			this.Controls.Add(this.btnSwitchItem);
			this.Controls.Add(this.txtSwitchItem);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblComment);
			this.Name = "UnitClassProcess";
			this.Size = new System.Drawing.Size(461, 74);
			((System.ComponentModel.ISupportInitialize)(this.txtSwitchItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	
	}
}

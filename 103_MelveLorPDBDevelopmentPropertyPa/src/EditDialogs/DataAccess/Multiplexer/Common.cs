/*
 * Edits the name, comment and switch item of a multiplexer node bound through DataSource. The
 * DataSource setter loads the node's values into three edit controls, and only afterwards
 * subscribes to their ValueChanged events, so loading does not write back. TextBoxChanged checks
 * each edit with Global.IsInputAllowed and either writes it to the node or restores the previous
 * value. The find button opens an item selection dialog and puts the chosen item into the switch
 * item control, which goes through the same check. Changes are committed with ApplyChanges in
 * SaveData, which also runs when focus leaves the page.
 */
using System;
using System.Diagnostics;
using System.Data;

using MelveLor.PDB.Development.PropertyPages;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Multiplexer
{
	/// <summary>
	/// Summary description for ItemCommon.
	/// </summary>
	public class Common : PropertyDialogBase, IPropertyDialog
	{
		public Common()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			CreateEvents();
			// Must run after InitializeComponent: it replaces the designer Tag "NO" with the edit
			// control that SelectItem casts the Tag to.
			InitTagProperties();
		}

		#region _events
		private void CreateEvents()
		{
			this.btnSwitchItem.Click += new System.EventHandler(this.btnSwitchItem_Click);
		}

		private void DeleteEvents()
		{
			this.btnSwitchItem.Click -= new System.EventHandler(this.btnSwitchItem_Click);
			DeleteGridRefreshEvents();			
		}
		#endregion

		#region IDisposable Members
		private void DisposeObjects(bool disposing)
		{
			// check the 'disposing' because we do not want this to run during garbage collection 
			if(disposing)	// only free if this is really cleanup 
			{
				DeleteEvents();
			}
		}

		#endregion

		#region SetControlsDisabled / Invisible
		/// <summary>
		/// Im Btypes BSP Konfiguration von var. Controls benutzt.
		/// </summary>
		/// <param name="disableControls"></param>
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Names outside the three cases are ignored, and duplicates do nothing more. Controls
			// are only ever disabled here, never enabled again.
			foreach (string var in disableControls)
			{
				switch (var)
				{
					case "Name":
						this.txtName.Enabled = false;
						break;
					case "Comment":
						this.txtComment.Enabled = false;
						break;
					case "UmschaltVariable":
						this.txtSwitchItem.Enabled = false;
						break;
				}
			}
		}
		/// <summary>
		/// Im Btypes BSP Konfiguration von var. Controls benutzt.
		/// </summary>
		/// <param name="InvisibleControls"></param>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string var in InvisibleControls)
			{
				switch (var)
				{
					case "Name":
						this.txtName.Visible = false;
						break;
					case "Comment":
						this.txtComment.Visible = false;
						break;
					case "UmschaltVariable":
						this.txtSwitchItem.Visible = false;
						break;
				}
			}
		}
		#endregion

		#region Designer
		private System.ComponentModel.IContainer components;
		private EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.Button btnSwitchItem;
		private EditControl txtSwitchItem;
		private System.Windows.Forms.Label lblSwitchItem;
		private EditControl txtName;
		private System.Windows.Forms.Label lblName;
		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.btnSwitchItem = new System.Windows.Forms.Button();
			this.txtSwitchItem = new MelveLor.Development.EditControl.EditControl();
			this.lblSwitchItem = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSwitchItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255;
			this.txtComment.Location = new System.Drawing.Point(92, 54);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(380, 20);
			this.txtComment.TabIndex = 14;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(2, 54);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(89, 16);
			this.lblComment.TabIndex = 13;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSwitchItem
			// 
			this.btnSwitchItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnSwitchItem.Location = new System.Drawing.Point(450, 27);
			this.btnSwitchItem.Name = "btnSwitchItem";
			this.btnSwitchItem.Size = new System.Drawing.Size(22, 21);
			this.btnSwitchItem.TabIndex = 12;
			this.btnSwitchItem.Tag = "NO";
			// 
			// txtSwitchItem
			// 
			this.txtSwitchItem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtSwitchItem.LimitMax = 255D;
			this.txtSwitchItem.Location = new System.Drawing.Point(92, 27);
			this.txtSwitchItem.Name = "txtSwitchItem";
			this.txtSwitchItem.Size = new System.Drawing.Size(355, 20);
			this.txtSwitchItem.TabIndex = 11;
			this.txtSwitchItem.Text = "txtItem";
			// 
			// lblSwitchItem
			// 
			this.lblSwitchItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSwitchItem.Location = new System.Drawing.Point(2, 28);
			this.lblSwitchItem.Name = "lblSwitchItem";
			this.lblSwitchItem.Size = new System.Drawing.Size(89, 16);
			this.lblSwitchItem.TabIndex = 10;
			this.lblSwitchItem.Text = "_Text";
			this.lblSwitchItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255;
			this.txtName.Location = new System.Drawing.Point(92, 1);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(380, 20);
			this.txtName.TabIndex = 9;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(2, 3);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(89, 16);
			this.lblName.TabIndex = 8;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.btnSwitchItem);
			this.Controls.Add(this.txtSwitchItem);
			this.Controls.Add(this.lblSwitchItem);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(473, 75);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSwitchItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
		#region IPropertyDialog

		/// <summary>
		/// Returns the Caption.
		/// </summary>
		public string Caption
		{
			get
			{
				return GetText("grpCommon");
			}
		}

		/// <summary>
		/// Null until DataSource is given a MultiplexerNode; every handler below reads and writes
		/// this node.
		/// </summary>
		private PropertyPages.PropertyObjects.MultiplexerNode _itemmultiplexerNode;
		/// <summary>
		/// Prepares the PropertyDialog (eg. Fill Datasets)
		/// </summary>
		public object DataSource
		{
			set
			{
				_itemmultiplexerNode = value as PropertyPages.PropertyObjects.MultiplexerNode;
				// Runs before the null check. Setting a non-node value leaves the handlers
				// detached, so edits are not written anywhere. Removing a delegate that is not
				// attached does nothing, so repeated assignments never stack handlers.
				DeleteGridRefreshEvents();

				if(_itemmultiplexerNode!=null) 
				{
					InitMe();
					
					txtName.Value  = CGlobal.GetStringValue(_itemmultiplexerNode.Name);
					txtComment.Value  = CGlobal.GetStringValue(_itemmultiplexerNode.Comment);
					txtSwitchItem.Value  = CGlobal.GetStringValue(_itemmultiplexerNode.SwitchItem);
					// Subscribed only after the three values are loaded, so filling the controls
					// is not treated as user input.
					CreateGridRefreshEvents();
				}
			}

		}

		/// <summary>
		/// Saves the entered Data.
		/// </summary>
		public void SaveData()
		{
			// ApplyChanges commits the values TextBoxChanged has already written to the node.
			if(_itemmultiplexerNode != null)
				// UpdateData
				_itemmultiplexerNode.ApplyChanges();
		}
		
		/// <summary>
		/// Saves the entered Data when leaving the Control.
		/// </summary>
		protected override void OnLeave( System.EventArgs e )
		{
			SaveData();
			base.OnLeave(e);
		}
		#endregion


		private void InitMe()
		{
		}

		private void InitTagProperties()
		{
			// The button finds its target control through Tag, so SelectItem needs no per-button
			// code.
			btnSwitchItem.Tag			= txtSwitchItem;
		}

		private void btnSwitchItem_Click(object sender, System.EventArgs e)
		{
			SelectItem(sender,e);
		}

		private void SelectItem(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
			// Expects DataSource to be bound, because the filter below reads the node's project,
			// system type and node type.
			if(btn != null & btn.Tag != null)
			{
				EditControl firstCtrl = (EditControl)btn.Tag;
				// GetClipboardName gives "ItemSwitch" for this button as the last filter argument.
				ItemSelectionDialogSettings settingsIn = ItemSelectionDialogFilter.GetFilter(_itemmultiplexerNode.Project.ProjectInfo.ProjectType,	ItemSelectionDialogFilter.ProviderType.ProjectOnly,_itemmultiplexerNode.SystemType,	_itemmultiplexerNode.NodeType, false, GetClipboardName(btn));
				ItemSelectionDialogSettings settings = CommonDialogs.SelectItem(_itemmultiplexerNode.Project.Communicator, settingsIn);

				// A null result is taken as no selection, and the control keeps its value. Setting
				// Value raises ValueChanged, so the chosen item is checked and stored by
				// TextBoxChanged like typed input.
				if (settings != null)
					firstCtrl.Value		= settings.Item;
			}
		}

		#region _clipboard		
		private string GetClipboardName(System.Windows.Forms.Button btn)
		{
			string szName = "";

			// Only the switch item button has a name mapped here.
			if (btn == btnSwitchItem)
				szName = "ItemSwitch";

			return szName;
		}
		#endregion _clipboard

		#region _refresh

		/// <summary>
		/// Hooks all three value changes to the shared handler, plus KeyUp on the switch item
		/// control only.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.txtName.ValueChanged		+= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtComment.ValueChanged		+= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSwitchItem.ValueChanged		+= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSwitchItem.KeyUp		+= new System.Windows.Forms.KeyEventHandler(this.TxtSwitchItem_KeyUp);
		}

		/// <summary>
		/// Mirrors CreateGridRefreshEvents exactly, so each += has a matching -=.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			this.txtName.ValueChanged		-= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtComment.ValueChanged		-= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSwitchItem.ValueChanged		-= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSwitchItem.KeyUp		-= new System.Windows.Forms.KeyEventHandler(this.TxtSwitchItem_KeyUp);
		}
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			// Each control maps to one node property, and each is checked against its own entry in
			// PDBNamesHelper before being written to the node's Table.
			EditControl edit = sender as EditControl;
			if(edit != null)
			{
				if (edit == this.txtName)
				{
					try
					{
						// If the input is refused, the control is reset to e.PreviousValue. For
						// example, typing a disallowed name over "A" puts "A" back. Resetting
						// Value may raise ValueChanged again, this time with the allowed old
						// value.
						if (Global.IsInputAllowed(
							MelveLor.PDB.PDBNamesHelper.Instance.DataAccessSystem.Multiplexer.Name.ClipboardName,
							_itemmultiplexerNode.Table,
							edit.Value,
							true))
							_itemmultiplexerNode.Name = (string)edit.Value;
						else
							edit.Value = (string)e.PreviousValue;
					}
					catch (ConstraintException) 
					{
						// A ConstraintException on setting Name is reported with a "definition
						// exists" message, and the old name is restored, so the node and the
						// control stay in step.
						System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)edit.Value) , GTH.MessageDefinitionExistsCaption);
						edit.Value  = (string)(e.PreviousValue);
					}
				}
				else if (edit == this.txtComment)
				{
					// Unlike Name, the comment and switch item have no ConstraintException
					// handling.
					if (Global.IsInputAllowed(
							MelveLor.PDB.PDBNamesHelper.Instance.DataAccessSystem.Multiplexer.Comment.ClipboardName,
							_itemmultiplexerNode.Table,
							edit.Value,
							true))
						_itemmultiplexerNode.Comment = (string)edit.Value;
					else
						edit.Value = (string)e.PreviousValue;
				}
				else if (edit == this.txtSwitchItem)
				{
					if (Global.IsInputAllowed(
							MelveLor.PDB.PDBNamesHelper.Instance.DataAccessSystem.Multiplexer.Switch.ClipboardName,
							_itemmultiplexerNode.Table,
							edit.Value,
							true))
						_itemmultiplexerNode.SwitchItem = (string)edit.Value;
					else
						edit.Value = (string)e.PreviousValue;
				}
			}
		}

		#endregion

		#region _keyevents
		private void TxtSwitchItem_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{		
			// Passes the key event and the current node to Global.GoToVariable, which decides what
			// the keystroke does.
			MelveLor.PDB.Development.PropertyPages.Global.GoToVariable(sender, e, _itemmultiplexerNode);
		}
		#endregion _keyevents

	}
}

/*
 * Property page for editing a StructureNode's name, comment and OrderByOffset flag. Assigning
 * DataSource detaches the change handlers, copies the node's values into the controls, then
 * reattaches the handlers, so only user edits reach the node. Name and comment edits pass through
 * Global.IsInputAllowed and go back to the previous value when refused. A ConstraintException
 * while setting the name is shown in a message box, and the name is also reverted. Changes stay on
 * the node until SaveData calls ApplyChanges, which OnLeave does when focus leaves the page.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MelveLor.Development.EditControl;
using Dev = MelveLor.Development;
using System.Data;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
	public class Structure : Dev.PropertyDialogBase, Dev.IPropertyDialog
	{
		private Label lblName;
		private Label lblComment;

		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.StructureNode _structure;
		private EditControl txtComment;
		private EditControl txtName;
		private CheckBox chkOrderNumber;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Structure()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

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


		private void  DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		// die aufgeführten Controls deaktivieren
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Each recognised key ("Name", "OrderByOffset", "Comment") disables one control; other
			// strings are ignored and nothing is re-enabled here. A null array throws when
			// enumerated.
			foreach (string s in disableControls)
				{
					switch (s)
					{
						case "Name":
							txtName.Enabled = false;
							break;
						case "OrderByOffset":
							chkOrderNumber.Enabled = false;
							break;
						case "Comment":
							txtComment.Enabled = false;
							break;
					}
				}
		}

		// die aufgeführten Controls unsichtbar schalten
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			// Uses the same keys as SetControlsDisabled but hides the controls instead; the labels
			// stay visible.
			foreach (string s in InvisibleControls)
				{
					switch(s)
					{
						case "Name":
							txtName.Visible = false;
							break;
						case "OrderByOffset":
							chkOrderNumber.Visible = false;
							break;
						case "Comment":
							txtComment.Visible = false;
							break;
					}
				}

		}

		public string Caption
		{
			get
			{
				string res = GetMyText("grpStandard");
				return res;
			}
		}
		
		public object DataSource
		{
			set
			{
				_structure = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.StructureNode;
				// Handlers come off even when the new value is null, so an unusable data source
				// leaves the controls showing the old values with nothing wired to a node.
				DeleteGridRefreshEvents(); // workaround because InitGrid() triggers a save of data

				if (_structure != null)
				{
					// set controls
					InitMe();
					txtName.Value = Dev.CGlobal.GetStringValue(_structure.Name);
					chkOrderNumber.Checked = _structure.OrderByOffset;
					txtComment.Value = Dev.CGlobal.GetStringValue(_structure.Comment);

					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
            if(_structure != null) _structure.ApplyChanges();
        }

		private void InitTagProperties()
		{
		}

		private void InitMe()
		{	
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}


		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave (e);
		}



		private void CreateGridRefreshEvents()
		{
			chkOrderNumber.CheckedChanged += new System.EventHandler(CheckBoxChanged);
			txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			chkOrderNumber.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
			txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}


		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			EditControl edit = sender as EditControl;
			if (edit != null)
			{
				if (edit == txtName)
				{
					try
					{
                        // IsInputAllowed decides from the column's clipboard name, the node's
                        // table and the typed value; on refusal the control returns to
                        // e.PreviousValue and the node is untouched.
                        if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Structure.Name.ClipboardName, _structure.Table, edit.Value, true))
                        {
                            _structure.Name=(string) edit.Value;
						} 
						else
                        {
                            edit.Value = (string) e.PreviousValue;
						}
					} 
					catch(ConstraintException)
					{
                        // ConstraintException is raised from System.Data when assigning the name
                        // violates a table constraint; the message reports the name as an existing
                        // definition, and the previous text is restored.
                        System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)edit.Value), GTH.MessageDefinitionExistsCaption);
                        edit.Value=(string)e.PreviousValue;
						return;
                    }
				}
				else if (edit == txtComment)
				{
                    // The comment is checked the same way but has no ConstraintException handling.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Structure.Comment.ClipboardName, _structure.Table, edit.Value, true))
                        _structure.Comment=(string) edit.Value;
					else
                        edit.Value=(string) e.PreviousValue;
				}
			}
		}

		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
			if (chk != null)
			{
				// Only the OrderByOffset checkbox is wired to this handler.
				if (chk == chkOrderNumber)
					_structure.OrderByOffset = chk.Checked;
			}
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

				// Unhooks the control handlers as part of disposal.
				DisposeObjects(disposing);
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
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
		#endregion
	}
}

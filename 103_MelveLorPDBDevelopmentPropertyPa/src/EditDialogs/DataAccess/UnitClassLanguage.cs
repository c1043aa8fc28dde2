/*
 * Property page for editing a UnitClassLDNode's name, comment and default language. Assigning
 * DataSource detaches the change handlers, fills the language combo box from the node's
 * configuration on first use, copies the node's values into the controls and reattaches the
 * handlers, so only user edits reach the node. Name and comment edits pass through
 * Global.IsInputAllowed and are reverted when refused, and a ConstraintException on the name is
 * reported and reverted. A key released in the language box hands the selected language to
 * Global.GoToDefinition. Changes are committed through ApplyChanges when focus leaves the page.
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
	public class UnitClassLanguage : Dev.PropertyDialogBase, Dev.IPropertyDialog
	{
		private Label lblName;
		private Label lblComment;
		private Label lblLanguage;
		private  MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassLDNode _unitclass;
		private EditControl txtComment;
		private EditControl txtName;
		private ComboBox cboLanguage;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public UnitClassLanguage()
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
			// Recognised keys are "Name", "Language" and "Comment"; anything else is ignored, and
			// a null array throws when enumerated.
			foreach (string s in disableControls)
				{
					switch (s)
					{
						case "Name":
							txtName.Enabled = false;
							break;
						case "Language":
							cboLanguage.Enabled = false;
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
			foreach (string s in InvisibleControls)
				{
					switch(s)
					{
						case "Name":
							txtName.Visible = false;
							break;
						case "Language":
							cboLanguage.Visible = false;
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
				_unitclass = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassLDNode;
				// Handlers are detached even for a null value, which leaves the controls without
				// handlers until a matching node arrives.
				DeleteGridRefreshEvents(); // workaround because InitGrid() triggers a save of data

				if (_unitclass != null)
				{
					// set controls
					InitMe();
					txtName.Value = Dev.CGlobal.GetStringValue(_unitclass.Name);
					// GetComboBoxValue yields the index of the item for the stored default
					// language, and that index becomes the selection while ComboBoxChanged is
					// detached.
					cboLanguage.SelectedIndex = Dev.ComboBoxItemInt32.GetComboBoxValue(cboLanguage, _unitclass.DefaultLanguage);
					txtComment.Value = Dev.CGlobal.GetStringValue(_unitclass.Comment);

					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
            if(_unitclass != null) _unitclass.ApplyChanges();
        }

		private void InitTagProperties()
		{
		}

		private void InitMe()
		{
			FillLangauges();
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		private void FillLangauges()
		{
			// Items are filled only while the list is empty, so the list built from the first
			// bound node's "Languages" configuration entry is kept for later nodes, and repeated
			// binding adds no duplicates.
			if (cboLanguage.Items.Count == 0)
			{
				// Requires _unitclass to be set, which DataSource ensures before it calls InitMe.
				Dev.ComboBoxItemInt32.FillComboBoxEnums(cboLanguage, _unitclass.Configuration["Languages"].EnumerationValues.ToArray());
			}
		}


		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave (e);
		}



		private void CreateGridRefreshEvents()
		{
			cboLanguage.SelectedIndexChanged += new System.EventHandler(ComboBoxChanged);
			// KeyUp uses the same attach and detach pair, so go-to-definition works only while a
			// node is bound.
			cboLanguage.KeyUp += new KeyEventHandler(this.CboLanguage_KeyUp);
			txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			cboLanguage.SelectedIndexChanged -= new System.EventHandler(ComboBoxChanged);
			cboLanguage.KeyUp -= new KeyEventHandler(this.CboLanguage_KeyUp);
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
                        if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.UnitClassLD.Name.ClipboardName, _unitclass.Table, edit.Value, true))
                        {
                            _unitclass.Name=(string) edit.Value;
						} 
						else
                        {
                            // A refused name restores e.PreviousValue and leaves the node
                            // unchanged.
                            edit.Value = (string) e.PreviousValue;
						}
					} 
					catch(ConstraintException)
					{
                        // The ConstraintException comes from assigning the name; the message
                        // reports it as an existing definition, and the previous text is restored.
                        System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)edit.Value), GTH.MessageDefinitionExistsCaption);
                        edit.Value=(string)e.PreviousValue;
						return;
                    }
				}
				else if (edit == txtComment)
				{
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.UnitClassLD.Comment.ClipboardName, _unitclass.Table, edit.Value, true))
                        _unitclass.Comment=(string) edit.Value;
					else
                        edit.Value=(string) e.PreviousValue;
				}
			}
		}

		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox cbo = sender as ComboBox;
			if (cbo != null)
			{
				if (cbo == cboLanguage)
				{
					// Reads the value of the newly selected item, not its index, and writes it to
					// DefaultLanguage.
					_unitclass.DefaultLanguage = Dev.ComboBoxItemInt32.GetComboBoxValue(cbo);
				}
			}
		}

		private void CboLanguage_KeyUp(object sender, KeyEventArgs e)
		{
			// Runs on every key release; nothing happens when no item is selected or the selected
			// item has no display text.
			Dev.ComboBoxItemInt32 comBoxItem = cboLanguage.SelectedItem as Dev.ComboBoxItemInt32;
			// The key event, the node and the language's display text go to Global.GoToDefinition
			// as a LanguageDefinition lookup in the data access system.
			if (comBoxItem != null)
				if (!string.IsNullOrEmpty(comBoxItem.DisplayText))
					Global.GoToDefinition(e, _unitclass, SystemTypes.DataAccessSystem, NodeTypes.LanguageDefinition, string.Empty, comBoxItem.DisplayText);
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

				// Unhooks all four control handlers during disposal.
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
			this.cboLanguage = new System.Windows.Forms.ComboBox();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// cboLanguage
			// 
			this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboLanguage.FormattingEnabled = true;
			this.cboLanguage.Location = new System.Drawing.Point(102, 26);
			this.cboLanguage.Name = "cboLanguage";
			this.cboLanguage.Size = new System.Drawing.Size(357, 21);
			this.cboLanguage.TabIndex = 3;
			// 
			// lblLanguage
			// 
			this.lblLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLanguage.Location = new System.Drawing.Point(1, 28);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(100, 16);
			this.lblLanguage.TabIndex = 2;
			this.lblLanguage.Text = "_Standardsprache";
			this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtComment
			// 
			this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(102, 53);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(356, 20);
			this.txtComment.TabIndex = 5;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 54);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(100, 16);
			this.lblComment.TabIndex = 4;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point(102, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(357, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(1, 2);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(100, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// UnitClassLanguage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cboLanguage);
			this.Controls.Add(this.lblLanguage);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.txtName);
			this.Name = "UnitClassLanguage";
			this.Size = new System.Drawing.Size(461, 74);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

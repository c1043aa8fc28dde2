/*
 * Edits the name, default language and comment of a unit-class node, the language being picked
 * from a drop-down list filled from the node's "Switch" configuration entry. Assigning DataSource
 * fills that list on first use and copies the node's values into the controls while the change
 * handlers are detached, then re-attaches them so later edits go straight into the node. Name
 * changes are checked for conflicts within the node's table and reverted when refused, and the
 * chosen list entry is parsed as an integer language value. Leaving the panel calls SaveData,
 * which applies the node's pending changes.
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
	public class UnitClassLanguage : PropertyDialogBase, IPropertyDialog
	{
		#region Variables

		private UnitClassLDNode _unitclass;

		#endregion Variables

		#region Constructors

		public UnitClassLanguage()
		{
			//
			// Windows Form-Designer Unterstützung
			//
			InitializeComponent();

			InitTagProperties();
			CreateEvents();
		}

		#endregion Constructors

		#region Dispose Bereiche

		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{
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
			// Unknown names are skipped and a null array throws; only the input controls change,
			// while their labels stay enabled.
			foreach (string controlName in disableControls)
			{
				switch (controlName)
				{
					case "Name":
						txtName.Enabled = false; break;
					case "Language":
						cboLanguage.Enabled = false; break;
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
			// Hiding a field leaves its label visible.
			foreach (string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "Name":
						txtName.Visible = false; break;
					case "Language":
						cboLanguage.Visible = false; break;
					case "Comment":
						txtComment.Visible = false; break;
				}
			}
		}

		#endregion Dispose Bereiche

		#region Properties

		public string Caption
		{
			get { return GetMyText("grpStandard"); }
		}

		public object DataSource
		{
			set
			{
				// Any value that is not a UnitClassLDNode leaves the panel unbound: the handlers
				// stay off and the controls keep what they showed before.
				_unitclass = value as UnitClassLDNode;
				DeleteGridRefreshEvents();
				if (_unitclass != null)
				{
					// InitMe must run after _unitclass is set, because filling the list reads the
					// node's configuration.
					InitMe();
					txtName.Value = CGlobal.GetStringValue(_unitclass.Name);
					// The integer DefaultLanguage is passed in its string form to find the list
					// index; for example a DefaultLanguage of 2 is looked up as "2".
					cboLanguage.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboLanguage, _unitclass.DefaultLanguage.ToString());
					txtComment.Value = CGlobal.GetStringValue(_unitclass.Comment);

					// Handlers are re-attached only after all three controls show the new node's
					// values.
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
			if (_unitclass != null)
			{
				_unitclass.ApplyChanges();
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
			//Füllen der Kombinationsfelder mit den verfügbaren Daten
			FillLangauges();
		}

		#endregion Initialisierung

		#region Ressourcen lesen

		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		private void FillLangauges()
		{
			// The list is filled only while it is empty, so it is built from the first bound
			// node's configuration and kept for later nodes, and repeated DataSource assignments
			// do not append duplicate items.
			if (cboLanguage.Items.Count == 0)
			{
				// Each enumeration value of the "Switch" configuration entry becomes one list
				// item.
				ComboBoxItemString.FillComboBoxEnums(cboLanguage, _unitclass.Configuration["Switch"].EnumerationValues.ToArray());
			}
		}

		#endregion Ressourcen lesen

		#endregion Initialisierung

		#region Events

		protected override void OnLeave(EventArgs e)
		{
			// Focus leaving the panel commits the edits already written into the node.
			SaveData();
			base.OnLeave(e);
		}

		private void CreateGridRefreshEvents()
		{
			// The combo box goes to ComboBoxChanged, and both text fields go to the shared
			// TextBoxChanged.
			this.cboLanguage.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			this.cboLanguage.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
		}

		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl tb = sender as EditControl;
			if (tb != null)
			{
				if (tb == this.txtName)
				{
					try
					{
						//Namenskonflikt bei gleicher Table (Table=ParentType)
						if (Global.IsInputAllowed("Name", _unitclass.Table, tb.Value, true))
						{
							// The node's name changes only when IsInputAllowed approves the value
							// for the node's table; otherwise the control reverts.
							_unitclass.Name = (string)tb.Value;
						}
						else
						{
							tb.Value = (string)e.PreviousValue;
						}
					}
					catch (ConstraintException)
					{
						// A ConstraintException is reported in a message box, and the control is
						// reset to the value it had before the edit.
						MessageBox.Show(GTH.MessageDefinitionExists((string)tb.Value), GTH.MessageDefinitionExistsCaption);
						tb.Value = (string)e.PreviousValue;
					}
				}
				else if (tb == this.txtComment)
				{
					// The comment is copied without any check.
					_unitclass.Comment = (string)tb.Value;
				}
			}
		}

		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			if (cb != null)
			{
				if (cb == this.cboLanguage)
				{
					// The selected item's value string is parsed with int.Parse, so "3" stores 3
					// and a non-numeric value throws FormatException.
					_unitclass.DefaultLanguage = int.Parse(ComboBoxItemString.GetComboBoxValue(cb));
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
			// Designer components are disposed, then the handlers are detached, then the base
			// class disposes the child controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			DisposeObjects(disposing);
			base.Dispose(disposing);
		}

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

        private EditControl txtComment;
        private Label lblComment;
        private EditControl txtName;
        private Label lblName;
        private Label lblLanguage;
        private ComboBox cboLanguage;

		#endregion Window Form Designer generierter Code

		#endregion Methoden
	}
}

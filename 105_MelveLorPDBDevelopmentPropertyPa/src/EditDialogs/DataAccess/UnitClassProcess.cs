/*
 * Edits the name, switch variable and comment of a unit-class node held as a UnitClassVDNode,
 * using three edit controls and a search button beside the switch-variable field. Assigning
 * DataSource copies the node's values into the controls while the change handlers are detached,
 * then re-attaches them so later edits are written straight into the node. Name changes are
 * checked for conflicts within the node's table and reverted when refused, while the other two
 * fields are copied without checks. The button's Click handler is attached in the constructor and
 * removed at disposal, regardless of which node is bound, and leaving the panel commits through
 * SaveData.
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
	public class UnitClassProcess : PropertyDialogBase, IPropertyDialog
	{
		#region Variables

		private UnitClassVDNode _unitclass;

		#endregion Variables

		#region Constructors

		public UnitClassProcess()
		{
			//
			// Windows Form-Designer Unterstützung
			//
			InitializeComponent();

			// The button handler is attached once per instance, unlike the change handlers, which
			// follow DataSource.
			CreateEvents();
			InitTagProperties();
		}

		#endregion Constructors

		#region Dispose Bereiche

		private void CreateEvents()
		{
			this.btnSwitchItem.Click += new EventHandler(SelectNumericItem);
		}

		private void DeleteEvents()
		{
			// At disposal the button handler and the change handlers come off together.
			this.btnSwitchItem.Click -= new EventHandler(SelectNumericItem);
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
			// "SwitchVariable" disables only the text field; its search button and label stay
			// enabled. Unknown names are skipped and a null array throws.
			foreach (string controlName in disableControls)
			{
				switch (controlName)
				{
					case "Name":
						txtName.Enabled = false; break;
					case "SwitchVariable":
						txtSwitchItem.Enabled = false; break;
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
			// Hiding "SwitchVariable" hides the text field but leaves its label and search button
			// visible.
			foreach (string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "Name":
						txtName.Visible = false; break;
					case "SwitchVariable":
						txtSwitchItem.Visible = false; break;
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
				// Any value that is not a UnitClassVDNode leaves the panel unbound, with the
				// handlers off and the controls unchanged.
				_unitclass = value as UnitClassVDNode;
				DeleteGridRefreshEvents();
				if (_unitclass != null)
				{
					InitMe();
					txtName.Value = CGlobal.GetStringValue(_unitclass.Name);
					txtSwitchItem.Value = CGlobal.GetStringValue(_unitclass.SwitchVariable);
					txtComment.Value = CGlobal.GetStringValue(_unitclass.Comment);

					// Handlers are re-attached only after all three controls hold the new node's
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
			// With no node bound nothing is applied.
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

		/// <summary>
		/// This replaces the string Tag set in InitializeComponent with the switch-variable control
		/// itself, so after construction the button's Tag holds that control.
		/// </summary>
		private void InitTagProperties()
		{
			// Verlinkung des Buttons mit dem zugeordneten Edit-Control
			this.btnSwitchItem.Tag = this.txtSwitchItem;
		}

		private void InitMe()
		{
		}

		#endregion Initialisierung

		#region Ressourcen lesen

		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		#endregion Ressourcen lesen

		#endregion Initialisierung

		#region Events

		private void SelectNumericItem(object sender, EventArgs e)
		{
		}

		protected override void OnLeave(EventArgs e)
		{
			// Focus leaving the panel commits the edits already written into the node.
			SaveData();
			base.OnLeave(e);
		}

		private void CreateGridRefreshEvents()
		{
			// All three edit controls share TextBoxChanged, which picks the field by comparing the
			// sender.
			this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			this.txtSwitchItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			this.txtSwitchItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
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
							// The name changes only when IsInputAllowed approves the value for the
							// node's table.
							_unitclass.Name = (string)tb.Value;
						}
						else
						{
							// A refused name is replaced in the control by the value it held
							// before the edit.
							tb.Value = (string)e.PreviousValue;
						}
					}
					catch (ConstraintException)
					{
						// A ConstraintException is shown in a message box, and the control is
						// reset to its previous value.
						MessageBox.Show(GTH.MessageDefinitionExists((string)tb.Value), GTH.MessageDefinitionExistsCaption);
						tb.Value = (string)e.PreviousValue;
					}
				}
				else if (tb == this.txtSwitchItem)
				{
					// The switch variable is taken as typed, with no conflict check.
					_unitclass.SwitchVariable = (string)tb.Value;
				}
				else if (tb == this.txtComment)
				{
					_unitclass.Comment = (string)tb.Value;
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
			// Designer components are disposed, then the handlers (button and change) are
			// detached, then the base class disposes the child controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			DisposeObjects(disposing);
			base.Dispose(disposing);
		}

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

        private EditControl txtComment;
        private Label lblComment;
        private EditControl txtName;
        private Label lblName;
        private Label lblSwitchItem;
        private Button btnSwitchItem;
        private EditControl txtSwitchItem;

		#endregion Window Form Designer generierter Code

		#endregion Methoden
	}
}

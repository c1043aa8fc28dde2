/*
 * A property-page control that edits a ValueAlarmTypeNode's name, comment, reset mode, priority
 * mode and text mode. Assigning DataSource detaches the change handlers, fills the three combos
 * from the node's Configuration enumeration values, copies the node's values into the controls,
 * and then reattaches the handlers. After that, each edit in a control is written straight back to
 * the node. Leaving the control calls ApplyChanges on the node, and Dispose detaches the handlers
 * again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using System.Data;
using MelveLor.PDB.Development.PropertyPages.ManagedCommon;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value
{
	/// <summary>
	/// Summary description for Common.
	/// </summary>
public class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		/// <summary>
		/// Set only by the DataSource setter. It stays null when the assigned object is not a
		/// ValueAlarmTypeNode, and the handlers that use it are attached only while it is non-null.
		/// </summary>
		private ValueAlarmTypeNode _alarmNode;

		private IContainer components;
		private EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.ComboBox cboPrioMode;
		private System.Windows.Forms.Label lblPrioMode;
		private System.Windows.Forms.ComboBox cboResetMode;
		private System.Windows.Forms.Label lblResetMode;
		private EditControl txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.ComboBox cboTxtMode;
		private System.Windows.Forms.Label lblTxtMode;

		public Common()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			CreateEvents();

			InitTagProperties();
		}

		#region Disposing-Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}
		#endregion

		#region Ereignisbehandlung
		/// <summary>
		/// Ereignishandler für die anzuzeigenden Controls anlegen
		/// </summary>
		private void CreateEvents()
		{
		}

		/// <summary>
		/// Ereignishandler der angezeigten Controls löschen
		/// </summary>
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		#endregion

		#region Disable Controls
		// Es kann sein, daß einzelne Controls im Headerblock nicht angezeigt werden sollen.
		// Die Funktion enthält eine Liste der Controlleinträge, die nicht angezeigt werden sollen.
		// Übergeben werden kann jedoch nur eine Teilliste, besser Umkehrlogik als übergebene Liste
		// zu Liste der anzuzeigenden Controls führen.

		internal void SetControlsDisabled(string[] disableControls)
		{
			// Only the keys "Name" and "Comment" have an effect. Other strings are skipped, labels
			// stay enabled, and a null array throws when the loop starts.
			foreach(string control in disableControls)
			{
				switch(control)
				{
					case "Name":
						txtName.Enabled = false;
						break;
					case "Comment":
						txtComment.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Hides the same two edit controls as SetControlsDisabled by the same keys, leaving their
		/// labels visible.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach(string control in disableControls)
			{
				switch(control)
				{
					case "Name":
						txtName.Visible = false;
						break;
					case "Comment":
						txtComment.Visible = false;
						break;
				}
			}
		}
		#endregion

		#region Init
		private void InitTagProperties()
		{

		}

		/// <summary>
		/// Needs _alarmNode to be set, because each Fill method reads its Configuration.
		/// </summary>
		private void InitMe()
		{
			FillResetMode();
			FillPrioritätsMode();
			FillTextMode();
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		/// <summary>
		/// Combo für ResetModus füllen
        /// 
		/// </summary>
		private void FillResetMode()
		{
			// Fills the combo only while it is empty, so assigning DataSource again does not add
			// the items twice. The items from the first node's configuration are kept for every
			// later node.
			if (0 == cboResetMode.Items.Count)
			{
                ComboBoxItemInt32.FillComboBoxEnums(cboResetMode, _alarmNode.Configuration["ResetMode"].EnumerationValues.ToArray());
			}
		}

		/// <summary>
		/// Combo für PrioModus füllen
		/// </summary>
		private void FillPrioritätsMode()
		{
			if (0 == cboPrioMode.Items.Count)
			{
                ComboBoxItemInt32.FillComboBoxEnums(cboPrioMode, _alarmNode.Configuration["PrioMode"].EnumerationValues.ToArray());
			}
		}

		private void FillTextMode()
		{
			if (0 == cboTxtMode.Items.Count)
			{
				ComboBoxItemInt32.FillComboBoxEnums(cboTxtMode, _alarmNode.Configuration["TxtMode"].EnumerationValues.ToArray());
			}
		}
		#endregion
		#region Public Properties
		public string Caption
		{
			get
			{
				return GetMyText("grpStandard");
			}
		}

		/// <summary>
		/// Write-only. Handlers are removed before the controls are loaded, so setting their values
		/// here does not write back into the node. They are reattached only when the new value is a
		/// ValueAlarmTypeNode.
		/// </summary>
		public object DataSource
		{
			set	
			{
				_alarmNode = value as ValueAlarmTypeNode;
				DeleteGridRefreshEvents();
				if (null != _alarmNode)
				{
					// Combo-Inhalt: Alarm-Reset-Modi
					InitMe();
					// Textfelder
					txtName.Value = CGlobal.GetStringValue(_alarmNode.Name);
					txtComment.Value = CGlobal.GetStringValue(_alarmNode.Comment);

					// Combo-Inhalte
					int val = ComboBoxItemInt32.GetComboBoxValue(cboPrioMode, _alarmNode.PrioritätsMode);
                    if (val > -1)
                    {
                      cboPrioMode.SelectedIndex = val;
                    }

					val = ComboBoxItemInt32.GetComboBoxValue(cboResetMode, _alarmNode.ResetMode);
                    if (val > -1)
                    {
                      cboResetMode.SelectedIndex = val;
                    }

                    val = ComboBoxItemInt32.GetComboBoxValue(cboTxtMode, _alarmNode.TextMode);
                    if (val > -1)
                    {
                        cboTxtMode.SelectedIndex = val;
                    }

					CreateGridRefreshEvents();
				}
			}
		}
		#endregion

		#region Datenspeicher-Ereignisbehandlung
		public void SaveData()
		{
			// Changes are already written into the node field by field as the user edits, so this
			// only commits them with ApplyChanges.
			if (null != _alarmNode)
			{
				_alarmNode.ApplyChanges();
			}
		}

		protected override void OnLeave (EventArgs e) 
		{		
			// Saves before the base class raises Leave, so the node is committed when focus moves
			// to another control.
			SaveData();
			base.OnLeave (e);
		}
		
		/// <summary>
		/// Ereignishandler für das die Controlereignisse anlegen
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			cboResetMode.SelectedIndexChanged += new System.EventHandler(ComboBoxChanged);
			cboPrioMode.SelectedIndexChanged += new System.EventHandler(ComboBoxChanged);
			cboTxtMode.SelectedIndexChanged += new System.EventHandler(ComboBoxChanged);
			txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
		}

		/// <summary>
		/// Ereignishandler für das die Controlereignisse löschen
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			// A newly built delegate for the same method and instance compares equal, so this
			// removes the handler added earlier. Removing a handler that is not attached leaves a
			// standard event unchanged.
			cboResetMode.SelectedIndexChanged -= new System.EventHandler(ComboBoxChanged);
			cboPrioMode.SelectedIndexChanged -= new System.EventHandler(ComboBoxChanged);
			cboTxtMode.SelectedIndexChanged -= new System.EventHandler(ComboBoxChanged);
			txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
		}
		#endregion

		#region Ereignisbehandlung
		/// <summary>
		/// Ein TextBox-Control wurde geändert
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl et=sender as EditControl;
			if (null != et)
			{
				if (et == txtName)
				{
					try
					{
						// If the new name is rejected, the control is set back to the value it had
						// before the edit, and the node keeps its old name.
						if (Global.IsInputAllowed("Name", _alarmNode.Table, et.Value, true))
						{
							_alarmNode.Name = (string)et.Value;
						}
						else
						{
							et.Value = e.PreviousValue;
						}
					}
					catch (ConstraintException)
					{
						MessageBox.Show(GTH.MessageDefinitionExists((string)et.Value), GTH.MessageDefinitionExistsCaption);
						et.Value = e.PreviousValue;
					}
				}
                else if (et == txtComment)
                {
                    _alarmNode.Comment = (string)et.Value;
                }
			}
		}

		/// <summary>
		/// Ein Combo-Control wurde geändert
		/// </summary>
		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox cb=sender as ComboBox;
			if (null != cb)
			{
				// The sender picks the node property to update, and the value is read from the
				// combo's selected item.
				if (cb == cboResetMode)
				{
					// Combo-Inhalt: ALARMRESETMODE verarbeiten
					_alarmNode.ResetMode = ComboBoxItemInt32.GetComboBoxValue(cb);
				}
				else if (cb == cboPrioMode)
				{
					// Combo-Inhalt: PRIORITAETSMODE verarbeiten
					_alarmNode.PrioritätsMode = ComboBoxItemInt32.GetComboBoxValue(cb);
				}
				else if (cb == cboTxtMode)
				{
					// Combo-Inhalt: TEXTMODE verarbeiten
					_alarmNode.TextMode = ComboBoxItemInt32.GetComboBoxValue(cb);
				}
			}
		}
		#endregion

		#region Required-Code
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
			}
			// Detaches the control handlers after the designer components have been disposed, but
			// only when disposing is true.
			DisposeObjects(disposing);

			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.cboPrioMode = new System.Windows.Forms.ComboBox();
			this.lblPrioMode = new System.Windows.Forms.Label();
			this.cboResetMode = new System.Windows.Forms.ComboBox();
			this.lblResetMode = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			this.cboTxtMode = new System.Windows.Forms.ComboBox();
			this.lblTxtMode = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255;
			this.txtComment.Location = new System.Drawing.Point(107, 101);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(421, 20);
			this.txtComment.TabIndex = 20;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(2, 102);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(105, 16);
			this.lblComment.TabIndex = 19;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboPrioMode
			// 
			this.cboPrioMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPrioMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboPrioMode.FormattingEnabled = true;
			this.cboPrioMode.Location = new System.Drawing.Point(107, 75);
			this.cboPrioMode.Name = "cboPrioMode";
			this.cboPrioMode.Size = new System.Drawing.Size(421, 21);
			this.cboPrioMode.TabIndex = 18;
			// 
			// lblPrioMode
			// 
			this.lblPrioMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPrioMode.Location = new System.Drawing.Point(2, 76);
			this.lblPrioMode.Name = "lblPrioMode";
			this.lblPrioMode.Size = new System.Drawing.Size(105, 16);
			this.lblPrioMode.TabIndex = 17;
			this.lblPrioMode.Text = "_PrioritätsMode";
			this.lblPrioMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboResetMode
			// 
			this.cboResetMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboResetMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboResetMode.FormattingEnabled = true;
			this.cboResetMode.Location = new System.Drawing.Point(107, 25);
			this.cboResetMode.Name = "cboResetMode";
			this.cboResetMode.Size = new System.Drawing.Size(421, 21);
			this.cboResetMode.TabIndex = 22;
			// 
			// lblResetMode
			// 
			this.lblResetMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblResetMode.Location = new System.Drawing.Point(2, 26);
			this.lblResetMode.Name = "lblResetMode";
			this.lblResetMode.Size = new System.Drawing.Size(105, 16);
			this.lblResetMode.TabIndex = 21;
			this.lblResetMode.Text = "_ResetMode";
			this.lblResetMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255;
			this.txtName.Location = new System.Drawing.Point(107, 1);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(421, 20);
			this.txtName.TabIndex = 26;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(2, 3);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(105, 16);
			this.lblName.TabIndex = 25;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboTxtMode
			// 
			this.cboTxtMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTxtMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboTxtMode.FormattingEnabled = true;
			this.cboTxtMode.Location = new System.Drawing.Point(107, 50);
			this.cboTxtMode.Name = "cboTxtMode";
			this.cboTxtMode.Size = new System.Drawing.Size(421, 21);
			this.cboTxtMode.TabIndex = 32;
			// 
			// lblTxtMode
			// 
			this.lblTxtMode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTxtMode.Location = new System.Drawing.Point(2, 51);
			this.lblTxtMode.Name = "lblTxtMode";
			this.lblTxtMode.Size = new System.Drawing.Size(105, 16);
			this.lblTxtMode.TabIndex = 31;
			this.lblTxtMode.Text = "_TextMode";
			this.lblTxtMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cboTxtMode);
			this.Controls.Add(this.lblTxtMode);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.cboResetMode);
			this.Controls.Add(this.lblResetMode);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.cboPrioMode);
			this.Controls.Add(this.lblPrioMode);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(528, 122);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}

/*
 * A property dialog page for one trend data row, covering its name, localized text with parameter
 * names, trend variable, comment and enabled flag. Setting DataSource copies the row's values into
 * the controls while the change handlers are detached, then attaches handlers that write each
 * later edit straight back into the row. The name is checked before it is accepted and is reverted
 * when rejected. Two find buttons open selection dialogs, one for localized texts and one for
 * numeric items. Each puts the picked value into the edit control stored in the button's Tag,
 * which in turn fires the write-back handlers. Leaving the page applies the row's changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.Development.EditControl;
using MelveLor.Development.Helper;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.CDTE.Interfaces.Types;
using MelveLor.Development;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Trends
{
	public class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		// ******************************** members ******************************** 

		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendDataRowObject _trend = null;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblComment;
        private MelveLor.Development.EditControl.EditControl txtText;
        private System.Windows.Forms.Button btnText;
        private System.Windows.Forms.Label lblText;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.CheckBox chkEnabled;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private System.Windows.Forms.Label lblTrendItem;
        private MelveLor.Development.EditControl.EditControl txtTrendItem;
        private System.Windows.Forms.Button btnTrendItem;


		// ******************************** constructor ******************************** 

        public Common()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// The designer sets both buttons' Tag to the string "NO". This call replaces those
			// values with the edit controls that the click handlers cast Tag to, so it must run
			// after InitializeComponent.
			this.InitTagProperties();
			CreateEvents();
		}

		// ******************************** private methods ******************************** 

		private void DisposeObjects(bool disposing)
		{		
			if (disposing)
			{
                DeleteEvents();
			}
		}

		#region events
		private void CreateEvents()
		{
			// The button handlers stay attached for the whole life of the page, unlike the value
			// handlers, which DataSource attaches and detaches for each row.
			this.btnText.Click += new System.EventHandler(this.SelectText);
			this.btnTrendItem.Click += new System.EventHandler(this.SelectNumericItem);
		}

		private void DeleteEvents()
		{
			this.btnText.Click -= new System.EventHandler(this.SelectText);
			this.btnTrendItem.Click -= new System.EventHandler(this.SelectNumericItem);
			DeleteGridRefreshEvents();
		}
		#endregion

		// ******************************** properties ******************************** 

		public string Caption
		{
			get{return this.GetMyText("grpStandard");}
		}

		public object DataSource
		{
			set
			{
				this._trend = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendDataRowObject;
				// Detaching before the controls are filled keeps the loading assignments from
				// being written back into the row as edits. A value that is not a row leaves the
				// page with no row and no value handlers.
				DeleteGridRefreshEvents();
				if (this._trend != null)
				{
                    this.InitMe();

                    this.txtName.Value = MelveLor.Development.CGlobal.GetStringValue(this._trend.Name);
                    this.txtText.Value = MelveLor.Development.CGlobal.GetStringValue(this._trend.LocalizedText);
					// ParamNames is copied along with the text, so the text control and its
					// selection dialog start from the row's parameter names.
					this.txtText.ParamNames = this._trend.ParamNames;
                    this.txtComment.Value = (string)MelveLor.Development.CGlobal.GetStringValue(this._trend.Comment);
                    this.txtTrendItem.Value = MelveLor.Development.CGlobal.GetStringValue(this._trend.TrendVar);
					this.chkEnabled.Checked = this._trend.Enabled;

                    CreateGridRefreshEvents();
				}
			}
		}

		// ******************************** public methods ******************************** 

		public void SaveData()
		{
			// The null check lets OnLeave call this method even when no row is loaded.
			if (this._trend != null)
                this._trend.ApplyChanges();
		}

		internal void SetControlsDisabled(string[] disableControls) 
		{
			// Each recognized name disables its field; for Text and TrendItem, it also disables
			// the find button next to the field. Unrecognized names are ignored.
			foreach(string controlName in disableControls)
			{
				switch(controlName)
				{
					case "Name":
						this.txtName.Enabled = false;
						break;
					case "Text":
						this.txtText.Enabled = false;
						this.btnText.Enabled = false;
						break;
					case "TrendItem":
						this.btnTrendItem.Enabled = false;
						this.txtTrendItem.Enabled = false;
						break;
					case "Comment":
						this.txtComment.Enabled = false;
						break;
				}
			}
		}

		internal void SetControlsInvisible(string[] InvisibleControls) 
		{
			// Names are matched as in SetControlsDisabled, with each recognized name hiding its
			// field. Unrecognized names are ignored.
			foreach(string controlName in InvisibleControls)
			{
				switch(controlName)
				{
					case "Name":
						this.txtName.Visible = false;
						break;
					case "Text":
						this.txtText.Visible = false;
						this.btnText.Visible = false;
						break;
					case "TrendItem":
						this.txtTrendItem.Visible = false;
						break;
					case "Comment":
						this.txtComment.Visible = false;
						break;
				}
			}
		}


		// ******************************** private methods ******************************** 

		#region init
		private void InitMe()
		{
		}	

		private void InitTagProperties()
		{
			// Each button's Tag holds the edit control that its dialog result is written into.
			this.btnText.Tag = this.txtText;
			this.btnTrendItem.Tag = this.txtTrendItem;
		}
		#endregion

		// ******************************** private methods ******************************** 

		private string GetMyText(string name)
		{
			return this.GetText(name);
		}

		private void SelectNumericItem(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Button b = (System.Windows.Forms.Button) sender;
			if ((b != null) && (b.Tag != null))
			{
				// The edit control is found through the button's Tag rather than by name, so one
				// handler can serve any button paired in InitTagProperties.
				MelveLor.Development.EditControl.EditControl c = (MelveLor.Development.EditControl.EditControl) b.Tag;

				//	Item
				MelveLor.Development.ItemSelectionDialogSettings settings = new MelveLor.Development.ItemSelectionDialogSettings();
				// The dialog is limited to simple items whose data type is boolean or a signed,
				// unsigned or floating-point number, and to the four listed definition kinds.
				settings.ItemComplexFilter = MelveLor.Development.ItemComplexFilter.Simple;
				settings.ItemDataTypeFilter = 
					  MelveLor.Development.ItemDataTypeFilter.VT_BOOL   
					| MelveLor.Development.ItemDataTypeFilter.VT_I1     
					| MelveLor.Development.ItemDataTypeFilter.VT_I2     
					| MelveLor.Development.ItemDataTypeFilter.VT_I4     
					| MelveLor.Development.ItemDataTypeFilter.VT_I8     
					| MelveLor.Development.ItemDataTypeFilter.VT_R4     
					| MelveLor.Development.ItemDataTypeFilter.VT_R8     
					| MelveLor.Development.ItemDataTypeFilter.VT_UI1    
					| MelveLor.Development.ItemDataTypeFilter.VT_UI2    
					| MelveLor.Development.ItemDataTypeFilter.VT_UI4    
					| MelveLor.Development.ItemDataTypeFilter.VT_UI8;    
				settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.Tag
					| ItemDefinitionTypeFilter.Formal
					| ItemDefinitionTypeFilter.Variant
					| ItemDefinitionTypeFilter.Local;
				// The field's current text is passed in as the item the dialog starts from.
				settings.Item = (string) c.Value;
				MelveLor.Development.ItemSelectionDialogSettings ret = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectItem(this._trend.Project.Communicator, settings);

				// A null result leaves the field unchanged. Otherwise, assigning Value raises
				// ValueChanged, and TextBoxChanged then stores the item as the row's TrendVar.
				if (ret != null)
					c.Value = ret.Item;
			}
		}

        private void SelectText(object sender, System.EventArgs e)
        {
            Button b = (System.Windows.Forms.Button)sender;
            if (b != null & b.Tag != null)
            {
                var ctrl = (EditControl)b.Tag;

                // The dialog is seeded with the control's current text, its parameter names and
                // its font.
                MelveLor.Development.Selection.Dialogs.CommonDialogs.LocalizedTextInfo info = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectLocalizedText(this._trend.Project.Communicator, new MelveLor.Development.Selection.Dialogs.CommonDialogs.LocalizedTextInfo((string)(ctrl).Value, ctrl.ParamNames), ctrl.Font);
                if (info != null)
                {
                    // The text is set before ParamNames. Through the attached handlers, these two
                    // assignments update the row's LocalizedText and then its ParamNames.
                    ctrl.Value = info.Text;
                    ctrl.ParamNames = info.Paramnames;
                }
            }
        }

		protected override void OnLeave(EventArgs e)
		{
			this.SaveData();
			base.OnLeave(e);
		}

		#region events
		private void CreateGridRefreshEvents()
		{
            // Every value control is wired here and unwired in DeleteGridRefreshEvents. The two
            // lists must stay in step, or a handler would survive a change of DataSource.
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
			this.txtName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtText.ParamNamesChanged += new System.EventHandler(this.ParamNamesChanged);
			this.txtComment.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtTrendItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
			this.txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtText.ParamNamesChanged -= new System.EventHandler(this.ParamNamesChanged);
			this.txtComment.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtTrendItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		}

		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl c = sender as MelveLor.Development.EditControl.EditControl;

			if (c != null)
			{
				if (c == this.txtName)
				{
					try
					{
						// The name is stored only if Global.IsInputAllowed accepts it for the
						// row's table. Otherwise, the field falls back to the value it had before
						// this edit.
						if (Global.IsInputAllowed("Name", this._trend.Table, c.Value, true))
							this._trend.Name = (string) c.Value;
						else
							c.Value = (string) e.PreviousValue;
					}
					catch(System.Data.ConstraintException)
					{
						// A ConstraintException from the row's table is reported as a definition
						// that already exists under that name, and the field is reverted in the
						// same way.
						MessageBox.Show(GTH.MessageDefinitionExists((string) c.Value), GTH.MessageDefinitionExistsCaption);
						c.Value = (string) e.PreviousValue;
					}
				}
				else
				{
					// The comment, text and trend-variable fields are copied into the row without
					// any checks.
					if (c == this.txtComment)
                        this._trend.Comment = (string)c.Value;
					else
					{
						if (c == this.txtText)
                            this._trend.LocalizedText = (string)c.Value;
						else
						{
							if (c == this.txtTrendItem)
                                this._trend.TrendVar = (string)c.Value;
						}
					}
				}
			}
		}

		private void ParamNamesChanged(object sender, System.EventArgs e)
		{
			MelveLor.Development.EditControl.EditControl c = sender as MelveLor.Development.EditControl.EditControl;

			// Only the text control's parameter names are tracked; changes from any other control
			// are ignored.
			if ((c != null) && (c == this.txtText))
                this._trend.ParamNames = c.ParamNames;
		}

		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			CheckBox c = sender as CheckBox;

			if (c != null)
			{
                // The enabled flag is written to the row on every toggle of the check box.
                if (c == this.chkEnabled)
                    this._trend.Enabled = (bool)c.Checked;
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer components before the base class disposes the child controls.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.btnText = new System.Windows.Forms.Button();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.lblText = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.txtTrendItem = new MelveLor.Development.EditControl.EditControl();
            this.lblTrendItem = new System.Windows.Forms.Label();
            this.btnTrendItem = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTrendItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255D;
            this.txtComment.Location = new System.Drawing.Point(108, 75);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(477, 20);
            this.txtComment.TabIndex = 9;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 75);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(106, 16);
            this.lblComment.TabIndex = 8;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(108, 101);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 10;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // btnText
            // 
            this.btnText.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(587, 24);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255D;
            this.txtText.Location = new System.Drawing.Point(108, 25);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(477, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 25);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(106, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(108, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(477, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(106, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTrendItem
            // 
            this.txtTrendItem.LimitMax = 255D;
            this.txtTrendItem.Location = new System.Drawing.Point(108, 50);
            this.txtTrendItem.Name = "txtTrendItem";
            this.txtTrendItem.Size = new System.Drawing.Size(477, 20);
            this.txtTrendItem.TabIndex = 6;
            this.txtTrendItem.Text = "txtTrendItem";
            // 
            // lblTrendItem
            // 
            this.lblTrendItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTrendItem.Location = new System.Drawing.Point(1, 51);
            this.lblTrendItem.Name = "lblTrendItem";
            this.lblTrendItem.Size = new System.Drawing.Size(106, 16);
            this.lblTrendItem.TabIndex = 5;
            this.lblTrendItem.Text = "_Trendvariable";
            this.lblTrendItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnTrendItem
            // 
            this.btnTrendItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
            this.btnTrendItem.Location = new System.Drawing.Point(587, 49);
            this.btnTrendItem.Name = "btnTrendItem";
            this.btnTrendItem.Size = new System.Drawing.Size(22, 21);
            this.btnTrendItem.TabIndex = 7;
            this.btnTrendItem.Tag = "NO";
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTrendItem);
            this.Controls.Add(this.txtTrendItem);
            this.Controls.Add(this.lblTrendItem);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(610, 117);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTrendItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

    }
}

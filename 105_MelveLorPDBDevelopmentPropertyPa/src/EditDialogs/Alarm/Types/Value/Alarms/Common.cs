/*
 * Edits a single value alarm record in a WinForms user control. The DataSource setter stores the
 * record, fills every field from it and then attaches change handlers. From then on, each handler
 * writes the edited control's value straight back into the record. The name is checked against the
 * record's table before it is accepted. SaveData calls ApplyChanges on the record, and it also
 * runs whenever focus leaves the control. The text button opens a localized-text dialog for the
 * text field. Host code can disable or hide fields by string key.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Development.PropertyPages.DataSets.Global;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value.Alarms
{
	public class Common : PropertyDialogBase, IPropertyDialog
	{
		#region Designer Variables

		/// <summary>
		/// Null until DataSource receives a ValueAlarmDataRowObject. Any other object sets it back
		/// to null, which detaches the handlers and leaves the controls showing their previous
		/// contents.
		/// </summary>
		private ValueAlarmDataRowObject _alarm = null;
		private System.ComponentModel.IContainer components;

		#endregion

		public Common() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Must run after InitializeComponent, because both calls use btnText.
            // InitTagProperties also overwrites the Tag value set by the designer.
            this.CreateEvents();
            this.InitTagProperties();
        }

        #region Dipose

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if( this.components != null )	{
					this.components.Dispose();
				}
			}

			// Runs for both dispose paths, but DisposeObjects acts only when disposing is true.
			this.DisposeObjects(disposing);

			base.Dispose( disposing );
		}
		
		private void DisposeObjects(bool disposing) {

			if (disposing) {
				// Removes the click handler and all data-change handlers. After this, edits to the
				// controls no longer write into the alarm record.
				this.DeleteEvents();
			}
		}

		#endregion


		#region Events

		private void CreateEvents() {
			this.btnText.Click += new System.EventHandler(this.SelectText);
		}
        private void DeleteEvents()
        {
            // Removal with a new delegate works because delegates compare equal when their target
            // and method match.
            this.btnText.Click -= new System.EventHandler(this.SelectText);

            this.DeleteGridRefreshEvents();
        }

		#endregion


		#region IPropertyDialog

		public string Caption {
			// The caption comes from the localized resource key "grpStandard", not from a
			// control's text.
			get { return this.GetMyText("grpStandard"); }
		}

		public object DataSource {
			set {
				this._alarm = value as ValueAlarmDataRowObject;
				// Event handlers are detached before the controls are filled and reattached
				// only at the end. Otherwise each assignment below would fire a change handler
				// and write the value straight back into the alarm record, or run the name
				// duplicate check against the alarm's own name.
				// Detaching also makes repeated assignments safe: each call removes the
				// handlers added by the previous one, so no handler is ever attached twice.
				this.DeleteGridRefreshEvents();

				// With a null or wrong-typed source the handlers stay detached, so later edits
				// change only the controls.
				if (this._alarm != null) {
                    // Must come after _alarm is set, because filling the combo reads the alarm's
                    // configuration.
                    this.InitMe();

					this.txtName.Value       =	CGlobal.GetStringValue(this._alarm.Name);

					// The class ID is matched as a string against the combo items. On -1 the
					// selection is not touched and may still show the previous alarm's class.
					int index = ComboBoxItemString.GetComboBoxValue(this.cboAlarmClass, this._alarm.ClassID.ToString());
					if (index > -1)  {
						this.cboAlarmClass.SelectedIndex = index;
					}
					this.txtText.Value       =	CGlobal.GetStringValue(this._alarm.LocalizedText);
					this.txtText.ParamNames  =	CGlobal.GetStringValue(this._alarm.ParamNames);

					this.numValue.Value      =  this._alarm.Value;
					this.txtPriority.Value   =  this._alarm.Priority;

					this.txtComment.Value    =	CGlobal.GetStringValue(this._alarm.Comment);

					this.chkEnabled.Checked  =  this._alarm.Enabled;
                    // Reattached last, so only user edits made after this point reach the record.
                    this.CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Commits the pending field changes of the record; does nothing when no alarm is loaded.
		/// </summary>
		public void SaveData()
        {
            if (this._alarm != null)
            {
                this._alarm.ApplyChanges();
            }
		}

		#endregion
		
		#region Initialisierung

		private void InitTagProperties() {
			// The click handler reads this Tag to find the edit control to update, so the button
			// works on txtText.
			this.btnText.Tag = this.txtText;
		}
		
		private void InitMe() {
			this.FillAlarmClasses();
		}

		private string GetMyText(string name) {
			return base.GetText(name);
		}

		private void FillAlarmClasses() {
			// Fills the list only once, from the first alarm's "Cls" configuration entry. Later
			// alarms reuse that list even if their configuration differs.
			if (this.cboAlarmClass.Items.Count == 0) {
				ComboBoxItemString.FillComboBoxEnums(this.cboAlarmClass, this._alarm.Configuration["Cls"].EnumerationValues.ToArray());
			}
		}

		#endregion

		#region Methods

		private void btnType_Click(object sender, System.EventArgs e) {
			MessageBox.Show("Type des Alarms auswählen.");
		}

		private void SelectText(object sender, EventArgs e) {
			// Works only with buttons whose Tag holds an EditControl; the cast fails for any other
			// Tag.
			Button button = (Button) sender;

			if (button != null && button.Tag != null) {
				MelveLor.Development.EditControl.EditControl editControl = (MelveLor.Development.EditControl.EditControl) button.Tag;

                string paramnames = editControl.ParamNames;

                // Passes the current text and parameter names so the dialog starts from them, and
                // uses the project's communicator of the loaded alarm.
                CommonDialogs.LocalizedTextInfo info = CommonDialogs.SelectLocalizedText(this._alarm.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)editControl.Value, paramnames), editControl.Font);

				// A null result leaves the field unchanged.
				if (info != null) {
					// Setting Value and ParamNames raises the change events, which write both into
					// the record when handlers are attached.
					editControl.Value = info.Text;
                    editControl.ParamNames = info.Paramnames;
				}
			}
		}

		private void SelectIntegerItem(object sender, EventArgs e) {
			Button button = (Button) sender;

			if (button != null && button.Tag != null) {
				MelveLor.Development.EditControl.EditControl editControl = (MelveLor.Development.EditControl.EditControl) button.Tag;

				CommonDialogs.ItemInfo info = new CommonDialogs.ItemInfo(editControl.Text);

                ItemSelectionDialogSettings settings = new ItemSelectionDialogSettings();

                // Limits the selection to simple numeric items of any definition type except
                // local.
                settings.ItemComplexFilter = ItemComplexFilter.OnlySimpleItems;
                settings.ItemDataTypeFilter = ItemDataTypeFilter.AnyNumeric;
                settings.ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.AnyTypeExceptLocal;

                // The current field value is preselected in the dialog.
                settings.Item = (string)editControl.Value;


                ItemSelectionDialogSettings newinfo = CommonDialogs.SelectItem(this._alarm.Project.Communicator, settings);

				// A null result leaves the field unchanged.
				if (newinfo != null) {
					editControl.Value = newinfo.Item;
				}
			}
		}

		#endregion

		
		#region Event Behandlung f. Datenänderungen

		protected override void OnLeave(EventArgs e) {
			// Commits before the base class raises Leave, so Leave handlers see applied changes.
			this.SaveData();
			base.OnLeave(e);
		}

        /// <summary>
        /// Text, comment, priority and value share TextBoxChanged, which tells them apart by sender
        /// identity.
        /// </summary>
        private void CreateGridRefreshEvents() {	
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);

			this.cboAlarmClass.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);

			this.txtName.ValueChanged       += new ValueChangedEventHandler(this.TextBoxChanged);

			this.txtText.ValueChanged       += new ValueChangedEventHandler(this.TextBoxChanged);
			this.txtText.ParamNamesChanged  += new System.EventHandler(this.ParamNamesChanged);
			this.txtComment.ValueChanged    += new ValueChangedEventHandler(this.TextBoxChanged);

			this.txtPriority.ValueChanged   += new ValueChangedEventHandler(this.TextBoxChanged);
			this.numValue.ValueChanged      += new ValueChangedEventHandler(this.TextBoxChanged);
		}

        /// <summary>
        /// Must mirror CreateGridRefreshEvents exactly; a handler missing here would stay attached
        /// and be added twice on the next DataSource assignment.
        /// </summary>
        private void DeleteGridRefreshEvents() {
            this.chkEnabled.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);

            this.cboAlarmClass.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);

            this.txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

            this.txtText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged -= new System.EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

            this.txtPriority.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.numValue.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
        }

		private void TextBoxChanged(object sender, ValueChangedEventArgs e) {
			MelveLor.Development.EditControl.EditControl editControl = sender as MelveLor.Development.EditControl.EditControl;
			if (editControl != null) {
				// The name is the only field validated before it is stored.
				if (editControl == this.txtName){
                    try {
                        // Checks the new name against the alarm's table. If it is rejected, the
                        // field goes back to e.PreviousValue and the record keeps its old name.
                        if (Global.IsInputAllowed("Name",
                        this._alarm.Table, editControl.Value, true)) {
                            this._alarm.Name = (string)editControl.Value;
                        } else {
                            editControl.Value = (string)e.PreviousValue;
                        }
                    } catch (ConstraintException) {
                        MessageBox.Show(GTH.MessageDefinitionExists((string)editControl.Value), GTH.MessageDefinitionExistsCaption);
                        editControl.Value = (string)e.PreviousValue;
                    }
                    
				} else {
                    if (editControl == this.txtText) {
                        this._alarm.LocalizedText = (string)editControl.Value;
                    } 
                    else if (editControl == this.txtComment) {
                        this._alarm.Comment = (string)editControl.Value;
                    }
                    else if (editControl == this.numValue) {
                        // Converts the edit control's value to the numeric type the record field
                        // expects. Priority uses the same conversion.
                        this._alarm.Value = CGlobal.GetNumericValue(editControl.Value);
                    }
                    else if (editControl == this.txtPriority) {
                        this._alarm.Priority = CGlobal.GetNumericValue(editControl.Value);
                    }
				}
			}
		}

		private void ParamNamesChanged(object sender, System.EventArgs e) {
			MelveLor.Development.EditControl.EditControl editControl = sender as MelveLor.Development.EditControl.EditControl;
			if (editControl != null && editControl == this.txtText) {
                // Parameter names are stored separately from the text, so changing only the
                // placeholders also updates the record.
                this._alarm.ParamNames = editControl.ParamNames;
			}
		}

		private void CheckBoxChanged(object sender, System.EventArgs e) {
			CheckBox checkBox = sender as CheckBox;
            if (checkBox != null && checkBox == this.chkEnabled) {
                this._alarm.Enabled = checkBox.Checked;
			}
		}

		private void ComboBoxChanged(object sender, System.EventArgs e) {
			ComboBox comboBox = sender as ComboBox;
			if (comboBox != null && comboBox == this.cboAlarmClass) {
                // Stores the selected item's value, not its index, matching how the setter looks
                // the class up.
                this._alarm.ClassID = ComboBoxItemString.GetComboBoxValue(comboBox);
			}
		}

		#endregion

        /// <summary>
        /// Keys must match exactly, and unknown keys are ignored. "EventItemBitNr" maps to the
        /// value field, while the text field and its button have no key. A null array throws when
        /// the loop starts.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string c in disableControls)
            {
                switch (c)
                {
                    case "Name":
                        this.txtName.Enabled = false;
                        break;
                    case "Comment":
                        this.txtComment.Enabled = false;
                        break;
                    case "Priority":
                        this.txtPriority.Enabled = false;
                        break;
                    case "EventItemBitNr":
                        this.numValue.Enabled = false;
                        break;
                    case "Enabled":
                        this.chkEnabled.Enabled = false;
                        break;
                    case "AlarmClass":
                        this.cboAlarmClass.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled but hides the controls instead. The matching
        /// labels are not touched and stay visible.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string c in disableControls)
            {
                switch (c)
                {
                    case "Name":
                        this.txtName.Visible = false;
                        break;
                    case "Comment":
                        this.txtComment.Visible = false;
                        break;
                    case "Priority":
                        this.txtPriority.Visible = false;
                        break;
                    case "EventItemBitNr":
                        this.numValue.Visible = false;
                        break;
                    case "Enabled":
                        this.chkEnabled.Visible = false;
                        break;
                    case "AlarmClass":
                        this.cboAlarmClass.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }

        #region Designer generated Windows Forms Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
            this.txtPriority = new MelveLor.Development.EditControl.EditControl();
            this.numValue = new MelveLor.Development.EditControl.EditControl();
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.cboAlarmClass = new System.Windows.Forms.ComboBox();
            this.lblAlarmClass = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.btnText = new System.Windows.Forms.Button();
            this.lblPriority = new System.Windows.Forms.Label();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.txtPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPriority
            // 
            this.txtPriority.DataType = MelveLor.Development.EditControl.DataTypes.LONG;
            this.txtPriority.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Maximum;
            this.txtPriority.LimitMax = 2147483647;
            this.txtPriority.Location = new System.Drawing.Point(105, 72);
            this.txtPriority.MaxLength = 0;
            this.txtPriority.Name = "txtPriority";
            this.txtPriority.Size = new System.Drawing.Size(176, 20);
            this.txtPriority.TabIndex = 12;
            this.txtPriority.Text = "txtPriority";
            // 
            // numValue
            // 
            this.numValue.DataType = MelveLor.Development.EditControl.DataTypes.INTEGER;
            this.numValue.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Maximum;
            this.numValue.LimitMax = 2147483647;
            this.numValue.LimitMin = -2147483648;
            this.numValue.Location = new System.Drawing.Point(105, 24);
            this.numValue.Name = "numValue";
            this.numValue.Size = new System.Drawing.Size(176, 20);
            this.numValue.TabIndex = 7;
            this.numValue.Text = "numValue";
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255;
            this.txtComment.Location = new System.Drawing.Point(105, 121);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(397, 20);
            this.txtComment.TabIndex = 16;
            this.txtComment.Text = "txtComment";
            // 
            // txtText
            // 
            this.txtText.LimitMax = 255;
            this.txtText.Location = new System.Drawing.Point(105, 48);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(397, 20);
            this.txtText.TabIndex = 9;
            this.txtText.Text = "txtText";
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255;
            this.txtName.Location = new System.Drawing.Point(105, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(397, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(103, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 49);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(103, 16);
            this.lblText.TabIndex = 8;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 122);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(103, 16);
            this.lblComment.TabIndex = 15;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboAlarmClass
            // 
            this.cboAlarmClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAlarmClass.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAlarmClass.FormattingEnabled = true;
            this.cboAlarmClass.Location = new System.Drawing.Point(105, 96);
            this.cboAlarmClass.Name = "cboAlarmClass";
            this.cboAlarmClass.Size = new System.Drawing.Size(176, 21);
            this.cboAlarmClass.TabIndex = 14;
            // 
            // lblAlarmClass
            // 
            this.lblAlarmClass.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAlarmClass.Location = new System.Drawing.Point(1, 97);
            this.lblAlarmClass.Name = "lblAlarmClass";
            this.lblAlarmClass.Size = new System.Drawing.Size(103, 16);
            this.lblAlarmClass.TabIndex = 13;
            this.lblAlarmClass.Text = "_Meldeklasse";
            this.lblAlarmClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblValue
            // 
            this.lblValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblValue.Location = new System.Drawing.Point(1, 27);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(103, 13);
            this.lblValue.TabIndex = 6;
            this.lblValue.Text = "_Value";
            this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(105, 145);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 17;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // btnText
            // 
            this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
            this.btnText.Location = new System.Drawing.Point(505, 48);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 10;
            this.btnText.Tag = "NO";
            // 
            // lblPriority
            // 
            this.lblPriority.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPriority.Location = new System.Drawing.Point(1, 73);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Size = new System.Drawing.Size(103, 17);
            this.lblPriority.TabIndex = 11;
            this.lblPriority.Text = "_Priorität";
            this.lblPriority.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.txtPriority);
            this.Controls.Add(this.numValue);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.cboAlarmClass);
            this.Controls.Add(this.lblAlarmClass);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.lblPriority);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(528, 160);
            ((System.ComponentModel.ISupportInitialize)(this.txtPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region Designer Variables ohne Code

        private MelveLor.Development.EditControl.EditControl txtPriority;
        private MelveLor.Development.EditControl.EditControl numValue;
        private MelveLor.Development.EditControl.EditControl txtText;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private MelveLor.Development.EditControl.EditControl txtName;
        private Label lblName;
        private Label lblText;
        private Label lblComment;
        private ComboBox cboAlarmClass;
        private Label lblAlarmClass;
        private Label lblValue;
        private CheckBox chkEnabled;
        private Button btnText;
        private Label lblPriority;
        private HelpProvider helpProvider1;

        #endregion



	}
}

/*
 * Provides a Windows Forms page for editing one alarm row object: name, type, text, event
 * variable, bit number, priority, class, comment and flags. Assigning DataSource first detaches
 * the change handlers, then fills the controls from the object, then reattaches them, so filling
 * the controls never writes back. After that, each edit in a control is written straight into the
 * object by the change handlers. The selection buttons open dialogs and find their target edit
 * control through their Tag. Leaving the page calls SaveData, which has the object apply the
 * collected changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms
{
	public class Common : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// The alarm being edited, or null until DataSource gets an AlarmDataRowObject. The change
		/// handlers use it without checking, and they are only attached while it is non-null.
		/// </summary>
		private AlarmDataRowObject _alarm = null;
		private System.ComponentModel.IContainer components;
		private MelveLor.Development.EditControl.EditControl txtPriority;
		private MelveLor.Development.EditControl.EditControl txtEventItemBitNr;
		private MelveLor.Development.EditControl.EditControl txtText;
		private MelveLor.Development.EditControl.EditControl txtComment;
		private MelveLor.Development.EditControl.EditControl txtEventItem;
		private System.Windows.Forms.Label lblEventItem;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.CheckBox chkLowActive;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.ComboBox cboAlarmClass;
		private System.Windows.Forms.Label lblAlarmClass;
		private System.Windows.Forms.Label lblEventItemBitNr;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.Button btnText;
		private System.Windows.Forms.Button btnEventItem;
		private System.Windows.Forms.Label lblPriority;
		private MelveLor.Development.EditControl.EditControl txtName;
		private HelpProvider helpProvider1;
		private Label lblType;
		private EditControl txtType;
		private Button btnType;
		private Label lblLocalizedName;
		private EditControl txtLocalizedName;
		private Button btnLocalizedName;

		/// <summary>
		/// InitializeComponent must run first because CreateEvents and InitTagProperties use the
		/// controls it creates. InitTagProperties then replaces the designer's "NO" tags with the
		/// edit controls that the selection handlers read from Tag.
		/// </summary>
		public Common()
		{
			InitializeComponent();

			CreateEvents();
			InitTagProperties();
		}

		/// <summary>
		/// Removes the button and change handlers only when disposing is true; with false it does
		/// nothing.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{		
				DeleteEvents();
			}
		}

		#region Events
		/// <summary>
		/// btnText and btnLocalizedName share SelectText, which tells the two apart only through
		/// the sender's Tag.
		/// </summary>
		private void CreateEvents()
		{
			this.btnEventItem.Click += SelectIntegerItem;
			this.btnText.Click += SelectText;
			this.btnLocalizedName.Click += SelectText;
			this.btnType.Click += btnType_Click;
		}

		/// <summary>
		/// Also removes the change handlers, so none stay attached whichever state DataSource left
		/// them in.
		/// </summary>
		private void DeleteEvents()
		{
			this.btnEventItem.Click -= SelectIntegerItem;
			this.btnText.Click -= SelectText;
			this.btnLocalizedName.Click -= SelectText;
			this.btnType.Click -= btnType_Click;

			DeleteGridRefreshEvents();
		}
		#endregion

		#region public properties

		/// <summary>
		/// Keys are field names without the control prefix, and unknown keys are ignored; for
		/// example {"Name","Priority"} disables txtName and txtPriority. Type, Text and
		/// LocalizedName have no key, so they can't be disabled here.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string control in disableControls)
			{
				switch (control)
				{
					case "Name": txtName.Enabled = false; break;
					case "Comment": txtComment.Enabled = false; break;
					case "Priority": txtPriority.Enabled = false; break;
					case "LowActive": chkLowActive.Enabled = false; break;
					case "EventItem": txtEventItem.Enabled = false; break;
					case "EventItemBitNr": txtEventItemBitNr.Enabled = false; break;
					case "Enabled": chkEnabled.Enabled = false; break;
					case "AlarmClass": cboAlarmClass.Enabled = false; break;
				}
			}
		}


		/// <summary>
		/// Uses the same keys as SetControlsDisabled. A later DataSource assignment whose AType is
		/// "Bit" makes the bit number field and chkLowActive visible again, so hiding
		/// "EventItemBitNr" or "LowActive" lasts only until then.
		/// </summary>
		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach (string control in disableControls)
			{
				switch (control)
				{
					case "Name": txtName.Visible = false; break;
					case "Comment": txtComment.Visible = false; break;
					case "Priority": txtPriority.Visible = false; break;
					case "LowActive": chkLowActive.Visible = false; break;
					case "EventItem": txtEventItem.Visible = false; break;
					case "EventItemBitNr": txtEventItemBitNr.Visible = false; break;
					case "Enabled": chkEnabled.Visible = false; break;
					case "AlarmClass": cboAlarmClass.Visible = false; break;
				}
			}
		}

		public string Caption
		{
			get
			{
				return GetMyText("grpStandard");
			}
		}

        /// <summary>
        /// Handlers are removed before anything else, so the old object no longer receives edits.
        /// If the value is not an AlarmDataRowObject, _alarm becomes null and the controls keep
        /// their old contents with no handlers attached.
        /// </summary>
        public object DataSource
        {
			set
			{
				this._alarm = value as AlarmDataRowObject;
				this.DeleteGridRefreshEvents();
				if (this._alarm != null)
				{
					//übernehmen der am Objekt verändederten General-Daten
					InitMe();

					// InitMe runs first because the class combo must be filled before the index
					// lookup below.
					txtName.Value = CGlobal.GetStringValue(this._alarm.Name);
					txtType.Value = CGlobal.GetStringValue(this._alarm.Type);
					// GetComboBoxValue returns -1 when the class ID is not among the items; the
					// current selection is then left unchanged.
					int indexClass = ComboBoxItemString.GetComboBoxValue(cboAlarmClass, this._alarm.ClassID.ToString());
					if (indexClass > -1)
					{
						cboAlarmClass.SelectedIndex = indexClass;
					}
					chkLowActive.Checked = this._alarm.LowActive;
					txtText.Value = CGlobal.GetStringValue(this._alarm.LocalizedText);
					txtText.ParamNames = CGlobal.GetStringValue(this._alarm.ParamNames);
					txtLocalizedName.Value = CGlobal.GetStringValue(this._alarm.LocalizedName);
					txtLocalizedName.ParamNames = CGlobal.GetStringValue(this._alarm.LocalizedNameParamNames);
					txtEventItem.Value = CGlobal.GetStringValue(this._alarm.VarEvent);
					txtEventItemBitNr.Value = this._alarm.VarEventBitNo;
					txtPriority.Value = this._alarm.Priority;
					txtComment.Value = CGlobal.GetStringValue(this._alarm.Comment);
					chkEnabled.Checked = this._alarm.Enabled;

					// Attached only after all values are set, so that loading the object does not
					// fire writes back into it.
					CreateGridRefreshEvents();

					SetBitControl(this._alarm.AType);
				}
			}
		}

		/// <summary>
		/// Commits the edits that the change handlers wrote into the object; does nothing when no
		/// object is set.
		/// </summary>
		public void SaveData()
		{
			if (this._alarm != null)
			{
				this._alarm.ApplyChanges();
			}
		}

		/// <summary>
		/// Only the exact string "Bit" shows the bit number field, its label and the low-active
		/// box. Any other value, including null, hides all three.
		/// </summary>
		private void SetBitControl(string aType)
		{
			if (aType == "Bit")
			{
				txtEventItemBitNr.Visible = true;
				lblEventItemBitNr.Visible = true;
				chkLowActive.Visible = true;
			}
			else
			{
				txtEventItemBitNr.Visible = false;
				lblEventItemBitNr.Visible = false;
				chkLowActive.Visible = false;
			}
		}
		#endregion

		#region private properties

		/// <summary>
		/// These links let one shared handler know which edit control to read and update.
		/// </summary>
		private void InitTagProperties()
		{
			this.btnEventItem.Tag = this.txtEventItem;
			this.btnText.Tag = this.txtText;
			this.btnLocalizedName.Tag = this.txtLocalizedName;
		}

		private void InitMe()
		{
			FillAlarmClasses();
		}

        private string GetMyText(string name)
        {
			return base.GetText(name);
        }
        #endregion

        #region Füllen von Comboboxen
        /// <summary>
        /// Fills the combo only while it is empty, so later objects reuse the class list from the
        /// first object's "ClassID" configuration entry.
        /// </summary>
        private void FillAlarmClasses()
		{
			if (cboAlarmClass.Items.Count == 0)
			{
				ComboBoxItemString.FillComboBoxEnums(cboAlarmClass, this._alarm.Configuration["ClassID"].EnumerationValues.ToArray());
			}
		}
		#endregion

		#region Dialogauswahl
		/// <summary>
		/// txtType is read-only in the designer, so this dialog is the way to change the type. The
		/// field is overwritten only when the dialog returns OK.
		/// </summary>
		private void btnType_Click(object sender, System.EventArgs e)
		{
			using (FType frm = new FType(this._alarm.Configuration["BitBlockTypeNames"], this._alarm.Configuration["ValueTypeNames"]))
			{
				frm.Value = CGlobal.GetStringValue(txtType.Value);
				if (frm.ShowDialog() == DialogResult.OK)
				{
					txtType.Value = frm.Value;
				}
			}
		}

		/// <summary>
		/// Seeds the selection dialog with the current event variable. A null result from
		/// SelectItem leaves the field unchanged.
		/// </summary>
		private void SelectIntegerItem(object sender, System.EventArgs e)
		{
			Button button = (Button)sender;
			if (button != null && button.Tag != null)
			{
				EditControl edit = (MelveLor.Development.EditControl.EditControl)button.Tag;
				if (edit != null)
				{
					ItemSelectionDialogSettings settings = CommonDialogs.GetItemSelectionDialogSettingsForAlarmEventItem();
					if (settings != null)
					{
						settings.Item = (string)edit.Value;
						ItemSelectionDialogSettings newSettings = CommonDialogs.SelectItem(this._alarm.Project.Communicator, settings);
						if (newSettings != null)
						{
							edit.Value = newSettings.Item;
						}
					}
				}
			}
		}

		/// <summary>
		/// Passes the text and its parameter names together and writes both back, so the two stay
		/// in step. A null result means no change.
		/// </summary>
		private void SelectText(object sender, System.EventArgs e)
		{
			Button button = (Button)sender;
			if (button != null && button.Tag != null)
			{
				EditControl edit = (MelveLor.Development.EditControl.EditControl)button.Tag;
				string pars = edit.ParamNames;
				CommonDialogs.LocalizedTextInfo info = CommonDialogs.SelectLocalizedText(this._alarm.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)edit.Value, pars), edit.Font);
				if (info != null)
				{
					edit.Value = info.Text;
					edit.ParamNames = info.Paramnames;
				}
			}
		}
		#endregion

		#region Eventhandling
		/// <summary>
		/// Commits the alarm whenever focus leaves the page, before the base class raises Leave.
		/// </summary>
		protected override void  OnLeave(EventArgs e)
		{
 			 this.SaveData();
			 base.OnLeave(e);
		}

		private void CreateGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged += this.CheckBoxChanged;
			this.chkLowActive.CheckedChanged += this.CheckBoxChanged;
			this.cboAlarmClass.SelectedIndexChanged += this.ComboBoxChanged;

			this.txtName.ValueChanged += this.TextBoxChanged;
			this.txtType.ValueChanged += this.TextBoxChanged;
			this.txtEventItem.ValueChanged += this.TextBoxChanged;
			this.txtText.ValueChanged += this.TextBoxChanged;
			this.txtText.ParamNamesChanged += ParamNamesChanged;
			this.txtLocalizedName.ValueChanged += this.TextBoxChanged;
			this.txtLocalizedName.ParamNamesChanged += ParamNamesChanged;
			this.txtComment.ValueChanged += this.TextBoxChanged;
			this.txtPriority.ValueChanged += this.TextBoxChanged;
			this.txtEventItemBitNr.ValueChanged += this.TextBoxChanged;
		}

		private void DeleteGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged -= this.CheckBoxChanged;
			this.chkLowActive.CheckedChanged -= this.CheckBoxChanged;
			this.cboAlarmClass.SelectedIndexChanged -= this.ComboBoxChanged;

			this.txtName.ValueChanged -= this.TextBoxChanged;
			this.txtType.ValueChanged -= this.TextBoxChanged;
			this.txtEventItem.ValueChanged -= this.TextBoxChanged;
			this.txtText.ValueChanged -= this.TextBoxChanged;
			this.txtText.ParamNamesChanged -= ParamNamesChanged;
			this.txtLocalizedName.ValueChanged -= this.TextBoxChanged;
			this.txtLocalizedName.ParamNamesChanged -= ParamNamesChanged;
			this.txtComment.ValueChanged -= this.TextBoxChanged;
			this.txtPriority.ValueChanged -= this.TextBoxChanged;
			this.txtEventItemBitNr.ValueChanged -= this.TextBoxChanged;
		}


		/// <summary>
		/// Picks the alarm property by the identity of the sender control. Only the name is
		/// validated.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl ctl = sender as EditControl;
			if (ctl != null)
			{
				if (ctl == this.txtName)
				{
					// The name is checked by Global.IsInputAllowed against the alarm's table. A
					// rejected name, or a ConstraintException from a duplicate, puts the control
					// back to e.PreviousValue, and in the duplicate case a message box is shown
					// first.
					try
					{
						if (Global.IsInputAllowed("Name", this._alarm.Table, ctl.Value, true))
						{
							this._alarm.Name = (string)ctl.Value;
						}
						else
						{
							ctl.Value = (string)e.PreviousValue;
						}
					}
					catch (ConstraintException)
					{
						MessageBox.Show(GTH.MessageDefinitionExists((string)ctl.Value), GTH.MessageDefinitionExistsCaption);
						ctl.Value = (string)e.PreviousValue;
					}
				}
				else if (ctl == this.txtType)
				{
					this._alarm.Type = (string)ctl.Value;
					// The type change can change AType, so the bit controls are shown or hidden
					// again from the new value.
					SetBitControl(this._alarm.AType);
				}

				else if (ctl == this.txtEventItem)
				{
					this._alarm.VarEvent = (string)ctl.Value;
				}

				else if (ctl == this.txtText)
				{
					this._alarm.LocalizedText = (string)ctl.Value;
				}
				else if (ctl == this.txtLocalizedName)
				{
					this._alarm.LocalizedName = (string)ctl.Value;
				}
				else if (ctl == this.txtComment)
				{
					this._alarm.Comment = (string)ctl.Value;
				}
				else if (ctl == this.txtEventItemBitNr)
				{
					// Converts the field value to a number, with 0 given as the default; priority
					// below does the same.
					this._alarm.VarEventBitNo = CGlobal.GetNumericValue(ctl.Value, 0);
				}
				else if (ctl == this.txtPriority)
				{
					this._alarm.Priority = CGlobal.GetNumericValue(ctl.Value, 0);
				}
			}
		}

		/// <summary>
		/// Parameter names change apart from the text itself, so they have their own handler for
		/// each of the two localized fields.
		/// </summary>
		private void ParamNamesChanged(object sender, EventArgs e)
		{
			EditControl ctl = sender as EditControl;
			if (ctl != null)
			{
				if (ctl == this.txtText)
				{
					this._alarm.ParamNames = ctl.ParamNames;
				}
				else if (ctl == this.txtLocalizedName)
				{
					this._alarm.LocalizedNameParamNames = ctl.ParamNames;
				}
			}
		}

		/// <summary>
		/// Writes the checkbox state into the matching alarm flag.
		/// </summary>
		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
			if (chk != null)
			{
				if (chk == this.chkEnabled)
				{
					this._alarm.Enabled = chk.Checked;
				}
				else if (chk == this.chkLowActive)
				{
					this._alarm.LowActive = chk.Checked;
				}
			}
		}

		/// <summary>
		/// Stores the value of the selected combo item as the alarm's class ID.
		/// </summary>
		private void ComboBoxChanged(object sender, System.EventArgs e)
		{
			ComboBox cbo = sender as ComboBox;
			if (cbo != null)
			{
				if (cbo == this.cboAlarmClass)
				{
					this._alarm.ClassID = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cbo);
				}
			}
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container only when disposing is true and it
			// exists, then lets the base control dispose.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Common));
			this.txtPriority = new MelveLor.Development.EditControl.EditControl();
			this.txtEventItemBitNr = new MelveLor.Development.EditControl.EditControl();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.txtText = new MelveLor.Development.EditControl.EditControl();
			this.txtEventItem = new MelveLor.Development.EditControl.EditControl();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblEventItem = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.chkLowActive = new System.Windows.Forms.CheckBox();
			this.lblText = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.cboAlarmClass = new System.Windows.Forms.ComboBox();
			this.lblAlarmClass = new System.Windows.Forms.Label();
			this.lblEventItemBitNr = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.btnText = new System.Windows.Forms.Button();
			this.btnEventItem = new System.Windows.Forms.Button();
			this.lblPriority = new System.Windows.Forms.Label();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.lblType = new System.Windows.Forms.Label();
			this.txtType = new MelveLor.Development.EditControl.EditControl();
			this.btnType = new System.Windows.Forms.Button();
			this.lblLocalizedName = new System.Windows.Forms.Label();
			this.txtLocalizedName = new MelveLor.Development.EditControl.EditControl();
			this.btnLocalizedName = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.txtPriority)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEventItemBitNr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEventItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLocalizedName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtPriority
			// 
			this.txtPriority.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
			this.txtPriority.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.AllowZeroNull;
			this.txtPriority.LimitMax = 2147483647;
			this.txtPriority.Location = new System.Drawing.Point(396, 117);
			this.txtPriority.MaxLength = 0;
			this.txtPriority.Name = "txtPriority";
			this.txtPriority.Size = new System.Drawing.Size(106, 20);
			this.txtPriority.TabIndex = 12;
			this.txtPriority.Text = "txtPriority";
			// 
			// txtEventItemBitNr
			// 
			this.txtEventItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
			this.txtEventItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.AllowZeroNull;
			this.txtEventItemBitNr.LimitMax = 31;
			this.txtEventItemBitNr.Location = new System.Drawing.Point(477, 92);
			this.txtEventItemBitNr.MaxLength = 2;
			this.txtEventItemBitNr.Name = "txtEventItemBitNr";
			this.txtEventItemBitNr.Size = new System.Drawing.Size(25, 20);
			this.txtEventItemBitNr.TabIndex = 7;
			this.txtEventItemBitNr.Text = "txtEventItemBitNr";
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(105, 166);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(397, 20);
			this.txtComment.TabIndex = 16;
			this.txtComment.Text = "txtComment";
			// 
			// txtText
			// 
			this.txtText.LimitMax = 255D;
			this.txtText.Location = new System.Drawing.Point(105, 24);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(397, 20);
			this.txtText.TabIndex = 9;
			this.txtText.Text = "txtText";
			// 
			// txtEventItem
			// 
			this.txtEventItem.LimitMax = 255D;
			this.txtEventItem.Location = new System.Drawing.Point(105, 72);
			this.txtEventItem.Name = "txtEventItem";
			this.txtEventItem.Size = new System.Drawing.Size(397, 20);
			this.txtEventItem.TabIndex = 3;
			this.txtEventItem.Text = "txtEventItem";
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point(105, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(397, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// lblEventItem
			// 
			this.lblEventItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEventItem.Location = new System.Drawing.Point(1, 72);
			this.lblEventItem.Name = "lblEventItem";
			this.lblEventItem.Size = new System.Drawing.Size(103, 16);
			this.lblEventItem.TabIndex = 2;
			this.lblEventItem.Text = "_Ereignisvariable";
			this.lblEventItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
			// chkLowActive
			// 
			this.chkLowActive.AutoSize = true;
			this.chkLowActive.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkLowActive.Location = new System.Drawing.Point(105, 95);
			this.chkLowActive.Name = "chkLowActive";
			this.chkLowActive.Size = new System.Drawing.Size(70, 17);
			this.chkLowActive.TabIndex = 5;
			this.chkLowActive.Text = "_0-active";
			this.chkLowActive.UseVisualStyleBackColor = true;
			// 
			// lblText
			// 
			this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblText.Location = new System.Drawing.Point(1, 25);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(103, 16);
			this.lblText.TabIndex = 8;
			this.lblText.Text = "_Text";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 167);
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
			this.cboAlarmClass.Location = new System.Drawing.Point(105, 117);
			this.cboAlarmClass.Name = "cboAlarmClass";
			this.cboAlarmClass.Size = new System.Drawing.Size(190, 21);
			this.cboAlarmClass.TabIndex = 14;
			// 
			// lblAlarmClass
			// 
			this.lblAlarmClass.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAlarmClass.Location = new System.Drawing.Point(1, 118);
			this.lblAlarmClass.Name = "lblAlarmClass";
			this.lblAlarmClass.Size = new System.Drawing.Size(103, 16);
			this.lblAlarmClass.TabIndex = 13;
			this.lblAlarmClass.Text = "_Meldeklasse";
			this.lblAlarmClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblEventItemBitNr
			// 
			this.lblEventItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEventItemBitNr.Location = new System.Drawing.Point(329, 95);
			this.lblEventItemBitNr.Name = "lblEventItemBitNr";
			this.lblEventItemBitNr.Size = new System.Drawing.Size(147, 13);
			this.lblEventItemBitNr.TabIndex = 6;
			this.lblEventItemBitNr.Text = "_BitNr";
			this.lblEventItemBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkEnabled.Location = new System.Drawing.Point(105, 190);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(102, 17);
			this.chkEnabled.TabIndex = 17;
			this.chkEnabled.Text = "_Definition aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// btnText
			// 
			this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
			this.btnText.Location = new System.Drawing.Point(505, 24);
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size(22, 21);
			this.btnText.TabIndex = 10;
			this.btnText.Tag = "NO";
			// 
			// btnEventItem
			// 
			this.btnEventItem.Image = ((System.Drawing.Image)(resources.GetObject("btnEventItem.Image")));
			this.btnEventItem.Location = new System.Drawing.Point(505, 72);
			this.btnEventItem.Name = "btnEventItem";
			this.btnEventItem.Size = new System.Drawing.Size(22, 21);
			this.btnEventItem.TabIndex = 4;
			this.btnEventItem.Tag = "NO";
			// 
			// lblPriority
			// 
			this.lblPriority.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPriority.Location = new System.Drawing.Point(293, 118);
			this.lblPriority.Name = "lblPriority";
			this.lblPriority.Size = new System.Drawing.Size(103, 17);
			this.lblPriority.TabIndex = 11;
			this.lblPriority.Text = "_Priorität";
			this.lblPriority.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblType
			// 
			this.lblType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblType.Location = new System.Drawing.Point(1, 48);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(103, 16);
			this.lblType.TabIndex = 18;
			this.lblType.Text = "_Typ";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtType
			// 
			this.txtType.BackColor = System.Drawing.SystemColors.Window;
			this.txtType.LimitMax = 255D;
			this.txtType.Location = new System.Drawing.Point(105, 48);
			this.txtType.Name = "txtType";
			this.txtType.ReadOnly = true;
			this.txtType.Size = new System.Drawing.Size(397, 20);
			this.txtType.TabIndex = 19;
			this.txtType.Text = "txtType";
			// 
			// btnType
			// 
			this.btnType.Image = ((System.Drawing.Image)(resources.GetObject("btnType.Image")));
			this.btnType.Location = new System.Drawing.Point(505, 48);
			this.btnType.Name = "btnType";
			this.btnType.Size = new System.Drawing.Size(22, 21);
			this.btnType.TabIndex = 20;
			this.btnType.Tag = "NO";
			// 
			// lblLocalizedName
			// 
			this.lblLocalizedName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLocalizedName.Location = new System.Drawing.Point(1, 143);
			this.lblLocalizedName.Name = "lblLocalizedName";
			this.lblLocalizedName.Size = new System.Drawing.Size(103, 16);
			this.lblLocalizedName.TabIndex = 21;
			this.lblLocalizedName.Text = "_Lokalisierter Name";
			this.lblLocalizedName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtLocalizedName
			// 
			this.txtLocalizedName.LimitMax = 255D;
			this.txtLocalizedName.Location = new System.Drawing.Point(105, 142);
			this.txtLocalizedName.Name = "txtLocalizedName";
			this.txtLocalizedName.Size = new System.Drawing.Size(397, 20);
			this.txtLocalizedName.TabIndex = 22;
			this.txtLocalizedName.Text = "txtTextName";
			// 
			// btnLocalizedName
			// 
			this.btnLocalizedName.Image = ((System.Drawing.Image)(resources.GetObject("btnLocalizedName.Image")));
			this.btnLocalizedName.Location = new System.Drawing.Point(505, 142);
			this.btnLocalizedName.Name = "btnLocalizedName";
			this.btnLocalizedName.Size = new System.Drawing.Size(22, 21);
			this.btnLocalizedName.TabIndex = 23;
			this.btnLocalizedName.Tag = "NO";
			this.btnLocalizedName.Visible = false;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblLocalizedName);
			this.Controls.Add(this.txtLocalizedName);
			this.Controls.Add(this.btnLocalizedName);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.txtType);
			this.Controls.Add(this.btnType);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.txtPriority);
			this.Controls.Add(this.txtEventItemBitNr);
			this.Controls.Add(this.lblEventItem);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.chkLowActive);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.cboAlarmClass);
			this.Controls.Add(this.txtEventItem);
			this.Controls.Add(this.lblAlarmClass);
			this.Controls.Add(this.lblEventItemBitNr);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.btnText);
			this.Controls.Add(this.btnEventItem);
			this.Controls.Add(this.lblPriority);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(528, 208);
			((System.ComponentModel.ISupportInitialize)(this.txtPriority)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEventItemBitNr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEventItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLocalizedName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion

    }
}

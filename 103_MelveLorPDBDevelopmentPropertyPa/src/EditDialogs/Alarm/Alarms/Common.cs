/*
 * Provides an editor page for a single alarm row object, showing its name, type, event variable,
 * bit number, text, priority, class, comment and the enabled and 0-active flags. Assigning
 * DataSource detaches the change handlers, copies the row's values into the controls, and then
 * reattaches the handlers, so filling the controls does not write back into the row. After that,
 * each user edit is written straight into the bound row. Name, event variable, text and comment
 * edits pass an input check first and are reverted to the previous value if the check fails.
 * SaveData, which also runs when focus leaves the page, commits the row through ApplyChanges. The
 * browse buttons open selection dialogs, and KeyUp on some fields hands the key to
 * go-to-definition helpers.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel ;
	using System.Drawing ;
	using MelveLor.Development;
    using MelveLor.Development.EditControl;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
    using PDBModul = global::MelveLor.PDB.Development.PropertyPages;    //wg. Global

	#region Common	

	public class Common : PropertyDialogBase, IPropertyDialog
	{
        #region C'tor / D'tor

        ///<summary>
        ///Initializes a new instance of <see cref="T:MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms.Common"/>.
        ///</summary>
		public Common() 		
		{
			// The designer must build the controls first, because CreateEvents and
			// InitTagProperties both use the control fields it creates.
			InitializeComponent() ;
            CreateEvents();
            // This overwrites the "NO" tags set by the designer on btnEventItem and btnText,
            // because the click handlers cast the tag to the EditControl they edit; btnType keeps
            // its "NO" tag.
            this.InitTagProperties();
		}

        #endregion

        #region private functions

        private void DisposeObjects(bool disposing) 
        {
			if (  disposing ) 
            {
                DeleteEvents() ;
            }
		}

        private void CreateEvents()
        {
            this.btnEventItem.Click += new System.EventHandler(this.SelectIntegerItem);
            this.btnText.Click += new System.EventHandler(this.SelectText);
        }

        private void DeleteEvents()
        {
            this.btnEventItem.Click -= new System.EventHandler(this.SelectIntegerItem);
            this.btnText.Click -= new System.EventHandler(this.SelectText);
            DeleteGridRefreshEvents() ;
        }

        /// <summary>
        /// Each key disables only its matching input control and never its label; unknown keys fall
        /// through to default and duplicate keys are harmless. For example, {"Name","Priority"}
        /// disables txtName and txtPriority.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
			foreach(string currentControl in disableControls)
			{
				switch(currentControl)
				{
					case "Name":
						this.txtName.Enabled = false ;
						break ;
					case "Comment":
						this.txtComment.Enabled = false ;
						break ;
					case "Priority":
						this.txtPriority.Enabled = false ;
						break ;
					case "LowActive":
						this.chkLowActive.Enabled = false ;
						break ;
					case "EventItem":
						this.txtEventItem.Enabled = false ;
						break ;
					case "EventItemBitNr":
						this.txtEventItemBitNr.Enabled = false ;
						break ;
					case "Enabled":
						this.chkEnabled.Enabled = false ;
						break ;
					case "AlarmClass":
						this.cboAlarmClass.Enabled = false ;
						break ;
					default:
						break ;
				}
			}
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled but hides the input controls instead. A later
        /// DataSource assignment calls SetBitControl, which sets chkLowActive and txtEventItemBitNr
        /// visible or hidden again from the alarm type.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
			foreach(string currentControl in disableControls)
			{
				switch(currentControl)
				{
					case "Name":
						this.txtName.Visible = false ;
						break ;
					case "Comment":
						this.txtComment.Visible = false ;
						break ;
					case "Priority":
						this.txtPriority.Visible = false ;
						break ;
					case "LowActive":
						this.chkLowActive.Visible = false ;
						break ;
					case "EventItem":
						this.txtEventItem.Visible = false ;
						break ;
					case "EventItemBitNr":
						this.txtEventItemBitNr.Visible = false ;
						break ;
					case "Enabled":
						this.chkEnabled.Visible = false ;
						break ;
					case "AlarmClass":
						this.cboAlarmClass.Visible = false ;
						break ;
					default:
						break ;
				}
			}
        }

        #endregion

        #region public functions

        #region IPropertyDialog Member

        /// <summary>
        /// Returns the text the base class looks up for the key "grpStandard".
        /// </summary>
        public string Caption
        {
            get
            {
                return base.GetText("grpStandard");
            }
        }

        public object DataSource
        {
            set
            {
                // Any value that is not an AlarmDataRowObject leaves _alarm null. In that case the
                // handlers below are still removed, but the controls keep whatever they showed
                // before.
                this._alarm = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmDataRowObject;
                // Detaching first keeps the assignments below from firing TextBoxChanged,
                // CheckBoxChanged or ComboBoxChanged and writing the same values back, or running
                // input checks on them.
                DeleteGridRefreshEvents();
                if (this._alarm != null)
                {
                    this.InitMe();

                    this.txtName.Value = CGlobal.GetStringValue(this._alarm.Name);
                    this.txtType.Value = CGlobal.GetStringValue(this._alarm.Type);

                    // Maps the stored class ID to a list index; a result of -1 means no matching
                    // entry, and the combo box keeps its current selection.
                    int alarmClassID = ComboBoxItemObject.GetComboBoxValue(this.cboAlarmClass, this._alarm.ClassID);
                    if (alarmClassID > -1)
                    {
                        this.cboAlarmClass.SelectedIndex = alarmClassID;
                    }

                    this.chkLowActive.Checked = this._alarm.LowActive;
                    this.txtText.Value = CGlobal.GetStringValue(this._alarm.LocalizedText);
                    this.txtText.ParamNames = CGlobal.GetStringValue(this._alarm.ParamNames);
                    this.txtEventItem.Value = CGlobal.GetStringValue(this._alarm.VarEvent);
                    this.txtEventItemBitNr.Value = this._alarm.VarEventBitNo;
                    this.txtPriority.Value = this._alarm.Priority;
                    this.txtComment.Value = CGlobal.GetStringValue(this._alarm.Comment);
                    this.chkEnabled.Checked = this._alarm.Enabled;

                    // Handlers are attached only while a row is bound, which lets the change
                    // handlers dereference _alarm without a null check.
                    CreateGridRefreshEvents();

                    // Runs last so the bit number, its label and the 0-active box match the loaded
                    // type.
                    this.SetBitControl(this._alarm.AType);
                }
            }
        }

        /// <summary>
        /// Does nothing when no row is bound.
        /// </summary>
        public void SaveData()
        {
            if (this._alarm != null)
            {
                this._alarm.ApplyChanges();
            }
        }

        #endregion
        /// <summary>
        /// Only the exact type "Bit" shows the bit number, its label and the 0-active box; every
        /// other value hides all three.
        /// </summary>
        private void SetBitControl(string aType)
        {
            if (aType == "Bit")
            {
                this.txtEventItemBitNr.Visible = true;
                this.lblEventItemBitNr.Visible = true;
                this.chkLowActive.Visible = true;
            }
            else
            {
                this.txtEventItemBitNr.Visible = false;
                this.lblEventItemBitNr.Visible = false;
                this.chkLowActive.Visible = false;
            }
        }

        private void InitTagProperties()
        {
            this.btnEventItem.Tag = this.txtEventItem;
            this.btnText.Tag = this.txtText;
        }

        private void InitMe()
        {
            this.FillAlarmClasses();
        }

        /// <summary>
        /// Fills the list only on the first binding, so later rows reuse the class entries read
        /// from the first row's configuration.
        /// </summary>
        private void FillAlarmClasses()
        {
            if (this.cboAlarmClass.Items.Count == 0)
            {
                ComboBoxItemObject.FillComboBoxEnums(this.cboAlarmClass, this._alarm.Configuration["ClassID"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// txtType is read-only in the designer, so this dialog is how the type gets changed.
        /// Accepting it sets txtType.Value, which, while a row is bound, fires TextBoxChanged to
        /// store the type and refresh the bit controls.
        /// </summary>
        private void btnType_Click(object sender, System.EventArgs e)
        {
            using (FType dialog = new FType(this._alarm.Configuration["BitBlockTypeNames"],this._alarm.Configuration["ValueTypeNames"]))
            {
                dialog.Value = CGlobal.GetStringValue(this.txtType.Value);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.txtType.Value = dialog.Value;
                }
            }
        }

        /// <summary>
        /// Only btnEventItem is wired to this handler. The tag cast gives the EditControl to fill;
        /// the selected item is written to txt.Value, so it passes through TextBoxChanged's input
        /// check like typed text.
        /// </summary>
        private void SelectIntegerItem(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            if ((btn != null) && (btn.Tag != null))
            {
                EditControl txt = (EditControl)btn.Tag;
                if (txt != null)
                {
                    // Builds a filter from the project type, system type and node type of the row;
                    // when no filter applies, the common alarm event-item settings are used
                    // instead.
                    ItemSelectionDialogSettings dlg = ItemSelectionDialogFilter.GetFilter(this._alarm.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.VisiDB, this._alarm.SystemType, this._alarm.NodeType,
                                                                                          true, this.GetClipboardName(btn));
                    if (dlg == null)
                    {
                        dlg = MelveLor.Development.Selection.Dialogs.CommonDialogs.GetItemSelectionDialogSettingsForAlarmEventItem();
                    }
                    if (dlg != null)
                    {
                        dlg.Item = (string)txt.Value;
                        ItemSelectionDialogSettings result = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectItem(this._alarm.Project.Communicator, dlg);
                        if (result != null)
                        {
                            txt.Value = result.Item;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns "ItemEvent" for btnEventItem and an empty string for any other button.
        /// </summary>
        private string GetClipboardName(Button btn)
        {
            string result = "";

            if (btn == this.btnEventItem)
            {
                result = "ItemEvent";
            }

            return result;
        }

        /// <summary>
        /// Opens the localized-text selector seeded with the current text and its parameter names.
        /// On a non-null result, Value is set before ParamNames, so the text goes through
        /// TextBoxChanged's input check while ParamNamesChanged copies the names straight to the
        /// row.
        /// </summary>
        private void SelectText(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if ((btn != null) && (btn.Tag != null))
            {
                EditControl txt = (EditControl)btn.Tag;

                string paramNames = txt.ParamNames;
                var dialog = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectLocalizedText(this._alarm.Project.Communicator, new MelveLor.Development.Selection.Dialogs.CommonDialogs.LocalizedTextInfo((string)txt.Value, paramNames), txt.Font);

                if (dialog != null)
                {
                    txt.Value = dialog.Text;
                    txt.ParamNames = dialog.Paramnames;
                }
            }
        }

        ///<summary>
        ///Raises the Leave event.
        ///</summary>
        ///<param name="e">A EventArgs containing the event data.</param>
        protected override void OnLeave(EventArgs e)
        {
            // Commits pending row changes every time focus leaves the page, before the base raises
            // Leave.
            this.SaveData();

            base.OnLeave(e);
        }

		/// <summary>
		/// Must stay in step with DeleteGridRefreshEvents: every handler added here needs a
		/// matching removal there, or a rebinding would attach it twice and it would then run twice
		/// per edit.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkLowActive.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.cboAlarmClass.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
            this.txtName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtType.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtEventItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged += new System.EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtPriority.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtEventItemBitNr.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtType.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtType_KeyUp);
            this.txtEventItem.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtEventItem_KeyUp);
            this.cboAlarmClass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CboAlarmClass_KeyUp);
            this.txtText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtText_KeyUp);
		}

		private void DeleteGridRefreshEvents()
		{
            this.chkEnabled.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkLowActive.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.cboAlarmClass.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
            this.txtName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtType.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtEventItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged -= new System.EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtPriority.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtEventItemBitNr.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            this.txtType.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.TxtType_KeyUp);
            this.txtEventItem.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.TxtEventItem_KeyUp);
            this.cboAlarmClass.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.CboAlarmClass_KeyUp);
            this.txtText.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.TxtText_KeyUp);
        }

        /// <summary>
        /// Dispatches on which control raised the event; each branch writes one row property and
        /// returns.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl textBox = sender as EditControl;

            if (textBox != null)
            {
                if (textBox == this.txtName)
                {
                    try
                    {
                        // When the check fails, the control is reset to the value it held before
                        // the edit, so the row keeps its old name.
                        if (PDBModul.Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.Alarm.Name.ClipboardName, this._alarm.Table, textBox.Value, true))
                        {
                            this._alarm.Name = (string)textBox.Value;
                        }
                        else
                        {
                            textBox.Value = (string)e.PreviousValue ;
                        }
                    }
                    catch (System.Data.ConstraintException)
                    {
                        System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)textBox.Value), GTH.MessageDefinitionExistsCaption);
                        textBox.Value = (string)e.PreviousValue;
                    }
                    return;
                }
                if (textBox == this.txtType)
                {
                    // The type has no input check; AType is read back from the row after the
                    // assignment to decide whether the bit controls are shown.
                    this._alarm.Type = (string)textBox.Value;
                    this.SetBitControl(this._alarm.AType);
                    return;
                }
                if (textBox == this.txtEventItem)
                {
                    if (PDBModul.Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.Alarm.VarEvent.ClipboardName, this._alarm.Table, textBox.Value, true))
                    {
                        this._alarm.VarEvent = (string)textBox.Value;
                    }
                    else
                    {
                        textBox.Value = (string)e.PreviousValue;
                    }
                    return;
                }
                if (textBox == this.txtText)
                {
                    if (PDBModul.Global.IsInputAllowed(PDBModul.Global.GetTextClipBoardName(this._alarm.Project.Communicator), this._alarm.Table, textBox.Value, true))
                    {
                        this._alarm.LocalizedText = (string)textBox.Value;
                    }
                    else
                    {
                        textBox.Value = (string)e.PreviousValue;
                    }
                    return;
                }
                if (textBox == this.txtComment)
                {
                    if (PDBModul.Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.Alarm.Comment.ClipboardName, this._alarm.Table, textBox.Value, true))
                    {
                        this._alarm.Comment = (string)textBox.Value;
                    }
                    else
                    {
                        textBox.Value = (string)e.PreviousValue;
                    }

                    return;
                }
                if (textBox == this.txtEventItemBitNr)
                {
                    // The bit number and the priority are converted with 0 as the fallback
                    // argument. The designer limits the bit number to a maximum of 31 and two
                    // characters, and the priority to a maximum of 2147483647.
                    this._alarm.VarEventBitNo = CGlobal.GetNumericValue(textBox.Value, 0);
                    return;
                }
                if (textBox == this.txtPriority)
                {
                    this._alarm.Priority = CGlobal.GetNumericValue(textBox.Value, 0);
                    return;
                }
            }
        }

        /// <summary>
        /// Only txtText raises this event; its parameter names go to the row with no input check.
        /// </summary>
        private void ParamNamesChanged(object sender, EventArgs e)
        {
            EditControl textBox = sender as EditControl;

            if (textBox != null)
            {
                if (textBox == this.txtText)
                {
                    this._alarm.ParamNames = textBox.ParamNames;
                    return;
                }
            }
        }

        private void CheckBoxChanged(object sender, System.EventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;

            if (checkbox != null)
            {
                if (checkbox == this.chkEnabled)
                {
                    this._alarm.Enabled = checkbox.Checked;
                    return;
                }
                if (checkbox == this.chkLowActive)
                {
                    this._alarm.LowActive = checkbox.Checked;
                    return;
                }
            }
        }

        /// <summary>
        /// Converts the selected entry back to a class ID and writes it to the row.
        /// </summary>
        private void ComboBoxChanged(object sender, System.EventArgs e)
        {
            ComboBox cbo = sender as ComboBox;

            if (cbo != null)
            {
                if (cbo == this.cboAlarmClass)
                {
                    this._alarm.ClassID = ComboBoxItemObject.GetComboBoxValue(cbo);
                    return;
                }
            }
        }

        #region "GotoDefinition"
        /// <summary>
        /// Passes the key event, the row, its name, its text and its parameter names to the
        /// go-to-text helper.
        /// </summary>
        private void TxtText_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToText(e, this._alarm, this._alarm.Name, (string)this._alarm.LocalizedText, this._alarm.ParamNames);
        }

        private void TxtEventItem_KeyUp(object sender, KeyEventArgs e)
        {
            Global.GoToVariable(sender, e, this._alarm) ;
        }

        private void CboAlarmClass_KeyUp(object sender, KeyEventArgs e)
        {
            // Does nothing while no class is selected; otherwise the entry's display text
            // identifies the alarm class definition.
            ComboBoxItemObject selectObject = this.cboAlarmClass.SelectedItem as ComboBoxItemObject;
            if (!ReferenceEquals(selectObject, null))
                Global.GoToDefinition(e, this._alarm, SystemTypes.Alarm, NodeTypes.AlarmClass, string.Empty, selectObject.DisplayText);
        }

        private void TxtType_KeyUp(object sender, KeyEventArgs e)
        {
            // Splits the type text into a type kind and a type name. Navigation happens only when
            // a name is present and the kind is "BitBlock" or "Numeric"; any other kind, such as
            // "Bit", does nothing.
            AlarmTypes _alarmTypes = AlarmEditorTable.GetAlarmType(this.txtType.Value.ToString());
            if (!string.IsNullOrEmpty(_alarmTypes.ATypeName) && _alarmTypes.AType == "BitBlock")
            {
                Global.GoToDefinition(e, this._alarm, SystemTypes.Alarm, NodeTypes.BitBlockType, _alarmTypes.ATypeName, string.Empty);
            }
            else if (!string.IsNullOrEmpty(_alarmTypes.ATypeName) && _alarmTypes.AType == "Numeric")
            {
                Global.GoToDefinition(e, this._alarm, SystemTypes.Alarm, NodeTypes.NumericType, _alarmTypes.ATypeName, string.Empty);
            }
        }
        #endregion "GotoDefinition"
        
        ///<summary>
        ///Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
        ///</summary>
        ///<param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        ///<filterpriority>2</filterpriority>
        protected override void Dispose(bool disposing) 
		{
			// Disposes only the designer's components container; no handler lists are detached
			// here.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code	
        ///<summary>
        ///Fuer Inititialisierung.
        ///</summary>
		private void InitializeComponent() 
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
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
			((System.ComponentModel.ISupportInitialize)(this.txtPriority)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEventItemBitNr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEventItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtPriority
			// 
			this.txtPriority.DataType = MelveLor.Development.EditControl.DataTypes.INT32;
			this.txtPriority.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Maximum;
			this.txtPriority.LimitMax = 2147483647;
			this.txtPriority.Location = new System.Drawing.Point(105, 117);
			this.txtPriority.MaxLength = 0;
			this.txtPriority.Name = "txtPriority";
			this.txtPriority.Size = new System.Drawing.Size(176, 20);
			this.txtPriority.TabIndex = 12;
			this.txtPriority.Text = "txtPriority";
			// 
			// txtEventItemBitNr
			// 
			this.txtEventItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.INT32;
			this.txtEventItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Maximum;
			this.txtEventItemBitNr.LimitMax = 31;
			this.txtEventItemBitNr.Location = new System.Drawing.Point(477, 68);
			this.txtEventItemBitNr.MaxLength = 2;
			this.txtEventItemBitNr.Name = "txtEventItemBitNr";
			this.txtEventItemBitNr.Size = new System.Drawing.Size(25, 20);
			this.txtEventItemBitNr.TabIndex = 7;
			this.txtEventItemBitNr.Text = "txtEventItemBitNr";
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255;
			this.txtComment.Location = new System.Drawing.Point(105, 166);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(397, 20);
			this.txtComment.TabIndex = 16;
			this.txtComment.Text = "txtComment";
			// 
			// txtText
			// 
			this.txtText.LimitMax = 255;
			this.txtText.Location = new System.Drawing.Point(105, 93);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(397, 20);
			this.txtText.TabIndex = 9;
			this.txtText.Text = "txtText";
			// 
			// txtEventItem
			// 
			this.txtEventItem.LimitMax = 255;
			this.txtEventItem.Location = new System.Drawing.Point(105, 48);
			this.txtEventItem.Name = "txtEventItem";
			this.txtEventItem.Size = new System.Drawing.Size(397, 20);
			this.txtEventItem.TabIndex = 3;
			this.txtEventItem.Text = "txtEventItem";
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
			// lblEventItem
			// 
			this.lblEventItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEventItem.Location = new System.Drawing.Point(1, 48);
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
			this.chkLowActive.Location = new System.Drawing.Point(105, 71);
			this.chkLowActive.Name = "chkLowActive";
			this.chkLowActive.Size = new System.Drawing.Size(70, 17);
			this.chkLowActive.TabIndex = 5;
			this.chkLowActive.Text = "_0-active";
			this.chkLowActive.UseVisualStyleBackColor = true;
			// 
			// lblText
			// 
			this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblText.Location = new System.Drawing.Point(1, 94);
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
			this.cboAlarmClass.Location = new System.Drawing.Point(105, 141);
			this.cboAlarmClass.Name = "cboAlarmClass";
			this.cboAlarmClass.Size = new System.Drawing.Size(176, 21);
			this.cboAlarmClass.TabIndex = 14;
			// 
			// lblAlarmClass
			// 
			this.lblAlarmClass.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAlarmClass.Location = new System.Drawing.Point(1, 142);
			this.lblAlarmClass.Name = "lblAlarmClass";
			this.lblAlarmClass.Size = new System.Drawing.Size(103, 16);
			this.lblAlarmClass.TabIndex = 13;
			this.lblAlarmClass.Text = "_Meldeklasse";
			this.lblAlarmClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblEventItemBitNr
			// 
			this.lblEventItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblEventItemBitNr.Location = new System.Drawing.Point(329, 71);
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
			this.btnText.Location = new System.Drawing.Point(505, 93);
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size(22, 21);
			this.btnText.TabIndex = 10;
			this.btnText.Tag = "NO";
			// 
			// btnEventItem
			// 
			this.btnEventItem.Image = ((System.Drawing.Image)(resources.GetObject("btnEventItem.Image")));
			this.btnEventItem.Location = new System.Drawing.Point(505, 48);
			this.btnEventItem.Name = "btnEventItem";
			this.btnEventItem.Size = new System.Drawing.Size(22, 21);
			this.btnEventItem.TabIndex = 4;
			this.btnEventItem.Tag = "NO";
			// 
			// lblPriority
			// 
			this.lblPriority.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPriority.Location = new System.Drawing.Point(1, 118);
			this.lblPriority.Name = "lblPriority";
			this.lblPriority.Size = new System.Drawing.Size(103, 17);
			this.lblPriority.TabIndex = 11;
			this.lblPriority.Text = "_Priorität";
			this.lblPriority.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblType
			// 
			this.lblType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblType.Location = new System.Drawing.Point(1, 24);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(103, 16);
			this.lblType.TabIndex = 21;
			this.lblType.Text = "_Typ";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtType
			// 
			this.txtType.BackColor = System.Drawing.SystemColors.Window;
			this.txtType.LimitMax = 255;
			this.txtType.Location = new System.Drawing.Point(105, 24);
			this.txtType.Name = "txtType";
			this.txtType.ReadOnly = true;
			this.txtType.Size = new System.Drawing.Size(397, 20);
			this.txtType.TabIndex = 22;
			this.txtType.Text = "txtType";
			// 
			// btnType
			// 
			this.btnType.Image = ((System.Drawing.Image)(resources.GetObject("btnType.Image")));
			this.btnType.Location = new System.Drawing.Point(505, 24);
			this.btnType.Name = "btnType";
			this.btnType.Size = new System.Drawing.Size(22, 21);
			this.btnType.TabIndex = 23;
			this.btnType.Tag = "NO";
			this.btnType.Click += new System.EventHandler(this.btnType_Click);
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
			this.Size = new System.Drawing.Size(528, 207);
			((System.ComponentModel.ISupportInitialize)(this.txtPriority)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEventItemBitNr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEventItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        #region private fields

        /// <summary>
        /// The row under edit. It is null until DataSource is given an AlarmDataRowObject, and
        /// every change handler, dialog and SaveData reads from it or writes to it.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmDataRowObject _alarm;
        /// <summary>
        /// Designer container that Dispose releases when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the priority as a 32-bit integer; it is written to the row through TextBoxChanged.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl txtPriority;
        /// <summary>
        /// Shown only for the "Bit" type.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl txtEventItemBitNr;
        /// <summary>
        /// Holds the alarm text; its parameter names are carried in the control's ParamNames and
        /// copied to the row by ParamNamesChanged.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl txtText;
        private MelveLor.Development.EditControl.EditControl txtComment;
        private MelveLor.Development.EditControl.EditControl txtEventItem;
        private System.Windows.Forms.Label lblEventItem;
		private System.Windows.Forms.Label lblName;
        /// <summary>
        /// Shown only for the "Bit" type, alongside the bit number.
        /// </summary>
        private System.Windows.Forms.CheckBox chkLowActive;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Label lblComment;
		/// <summary>
		/// A drop-down list filled once by FillAlarmClasses; its selected entry maps to the row's
		/// class ID.
		/// </summary>
		private System.Windows.Forms.ComboBox cboAlarmClass;
		private System.Windows.Forms.Label lblAlarmClass;
		/// <summary>
		/// Hidden and shown together with txtEventItemBitNr by SetBitControl.
		/// </summary>
		private System.Windows.Forms.Label lblEventItemBitNr;
		private System.Windows.Forms.CheckBox chkEnabled;
		/// <summary>
		/// Its tag is set to txtText in the constructor, and the SelectText handler casts that tag
		/// to the control it fills.
		/// </summary>
		private System.Windows.Forms.Button btnText;
		/// <summary>
		/// Its tag is set to txtEventItem in the constructor, and the SelectIntegerItem handler
		/// casts that tag to the control it fills.
		/// </summary>
		private System.Windows.Forms.Button btnEventItem;
		private System.Windows.Forms.Label lblPriority;
		private MelveLor.Development.EditControl.EditControl txtName;
		private System.Windows.Forms.HelpProvider helpProvider1;
        private Label lblType;
        /// <summary>
        /// Read-only; it is changed through the btnType dialog, and its value also drives the bit
        /// controls and the type go-to-definition.
        /// </summary>
        private EditControl txtType;
        /// <summary>
        /// Its click handler is attached in the designer code, not in CreateEvents, so DeleteEvents
        /// never removes it.
        /// </summary>
        private Button btnType;
        
        #endregion
    }
	#endregion
}

/*
 * Edits the extended fields of one alarm row: the state and acknowledgement variables with their
 * bit numbers, plus two parameters. Setting DataSource detaches the change handlers, copies the
 * row's values into the edit controls and then reattaches the handlers, so loading never writes
 * back into the row. Each later edit runs through TextBoxChanged: the three text fields are
 * checked with Global.IsInputAllowed and either written to the row or reverted, while the three
 * numeric fields are written directly. The picker buttons find the edit control they fill through
 * their Tag. Edits held in the row are committed by SaveData, which also runs whenever focus
 * leaves the control.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms
{
	public partial class Extended : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>Datenobjekt</summary>
		private AlarmDataRowObject _alarm;

		public Extended()
		{
			InitializeComponent();

			CreateEvents();
			// Replaces the "NO" Tag the designer gives each picker button with the edit control it
			// fills; SelectIntegerItem and SelectParameter1 cast the Tag back to EditControl, so
			// this must run after InitializeComponent.
			InitTagProperties();
		}

		// Overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Methoden
		/// <summary>
		/// ressourcen freigeben
		/// </summary>
		/// <param name="disposing"></param>
		private void DisposeObjects(bool disposing)
		{
			// DeleteEvents also detaches the value-change and key handlers added by
			// CreateGridRefreshEvents.
			if(disposing)
				DeleteEvents();
		}

		/// <summary>
		/// Ereignisbehandlungsroutinen hinzufügen.
		/// </summary>
		private void CreateEvents()
		{
			// Both variable buttons share one handler, which tells them apart by their Tag and by
			// GetClipboardName.
			btnAcknowledgeItem.Click += new EventHandler(this.SelectIntegerItem);
			this.btnStateItem.Click += new EventHandler(this.SelectIntegerItem);

			btnParameter1.Click += new EventHandler(SelectParameter1);
		}

		/// <summary>
		/// Ereignisbehandlungsroutinen löschen.
		/// </summary>
		private void DeleteEvents()
		{
			btnAcknowledgeItem.Click -= new EventHandler(this.SelectIntegerItem);
			this.btnStateItem.Click -= new EventHandler(this.SelectIntegerItem);

			btnParameter1.Click -= new EventHandler(SelectParameter1);
      
      DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Deaktiviert die mitgegebenen Controls in denen Werte zum Filtern stehen, zB für GID.
		/// </summary>
		/// <param name="disableControls">Controls Name [], hier StateItem, StateItemBitNr, AcknowledgeItem, AcknowledgeItemBitNr, Parameter2, Parameter1</param>
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Only the six edit boxes are affected; their labels and picker buttons stay enabled.
			// Names that match no case are ignored, and nothing in this class enables a box again.
			foreach (string sControlName in disableControls)
			{
				switch (sControlName)
				{
					case "StateItem":
						txtStateItem.Enabled = false;
						break;
					case "StateItemBitNr":
						txtStateItemBitNr.Enabled = false;
						break;
					case "AcknowledgeItem":
						txtAcknowledgeItem.Enabled = false;
						break;
					case "AcknowledgeItemBitNr":
						txtAcknowledgeItemBitNr.Enabled = false;
						break;
					case "Parameter2":
						txtParameter2.Enabled = false;
						break;
					case "Parameter1":
						txtParameter1.Enabled = false;
						break;
				}
			}
		}

    /// <summary>
    /// Same names as SetControlsDisabled, but the matching edit boxes are hidden instead; labels
    /// and buttons stay visible.
    /// </summary>
    internal void SetControlsInvisible(string[] disableControls)
    {
      foreach (string sControlName in disableControls)
      {
        switch (sControlName)
        {
          case "StateItem":
            txtStateItem.Visible = false;
            break;
          case "StateItemBitNr":
            txtStateItemBitNr.Visible = false;
            break;
          case "AcknowledgeItem":
            txtAcknowledgeItem.Visible = false;
            break;
          case "AcknowledgeItemBitNr":
            txtAcknowledgeItemBitNr.Visible = false;
            break;
          case "Parameter2":
            txtParameter2.Visible = false;
            break;
          case "Parameter1":
            txtParameter1.Visible = false;
            break;
        }
      }
    }
    #endregion

    #region IPropertyDialog Member
    /// <summary>Dialog Caption</summary>
    public string Caption
		{
			// The caption is looked up by the key "grpExtended" rather than being stored.
			get	{	return GetText("grpExtended");	}
		}

    /// <summary>Displayobject</summary>
    public object DataSource
		{
			set
			{
				// A value that is not an AlarmDataRowObject gives null, which leaves the controls
				// with their previous contents and no change handlers attached.
				_alarm = value as AlarmDataRowObject;
				// Handlers are removed before the controls are filled, so filling them cannot run
				// TextBoxChanged and validate or write the loaded values back into the row.
				this.DeleteGridRefreshEvents();
				if(_alarm != null)
				{
					InitMe();
					// The three text fields go through CGlobal.GetStringValue, while the bit
					// numbers and Parameter2 are assigned as they are.
					txtStateItem.Value = CGlobal.GetStringValue(_alarm.VarState);
					txtStateItemBitNr.Value = _alarm.VarStateBitNo;
					txtAcknowledgeItem.Value = CGlobal.GetStringValue(_alarm.VarAck);
					txtAcknowledgeItemBitNr.Value = _alarm.VarAckBitno;
					txtParameter1.Value = CGlobal.GetStringValue(_alarm.Parameter1);
					txtParameter2.Value = _alarm.Parameter2;
          // Handlers are reattached only after all six values are set, and the earlier removal
          // keeps repeated DataSource assignments from attaching them twice.
          this.CreateGridRefreshEvents();
				}
			}
		}

    /// <summary>
    /// Schreibt die Datasource
    /// </summary>
    public void SaveData()
    {
      // Does nothing if no alarm is loaded. Otherwise ApplyChanges commits what TextBoxChanged has
      // already written into _alarm.
      if (_alarm != null)
        _alarm.ApplyChanges();
    }
    #endregion

    #region Funktionen
    /// <summary>
		/// Übergibt mit dem Objekt auch das entsprechende Control
		/// </summary>
		private void InitTagProperties()
		{
			btnAcknowledgeItem.Tag = txtAcknowledgeItem;
			btnParameter1.Tag = txtParameter1;
			btnStateItem.Tag = txtStateItem;
		}

		/// <summary>
		/// Eigene Objekte initiailisieren
		/// </summary>
		private void InitMe()
		{
		}

		/// <summary>
		/// Textauswahl Dialog öffnen
		/// </summary>
		/// <param name="sender">Button = Sender</param>
		/// <param name="e"></param>
		private void SelectParameter1(object sender, EventArgs e)
		{
			Button oButton = (Button)sender;
			if((oButton != null & oButton.Tag!= null))
			{
				EditControl oEC = (EditControl)oButton.Tag;
				// The current box value is passed as the starting selection, and texts of all
				// types can be chosen.
				CommonDialogs.TextInfo oText = CommonDialogs.SelectText(_alarm.Project.Communicator, (string)oEC.Value,
                                                  DialogTextTypes.ALL, false);
				// A null result or an empty text name leaves the box unchanged.
				if(oText != null && oText.TextName != null && oText.TextName.Length > 0)
				{
					// A text with no group is stored by name alone, so group "" with name "T1"
					// gives "T1", while group "G" with name "T1" gives "@G.T1".
					if(oText.TextGroup == "")
						oEC.Value = oText.TextName;
					else
						oEC.Value = '@' + oText.TextGroup + '.' + oText.TextName;
				}
			}
		}
    
    /// <summary>
    /// Itemauswahl Dialog öffnen mit festgelegtem Clipboardnamen
    /// </summary>
    /// <param name="sender">Button = Sender</param>
    /// <param name="e"></param>
    private void SelectIntegerItem(object sender, EventArgs e)
		{
			Button oButton = (Button)sender;
			if((oButton != null & oButton.Tag!= null))
			{
				EditControl oEC = (EditControl)oButton.Tag;
				// The filter is built from the project type, the alarm's system and node types,
				// and the clipboard name of the clicked button, and the box's current text is
				// preselected.
				ItemSelectionDialogSettings oSettings = ItemSelectionDialogFilter.GetFilter(_alarm.Project.ProjectInfo.ProjectType, 
					ItemSelectionDialogFilter.ProviderType.VARIABLE_DATASOURCE, _alarm.SystemType, _alarm.NodeType, true, GetClipboardName(oButton));
				oSettings.Item = (string)oEC.Value;
				ItemSelectionDialogSettings oObj = CommonDialogs.SelectItem(_alarm.Project.Communicator, oSettings);
				// A null result leaves the box unchanged; otherwise the chosen item replaces its
				// text.
				if(oObj !=null)
					oEC.Value = oObj.Item;
			}
		}
    
    /// <summary>
    /// Clipboardnamen aus Button holen
    /// </summary>
    /// <param name="btn">Button</param>
    /// <returns></returns>
    private string GetClipboardName(Button btn)
    {
      // Only the state and acknowledgement buttons get a name; any other button yields an empty
      // string.
      string sClipboardName = "";
      
      if (btn == btnStateItem)
        sClipboardName = "ItemState";
      else if (btn == btnAcknowledgeItem)
        sClipboardName = "ItemAcknowledge"; 
      return sClipboardName;
    }

    /// <summary>
    /// Bejm Verlassen des Controls Daten schreiben
    /// </summary>
    /// <param name="e"></param>
    protected override void OnLeave(EventArgs e)
    {
      // Saving before base.OnLeave commits the row each time focus leaves the page, without an
      // explicit SaveData call.
      this.SaveData();

      base.OnLeave(e);
    }

		/// <summary>
		/// Für TextBoxen ValueChanged-Event anmelden
		/// </summary>
    private void CreateGridRefreshEvents()
    {
      // All six boxes share TextBoxChanged, which picks the target column by comparing the sender
      // with each field.
      txtParameter1.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      txtAcknowledgeItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      txtStateItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      txtAcknowledgeItemBitNr.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      txtStateItemBitNr.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      txtParameter2.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      // The two variable boxes use navigation to a variable, while Parameter1 uses navigation to a
      // text.
      this.txtAcknowledgeItem.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtItem_KeyUp);
      this.txtStateItem.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtItem_KeyUp);
      this.txtParameter1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtParameter1_KeyUp);
    }

    /// <summary>
    /// Für TextBoxen ValueChanged-Event abmelden
    /// </summary>
    private void DeleteGridRefreshEvents()
    {
      txtParameter1.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      txtAcknowledgeItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      txtStateItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      txtAcknowledgeItemBitNr.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      txtStateItemBitNr.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      txtParameter2.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtAcknowledgeItem.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.TxtItem_KeyUp);
      this.txtStateItem.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.TxtItem_KeyUp);
      this.txtParameter1.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.TxtParameter1_KeyUp);
    }

    /// <summary>
    /// Textbox Value Changed
    /// </summary>
    /// <param name="sender">EditControl</param>
    /// <param name="e"></param>
    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      // Senders that are not EditControls are ignored.
      EditControl ec = sender as EditControl;

      if (ec != null)
      {
        if (ec == txtParameter1)
        {
          // The text fields are checked against the column's clipboard name and the alarm's table.
          // A rejected value is put back to e.PreviousValue and the row is left untouched.
          if (Global.IsInputAllowed(
              PDBNamesHelper.Instance.AlarmSystem.Alarm.Parameter1.ClipboardName, _alarm.Table, ec.Value, true))
            _alarm.Parameter1 = (string)ec.Value;
          else
            ec.Value = (string)e.PreviousValue;
        }
        else if (ec == txtAcknowledgeItem)
        {
          if (Global.IsInputAllowed(
              PDBNamesHelper.Instance.AlarmSystem.Alarm.VarAck.ClipboardName, _alarm.Table, ec.Value, true))
            _alarm.VarAck = (string)ec.Value;
          else
            ec.Value = (string)e.PreviousValue;
        }
        else if (ec == txtStateItem)
        {
          if (Global.IsInputAllowed(
              PDBNamesHelper.Instance.AlarmSystem.Alarm.VarState.ClipboardName, _alarm.Table, ec.Value, true))
            _alarm.VarState = (string)ec.Value;
          else
            ec.Value = (string)e.PreviousValue;
        }
        else if (ec == txtParameter2)
          _alarm.Parameter2 = CGlobal.GetNumericValue(ec.Value, 0);
        else if (ec == txtAcknowledgeItemBitNr)
          _alarm.VarAckBitno = CGlobal.GetNumericValue(ec.Value, 0);
        else if (ec == txtStateItemBitNr)
          _alarm.VarStateBitNo = CGlobal.GetNumericValue(ec.Value, 0);
      }
    }
    #endregion
    /// <summary>
    /// GoToVariable auf TextBoxen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TxtItem_KeyUp(object sender, KeyEventArgs e)
    {
      // The key event is passed along with the alarm, and Global.GoToVariable decides what the key
      // does.
      Global.GoToVariable(sender, e, _alarm);
    }
    /// <summary>
    /// Go To Text auf TextBoxen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TxtParameter1_KeyUp(object sender, KeyEventArgs e)
    {
      // Reads txtParameter1 directly instead of the sender, since this handler is attached only to
      // that box.
      Global.GoToText(e, _alarm, (string)txtParameter1.Value);
    }
  }
}

/*
 * Edits one trend record's range limits, surrogate values, hysteresis and filter settings on a
 * panel. Assigning DataSource loads the record: it fills the two combo boxes once, copies the
 * record's values into the editors, and only then attaches the write-back handlers. From then on,
 * each edit is validated and stored in the record, or reverted if validation rejects it. Each
 * lookup button opens an item selection dialog for the editor stored in its Tag. SaveData, which
 * also runs when focus leaves the panel, applies the record's pending changes.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Trends
{
  public partial class Extended : PropertyDialogBase, IPropertyDialog
  {
    /// <summary>
    /// Record being edited. It stays null until DataSource receives a TrendDataRowObject, and the
    /// write-back handlers are attached only while it is non-null.
    /// </summary>
    private TrendDataRowObject _trend = null;

    #region constructor and destructor
    
    public Extended ()
    {
      // Must run first, because the next two calls use the controls it creates.
      InitializeComponent();

      InitTagProperties();

      // These handlers stay attached for the panel's lifetime, whereas the record-bound handlers
      // are attached and detached each time DataSource is set.
      CreateEvents();
    }

    /// <summary>
    /// With disposing true, this detaches both the permanent handlers and the record-bound ones.
    /// With disposing false, it does nothing.
    /// </summary>
    private void DisposeObjects (bool disposing)
    {
      if (disposing)
      {
        DeleteEvents();
      }
    }

    #endregion

    #region Events

    private void CreateEvents()
    {
      btnMaximum.Click += SelectNumericItem;
      btnMinimum.Click += SelectNumericItem;

      btnDefaultMaximum.Click += SelectNumericItem;
      btnDefaultMinimum.Click += SelectNumericItem;
      btnDefaultError.Click += SelectNumericItem;

      btnHysteresis.Click += SelectNumericItem;

      cboFilter.SelectedIndexChanged += cboFilter_SelectedIndexChanged;
      cboHysteresisMode.SelectedIndexChanged += cboHysteresisMode_SelectedIndexChanged;
    }

    private void DeleteEvents()
    {
      btnMaximum.Click -= SelectNumericItem;
      btnMinimum.Click -= SelectNumericItem;

      btnDefaultMaximum.Click -= SelectNumericItem;
      btnDefaultMinimum.Click -= SelectNumericItem;
      btnDefaultError.Click -= SelectNumericItem;

      btnHysteresis.Click -= SelectNumericItem;

      cboFilter.SelectedIndexChanged -= cboFilter_SelectedIndexChanged;
      cboHysteresisMode.SelectedIndexChanged -= cboHysteresisMode_SelectedIndexChanged;

      // Removing a delegate that was never added is a no-op in C#, so this is harmless even if no
      // record was ever bound.
      DeleteGridRefreshEvents();
    }

    #endregion

    #region Properties

    public string Caption => GetMyText("grpExtended");

    public object DataSource
    {
      set
      {
        // A value of another type yields null. The controls then keep showing the previous values,
        // and no write-back handlers are attached.
        _trend = value as TrendDataRowObject;
        // Detaching first stops the value assignments below from being validated and written back
        // into the record. It also keeps repeated DataSource sets from stacking duplicate
        // handlers.
        DeleteGridRefreshEvents();

        if (_trend != null)
        {
          // The combo boxes need their items before SelectedIndex can be mapped from the record's
          // values.
          InitMe();
          
          txtMaximum.Value = CGlobal.GetStringValue(_trend.Maximum);
          txtMinimum.Value = CGlobal.GetStringValue(_trend.Minimum);

          txtDefaultMaximum.Value = CGlobal.GetStringValue(_trend.SurrogateMax);
          txtDefaultMinimum.Value = CGlobal.GetStringValue(_trend.SurrogateMin);
          txtDefaultError.Value = CGlobal.GetStringValue(_trend.ErrorValue);

          // GetComboBoxValue maps the stored mode to an item index. If the index changes, this
          // also fires cboHysteresisMode_SelectedIndexChanged, which sets the hysteresis editor's
          // enabled state before its value is loaded on the next line.
          cboHysteresisMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboHysteresisMode, _trend.HysteresisMode);
          txtHysteresis.Value = CGlobal.GetStringValue(_trend.Hysteresis);
          cboFilter.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboFilter, _trend.Filter);
          numFilterDepth.Value = _trend.FilterDepth;

          // Attached only now, so that from here on every user change goes back into _trend.
          CreateGridRefreshEvents();
        }
      }
    }

    #endregion

    #region public

    public void SaveData()
    {
      // Does nothing when no record is bound.
      if (_trend != null) _trend.ApplyChanges();
    }

    #endregion

    #region internal

    /// <summary>
    /// Names must match exactly, including case, and unknown names are ignored. Only the input
    /// controls are disabled, not their labels or lookup buttons. For example, {"Maximum",
    /// "Filter"} disables txtMaximum and cboFilter, while btnMaximum stays enabled.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (string c in disableControls)
      {
        switch (c)
        {
          case "Maximum":
            txtMaximum.Enabled = false;
            break;
          case "Minimum":
            txtMinimum.Enabled = false;
            break;
          case "DefaultMaximum":
            txtDefaultMaximum.Enabled = false;
            break;
          case "DefaultMinimum":
            txtDefaultMinimum.Enabled = false;
            break;
          case "DefaultError":
            txtDefaultError.Enabled = false;
            break;
          case "HysteresisMode":
            cboHysteresisMode.Enabled = false;
            break;
          case "Filter":
            cboFilter.Enabled = false;
            break;
          case "FilterDepth":
            numFilterDepth.Enabled = false;
            break;
        }
      }
    }

    /// <summary>
    /// Uses the same names as SetControlsDisabled. Only the editor or combo box is hidden; its
    /// label and lookup button stay visible.
    /// </summary>
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      foreach (string c in InvisibleControls)
      {
        switch (c)
        {
          case "Maximum":
            txtMaximum.Visible = false;
            break;
          case "Minimum":
            txtMinimum.Visible = false;
            break;
          case "DefaultMaximum":
            txtDefaultMaximum.Visible = false;
            break;
          case "DefaultMinimum":
            txtDefaultMinimum.Visible = false;
            break;
          case "DefaultError":
            txtDefaultError.Visible = false;
            break;
          case "HysteresisMode":
            cboHysteresisMode.Visible = false;
            break;
          case "Filter":
            cboFilter.Visible = false;
            break;
          case "FilterDepth":
            numFilterDepth.Visible = false;
            break;
        }
      }
    }
    #endregion

    #region private

    /// <summary>
    /// Replaces the designer's "NO" string Tag with the editor that each button fills, which
    /// SelectNumericItem casts back to EditControl.
    /// </summary>
    private void InitTagProperties()
    {
      btnDefaultError.Tag = txtDefaultError;
      btnDefaultMaximum.Tag = txtDefaultMaximum;
      btnDefaultMinimum.Tag = txtDefaultMinimum;
      btnHysteresis.Tag = txtHysteresis;
      btnMaximum.Tag = txtMaximum;
      btnMinimum.Tag = txtMinimum;
    }

    private void InitMe()
    {
      FillHysteresisMode();
      FillFilter();
    }

    private void FillHysteresisMode()
    {
      // The list is filled only while empty, so later records keep the items loaded from the first
      // bound record's configuration.
      if (cboHysteresisMode.Items.Count == 0)
      {
        ComboBoxItemInt32.FillComboBoxEnums(cboHysteresisMode, _trend.Configuration["HysteresisMode"].EnumerationValues.ToArray());
      }
    }

    private void FillFilter()
    {
      if (cboFilter.Items.Count == 0)
      {
        ComboBoxItemInt32.FillComboBoxEnums(cboFilter, _trend.Configuration["Filter"].EnumerationValues.ToArray());
      }
    }

    private string GetMyText(string name)
    {
      return base.GetText(name);
    }
    #endregion

    #region  EventHandling

    private void cboHysteresisMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      // When the selected item's value is 3, the hysteresis text is cleared and its editor and
      // lookup button are disabled. Any other value re-enables them. If the write-back handlers
      // are attached, clearing the text also runs TextBoxChanged for txtHysteresis.
      if (ComboBoxItemInt32.GetComboBoxValue(cboHysteresisMode) == 3)
      {
        txtHysteresis.Value = "";
        txtHysteresis.Enabled = false;
        btnHysteresis.Enabled = false;
      }
      else
      {
        txtHysteresis.Enabled = true;
        btnHysteresis.Enabled = true;
      }
    }

    private void cboFilter_SelectedIndexChanged(object sender, EventArgs e)
    {
      // A filter value of 0 disables the depth editor but leaves its value, and the record's
      // FilterDepth, unchanged.
      if (ComboBoxItemInt32.GetComboBoxValue(cboFilter) == 0)
      {
        numFilterDepth.Enabled = false;
      }
      else
      {
        numFilterDepth.Enabled = true;
      }
    }

    private void SelectNumericItem(object sender, EventArgs e)
    {
      // The Tag links the button to its editor, as set in InitTagProperties.
      Button btn = (Button)sender;

      if((btn != null) && (btn.Tag != null))
      {
        EditControl txt = (EditControl)btn.Tag;

        // The dialog filter is built from the project type, the local provider, the record's
        // system and node types, and the field key from GetClipboardName.
        ItemSelectionDialogSettings filter = ItemSelectionDialogFilter.GetFilter(_trend.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Local, _trend.SystemType, _trend.NodeType, true, GetClipboardName(btn));

        // Pre-selects the editor's current text in the dialog.
        filter.Item = (string)txt.Value;

        ItemSelectionDialogSettings item = CommonDialogs.SelectItem(_trend.Project.Communicator, filter);

        // A null result leaves the editor untouched. Otherwise the new value goes through
        // ValueChanged, and so through the same validation as typed input.
        if(item != null)
        {
          txt.Value = item.Item;
        }
      }
    }

    /// <summary>
    /// Maps a lookup button to its field key; for example, btnMinimum gives "ItemMinimum". Any
    /// other button gives an empty string, but CreateEvents wires only these six buttons to
    /// SelectNumericItem.
    /// </summary>
    private string GetClipboardName(Button btn)
    {
      string clipboardName = string.Empty;

      if(btn == this.btnMinimum)
      {
        clipboardName = "ItemMinimum";
      }
      else if(btn == this.btnMaximum)
      {
        clipboardName = "ItemMaximum";
      }
      else if(btn == this.btnDefaultMinimum)
      {
        clipboardName = "ItemSurrogateMinimum";
      }
      else if(btn == this.btnDefaultMaximum)
      {
        clipboardName = "ItemSurrogateMaximum";
      }
      else if(btn == this.btnDefaultError)
      {
        clipboardName = "ItemErrorValue";
      }
      else if(btn == this.btnHysteresis)
      {
        clipboardName = "ItemHysteresis";
      }

      return clipboardName;
    }

    #endregion

    #region OnLeave
    protected override void OnLeave(EventArgs e)
    {
      // Commits the record's changes whenever focus leaves the panel, before base.OnLeave raises
      // Leave.
      SaveData();

      base.OnLeave(e);
    }
    #endregion

    #region GridRefreshEvents

    /// <summary>
    /// Must be paired with DeleteGridRefreshEvents. Adding these twice would run each write-back
    /// twice, which is why the DataSource setter detaches before it attaches.
    /// </summary>
    private void CreateGridRefreshEvents()
    {
      cboFilter.SelectedIndexChanged += ComboBoxChanged;
      cboHysteresisMode.SelectedIndexChanged += ComboBoxChanged;

      txtDefaultError.ValueChanged += TextBoxChanged;
      txtDefaultMaximum.ValueChanged += TextBoxChanged;
      txtDefaultMinimum.ValueChanged += TextBoxChanged;
      txtHysteresis.ValueChanged += TextBoxChanged;
      txtMaximum.ValueChanged += TextBoxChanged;
      txtMinimum.ValueChanged += TextBoxChanged;
      numFilterDepth.ValueChanged += TextBoxChanged;

      
      // Forwards key releases to Global.GoToVariable together with the record. Only the six text
      // editors get this, not numFilterDepth.
      txtMaximum.KeyUp += TxtItem_KeyUp;
      txtMinimum.KeyUp += TxtItem_KeyUp;
      txtDefaultMaximum.KeyUp += TxtItem_KeyUp;
      txtDefaultMinimum.KeyUp += TxtItem_KeyUp;
      txtDefaultError.KeyUp += TxtItem_KeyUp;
      txtHysteresis.KeyUp += TxtItem_KeyUp;
    }

    private void DeleteGridRefreshEvents()
    {
      cboFilter.SelectedIndexChanged -= ComboBoxChanged;
      cboHysteresisMode.SelectedIndexChanged -= ComboBoxChanged;

      txtDefaultError.ValueChanged -= TextBoxChanged;
      txtDefaultMaximum.ValueChanged -= TextBoxChanged;
      txtDefaultMinimum.ValueChanged -= TextBoxChanged;
      txtHysteresis.ValueChanged -= TextBoxChanged;
      txtMaximum.ValueChanged -= TextBoxChanged;
      txtMinimum.ValueChanged -= TextBoxChanged;
      numFilterDepth.ValueChanged -= TextBoxChanged;


      txtMaximum.KeyUp -= TxtItem_KeyUp;
      txtMinimum.KeyUp -= TxtItem_KeyUp;

      txtDefaultMaximum.KeyUp -= TxtItem_KeyUp;
      txtDefaultMinimum.KeyUp -= TxtItem_KeyUp;

      txtDefaultError.KeyUp -= TxtItem_KeyUp;

      txtHysteresis.KeyUp -= TxtItem_KeyUp;
    }

    /// <summary>
    /// Finds the field by comparing the sender's reference with each editor. Each string field is
    /// checked with Global.IsInputAllowed, using that field's clipboard name and the record's
    /// table. An accepted value is stored in the record; a rejected one puts e.PreviousValue back
    /// into the editor.
    /// </summary>
    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl txt = sender as EditControl;

      if(txt != null)
      {
        if (txt == this.txtDefaultError)
        {
          if(Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Trend.ErrorValue.ClipboardName, _trend.Table, txt.Value, true))
          {
            _trend.ErrorValue = (string)txt.Value;
          }
          else
          {
            txt.Value = (string)e.PreviousValue;
          }
        }
        else if (txt == this.txtDefaultMaximum)
        {
          if(Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Trend.SurrogateMax.ClipboardName, _trend.Table, txt.Value, true))
          {
            _trend.SurrogateMax = (string)txt.Value;
          }
          else
          {
            txt.Value = (string)e.PreviousValue;
          }
        }
        else if (txt == this.txtDefaultMinimum)
        {
          if(Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Trend.SurrogateMin.ClipboardName, _trend.Table, txt.Value, true))
          {
            _trend.SurrogateMin = (string)txt.Value;
          }
          else
          {
            txt.Value = (string)e.PreviousValue;
          }
        }
        else if (txt == this.txtHysteresis)
        {
          if(Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Trend.Hysteresis.ClipboardName, _trend.Table, txt.Value, true))
          {
            _trend.Hysteresis = (string)txt.Value;
          }
          else
          {
            txt.Value = (string)e.PreviousValue;
          }
        }
        else if (txt == this.txtMaximum)
        {
          if(Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Trend.Maximum.ClipboardName, _trend.Table, txt.Value, true))
          {
            _trend.Maximum = (string)txt.Value;
          }
          else
          {
            txt.Value = (string)e.PreviousValue;
          }
        }
        else if (txt == this.txtMinimum)
        {
          if(Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Trend.Minimum.ClipboardName, _trend.Table, txt.Value, true))
          {
            _trend.Minimum = (string)txt.Value;
          }
          else
          {
            txt.Value = (string)e.PreviousValue;
          }
        }
        else if (txt == this.numFilterDepth)
        {
          // Filter depth skips IsInputAllowed. Its editor is range-checked through the designer
          // settings instead, with LimitMax set to 2147483647 and limit checking enabled.
          _trend.FilterDepth = CGlobal.GetNumericValue(txt.Value, 0);
        }
      }
    }

    /// <summary>
    /// Stores the selected item's value without validation. For cboHysteresisMode, this runs after
    /// cboHysteresisMode_SelectedIndexChanged, because that handler was subscribed first.
    /// </summary>
    private void ComboBoxChanged(object sender, EventArgs e)
    {
      ComboBox cbo = sender as ComboBox;

      if(cbo != null)
      {
        if (cbo == this.cboFilter)
        {
          _trend.Filter = ComboBoxItemInt32.GetComboBoxValue(cbo);
        }
        else if (cbo == this.cboHysteresisMode)
        {
          _trend.HysteresisMode = ComboBoxItemInt32.GetComboBoxValue(cbo);
        }

      }
    }

    private void TxtItem_KeyUp(object sender, KeyEventArgs e)
    {
      // Global.GoToVariable receives the raw key event, so it decides which keys act.
      Global.GoToVariable(sender, e, _trend);
    }

    #endregion
  }
}

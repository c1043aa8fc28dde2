/*
 * Edits one structure-member row in a property dialog. Setting DataSource binds a row object and
 * fills the three drop-down lists from that row's configuration. It then copies the row's values
 * into the controls and only after that attaches the change handlers. From then on, each handler
 * writes its control's value straight back to the row. SaveData, which also runs when focus leaves
 * the control, commits the row with ApplyChanges. The Find button opens a localized-text picker
 * for the edit control stored in its Tag.
 */
using System.Data;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems
{
  public partial class Common : PropertyDialogBase, IPropertyDialog
  {
    /// <summary>
    /// Bound row. It is null when DataSource got a different type; SaveData then does nothing and
    /// the controls keep their earlier contents.
    /// </summary>
    private DataAccessStrucMembersRowObject _struMember;


    public Common()
      : base()
    {
      InitializeComponent();
      // Must follow InitializeComponent, because it replaces the designer's "NO" string Tag with
      // txtText, which SelectText casts to EditControl.
      InitTagProperties();
      
      CreateEvents();
    }

    #region Events
    private void CreateEvents()
    {
      btnText.Click += SelectText;
    }
    private void DeleteEvents()
    {
      // Removing a handler that is not attached is a no-op in C#, so this is harmless even if no
      // row was ever bound.
      btnText.Click -= SelectText;

      DeleteGridRefreshEvents();
    }
    private void DisposeObjects(bool disposing)
    {
      // Handlers are detached only on the managed-cleanup path where disposing is true.
      if (disposing)
      {
        DeleteEvents();
      }
    }
    #endregion


    #region Public methods and properties
    internal void SetControlsDisabled(string[] disableControls)
    {
      // Names that match no case are ignored. Nothing here re-enables a control, so repeated calls
      // only add to the disabled set.
      foreach (string controlName in disableControls)
      {
        switch (controlName)
        {
          case "Datatype":
            cboDatatype.Enabled = false;
            break;

          case "UnitClassLanguage":
            cboUnitClassLanguage.Enabled = false;
            break;

          case "UnitClassProzeß":
            cboUnitClassProzeß.Enabled = false;
            break;

          case "Comment":
            txtComment.Enabled = false;
            break;

          case "Name":
            txtName.Enabled = false;
            break;

          case "OrderNumber":
            txtOrderNumber.Enabled = false;
            break;

          case "Text":
            txtText.Enabled = false;
            break;

          case "FieldSize":
            numFieldSize.Enabled = false;
            break;
        }
      }
    }
    /// <summary>
    /// Only the input controls are hidden; their labels and the Find button stay visible.
    /// </summary>
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      foreach (string controlName in InvisibleControls)
      {
        switch (controlName)
        {
          case "Datatype":
            cboDatatype.Visible = false;
            break;

          case "UnitClassLanguage":
            cboUnitClassLanguage.Visible = false;
            break;

          case "UnitClassProzeß":
            cboUnitClassProzeß.Visible = false;
            break;

          case "Comment":
            txtComment.Visible = false;
            break;

          case "Name":
            txtName.Visible = false;
            break;

          case "OrderNumber":
            txtOrderNumber.Visible = false;
            break;

          case "Text":
            txtText.Visible = false;
            break;

          case "FieldSize":
            numFieldSize.Visible = false;
            break;
        }
      }
    }

    #region IPropertyDialog Members
    public string Caption
    {
      get
      {
        // The caption is looked up through the base class text lookup under the key "grpStandard".
        return GetMyText("grpStandard");
      }
    }
    public object DataSource
    {
      set
      {
        _struMember = value as DataAccessStrucMembersRowObject;
        // Handlers are detached before loading so that setting Value and SelectedIndex below does
        // not write those values back into the row. They are reattached only when a row is bound,
        // so a null DataSource leaves them off.
        DeleteGridRefreshEvents();

        if (_struMember != null)
        {
          // The lists must be filled before the SelectedIndex assignments, because
          // GetComboBoxValue maps the row's value to an index in the existing items.
          InitMe();

          txtName.Value = CGlobal.GetStringValue(_struMember.Name);
          txtText.Value = CGlobal.GetStringValue(_struMember.LocalizedText);
          txtText.ParamNames = CGlobal.GetStringValue(_struMember.ParamNames);
          txtComment.Value = CGlobal.GetStringValue(_struMember.Comment);
          txtOrderNumber.Value = CGlobal.GetStringValue(_struMember.OrderNum);
          numFieldSize.Value = _struMember.FieldSize;
          cboDatatype.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboDatatype, _struMember.DataType);
          cboUnitClassLanguage.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboUnitClassLanguage, _struMember.UnitClassDisplay);
          cboUnitClassProzeß.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboUnitClassProzeß, _struMember.UnitClassProcess);

          CreateGridRefreshEvents();
        }
      }
    }

    #endregion
    
    /// <summary>
    /// Speichern der Daten
    /// </summary>
    public void SaveData()
    {
      if (_struMember != null)
      {
        // Changes are written into the row as they happen; this call commits them on the row
        // object.
        _struMember.ApplyChanges();
      }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Initialisiert die Button-Eigenschaft "Tag" mit dem jeweiligen Textfeld.
    /// </summary>
    private void InitTagProperties()
    {
      this.btnText.Tag = this.txtText;
    }

    private void InitMe()
    {
      FillDataTypes();
      FillUnitClassesProcess();
      FillUnitClassesDisplay();
    }

    private string GetMyText(string name)
    {
      return base.GetText(name);
    }

    private void FillDataTypes()
    {
      // The list is filled only while empty, so every later row reuses the enumeration values
      // loaded from the first bound row's configuration.
      if (cboDatatype.Items.Count == 0)
      {
        ComboBoxItemInt32.FillComboBoxEnums(cboDatatype, _struMember.Configuration["DataType"].EnumerationValues.ToArray());
      }
    }
    private void FillUnitClassesProcess()
    {
      if (cboUnitClassProzeß.Items.Count == 0)
      {
        ComboBoxItemString.FillComboBoxEnums(cboUnitClassProzeß, _struMember.Configuration["UnitProc"].EnumerationValues.ToArray());
      }
    }
    private void FillUnitClassesDisplay()
    {
      if (cboUnitClassLanguage.Items.Count == 0)
      {
        ComboBoxItemString.FillComboBoxEnums(cboUnitClassLanguage, _struMember.Configuration["UnitDisp"].EnumerationValues.ToArray());
      }
    }
    #endregion

    #region EventHandling
    private void SelectText(object sender, System.EventArgs e)
    {
      Button btn = (Button)sender;
      // The Tag holds the target edit control that InitTagProperties set.
      if (btn != null & btn.Tag != null)
      {
        EditControl ctlSource = (EditControl)btn.Tag;
        // The picker is seeded with the control's current text and parameter names and uses the
        // control's font. A null result leaves the control unchanged.
        CommonDialogs.LocalizedTextInfo localizedText = CommonDialogs.SelectLocalizedText(_struMember.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)ctlSource.Value, ctlSource.ParamNames), ctlSource.Font);
        
        if (localizedText != null)
        {
          ctlSource.Value = localizedText.Text;
          ctlSource.ParamNames = localizedText.Paramnames;
        }
      }
    }

    protected override void OnLeave(System.EventArgs e)
    {
      // Leaving the control commits pending row edits before the base handling runs.
      SaveData();
      base.OnLeave(e);
    }
    #endregion

    #region Grid refresh events
    private void CreateGridRefreshEvents()
    {
      txtName.ValueChanged += TextBoxChanged;
      txtOrderNumber.ValueChanged += TextBoxChanged;
      txtText.ValueChanged += TextBoxChanged;
      txtText.ParamNamesChanged += ParamNamesChanged;
      txtComment.ValueChanged += TextBoxChanged;
      numFieldSize.ValueChanged += TextBoxChanged;

      cboDatatype.SelectedIndexChanged += ComboBoxChanged;
      cboUnitClassLanguage.SelectedIndexChanged += ComboBoxChanged;
      cboUnitClassProzeß.SelectedIndexChanged += ComboBoxChanged;
    }
    private void DeleteGridRefreshEvents()
    {
      txtName.ValueChanged -= TextBoxChanged;
      txtOrderNumber.ValueChanged -= TextBoxChanged;
      txtText.ValueChanged -= TextBoxChanged;
      txtText.ParamNamesChanged -= ParamNamesChanged;
      txtComment.ValueChanged -= TextBoxChanged;
      numFieldSize.ValueChanged -= TextBoxChanged;

      cboDatatype.SelectedIndexChanged -= ComboBoxChanged;
      cboUnitClassLanguage.SelectedIndexChanged -= ComboBoxChanged;
      cboUnitClassProzeß.SelectedIndexChanged -= ComboBoxChanged;
    }
    /// <summary>
    /// All edit controls share this handler, which tells them apart by sender identity.
    /// </summary>
    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl tb = sender as EditControl;

      if (tb != null)
      {
        if (tb == txtName)
        {
          try
          {
            // The name is checked against the row's table. A rejected name reverts the control to
            // the value it had before the change event. A System.Data ConstraintException, such as
            // one from a duplicate key, shows a message and reverts the same way.
            if (Global.IsInputAllowed("Name", _struMember.Table, tb.Value, true) == true)
              _struMember.Name = (string)tb.Value;
            else
              tb.Value = (string)e.PreviousValue;
          }
          catch (ConstraintException)
          {
            MessageBox.Show(GTH.MessageDefinitionExists((string)tb.Value), GTH.MessageDefinitionExistsCaption);
            tb.Value = (string)e.PreviousValue;
          }
        }
        else if (tb == numFieldSize)
        {
          // FieldSize uses an integer default of 0, while OrderNum below uses a float default of
          // 0f, so each conversion yields the type of its own property.
          _struMember.FieldSize = CGlobal.GetNumericValue(tb.Value, 0);
        }
        else if (tb == txtOrderNumber)
        {
          _struMember.OrderNum = CGlobal.GetNumericValue(tb.Value, 0f);
        }
        else if (tb == txtText)
        {
          _struMember.LocalizedText = (string)tb.Value;
        }
        else if (tb == txtComment)
        {
          _struMember.Comment = (string)tb.Value;
        }
      }
    }
    /// <summary>
    /// Only txtText carries parameter names, so changes from any other sender are ignored.
    /// </summary>
    private void ParamNamesChanged(object sender, System.EventArgs e)
    {
      EditControl tb = sender as EditControl;

      if (tb != null && tb == this.txtText)
        _struMember.ParamNames = tb.ParamNames;
    }
    /// <summary>
    /// The combo boxes share this handler, which routes by sender identity like TextBoxChanged.
    /// </summary>
    private void ComboBoxChanged(object sender, System.EventArgs e)
    {
      ComboBox cbo = sender as ComboBox;

      if (cbo != null)
      {
        if (cbo == cboDatatype)
        {
          // This overload reads the value of the selected item, which is the reverse of the
          // value-to-index lookup used when loading.
          _struMember.DataType = ComboBoxItemInt32.GetComboBoxValue(cbo);
        }
        else if (cbo == cboUnitClassLanguage)
        {
          _struMember.UnitClassDisplay = ComboBoxItemString.GetComboBoxValue(cbo);
        }
        else if (cbo == cboUnitClassProzeß)
        {
          _struMember.UnitClassProcess = ComboBoxItemString.GetComboBoxValue(cbo);
        }
      }
    }
    #endregion
  }
}

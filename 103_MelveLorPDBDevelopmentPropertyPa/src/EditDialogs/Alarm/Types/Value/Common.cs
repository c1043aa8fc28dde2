/*
 * Edits one value alarm type node in a property-page user control. Assigning DataSource loads the
 * node's name, comment, default assignment and four mode selections into the controls, and after
 * that each edit is written straight back to the node. Text edits pass through
 * Global.IsInputAllowed and are reverted to their previous value when rejected, while combo box
 * changes store the selected item's integer value. The change handlers are hooked only after
 * loading and only while a node is present, so DataSource must be set before any edit reaches a
 * node. Leaving the control calls SaveData, which applies the node's pending changes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Development;
using MelveLor.Development.Selection.Dialogs.Alarm;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value
{
  public class Common : PropertyDialogBase, IPropertyDialog
  {
    /// <summary>
    /// The node being edited; it stays null until DataSource receives a ValueAlarmTypeNode. The
    /// change handlers reach it only while it is set, because they are hooked only after a non-null
    /// node is loaded.
    /// </summary>
    ValueAlarmTypeNode _alarmNode = null;

    private System.ComponentModel.IContainer components;
    private EditControl txtComment;
    private Label lblComment;
    private ComboBox cboPrioMode;
    private Label lblPrioMode;
    private ComboBox cboResetMode;
    private Label lblResetMode;
    private EditControl txtName;
    private Label lblName;
    private ComboBox cboTxtMode;
    private Label lblTxtMode;
    private ComboBox cboAlarmClassMode;
    private Label lblAlarmClassMode;
    private EditControl txtDefaultValue;
    private Label lblDefaultValue;
    private Button btnDefaultValue;

    /// <summary>
    /// Constructor
    /// </summary>
    public Common()
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();
      // Both calls have empty bodies. The change handlers are hooked by the DataSource setter
      // rather than here, so edits made before a node is assigned go nowhere.
      CreateEvents();
      InitTagProperties();
    }

    #region private Methods
    void DisposeObjects(bool disposing)
    {
      if (disposing)
      {
        // Runs only for an explicit dispose, and removes the seven change handlers hooked by the
        // DataSource setter.
        DeleteEvents();
      }
    }
    #region Events
    void CreateEvents()
    {
    }
    void DeleteEvents()
    {
      DeleteGridRefreshEvents();
    }
    #endregion


    #region SetControls
    /// <summary>
    /// Disables the editors named in the array. Only "Name" and "Comment" are recognized, and any
    /// other entry is ignored. The string switch is case-sensitive, so "name" has no effect, and
    /// the matching labels stay enabled.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (string name in disableControls)
      {
        switch (name)
        {
          case "Name":
            this.txtName.Enabled = false;
            break;
          case "Comment":
            this.txtComment.Enabled = false;
            break;
        }
      }
    }
    /// <summary>
    /// Uses the same name matching as SetControlsDisabled, but hides the editor instead. Its label
    /// stays visible, so that row shows a caption with no field.
    /// </summary>
    internal void SetControlsInvisible(string[] disableControls)
    {
      foreach (string name in disableControls)
      {
        switch (name)
        {
          case "Name":
            this.txtName.Visible = false;
            break;
          case "Comment":
            this.txtComment.Visible = false;
            break;
        }
      }
    }
    #endregion

    void InitTagProperties()
    {
    }
    /// <summary>
    /// Needs _alarmNode to be set, and must run before the DataSource setter restores the
    /// selections, because the index lookups there need the items present.
    /// </summary>
    void InitMe()
    {
      FillResetMode();
      FillPrioritätsMode();
      FillTextMode();
      FillAlarmClassMode();
    }
  
    string GetMyText(string name)
    {
      return GetText(name);
    }

    void FillResetMode()
    {
      // Items are loaded only while the list is empty. The entries therefore come from the first
      // node assigned and are kept for every later node, so a node with a different ResetMode
      // enumeration still sees the first list.
      if (cboResetMode.Items.Count == 0)
      {
        ComboBoxItemInt32.FillComboBoxEnums(this.cboResetMode, _alarmNode.Configuration["ResetMode"].EnumerationValues.ToArray());
      }
    }
    void FillPrioritätsMode()
    {
      if (cboPrioMode.Items.Count == 0)
      {
        ComboBoxItemInt32.FillComboBoxEnums(this.cboPrioMode, _alarmNode.Configuration["PriorityMode"].EnumerationValues.ToArray());
      }
    }
    void FillTextMode()
    {
      if (cboTxtMode.Items.Count == 0)
      {
        ComboBoxItemInt32.FillComboBoxEnums(this.cboTxtMode, _alarmNode.Configuration["TextMode"].EnumerationValues.ToArray());
      }
    }
    void FillAlarmClassMode()
    {
      if (cboAlarmClassMode.Items.Count == 0)
      {
        ComboBoxItemInt32.FillComboBoxEnums(this.cboAlarmClassMode, _alarmNode.Configuration["AlarmClassMode"].EnumerationValues.ToArray());
      }
    }
    #endregion

    #region PropertyDialogBase Member

    public string Caption
    {
      get
      {
        // The caption text is looked up through GetText with the key "grpStandard".
        return GetMyText("grpStandard");
      }
    }

    public object DataSource
    {
      set
      {
        // Any object that is not a ValueAlarmTypeNode leaves _alarmNode null. The controls then
        // keep their old contents, and SaveData does nothing.
        // Unhooks the change handlers before the controls are loaded from the node, so filling
        // the fields and combo boxes does not write the same values back to the node. They are
        // hooked again at the end of this setter. The same removal also makes repeated
        // assignment safe, since removing an unhooked handler has no effect.
        DeleteGridRefreshEvents();
        _alarmNode = value as ValueAlarmTypeNode;
        if (_alarmNode != null)
        {
          InitMe();
          this.txtName.Value = CGlobal.GetStringValue(_alarmNode.Name);
          this.txtComment.Value = CGlobal.GetStringValue(_alarmNode.Comment);
          this.txtDefaultValue.Value = CGlobal.GetStringValue(_alarmNode.DefaultValue);
          // GetComboBoxValue returns -1 when the node's value matches no item. The selection is
          // then left as it was, which after an earlier node is that node's choice rather than a
          // blank.
          Int32 index = ComboBoxItemInt32.GetComboBoxValue(this.cboPrioMode, _alarmNode.PrioritätsMode);
          if (index > -1) this.cboPrioMode.SelectedIndex = index;
          index = ComboBoxItemInt32.GetComboBoxValue(this.cboResetMode, _alarmNode.ResetMode);
          if (index > -1) this.cboResetMode.SelectedIndex = index;
          index = ComboBoxItemInt32.GetComboBoxValue(this.cboTxtMode, _alarmNode.TextMode);
          if (index > -1) this.cboTxtMode.SelectedIndex = index;
          index = ComboBoxItemInt32.GetComboBoxValue(this.cboAlarmClassMode, _alarmNode.AlarmClassMode);
          if (index > -1) this.cboAlarmClassMode.SelectedIndex = index;
          // Only the enabled state depends on the node. The selection above is restored even when
          // this combo box ends up disabled.
          this.cboAlarmClassMode.Enabled = _alarmNode.IsAlarmClassModeAllowed;

          // Colors the default value field from the current assignment. The same call runs again
          // after each default value edit in TextBoxChanged.
          Global.SetBackColorAssignmentDefaultValue(_alarmNode.Project.Communicator, _alarmNode, this.txtDefaultValue,
            _alarmNode.Name, AssignmentTypes.AS_Variable, _alarmNode.DefaultValue);

          // Hooked last, so none of the assignments above fire the handlers.
          CreateGridRefreshEvents();
        }
      }
    }

    #endregion
    #region public methods
    public void SaveData()
    {
      // Writes no field values itself: every edit already reached the node through the change
      // handlers, so this only calls ApplyChanges.
      if (_alarmNode != null)
      {
        _alarmNode.ApplyChanges();
      }
    }
    #endregion
    protected override void OnLeave(EventArgs e)
    {
      // Applies the node's changes before the base class raises Leave, so any Leave handler sees
      // the applied state.
      SaveData();
      base.OnLeave(e);
    }

    #region Grid Refresh
    void CreateGridRefreshEvents()
    {
      // Each handler added here needs a matching removal in DeleteGridRefreshEvents. Because the
      // setter removes them first, a repeated assignment does not leave any handler attached
      // twice.
      this.cboResetMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
      this.cboPrioMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
      this.cboTxtMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
      this.cboAlarmClassMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
      this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtDefaultValue.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
    }
    void DeleteGridRefreshEvents()
    {
      // Removing with a new delegate works because delegates compare equal by target and method.
      // Removing a delegate that is not attached does nothing.
      this.cboResetMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
      this.cboPrioMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
      this.cboTxtMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
      this.cboAlarmClassMode.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
      this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtDefaultValue.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
    }
    

    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl control = sender as EditControl;

      if (control != null)
      {
        if (control == this.txtName)
        {
          try
          {
            // When the check rejects the value, the control is set back to e.PreviousValue and the
            // node's name is left unchanged.
            if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmType.Name.ClipboardName, _alarmNode.Table, control.Value, true))
              _alarmNode.Name = (string)control.Value;
            else
              control.Value = e.PreviousValue;
          }
          catch (ConstraintException)
          {
            // Setting the name raises ConstraintException when the node's table rejects it. The
            // user then sees a message built from the typed name, and the control is reset to the
            // previous value.
            MessageBox.Show(GTH.MessageDefinitionExists((string)control.Value),
                            GTH.MessageDefinitionExistsCaption);
            control.Value = e.PreviousValue;
          }
        }
        else if (control == this.txtComment)
        {
          // Comment and default value follow the same check-or-revert rule, but a
          // ConstraintException from their setters is not caught here.
          if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmType.Comment.ClipboardName, _alarmNode.Table, control.Value, true))
            _alarmNode.Comment = (string)control.Value;
          else
            control.Value = e.PreviousValue;
        }
        else if (control == this.txtDefaultValue)
        {
          if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmType.DefaultValue.ClipboardName, _alarmNode.Table, control.Value, true))
            _alarmNode.DefaultValue = (string)control.Value;
          else
            control.Value = e.PreviousValue;
          // Recolors after both outcomes. It uses the node's DefaultValue, which still holds the
          // old value after a rejection.
          Global.SetBackColorAssignmentDefaultValue(_alarmNode.Project.Communicator, _alarmNode, control,
          _alarmNode.Name, AssignmentTypes.AS_Variable, _alarmNode.DefaultValue);
        }
      }
    }
    private void ComboBoxChanged(object sender, EventArgs e)
    {
      ComboBox control = sender as ComboBox;
      if (control != null)
      {
        if (control == this.cboResetMode)
        {
          // Stores the selected item's integer value rather than its index, so the order of
          // entries in the list does not matter to the node.
          _alarmNode.ResetMode = ComboBoxItemInt32.GetComboBoxValue(control);
        }
        else if (control == this.cboPrioMode)
        {
          _alarmNode.PrioritätsMode = ComboBoxItemInt32.GetComboBoxValue(control);
        }
        else if (control == this.cboTxtMode)
        {
          _alarmNode.TextMode = ComboBoxItemInt32.GetComboBoxValue(control);
        }
        else if (control == this.cboAlarmClassMode)
        {
          _alarmNode.AlarmClassMode = ComboBoxItemInt32.GetComboBoxValue(control);
        }
      }
    }
    #endregion

    #region Dialogs
    private void btnDefaultValue_Click(object sender, EventArgs e)
    {
      using (FSelectAssignment parameterDialog = new FSelectAssignment())
      {
        // The dialog opens with the node's name and current default value. On confirmation, the
        // chosen name goes into the text field, and while the handlers are hooked its ValueChanged
        // handler validates and stores it just like typed input.
        if (parameterDialog.ShowDialog(_alarmNode.Project.Communicator, _alarmNode.Name, _alarmNode.DefaultValue, AssignmentTypes.AS_Variable))
        {
          txtDefaultValue.Value = parameterDialog.SelectedAssignmentName;
        }
      }
    }
    #endregion
    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Designer components are disposed first. DisposeObjects then unhooks the change handlers
      // before the base class disposes the child controls.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      DisposeObjects(disposing);
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
      this.txtComment = new EditControl();
      this.lblComment = new System.Windows.Forms.Label();
      this.cboPrioMode = new System.Windows.Forms.ComboBox();
      this.lblPrioMode = new System.Windows.Forms.Label();
      this.cboResetMode = new System.Windows.Forms.ComboBox();
      this.lblResetMode = new System.Windows.Forms.Label();
      this.txtName = new EditControl();
      this.lblName = new System.Windows.Forms.Label();
      this.cboTxtMode = new System.Windows.Forms.ComboBox();
      this.lblTxtMode = new System.Windows.Forms.Label();
      this.cboAlarmClassMode = new System.Windows.Forms.ComboBox();
      this.lblAlarmClassMode = new System.Windows.Forms.Label();
      this.txtDefaultValue = new EditControl();
      this.lblDefaultValue = new System.Windows.Forms.Label();
      this.btnDefaultValue = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // txtComment
      // 
      this.txtComment.LimitMax = 255D;
      this.txtComment.Location = new System.Drawing.Point(112, 157);
      this.txtComment.Name = "txtComment";
      this.txtComment.Size = new System.Drawing.Size(416, 20);
      this.txtComment.TabIndex = 14;
      this.txtComment.Text = "txtComment";
      // 
      // lblComment
      // 
      this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblComment.Location = new System.Drawing.Point(2, 158);
      this.lblComment.Name = "lblComment";
      this.lblComment.Size = new System.Drawing.Size(108, 16);
      this.lblComment.TabIndex = 13;
      this.lblComment.Text = "_Kommentar";
      this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cboPrioMode
      // 
      this.cboPrioMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboPrioMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboPrioMode.FormattingEnabled = true;
      this.cboPrioMode.Location = new System.Drawing.Point(112, 104);
      this.cboPrioMode.Name = "cboPrioMode";
      this.cboPrioMode.Size = new System.Drawing.Size(416, 21);
      this.cboPrioMode.TabIndex = 9;
      // 
      // lblPrioMode
      // 
      this.lblPrioMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblPrioMode.Location = new System.Drawing.Point(2, 105);
      this.lblPrioMode.Name = "lblPrioMode";
      this.lblPrioMode.Size = new System.Drawing.Size(108, 16);
      this.lblPrioMode.TabIndex = 8;
      this.lblPrioMode.Text = "_PrioritätsMode";
      this.lblPrioMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cboResetMode
      // 
      this.cboResetMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboResetMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboResetMode.FormattingEnabled = true;
      this.cboResetMode.Location = new System.Drawing.Point(112, 26);
      this.cboResetMode.Name = "cboResetMode";
      this.cboResetMode.Size = new System.Drawing.Size(416, 21);
      this.cboResetMode.TabIndex = 3;
      // 
      // lblResetMode
      // 
      this.lblResetMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblResetMode.Location = new System.Drawing.Point(2, 27);
      this.lblResetMode.Name = "lblResetMode";
      this.lblResetMode.Size = new System.Drawing.Size(108, 16);
      this.lblResetMode.TabIndex = 2;
      this.lblResetMode.Text = "_ResetMode";
      this.lblResetMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtName
      // 
      this.txtName.LimitMax = 255D;
      this.txtName.Location = new System.Drawing.Point(112, 1);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(416, 20);
      this.txtName.TabIndex = 1;
      this.txtName.Text = "txtName";
      // 
      // lblName
      // 
      this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblName.Location = new System.Drawing.Point(2, 3);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(108, 16);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "_Name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cboTxtMode
      // 
      this.cboTxtMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboTxtMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboTxtMode.FormattingEnabled = true;
      this.cboTxtMode.Location = new System.Drawing.Point(112, 78);
      this.cboTxtMode.Name = "cboTxtMode";
      this.cboTxtMode.Size = new System.Drawing.Size(416, 21);
      this.cboTxtMode.TabIndex = 7;
      // 
      // lblTxtMode
      // 
      this.lblTxtMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblTxtMode.Location = new System.Drawing.Point(2, 79);
      this.lblTxtMode.Name = "lblTxtMode";
      this.lblTxtMode.Size = new System.Drawing.Size(108, 16);
      this.lblTxtMode.TabIndex = 6;
      this.lblTxtMode.Text = "_TextMode";
      this.lblTxtMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cboAlarmClassMode
      // 
      this.cboAlarmClassMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboAlarmClassMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboAlarmClassMode.FormattingEnabled = true;
      this.cboAlarmClassMode.Location = new System.Drawing.Point(112, 52);
      this.cboAlarmClassMode.Name = "cboAlarmClassMode";
      this.cboAlarmClassMode.Size = new System.Drawing.Size(416, 21);
      this.cboAlarmClassMode.TabIndex = 5;
      // 
      // lblAlarmClassMode
      // 
      this.lblAlarmClassMode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblAlarmClassMode.Location = new System.Drawing.Point(2, 53);
      this.lblAlarmClassMode.Name = "lblAlarmClassMode";
      this.lblAlarmClassMode.Size = new System.Drawing.Size(108, 16);
      this.lblAlarmClassMode.TabIndex = 4;
      this.lblAlarmClassMode.Text = "_AlarmklassenmodusMode";
      this.lblAlarmClassMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtDefaultValue
      // 
      this.txtDefaultValue.LimitMax = 255D;
      this.txtDefaultValue.Location = new System.Drawing.Point(112, 130);
      this.txtDefaultValue.MaxLength = 50;
      this.txtDefaultValue.Name = "txtDefaultValue";
      this.txtDefaultValue.Size = new System.Drawing.Size(391, 20);
      this.txtDefaultValue.TabIndex = 11;
      this.txtDefaultValue.Text = "txtDefaultValue";
      // 
      // lblDefaultValue
      // 
      this.lblDefaultValue.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblDefaultValue.Location = new System.Drawing.Point(2, 131);
      this.lblDefaultValue.Name = "lblDefaultValue";
      this.lblDefaultValue.Size = new System.Drawing.Size(108, 16);
      this.lblDefaultValue.TabIndex = 10;
      this.lblDefaultValue.Text = "_Standardzuordnung";
      this.lblDefaultValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnDefaultValue
      // 
      this.btnDefaultValue.Image = ((System.Drawing.Image)(resources.GetObject("btnDefaultValue.Image")));
      this.btnDefaultValue.Location = new System.Drawing.Point(506, 129);
      this.btnDefaultValue.Name = "btnDefaultValue";
      this.btnDefaultValue.Size = new System.Drawing.Size(22, 21);
      this.btnDefaultValue.TabIndex = 12;
      this.btnDefaultValue.Tag = "NO";
      this.btnDefaultValue.Click += new System.EventHandler(this.btnDefaultValue_Click);
      // 
      // Common
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnDefaultValue);
      this.Controls.Add(this.txtDefaultValue);
      this.Controls.Add(this.lblDefaultValue);
      this.Controls.Add(this.cboAlarmClassMode);
      this.Controls.Add(this.lblAlarmClassMode);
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
      this.Size = new System.Drawing.Size(528, 181);
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    #endregion
  }
}

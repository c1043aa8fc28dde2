/*
 * Shows one alarm class row in a property page and writes each edit straight back into that row.
 * Setting DataSource detaches the change handlers. It then fills the acknowledge-type list once
 * from the row's configuration, loads every field and reattaches the handlers, so loading does not
 * echo values back into the row. While the handlers are attached, each one checks a control's
 * value and copies it to the row, restoring the previous value when the input is refused or the
 * name already exists. Leaving the page calls SaveData to apply the row's changes, and the text
 * button opens a localized-text picker for the editor stored in its Tag.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Classes
{
  /// <summary>
  /// Caption, DataSource and SaveData make up the IPropertyDialog part; the change handlers use the
  /// row without a null check and are attached only after a row has been loaded.
  /// </summary>
  public class Common : PropertyDialogBase, IPropertyDialog
  {
    #region Member

    /// <summary>
    /// Row being edited; null until DataSource receives an AlarmClassesDataRowObject, and set back
    /// to null by any other value, after which SaveData does nothing.
    /// </summary>
    private AlarmClassesDataRowObject _alarmClass = null;

    #endregion

    #region Construction and destruction

    /// <summary>
    /// The controls must exist before CreateEvents subscribes to btnText and before
    /// InitTagProperties replaces the "NO" Tag set by the designer.
    /// </summary>
    public Common()
    {
      // Initialisierungen
      InitializeComponent();
      CreateEvents();
      InitTagProperties();
    }

    /// <summary>
    /// When disposing is true, removes both the button handler and the field change handlers.
    /// </summary>
    private void DisposeObjects(bool disposing)
    {
      if (disposing)
      {
        // Events entfernen
        DeleteEvents();

        // TabelenTrigger entfernen
        DeleteGridRefreshEvents();
      }
    }
    #endregion

    #region Events

    private void CreateEvents()
    {
      this.btnText.Click += new EventHandler(SelectText);
    }

    private void DeleteEvents()
    {
      this.btnText.Click -= new EventHandler(SelectText);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Keys are compared exactly and are case-sensitive; unknown keys are ignored, and nothing here
    /// re-enables a control. Only the input control is affected, so disabling "Text" leaves btnText
    /// clickable.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (string control in disableControls)
      {
        switch (control)
        {
          case "Name":
            this.txtName.Enabled = false;
            break;
          case "Text":
            this.txtText.Enabled = false;
            break;
          case "Comment":
            this.txtComment.Enabled = false;
            break;
          case "AcknowledgeType":
            this.cboAcknowledgeType.Enabled = false;
            break;
          case "Print":
            this.chkPrint.Enabled = false;
            break;
          case "Save":
            this.chkSave.Enabled = false;
            break;
          case "SingleAcknowledge":
            this.chkSingleAcknowledge.Enabled = false;
            break;
        }
      }
    }

    /// <summary>
    /// Uses the same keys as SetControlsDisabled; only the input control is hidden, and its label
    /// and, for "Text", btnText stay visible.
    /// </summary>
    internal void SetControlsInvisible(string[] disableControls)
    {
      foreach (string control in disableControls)
      {
        switch (control)
        {
          case "Name":
            this.txtName.Visible = false;
            break;
          case "Text":
            this.txtText.Visible = false;
            break;
          case "Comment":
            this.txtComment.Visible = false;
            break;
          case "AcknowledgeType":
            this.cboAcknowledgeType.Visible = false;
            break;
          case "Print":
            this.chkPrint.Visible = false;
            break;
          case "Save":
            this.chkSave.Visible = false;
            break;
          case "SingleAcknowledge":
            this.chkSingleAcknowledge.Visible = false;
            break;
        }
      }
    }
    #endregion

    #region IPropertyDialog Members

    /// <summary>
    /// Taken from the localized text the base class returns for the key "grpStandard".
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
        this._alarmClass = value as AlarmClassesDataRowObject;
        this.DeleteGridRefreshEvents();
        if (this._alarmClass != null)
        {
          // Must run before SelectedIndex is set below, because the combo box is empty until it is
          // first filled.
          this.InitMe();

          // Einstellungen in den Editor übernehmen
          this.txtName.Value = CGlobal.GetStringValue(this._alarmClass.Name);
          this.txtComment.Value = CGlobal.GetStringValue(this._alarmClass.Comment);
          // Translates the stored Acknowledge value into the index of the matching combo item.
          cboAcknowledgeType.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboAcknowledgeType, _alarmClass.Acknowledge);
          chkSingleAcknowledge.Checked = this._alarmClass.SingleQuit;
          chkPrint.Checked = this._alarmClass.Print;
          chkSave.Checked = this._alarmClass.Save;
          this.txtText.Value = CGlobal.GetStringValue(this._alarmClass.Text);
          this.txtText.ParamNames = CGlobal.GetStringValue(this._alarmClass.ParamNames);

          // Reattached only for a real row; with null or another type the controls keep their old
          // contents but no longer write to anything.
          this.CreateGridRefreshEvents();
        }
      }
    }

    /// <summary>
    /// Edits are already copied into the row by the handlers; this only commits them through
    /// ApplyChanges.
    /// </summary>
    public void SaveData()
    {
      if (this._alarmClass != null)
        this._alarmClass.ApplyChanges();
    }
    #endregion

    #region Own funcionality

    private void InitTagProperties()
    {
      // Links the button to its editor; SelectText reads the editor back from this Tag.
      btnText.Tag = txtText;
    }

    private void InitMe()
    {
      FillAcknowledgeTypes();
    }

    private void FillAcknowledgeTypes()
    {
      // Filled only while empty, so the enumeration from the first row's configuration is reused
      // for every later row.
      if (this.cboAcknowledgeType.Items.Count == 0)
      {
        ComboBoxItemInt32.FillComboBoxEnums(cboAcknowledgeType, this._alarmClass.Configuration["Acknowledge"].EnumerationValues.ToArray());
      }
    }

    private void SelectText(object sender, EventArgs e)
    {
      Button button = (Button)sender;
      if ((button != null) && (button.Tag != null))
      {
        EditControl editor = (EditControl)button.Tag;

        string paramnames = editor.ParamNames;

        // The editor's current text and parameter names seed the picker; a null result leaves the
        // editor unchanged.
        CommonDialogs.LocalizedTextInfo text = CommonDialogs.SelectLocalizedText(this._alarmClass.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)editor.Value, paramnames), editor.Font); 

        if (text != null)
        {
          editor.Value = text.Text;
          editor.ParamNames = text.Paramnames;
        }
      }
    }

    /// <summary>
    /// Commits the row each time focus leaves the page.
    /// </summary>
    protected override void OnLeave(EventArgs e)
    {
      SaveData();
      base.OnLeave(e);
    }

    #endregion

    #region Event-Handler
    /// <summary>
    /// Removing a handler that is not attached has no effect, so DataSource can call
    /// DeleteGridRefreshEvents unconditionally; calling this twice without it would attach every
    /// handler twice.
    /// </summary>
    private void CreateGridRefreshEvents()
    {
      this.chkPrint.CheckedChanged += new System.EventHandler(CheckBoxChanged);
      this.chkSave.CheckedChanged += new System.EventHandler(CheckBoxChanged);
      this.chkSingleAcknowledge.CheckedChanged += new System.EventHandler(CheckBoxChanged);

      this.cboAcknowledgeType.SelectedIndexChanged += new EventHandler(ComboBoxChanged);

      txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ParamNamesChanged += new EventHandler(ParamNamesChanged);
      this.txtText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
    }

    private void DeleteGridRefreshEvents()
    {
      this.chkPrint.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
      this.chkSave.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
      this.chkSingleAcknowledge.CheckedChanged -= new System.EventHandler(CheckBoxChanged);

      this.cboAcknowledgeType.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);

      txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ParamNamesChanged -= new EventHandler(ParamNamesChanged);
      this.txtText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
    }

    /// <summary>
    /// Chooses the row field by sender. Each value is checked with Global.IsInputAllowed against
    /// the row's table, using a per-field clipboard name; a refused value is replaced by
    /// e.PreviousValue.
    /// </summary>
    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl item = sender as EditControl;

      if (item != null)
      {
        if (item == this.txtName)
        {
          try
          {
            // Assigning Name can raise ConstraintException when another row already uses the name;
            // that case is handled below.
            if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmClass.Name.ClipboardName, this._alarmClass.Table, item.Value, true))
              this._alarmClass.Name = (string)item.Value;
            else
              item.Value = (string)e.PreviousValue;
          }
          catch (ConstraintException)
          {
            // Shows the message before reverting, so the rejected name is still available to build
            // the message text.
            MessageBox.Show(GTH.MessageDefinitionExists((string)item.Value), GTH.MessageDefinitionExistsCaption);
            // Istwert ist bereits in der Tabelle vorhanden. Der vorangegangene Wert wird zurückgesetzt.
            item.Value = (string)e.PreviousValue;
          }
        }
        else if (item == this.txtText)
        {
          // Unlike Name and Comment, the clipboard name for Text is obtained from the project's
          // communicator.
          if (Global.IsInputAllowed(Global.GetTextClipBoardName(this._alarmClass.Project.Communicator), this._alarmClass.Table, item.Value, true))
            this._alarmClass.Text = (string)item.Value;
          else
            item.Value = (string)e.PreviousValue;
        }
        else if (item == this.txtComment)
        {
          if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.AlarmClass.Comment.ClipboardName, this._alarmClass.Table, item.Value, true))
            this._alarmClass.Comment = (string)item.Value;
          else
            item.Value = (string)e.PreviousValue;
        }
      }
    }

    /// <summary>
    /// Only txtText carries parameter names, so changes from any other sender are ignored.
    /// </summary>
    private void ParamNamesChanged(object sender, EventArgs e)
    {
      EditControl item = sender as EditControl;

      if ((item != null) && (item == this.txtText))
        this._alarmClass.ParamNames = item.ParamNames;
    }

    /// <summary>
    /// One handler serves three boxes; the single-acknowledge box is stored in the row's SingleQuit
    /// property.
    /// </summary>
    private void CheckBoxChanged(object sender, EventArgs e)
    {
      CheckBox item = sender as CheckBox;
      if (item != null)
      {
        if (item == this.chkPrint)
          this._alarmClass.Print = item.Checked;
        else if (item == this.chkSave)
          this._alarmClass.Save = item.Checked;
        else if (item == this.chkSingleAcknowledge)
          this._alarmClass.SingleQuit = item.Checked;
      }
    }

    private void ComboBoxChanged(object sender, EventArgs e)
    {
      ComboBox item = sender as ComboBox;
      if (item != null)
      {
        // Stores the value carried by the selected item, not its index.
        _alarmClass.Acknowledge = ComboBoxItemInt32.GetComboBoxValue(item);
      }
    }

    private void TxtText_KeyUp(object sender, KeyEventArgs e)
    {
      // On each key release in txtText, the key event and the row's current name, text and
      // parameter names are passed to Global.GoToText.
      Global.GoToText(e, this._alarmClass, _alarmClass.Name, _alarmClass.Text, _alarmClass.ParamNames);
    }
    #endregion

    #region Komponenten-Designer

    /// <summary>
    /// InitializeComponent never assigns this, so it stays null and the check in Dispose skips it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private MelveLor.Development.EditControl.EditControl txtText;
    private MelveLor.Development.EditControl.EditControl txtComment;
    private MelveLor.Development.EditControl.EditControl txtName;
    private System.Windows.Forms.ComboBox cboAcknowledgeType;
    private System.Windows.Forms.Label lblAcknowledgeType;
    private System.Windows.Forms.CheckBox chkSave;
    private System.Windows.Forms.CheckBox chkPrint;
    private System.Windows.Forms.CheckBox chkSingleAcknowledge;
    private System.Windows.Forms.Button btnText;
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.Label lblComment;
    private System.Windows.Forms.Label lblName;

    /// <summary> 
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Komponenten-Designer generierter Code

    /// <summary> 
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
      this.txtName = new MelveLor.Development.EditControl.EditControl();
      this.txtText = new MelveLor.Development.EditControl.EditControl();
      this.txtComment = new MelveLor.Development.EditControl.EditControl();
      this.cboAcknowledgeType = new System.Windows.Forms.ComboBox();
      this.lblAcknowledgeType = new System.Windows.Forms.Label();
      this.chkSave = new System.Windows.Forms.CheckBox();
      this.chkPrint = new System.Windows.Forms.CheckBox();
      this.chkSingleAcknowledge = new System.Windows.Forms.CheckBox();
      this.btnText = new System.Windows.Forms.Button();
      this.lblText = new System.Windows.Forms.Label();
      this.lblComment = new System.Windows.Forms.Label();
      this.lblName = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // txtName
      // 
      this.txtName.LimitMax = 255D;
      this.txtName.Location = new System.Drawing.Point(102, 1);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(339, 20);
      this.txtName.TabIndex = 1;
      this.txtName.Text = "txtName";
      // 
      // txtText
      // 
      this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtText.LimitMax = 255D;
      this.txtText.Location = new System.Drawing.Point(102, 25);
      this.txtText.Name = "txtText";
      this.txtText.Size = new System.Drawing.Size(314, 20);
      this.txtText.TabIndex = 3;
      this.txtText.Text = "txtText";
      // 
      // txtComment
      // 
      this.txtComment.LimitMax = 255D;
      this.txtComment.Location = new System.Drawing.Point(102, 145);
      this.txtComment.Name = "txtComment";
      this.txtComment.Size = new System.Drawing.Size(339, 20);
      this.txtComment.TabIndex = 11;
      this.txtComment.Text = "txtComment";
      // 
      // cboAcknowledgeType
      // 
      this.cboAcknowledgeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboAcknowledgeType.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboAcknowledgeType.FormattingEnabled = true;
      this.cboAcknowledgeType.Location = new System.Drawing.Point(102, 49);
      this.cboAcknowledgeType.Name = "cboAcknowledgeType";
      this.cboAcknowledgeType.Size = new System.Drawing.Size(314, 21);
      this.cboAcknowledgeType.TabIndex = 6;
      // 
      // lblAcknowledgeType
      // 
      this.lblAcknowledgeType.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblAcknowledgeType.Location = new System.Drawing.Point(1, 50);
      this.lblAcknowledgeType.Name = "lblAcknowledgeType";
      this.lblAcknowledgeType.Size = new System.Drawing.Size(100, 16);
      this.lblAcknowledgeType.TabIndex = 5;
      this.lblAcknowledgeType.Text = "_Quittierung";
      this.lblAcknowledgeType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // chkSave
      // 
      this.chkSave.AutoSize = true;
      this.chkSave.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkSave.Location = new System.Drawing.Point(102, 122);
      this.chkSave.Name = "chkSave";
      this.chkSave.Size = new System.Drawing.Size(80, 17);
      this.chkSave.TabIndex = 9;
      this.chkSave.Text = "_Speichern";
      this.chkSave.UseVisualStyleBackColor = true;
      // 
      // chkPrint
      // 
      this.chkPrint.AutoSize = true;
      this.chkPrint.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkPrint.Location = new System.Drawing.Point(102, 99);
      this.chkPrint.Name = "chkPrint";
      this.chkPrint.Size = new System.Drawing.Size(73, 17);
      this.chkPrint.TabIndex = 8;
      this.chkPrint.Text = "_Drucken";
      this.chkPrint.UseVisualStyleBackColor = true;
      // 
      // chkSingleAcknowledge
      // 
      this.chkSingleAcknowledge.AutoSize = true;
      this.chkSingleAcknowledge.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkSingleAcknowledge.Location = new System.Drawing.Point(102, 76);
      this.chkSingleAcknowledge.Name = "chkSingleAcknowledge";
      this.chkSingleAcknowledge.Size = new System.Drawing.Size(127, 17);
      this.chkSingleAcknowledge.TabIndex = 7;
      this.chkSingleAcknowledge.Text = "_Einzelquittierpflichtig";
      this.chkSingleAcknowledge.UseVisualStyleBackColor = true;
      // 
      // btnText
      // 
      this.btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
      this.btnText.Location = new System.Drawing.Point(419, 24);
      this.btnText.Name = "btnText";
      this.btnText.Size = new System.Drawing.Size(22, 21);
      this.btnText.TabIndex = 4;
      this.btnText.Tag = "NO";
      // 
      // lblText
      // 
      this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblText.Location = new System.Drawing.Point(1, 26);
      this.lblText.Name = "lblText";
      this.lblText.Size = new System.Drawing.Size(100, 16);
      this.lblText.TabIndex = 2;
      this.lblText.Text = "_Text";
      this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblComment
      // 
      this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblComment.Location = new System.Drawing.Point(1, 146);
      this.lblComment.Name = "lblComment";
      this.lblComment.Size = new System.Drawing.Size(100, 16);
      this.lblComment.TabIndex = 10;
      this.lblComment.Text = "_Kommentar";
      this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblName
      // 
      this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblName.Location = new System.Drawing.Point(1, 2);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(100, 16);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "_Name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // Common
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cboAcknowledgeType);
      this.Controls.Add(this.lblAcknowledgeType);
      this.Controls.Add(this.chkSave);
      this.Controls.Add(this.chkPrint);
      this.Controls.Add(this.chkSingleAcknowledge);
      this.Controls.Add(this.btnText);
      this.Controls.Add(this.txtText);
      this.Controls.Add(this.lblText);
      this.Controls.Add(this.txtComment);
      this.Controls.Add(this.lblComment);
      this.Controls.Add(this.txtName);
      this.Controls.Add(this.lblName);
      this.Name = "Common";
      this.Size = new System.Drawing.Size(443, 167);
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
    #endregion
  }
}

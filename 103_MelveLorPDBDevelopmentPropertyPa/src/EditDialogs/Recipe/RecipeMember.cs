/*
 * Edits one RecipeMemberDataRowObject: its variable name, localized text with parameter names,
 * default value, sort index and comment. Assigning DataSource detaches the handlers, copies the
 * row's values into the edit controls and reattaches the handlers. Most text edits are checked
 * with Global.IsInputAllowed against the row's table: accepted values go into the row, and
 * rejected ones put the control back to its previous value. Two find buttons open selection
 * dialogs through the project's communicator, and each button reaches its target control through
 * its Tag. SaveData on leave calls ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection;
using MelveLor.Development.Selection.Dialogs;

using MelveLorEditControl = MelveLor.Development.EditControl.EditControl;
using MelveLorSeperator = MelveLor.Development.Seperator;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe {
public class RecipeMember : PropertyDialogBase, IPropertyDialog {
  #region Initialization etc.
  public RecipeMember()  {
    InitializeComponent();
    CreateEvents();
    // Must run after InitializeComponent, which sets each button's Tag to the string "NO"; the
    // click handlers cast Tag to EditControl, so they rely on this replacement.
    InitTagProperties();
  }
  private void CreateEvents() {
  }
  private void DeleteEvents() {
    DeleteGridRefreshEvents();
  }
  private void DisposeObjects(bool disposing) {
    if (disposing) {
      DeleteEvents();
    }
  }
  /// <summary>
  /// Recognizes only "Comment" and "Name"; other names are skipped.
  /// </summary>
  internal void SetControlsDisabled(string[] disableControls) {
    foreach (string controlName in disableControls) {
      switch(controlName) {
        case "Comment":
        txtComment.Enabled = false;
        break;
        case "Name":
        txtVariableName.Enabled = false;
        break;
      }
    }
  }
  internal void SetControlsInvisible(string[] InvisibleControls) {
    foreach (string controlName in InvisibleControls) {
      switch(controlName) {
        case "Comment":
        txtComment.Visible = false;
        break;
        case "Name":
        txtVariableName.Visible = false;
        break;
      }
    }
  }
  #endregion
  #region "Properties"
  public string Caption {
    get {
      return GetMyText("grpStandard");
    }
  }
  public object DataSource {
    set {
      _recipeMember = value as RecipeMemberDataRowObject;
      // Detaching first keeps the value assignments below from running validation and writing back
      // into the row.
      DeleteGridRefreshEvents();
      if (_recipeMember != null) {
        this.txtVariableName.Value = CGlobal.GetStringValue(_recipeMember.VarRecipe);
        this.txtText.Value = CGlobal.GetStringValue(_recipeMember.LocalizedText);
        // The parameter names travel with the text and are loaded as a separate property of the
        // same control.
        this.txtText.ParamNames = CGlobal.GetStringValue(_recipeMember.ParamNames);
        this.txtDefaultValue.Value = CGlobal.GetStringValue(_recipeMember.DefaultValue);
        this.numSortIndex.Value = _recipeMember.SortIndex;
        this.txtComment.Value = CGlobal.GetStringValue(_recipeMember.Comment);
        this.CreateGridRefreshEvents();
      }
    }
  }
  #endregion
  #region "Methods"
  public void SaveData() {
    if (_recipeMember != null) {
      _recipeMember.ApplyChanges();
    }
  }
  private void InitMe() {
  }
  private void InitTagProperties() {
    btnText.Tag = txtText;
    btnVariableName.Tag = txtVariableName;
  }
  private string GetMyText(string name) {
    return GetText(name);
  }
  /// <summary>
  /// Opens the localized-text chooser, seeded with the control's current text, parameter names and
  /// font. A null result leaves the control unchanged; otherwise both text and parameter names are
  /// replaced.
  /// </summary>
  private void btnText_Click(object sender, System.EventArgs e) {
    Button btn = (Button)sender;
    if (((btn != null) & (btn.Tag != null))) {
      EditControl ec = (EditControl)btn.Tag;
      // Goes through _recipeMember.Project, so this needs a DataSource to have been assigned.
      CommonDialogs.LocalizedTextInfo tempTextInfo = CommonDialogs.SelectLocalizedText(_recipeMember.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)ec.Value, ec.ParamNames), ec.Font);
      if (tempTextInfo != null) {
        ec.Value = tempTextInfo.Text;
        ec.ParamNames = tempTextInfo.Paramnames;
      }
    }
  }
  private void btnVariableName_Click(object sender, System.EventArgs e) {
    Button btn = (Button)sender;
    if (((btn != null) & (btn.Tag != null))) {
      EditControl ec = (EditControl)btn.Tag;
      // The selection filter is built from the project type, the database provider and the
      // member's system and node types, then seeded with the current name.
      ItemSelectionDialogSettings settings = ItemSelectionDialogFilter.GetFilter(_recipeMember.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PROVIDER_DATABASE, _recipeMember.SystemType, _recipeMember.NodeType, true, "Item");
      settings.Item = (string)ec.Value;
      ItemSelectionDialogSettings newSettings = CommonDialogs.SelectItem(_recipeMember.Project.Communicator, settings);
      if (newSettings != null) {
        // Only the chosen item name is copied back; other settings from the dialog are dropped.
        ec.Value = newSettings.Item;
      }
    }
  } 
  #endregion
  #region event bubbling on leave
  protected override void OnLeave(EventArgs e) {
    SaveData();
    base.OnLeave(e);
  }
  #endregion
  #region Additional Members
  /// <summary>
  /// All five edit controls share TextBoxChanged, which dispatches on the sender. Parameter names
  /// and the KeyUp navigation keys get their own handlers.
  /// </summary>
  private void CreateGridRefreshEvents() {
    this.txtVariableName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
    this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
    this.numSortIndex.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
    this.txtDefaultValue.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
    this.txtText.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
    this.txtText.ParamNamesChanged += new System.EventHandler(ParamNamesChanged);
    this.txtText.KeyUp += new System.Windows.Forms.KeyEventHandler(TxtText_KeyUp);
    this.txtVariableName.KeyUp += new System.Windows.Forms.KeyEventHandler(TxtVariableName_KeyUp);
  }
  private void DeleteGridRefreshEvents() {
    this.txtVariableName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
    this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
    this.numSortIndex.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
    this.txtDefaultValue.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
    this.txtText.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
    this.txtText.ParamNamesChanged -= new System.EventHandler(ParamNamesChanged);
    this.txtText.KeyUp -= new System.Windows.Forms.KeyEventHandler(TxtText_KeyUp);
    this.txtVariableName.KeyUp -= new System.Windows.Forms.KeyEventHandler(TxtVariableName_KeyUp);
  }
  /// <summary>
  /// Each text branch follows the same rule: the value is stored only if IsInputAllowed accepts it
  /// for the matching column name, and otherwise e.PreviousValue is written back into the control.
  /// </summary>
  private void TextBoxChanged(object sender, ValueChangedEventArgs e) {
    EditControl ec = sender as EditControl;
    if (ec != null) {
      if (ec == this.txtVariableName) {
        // Storing VarRecipe can raise a ConstraintException from the underlying data table; the
        // user then gets a message naming the value, and the old value is restored.
        try {
          if (Global.IsInputAllowed(PDBNamesHelper.Instance.RecipeSystem.RecipeItem.VarRecipe.ClipboardName, _recipeMember.Table, ec.Value, true)) {
            _recipeMember.VarRecipe = (string)ec.Value;
          } else {
            ec.Value = (string)e.PreviousValue;
          }
        } catch (ConstraintException) {
          MessageBox.Show(GTH.MessageDefinitionExists((string)ec.Value), GTH.MessageDefinitionExistsCaption);
          ec.Value = (string)e.PreviousValue;
        }
      } else if (ec == this.txtComment) {
        if (Global.IsInputAllowed(PDBNamesHelper.Instance.RecipeSystem.RecipeItem.Comment.ClipboardName, _recipeMember.Table, ec.Value, true)) {
          _recipeMember.Comment = (string)ec.Value;
        } else {
          ec.Value = (string)e.PreviousValue;
        }
      } else if (ec == this.txtText) {
        // The text branch gets its clipboard name from the communicator instead of a fixed
        // recipe-item name.
        if (Global.IsInputAllowed(Global.GetTextClipBoardName(_recipeMember.Project.Communicator), _recipeMember.Table, ec.Value, true)) {
          _recipeMember.LocalizedText = (string)ec.Value;
        } else {
          ec.Value = (string)e.PreviousValue;
        }
      } else if (ec == this.numSortIndex) {
        // The sort index skips the IsInputAllowed check and is stored as a number, with 0 passed
        // as the second argument.
        _recipeMember.SortIndex = CGlobal.GetNumericValue(ec.Value, 0);
      }else if (ec == this.txtDefaultValue) {
        if (Global.IsInputAllowed(PDBNamesHelper.Instance.RecipeSystem.RecipeItem.DefaultValue.ClipboardName, _recipeMember.Table, ec.Value, true)) {
          _recipeMember.DefaultValue = (string)ec.Value;
        } else {
          ec.Value = (string)e.PreviousValue;
        }
      }
    }    
   }
  /// <summary>
  /// Keeps the row's parameter names in step with the text control, apart from its Value.
  /// </summary>
  private void ParamNamesChanged(object sender, EventArgs e) {
    EditControl ec = sender as EditControl;
    if (ec != null) {
      if (ec == txtText) {
        _recipeMember.ParamNames = ec.ParamNames;
      }
    }
  }
  private void TxtVariableName_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
    Global.GoToVariable(sender, e, _recipeMember);
  }
  /// <summary>
  /// Passes the row's stored variable name, text and parameter names rather than the controls'
  /// current contents.
  /// </summary>
  private void TxtText_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
    Global.GoToText(e, _recipeMember, _recipeMember.VarRecipe, this._recipeMember.LocalizedText, this._recipeMember.ParamNames);
  }
  #endregion
  #region Local Members
  /// <summary>
  /// Null until DataSource receives a RecipeMemberDataRowObject; the handlers are attached only
  /// when it is non-null.
  /// </summary>
  private RecipeMemberDataRowObject _recipeMember = null;
  #endregion
  #region Windows Form Designer generated code
  protected override void Dispose(bool disposing) {
    if (disposing) {
      if (components != null) {
        components.Dispose();
      }
    }
    base.Dispose(disposing);
  }
  /// <summary>
  /// Lays out the controls. The text fields have LimitMax 255. The sort index is an integer within
  /// the full Int32 limits but with MaxLength 9, so typed input stays between -99999999 and
  /// 999999999.
  /// </summary>
  private void InitializeComponent() {
    this.txtVariableName = new MelveLorEditControl();
    this.txtComment = new MelveLorEditControl();
    this.lblComment = new System.Windows.Forms.Label();
    this.lblVariableName = new System.Windows.Forms.Label();
    this.btnText = new System.Windows.Forms.Button();
    this.txtText = new MelveLorEditControl();
    this.lblText = new System.Windows.Forms.Label();
    this.numSortIndex = new MelveLorEditControl();
    this.lblSortIndex = new System.Windows.Forms.Label();
    this.btnVariableName = new System.Windows.Forms.Button();
    this.txtDefaultValue = new MelveLorEditControl();
    this.lblDefaultValue = new System.Windows.Forms.Label();
    ((System.ComponentModel.ISupportInitialize)(this.txtVariableName)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.numSortIndex)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
    this.SuspendLayout();
    // 
    // txtVariableName
    // 
    this.txtVariableName.LimitMax = 255D;
    this.txtVariableName.Location = new System.Drawing.Point(112, 0);
    this.txtVariableName.Name = "txtVariableName";
    this.txtVariableName.Size = new System.Drawing.Size(372, 20);
    this.txtVariableName.TabIndex = 1;
    this.txtVariableName.Text = "txtVariableName";
    // 
    // txtComment
    // 
    this.txtComment.LimitMax = 255D;
    this.txtComment.Location = new System.Drawing.Point(112, 102);
    this.txtComment.Name = "txtComment";
    this.txtComment.Size = new System.Drawing.Size(397, 20);
    this.txtComment.TabIndex = 11;
    this.txtComment.Text = "txtComment";
    // 
    // lblComment
    // 
    this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
    this.lblComment.Location = new System.Drawing.Point(0, 103);
    this.lblComment.Name = "lblComment";
    this.lblComment.Size = new System.Drawing.Size(111, 16);
    this.lblComment.TabIndex = 10;
    this.lblComment.Text = "_Kommentar";
    this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
    // 
    // lblVariableName
    // 
    this.lblVariableName.ForeColor = System.Drawing.SystemColors.ControlText;
    this.lblVariableName.Location = new System.Drawing.Point(0, 1);
    this.lblVariableName.Name = "lblVariableName";
    this.lblVariableName.Size = new System.Drawing.Size(111, 16);
    this.lblVariableName.TabIndex = 0;
    this.lblVariableName.Text = "_Name";
    this.lblVariableName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
    // 
    // btnText
    // 
    this.btnText.Image = Gifs.Find;
    this.btnText.Location = new System.Drawing.Point(487, 25);
    this.btnText.Name = "btnText";
    this.btnText.Size = new System.Drawing.Size(22, 21);
    this.btnText.TabIndex = 5;
    this.btnText.Tag = "NO";
    this.btnText.Click += new System.EventHandler(this.btnText_Click);
    // 
    // txtText
    // 
    this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
    this.txtText.LimitMax = 255D;
    this.txtText.Location = new System.Drawing.Point(112, 25);
    this.txtText.Name = "txtText";
    this.txtText.Size = new System.Drawing.Size(372, 20);
    this.txtText.TabIndex = 4;
    this.txtText.Text = "txtText";
    // 
    // lblText
    // 
    this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
    this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
    this.lblText.Location = new System.Drawing.Point(0, 26);
    this.lblText.Name = "lblText";
    this.lblText.Size = new System.Drawing.Size(111, 16);
    this.lblText.TabIndex = 3;
    this.lblText.Text = "_Text";
    this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
    // 
    // numSortIndex
    // 
    this.numSortIndex.DataType = DataTypes.Integer;
    this.numSortIndex.LimitCheck = LimitCheckMode.MinMax;
    this.numSortIndex.LimitMax = 2147483647D;
    this.numSortIndex.LimitMin = -2147483648D;
    this.numSortIndex.Location = new System.Drawing.Point(112, 76);
    this.numSortIndex.MaxLength = 9;
    this.numSortIndex.Name = "numSortIndex";
    this.numSortIndex.Size = new System.Drawing.Size(62, 20);
    this.numSortIndex.TabIndex = 9;
    this.numSortIndex.Text = "numSortIndex";
    // 
    // lblSortIndex
    // 
    this.lblSortIndex.ForeColor = System.Drawing.SystemColors.WindowText;
    this.lblSortIndex.Location = new System.Drawing.Point(0, 77);
    this.lblSortIndex.Name = "lblSortIndex";
    this.lblSortIndex.Size = new System.Drawing.Size(111, 16);
    this.lblSortIndex.TabIndex = 8;
    this.lblSortIndex.Text = "_Sort Index";
    this.lblSortIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
    // 
    // btnVariableName
    // 
    this.btnVariableName.Image = Gifs.Find;
    this.btnVariableName.Location = new System.Drawing.Point(487, 0);
    this.btnVariableName.Name = "btnVariableName";
    this.btnVariableName.Size = new System.Drawing.Size(22, 21);
    this.btnVariableName.TabIndex = 2;
    this.btnVariableName.Tag = "NO";
    this.btnVariableName.Click += new System.EventHandler(this.btnVariableName_Click);
    // 
    // txtDefaultValue
    // 
    this.txtDefaultValue.LimitMax = 255D;
    this.txtDefaultValue.Location = new System.Drawing.Point(112, 51);
    this.txtDefaultValue.Name = "txtDefaultValue";
    this.txtDefaultValue.Size = new System.Drawing.Size(397, 20);
    this.txtDefaultValue.TabIndex = 7;
    this.txtDefaultValue.Text = "txtDefaultValue";
    // 
    // lblDefaultValue
    // 
    this.lblDefaultValue.ForeColor = System.Drawing.SystemColors.ControlText;
    this.lblDefaultValue.Location = new System.Drawing.Point(0, 52);
    this.lblDefaultValue.Name = "lblDefaultValue";
    this.lblDefaultValue.Size = new System.Drawing.Size(111, 16);
    this.lblDefaultValue.TabIndex = 6;
    this.lblDefaultValue.Text = "_Defaultvalue";
    this.lblDefaultValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
    // 
    // RecipeMember
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.txtDefaultValue);
    this.Controls.Add(this.btnVariableName);
    this.Controls.Add(this.numSortIndex);
    this.Controls.Add(this.btnText);
    this.Controls.Add(this.txtText);
    this.Controls.Add(this.txtComment);
    this.Controls.Add(this.txtVariableName);
    this.Controls.Add(this.lblDefaultValue);
    this.Controls.Add(this.lblSortIndex);
    this.Controls.Add(this.lblText);
    this.Controls.Add(this.lblComment);
    this.Controls.Add(this.lblVariableName);
    this.Name = "RecipeMember";
    this.Size = new System.Drawing.Size(509, 127);
    ((System.ComponentModel.ISupportInitialize)(this.txtVariableName)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.numSortIndex)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }
  #endregion
  private System.ComponentModel.IContainer components;
  private MelveLorEditControl txtVariableName;
  private MelveLorEditControl txtComment;
  private Label lblComment;
  private Label lblVariableName;
  private Button btnText;
  private MelveLorEditControl txtText;
  private Label lblText;
  private MelveLorEditControl numSortIndex;
  private Label lblSortIndex;
  private Button btnVariableName;
  private MelveLorEditControl txtDefaultValue;
  private Label lblDefaultValue;
}
}

/*
 * Edits a RecipeSystemConfigurationNode: the recipe file format (XML or Access), the sort mode and
 * the maximum number of concurrent orders. Assigning DataSource detaches the change handlers,
 * fills the sort-mode list once and copies the node's values into the controls, then reattaches
 * the handlers. From then on, each control change is written straight into the node. SaveData runs
 * when focus leaves the control and commits the node's pending changes through ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;





using MelveLorEditControl = MelveLor.Development.EditControl.EditControl;
using MelveLorSeperator = MelveLor.Development.Seperator;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe {
public class Configuration : PropertyDialogBase, IPropertyDialog {
  #region Initialization etc.
  public Configuration()  {
    InitializeComponent();
    CreateEvents();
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
  /// Each name is matched against the keys "xxx", "yyy" and "zzz", and unknown names are ignored;
  /// nothing here turns a disabled control back on.
  /// </summary>
  internal void SetControlsDisabled(string[] disableControls) {
    foreach (string controlName in disableControls) {
      switch(controlName) {
        case "xxx":
        numCountOfSameEntries.Enabled = false;
        break;
        case "yyy":
        rdbAccess.Enabled = false;
        break;
        case "zzz":
        rdbXml.Enabled = false;
        break;
      }
    }
  }
  /// <summary>
  /// Uses the same keys as SetControlsDisabled, but hides the control instead of disabling it.
  /// </summary>
  internal void SetControlsInvisible(string[] InvisibleControls) {
    foreach (string controlName in InvisibleControls) {
      switch(controlName) {
        case "xxx":
        numCountOfSameEntries.Visible = false;
        break;
        case "yyy":
        rdbAccess.Visible = false;
        break;
        case "zzz":
        rdbXml.Visible = false;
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
      _configuration = value as RecipeSystemConfigurationNode;
      // Handlers are removed before the controls are filled, so loading values does not write them
      // back into the node; removing a handler that is not attached does nothing, so repeated
      // assignments are fine.
      DeleteGridRefreshEvents();
      if (_configuration != null) {
        // The combo must hold its items before SelectedIndex is computed from them below.
        FillSortMode();
        numCountOfSameEntries.Value = _configuration.MaxConcurrentOrders;
        // Both buttons are set explicitly, so a FileMode that is neither value leaves both
        // unchecked.
        rdbAccess.Checked = _configuration.FileMode == RecipeFileModes.AccessDB;
        rdbXml.Checked = _configuration.FileMode == RecipeFileModes.XML;
        cboSortMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSortMode, (int)_configuration.SortMode);
        this.CreateGridRefreshEvents();
      }
    }
  }
  #endregion
  #region "Methods"
  /// <summary>
  /// Does nothing until a node has been assigned.
  /// </summary>
  public void SaveData() {
    if (_configuration != null) {
      _configuration.ApplyChanges();
    }
  }
  #endregion
  #region event bubbling on leave
  /// <summary>
  /// Leaving the control commits edits, so the user needs no separate save step.
  /// </summary>
  protected override void OnLeave(EventArgs e) {
    SaveData();
    base.OnLeave(e);
  }
  #endregion
  #region Additional Members
  private string GetMyText(string name) {
    return GetText(name);
  }
  /// <summary>
  /// Filling only an empty list keeps repeated DataSource assignments from duplicating entries; the
  /// entries come from the node's "SortMode" configuration values.
  /// </summary>
  private void FillSortMode() { 
    if (cboSortMode.Items.Count == 0) {
      ComboBoxItemInt32.FillComboBoxEnums(cboSortMode, _configuration.Configuration["SortMode"].EnumerationValues.ToArray());
    }
  }
  private void CreateGridRefreshEvents() {
    this.numCountOfSameEntries.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
    this.rdbAccess.CheckedChanged += new System.EventHandler(RadioButtonChanged);
    this.rdbXml.CheckedChanged += new System.EventHandler(RadioButtonChanged);
    this.cboSortMode.SelectedIndexChanged += new System.EventHandler(ComboBoxChanged);
  }
  private void DeleteGridRefreshEvents() {
    this.numCountOfSameEntries.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
    this.rdbAccess.CheckedChanged -= new System.EventHandler(RadioButtonChanged);
    this.rdbXml.CheckedChanged -= new System.EventHandler(RadioButtonChanged);
    this.cboSortMode.SelectedIndexChanged -= new System.EventHandler(ComboBoxChanged);
  }
  private void TextBoxChanged(object sender, ValueChangedEventArgs e) {
    EditControl ec = sender as EditControl;
    if (ec != null) {
      if (ec == this.numCountOfSameEntries) {
        _configuration.MaxConcurrentOrders = CGlobal.GetNumericValue(ec.Value, 0);
      }
    }    
   }
  /// <summary>
  /// Both radio buttons share this handler, and switching raises CheckedChanged on both, so it
  /// reads the checked state instead of the sender and may store the same mode twice.
  /// </summary>
  private void RadioButtonChanged(object sender, EventArgs e) {
    if (rdbAccess.Checked) {
      _configuration.FileMode = RecipeFileModes.AccessDB;
    } else if (rdbXml.Checked) {
      _configuration.FileMode = RecipeFileModes.XML;
    }
  }
  private void ComboBoxChanged(object sender, EventArgs e) {
    ComboBox cb = sender as ComboBox;
    if (cb != null) {
      if (cb == this.cboSortMode) {
        _configuration.SortMode = (SortMode)ComboBoxItemInt32.GetComboBoxValue(cb);
      }
    }
  }
  #endregion
  #region Local Members
  /// <summary>
  /// Stays null until DataSource receives a RecipeSystemConfigurationNode; the change handlers use
  /// it unchecked, which holds because they are attached only when it is non-null.
  /// </summary>
  private RecipeSystemConfigurationNode _configuration = null;
  #endregion
  #region Windows Form Designer generated code
  protected override void Dispose(bool disposing) {
    if (disposing) {
      if (components != null) {
        components.Dispose();
      }
    }
    // When disposing, this detaches the change handlers from the child controls.
    DisposeObjects(disposing);
    base.Dispose(disposing);
  }
  /// <summary>
  /// Lays out the controls. XML is the preselected file format, and the concurrent-orders field
  /// accepts integers up to 2147483647.
  /// </summary>
  private void InitializeComponent() {
    this.rdbAccess = new System.Windows.Forms.RadioButton();
    this.rdbXml = new System.Windows.Forms.RadioButton();
    this.numCountOfSameEntries = new MelveLorEditControl();
    this.cboSortMode = new System.Windows.Forms.ComboBox();
    this.lblFileFormat = new MelveLorSeperator();
    this.lblCountOfSameEntries = new MelveLorSeperator();
    this.lblSortMode = new MelveLorSeperator();
    ((System.ComponentModel.ISupportInitialize)(this.numCountOfSameEntries)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
    this.SuspendLayout();
    // 
    // rdbAccess
    // 
    this.rdbAccess.AutoSize = true;
    this.rdbAccess.Location = new System.Drawing.Point(167, 22);
    this.rdbAccess.Name = "rdbAccess";
    this.rdbAccess.Size = new System.Drawing.Size(85, 17);
    this.rdbAccess.TabIndex = 2;
    this.rdbAccess.Text = "_MS-Access";
    this.rdbAccess.UseVisualStyleBackColor = true;
    // 
    // rdbXml
    // 
    this.rdbXml.AutoSize = true;
    this.rdbXml.Checked = true;
    this.rdbXml.Location = new System.Drawing.Point(87, 22);
    this.rdbXml.Name = "rdbXml";
    this.rdbXml.Size = new System.Drawing.Size(53, 17);
    this.rdbXml.TabIndex = 1;
    this.rdbXml.TabStop = true;
    this.rdbXml.Text = "_XML";
    this.rdbXml.UseVisualStyleBackColor = true;
    // 
    // numCountOfSameEntries
    // 
    this.numCountOfSameEntries.DataType = DataTypes.Integer;
    this.numCountOfSameEntries.LimitCheck = LimitCheckMode.MinMax;
    this.numCountOfSameEntries.LimitMax = 2147483647D;
    this.numCountOfSameEntries.Location = new System.Drawing.Point(87, 125);
    this.numCountOfSameEntries.Name = "numCountOfSameEntries";
    this.numCountOfSameEntries.Size = new System.Drawing.Size(165, 20);
    this.numCountOfSameEntries.TabIndex = 6;
    this.numCountOfSameEntries.Text = "numCountOfSameEntries";
    // 
    // cboSortMode
    // 
    this.cboSortMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    this.cboSortMode.FormattingEnabled = true;
    this.cboSortMode.Location = new System.Drawing.Point(87, 70);
    this.cboSortMode.Name = "cboSortMode";
    this.cboSortMode.Size = new System.Drawing.Size(165, 21);
    this.cboSortMode.TabIndex = 4;
    // 
    // lblFileFormat
    // 
    this.lblFileFormat.Location = new System.Drawing.Point(3, 3);
    this.lblFileFormat.Name = "lblFileFormat";
    this.lblFileFormat.Size = new System.Drawing.Size(294, 13);
    this.lblFileFormat.TabIndex = 0;
    this.lblFileFormat.Text = "_Dateiformat";
    // 
    // lblCountOfSameEntries
    // 
    this.lblCountOfSameEntries.Location = new System.Drawing.Point(3, 106);
    this.lblCountOfSameEntries.Name = "lblCountOfSameEntries";
    this.lblCountOfSameEntries.Size = new System.Drawing.Size(294, 13);
    this.lblCountOfSameEntries.TabIndex = 5;
    this.lblCountOfSameEntries.Text = "_Anzahl gleichezeitige Aufträge";
    // 
    // lblSortMode
    // 
    this.lblSortMode.Location = new System.Drawing.Point(3, 54);
    this.lblSortMode.Name = "lblSortMode";
    this.lblSortMode.Size = new System.Drawing.Size(294, 13);
    this.lblSortMode.TabIndex = 3;
    this.lblSortMode.Text = "_Sortiermodus";
    // 
    // Configuration
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.cboSortMode);
    this.Controls.Add(this.rdbXml);
    this.Controls.Add(this.numCountOfSameEntries);
    this.Controls.Add(this.rdbAccess);
    this.Controls.Add(this.lblFileFormat);
    this.Controls.Add(this.lblCountOfSameEntries);
    this.Controls.Add(this.lblSortMode);
    this.Name = "Configuration";
    this.Size = new System.Drawing.Size(302, 145);
    ((System.ComponentModel.ISupportInitialize)(this.numCountOfSameEntries)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }
  #endregion
  private System.ComponentModel.IContainer components;
  private RadioButton rdbAccess;
  private RadioButton rdbXml;
  private MelveLorEditControl numCountOfSameEntries;
  private ComboBox cboSortMode;
  private MelveLorSeperator lblFileFormat;
  private MelveLorSeperator lblCountOfSameEntries;
  private MelveLorSeperator lblSortMode;
}
}

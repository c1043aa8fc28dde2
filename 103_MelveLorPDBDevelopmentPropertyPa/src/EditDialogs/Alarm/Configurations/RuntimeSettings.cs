/*
 * Edits three runtime settings of an alarm system configuration node: the reset of acknowledged
 * alarms, the priority of system alarms and the state-bit mode. Setting DataSource loads the
 * node's values into the controls and only then attaches the change handlers. From then on each
 * edit is written into the node immediately, and leaving the page calls SaveData to apply the
 * node's changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations
{
  public class RuntimeSettings : PropertyDialogBase, IPropertyDialog
  {
    #region Member

    /// <summary>
    /// Node being edited; null until DataSource receives an AlarmSystemConfigurationNode.
    /// </summary>
    private AlarmSystemConfigurationNode _config = null;

    #endregion

    #region Construction and destruction

    /// <summary>
    /// CreateEvents attaches nothing, so the controls write to the node only after DataSource has
    /// loaded a node.
    /// </summary>
    public RuntimeSettings()
    {
      // Initialisierungen
      InitializeComponent();
      CreateEvents();
    }

    /// <summary>
    /// When disposing is true, removes the change handlers and drops the node reference.
    /// </summary>
    private void DisposeObjects(bool disposing)
    {
      if (disposing)
      {
        // Events entfernen
        DeleteEvents();

        // Objekte löschen
        if (_config != null)
          _config = null;
      }
    }
    #endregion

    #region Events

    private void CreateEvents()
    {
    }

    private void DeleteEvents()
    {
      this.DeleteGridRefreshEvents();
    }
    #endregion

    #region Methods

    /// <summary>
    /// Only two keys are known, so chkStateBitMode and the labels cannot be hidden or disabled
    /// here; unknown keys are ignored.
    /// </summary>
    internal void SetControlsInvisible(string[] disableControls)
    {
      foreach (string control in disableControls)
      {
        switch (control)
        {
          case "SystemAlarmPriority":
            this.numSystemAlarmPriority.Visible = false;
            break;
          case "ResetAckVar":
            this.chkResetAckVar.Visible = false;
            break;
        }
      }
    }

    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (string control in disableControls)
      {
        switch (control)
        {
          case "SystemAlarmPriority":
            this.numSystemAlarmPriority.Enabled = false;
            break;
          case "ResetAckVar":
            this.chkResetAckVar.Enabled = false;
            break;
        }
      }
    }

    #endregion

    #region IPropertyDialog Members

    /// <summary>
    /// Read through GetMyText, which passes the key straight to the base class's GetText.
    /// </summary>
    public string Caption
    {
      get
      {
        return GetMyText("grpRuntimeSettings");
      }
    }

    public object DataSource
    {
      set
      {
        this._config = value as AlarmSystemConfigurationNode;
        // Handlers are removed while the controls are loaded, so filling them does not write the
        // same values back into the node; for any other value they stay removed.
        this.DeleteGridRefreshEvents();
        if (this._config != null)
        {
          // Einstellungen in den Editor übernehmen
          this.chkResetAckVar.Checked = this._config.ResetAcknowledgementVariable;
          // The priority editor is set up for Int32 values and accepts only input within its
          // limits, with at most 9 characters.
          this.numSystemAlarmPriority.Value = this._config.SystemAlarmPriority;
          this.chkStateBitMode.Checked = this._config.StateBitMode;
          
          this.CreateGridRefreshEvents();
        }
      }
    }

    /// <summary>
    /// The handlers have already written the edits into the node; this only commits them through
    /// ApplyChanges.
    /// </summary>
    public void SaveData()
    {
      if (this._config != null)
        this._config.ApplyChanges();
    }
    #endregion

    #region Own funcionality

    private string GetMyText(string name)
    {
      return GetText(name);
    }

    protected override void OnLeave(EventArgs e)
    {
      SaveData();
      base.OnLeave(e);
    }

    #endregion

    #region Event-Handler
    /// <summary>
    /// Must follow DeleteGridRefreshEvents; calling it twice in a row would write each change
    /// twice.
    /// </summary>
    private void CreateGridRefreshEvents()
    {
      this.numSystemAlarmPriority.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.chkResetAckVar.CheckedChanged += new System.EventHandler(CheckBoxChanged);
      this.chkStateBitMode.CheckedChanged += new System.EventHandler(CheckBoxChanged);
    }

    private void DeleteGridRefreshEvents()
    {
      this.numSystemAlarmPriority.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.chkResetAckVar.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
      this.chkStateBitMode.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
    }

    /// <summary>
    /// Despite its name, this handles the numeric priority editor and converts its value with
    /// CGlobal.GetNumericValue before storing it.
    /// </summary>
    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl item = sender as EditControl;

      if ((item != null) && (item == this.numSystemAlarmPriority))
      {
        this._config.SystemAlarmPriority = CGlobal.GetNumericValue(item.Value, 0);
      }
    }

    /// <summary>
    /// Each box maps to one boolean on the node; a sender that is neither box is ignored.
    /// </summary>
    private void CheckBoxChanged(object sender, EventArgs e)
    {
      CheckBox item = sender as CheckBox;
      
      if (item != null)
      {
        if (item == this.chkResetAckVar)
          this._config.ResetAcknowledgementVariable = item.Checked;
        else if (item == this.chkStateBitMode)
          this._config.StateBitMode = item.Checked;
      }
    }
    #endregion

    #region Komponenten-Designer

    /// <summary>
    /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private MelveLor.Development.EditControl.EditControl numSystemAlarmPriority;
    private MelveLor.Development.Seperator sepAlarms;
    private System.Windows.Forms.CheckBox chkResetAckVar;
    private System.Windows.Forms.Label lblSystemAlarmPriority;
    private System.Windows.Forms.CheckBox chkStateBitMode;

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
      this.sepAlarms = new MelveLor.Development.Seperator();
      this.numSystemAlarmPriority = new MelveLor.Development.EditControl.EditControl();
      this.chkResetAckVar = new System.Windows.Forms.CheckBox();
      this.lblSystemAlarmPriority = new System.Windows.Forms.Label();
      this.chkStateBitMode = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.numSystemAlarmPriority)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // sepAlarms
      // 
      this.sepAlarms.Location = new System.Drawing.Point(3, 3);
      this.sepAlarms.Name = "sepAlarms";
      this.sepAlarms.Size = new System.Drawing.Size(604, 13);
      this.sepAlarms.TabIndex = 12;
      this.sepAlarms.Text = "_Alarme";
      // 
      // numSystemAlarmPriority
      // 
      this.numSystemAlarmPriority.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
      this.numSystemAlarmPriority.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.AcceptOnlyIfInLimits;
      this.numSystemAlarmPriority.LimitMax = 2147483647D;
      this.numSystemAlarmPriority.Location = new System.Drawing.Point(139, 68);
      this.numSystemAlarmPriority.MaxLength = 9;
      this.numSystemAlarmPriority.Name = "numSystemAlarmPriority";
      this.numSystemAlarmPriority.Size = new System.Drawing.Size(73, 20);
      this.numSystemAlarmPriority.TabIndex = 14;
      this.numSystemAlarmPriority.Text = "numSystemAlarmPriority";
      // 
      // chkResetAckVar
      // 
      this.chkResetAckVar.AutoSize = true;
      this.chkResetAckVar.ForeColor = System.Drawing.SystemColors.WindowText;
      this.chkResetAckVar.Location = new System.Drawing.Point(139, 45);
      this.chkResetAckVar.Name = "chkResetAckVar";
      this.chkResetAckVar.Size = new System.Drawing.Size(196, 17);
      this.chkResetAckVar.TabIndex = 15;
      this.chkResetAckVar.Text = "_Zurücksetzen der quitierten Alarme";
      this.chkResetAckVar.UseVisualStyleBackColor = true;
      // 
      // lblSystemAlarmPriority
      // 
      this.lblSystemAlarmPriority.ForeColor = System.Drawing.SystemColors.WindowText;
      this.lblSystemAlarmPriority.Location = new System.Drawing.Point(3, 71);
      this.lblSystemAlarmPriority.Name = "lblSystemAlarmPriority";
      this.lblSystemAlarmPriority.Size = new System.Drawing.Size(134, 13);
      this.lblSystemAlarmPriority.TabIndex = 13;
      this.lblSystemAlarmPriority.Text = "_Priorität der Systemalarme";
      this.lblSystemAlarmPriority.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // chkStateBitMode
      // 
      this.chkStateBitMode.AutoSize = true;
      this.chkStateBitMode.ForeColor = System.Drawing.SystemColors.WindowText;
      this.chkStateBitMode.Location = new System.Drawing.Point(139, 22);
      this.chkStateBitMode.Name = "chkStateBitMode";
      this.chkStateBitMode.Size = new System.Drawing.Size(427, 17);
      this.chkStateBitMode.TabIndex = 16;
      this.chkStateBitMode.Text = "_Alarmsystem setzt nur 1 Bit in der zugehörigen Statusvariablen (Alarm wurde quitt" +
          "iert)";
      this.chkStateBitMode.UseVisualStyleBackColor = true;
      // 
      // RuntimeSettings
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.chkStateBitMode);
      this.Controls.Add(this.numSystemAlarmPriority);
      this.Controls.Add(this.chkResetAckVar);
      this.Controls.Add(this.lblSystemAlarmPriority);
      this.Controls.Add(this.sepAlarms);
      this.Name = "RuntimeSettings";
      this.Size = new System.Drawing.Size(610, 174);
      ((System.ComponentModel.ISupportInitialize)(this.numSystemAlarmPriority)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private enum SQLSecurityMode
    {
      UsernamePassword,
      WindowsNT
    }
    #endregion
  }
}

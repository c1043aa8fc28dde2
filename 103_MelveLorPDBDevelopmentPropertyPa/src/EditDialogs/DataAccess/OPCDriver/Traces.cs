/*
 * A property page for the trace settings of a driver channel node. Each check box, the file size
 * field and the file split combo box is bound to a config key stored in its Tag. Setting
 * DataSource reads every value through DriverHelper.Instance.ReadConfig, with defaults, and only
 * then attaches the change handlers. From then on, each handler writes just the one changed value
 * back with WriteConfig. SaveData applies the node's pending changes; it runs when the page is
 * left, and right after loading if the configuration entry count changed.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

#endregion

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
  public class Traces : PropertyDialogBase, IPropertyDialog
  {
    #region Definitions

    /// <summary>
    /// The integer values are what the combo items carry and what is written under the combo's Tag
    /// key; items are added in this order, so each item's index equals its value.
    /// </summary>
    private enum FileModus
    {
      Unlimited = 0,
      Hour = 1,
      Day = 2
    }

    #endregion

    #region Objects

    //members     
    private DRVChannelNode _drv;
    private IContainer components;
    private EditControl editControl1;

    private Label label1;
    private ComboBox cboFileModus;
    private Label lblFileModus;
    private EditControl numFileSize;
    private Label lblFileSize;
    private CheckBox chkTraceDataTracing;
    private CheckBox chkTraceListInfos;
    private CheckBox chkTraceWriteData;
    private CheckBox chkTraceSpecificAlarms;
    private CheckBox chkTraceInfo;
    private CheckBox chkTraceWindowMessages;
    private CheckBox chkTraceWriteCommand;
    private CheckBox chkTraceReadCommand;
    private CheckBox chkTraceProtocolErrors;
    private CheckBox chkTraceInternalErrors;
    private CheckBox chkTraceProtocolFunctions;
    private CheckBox chkTraceInternalFunctions;
    private CheckBox chkTraceTextsSendToSpy;
    private CheckBox chkTraceSureLogging;
    #endregion

    #region Construction

    public Traces()
    {
      InitializeComponent();
      CreateEvents();
    }

    #endregion

    #region Destruction

    /// <summary>
    /// Runs from Dispose after the designer components are released; only an explicit dispose
    /// detaches the handlers and releases the helper.
    /// </summary>
    private void DisposeObjects(bool disposing)
    {
      if (disposing)
      {
        DeleteEvents();

        DeleteManageData();
      }
    }

    private void CreateEvents()
    {
    }

    private void DeleteEvents()
    {
      DeleteGridRefreshEvents();
    }

    private string GetMyText(string name)
    {
      return GetText(name);
    }

    #endregion

    #region Standard

    /// <summary>
    /// Runs on every DataSource assignment and rebuilds the combo items before a stored value is
    /// selected into them.
    /// </summary>
    private void InitMe()
    {
      CreateManageData();

      FillFileModus();
    }

    private void FillFileModus()
    {
      cboFileModus.Items.Clear();

      ComboBoxItemInt32 item = null;

      item = new ComboBoxItemInt32(GetText(@"filemodusUnlimited"), (int)FileModus.Unlimited);
      cboFileModus.Items.Add(item);

      item = new ComboBoxItemInt32(GetText(@"filemodusHour"), (int)FileModus.Hour);
      cboFileModus.Items.Add(item);

      item = new ComboBoxItemInt32(GetText(@"filemodusDay"), (int)FileModus.Day);
      cboFileModus.Items.Add(item);

      // Unlimited is the starting selection; handlers are detached while this runs, so nothing is
      // written.
      cboFileModus.SelectedIndex = 0;
    }

    /// <summary>
    /// Only Checked gives "1"; Unchecked and Indeterminate both give "0".
    /// </summary>
    private string GetCheckBoxValue(CheckBox checkbox)
    {
      if (checkbox.CheckState == CheckState.Checked)
      {
        return "1";
      }

      return "0";
    }

    private void SetCheckBoxState(CheckBox checkbox)
    {
      bool state = false;

      // The key is the control's Tag; a missing entry reads as "0", so the box starts unchecked.
      object value = DriverHelper.Instance.ReadConfig(checkbox.Tag.ToString(), "0");

      // Only the exact text "1" checks the box; null, "0", "true" or any other value leaves it
      // unchecked.
      if (value != null &&
          value.ToString() == "1")
      {
        state = true;
      }

      checkbox.Checked = state;
    }

    #endregion

    #region Properties

    public string Caption
    {
      get {
        return GetMyText(@"grpTraces"); }
    }

    public object DataSource
    {
      set
      {        
        // Any value that is not a DRVChannelNode leaves _drv null and the setter does nothing
        // more.
        _drv = value as DRVChannelNode;
        
        if (_drv != null)
        {
          // Taken before any config reads so the count can be compared afterwards.
          int _oldCount = _drv.DriverConfiguration.Count;

          // Handlers must be off while controls are filled, otherwise every assignment below would
          // be written straight back through WriteConfig.
          DeleteGridRefreshEvents();

          InitMe();

          // A missing file size reads as "1000".
          numFileSize.Value = DriverHelper.Instance.ReadConfig(numFileSize.Tag.ToString(), "1000");
          // A missing split mode reads as "1", and a non-numeric one falls back to 1; because
          // index equals value, a stored "2" lands on the Day item at index 2.
          cboFileModus.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboFileModus,
                                                                          CGlobal.GetNumericValue(DriverHelper.Instance.ReadConfig(cboFileModus.Tag.ToString(), "1"), 1));

          // Only direct children whose exact type is CheckBox are loaded; their Tags supply the
          // keys.
          foreach (Control control in Controls)
          {
            if(control.GetType() == typeof(CheckBox))
              SetCheckBoxState((CheckBox)control);     
          }

          // Reattached only after all values are loaded, so later edits by the user are what get
          // written.
          CreateGridRefreshEvents();

          // Reading with defaults may have changed the configuration, so those changes are applied
          // right away.
          if (_oldCount != _drv.DriverConfiguration.Count)
          {
            SaveData();
          }
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Does nothing until a DRVChannelNode has been assigned through DataSource.
    /// </summary>
    public void SaveData()
    {
      if (_drv != null)
      {
        _drv.ApplyChanges();
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// Saving before base.OnLeave applies the last edits before leave handling continues.
    /// </summary>
    protected override void OnLeave(EventArgs e)
    {
      //check and save for last work
      SaveData();

      base.OnLeave(e);
    }

    /// <summary>
    /// DeleteGridRefreshEvents lists the same controls; a new bound control must be added to both.
    /// </summary>
    private void CreateGridRefreshEvents()
    {   
      chkTraceSureLogging.CheckedChanged += CheckBoxChanged;
      chkTraceTextsSendToSpy.CheckedChanged += CheckBoxChanged;
      chkTraceInternalFunctions.CheckedChanged += CheckBoxChanged;
      chkTraceProtocolFunctions.CheckedChanged += CheckBoxChanged;
      chkTraceInternalErrors.CheckedChanged += CheckBoxChanged;
      chkTraceProtocolErrors.CheckedChanged += CheckBoxChanged;
      chkTraceReadCommand.CheckedChanged += CheckBoxChanged;
      chkTraceWriteCommand.CheckedChanged += CheckBoxChanged;
      chkTraceWindowMessages.CheckedChanged += CheckBoxChanged;
      chkTraceInfo.CheckedChanged += CheckBoxChanged;
      chkTraceSpecificAlarms.CheckedChanged += CheckBoxChanged;
      chkTraceWriteData.CheckedChanged += CheckBoxChanged;
      chkTraceListInfos.CheckedChanged += CheckBoxChanged;
      chkTraceDataTracing.CheckedChanged += CheckBoxChanged;
      numFileSize.ValueChanged += TextBoxChanged;
      cboFileModus.SelectedIndexChanged += ComboBoxChanged;
    }

    private void DeleteGridRefreshEvents()
    {
      chkTraceSureLogging.CheckedChanged -= CheckBoxChanged;
      chkTraceTextsSendToSpy.CheckedChanged -= CheckBoxChanged;
      chkTraceInternalFunctions.CheckedChanged -= CheckBoxChanged;
      chkTraceProtocolFunctions.CheckedChanged -= CheckBoxChanged;
      chkTraceInternalErrors.CheckedChanged -= CheckBoxChanged;
      chkTraceProtocolErrors.CheckedChanged -= CheckBoxChanged;
      chkTraceReadCommand.CheckedChanged -= CheckBoxChanged;
      chkTraceWriteCommand.CheckedChanged -= CheckBoxChanged;
      chkTraceWindowMessages.CheckedChanged -= CheckBoxChanged;
      chkTraceInfo.CheckedChanged -= CheckBoxChanged;
      chkTraceSpecificAlarms.CheckedChanged -= CheckBoxChanged;
      chkTraceWriteData.CheckedChanged -= CheckBoxChanged;
      chkTraceListInfos.CheckedChanged -= CheckBoxChanged;
      chkTraceDataTracing.CheckedChanged -= CheckBoxChanged;
      numFileSize.ValueChanged -= TextBoxChanged;
      cboFileModus.SelectedIndexChanged -= ComboBoxChanged;
    }

    /// <summary>
    /// The stored value is the numeric form of the field, or 1000 when it isn't numeric.
    /// </summary>
    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl box = sender as EditControl;

      if (box != null && box == numFileSize)
      {
        DriverHelper.Instance.WriteConfig(numFileSize.Tag.ToString(), Convert.ToString(CGlobal.GetNumericValue(box.Value, 1000u)));
      }
    }

    private void CheckBoxChanged(object sender, EventArgs e)
    {
      CheckBox checkbox = sender as CheckBox;

      if (checkbox != null)
      {
        DriverHelper.Instance.WriteConfig(checkbox.Tag.ToString(), GetCheckBoxValue(checkbox));
      }
    }

    /// <summary>
    /// The key always comes from cboFileModus's Tag, and the value is the selected item's integer.
    /// </summary>
    private void ComboBoxChanged(object sender, EventArgs e)
    {
      ComboBox combobox = sender as ComboBox;

      if (combobox != null)
      {
        DriverHelper.Instance.WriteConfig(cboFileModus.Tag.ToString(), Convert.ToString(ComboBoxItemInt32.GetComboBoxValue(combobox)));
      }
    }

    #endregion

    #region ManageData 

    private void CreateManageData()
    {
      DriverHelper.Instance.SetDefaultValues += _manageData_SetDefaultValues;
    }

    /// <summary>
    /// Detaches from the helper first and then disposes the instance shared through
    /// DriverHelper.Instance.
    /// </summary>
    private void DeleteManageData()
    {
      if (DriverHelper.Instance != null)
      {
        DriverHelper.Instance.SetDefaultValues -= _manageData_SetDefaultValues;
        DriverHelper.Instance.Dispose();
      }
    }

    private void _manageData_SetDefaultValues(object sender, EventArgs e)
    {
     
    }

    #endregion
    
    #region Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Order matters: designer components, then this page's handlers and helper, then the base
      // control.
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      DisposeObjects(disposing);

      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
          this.editControl1 = new MelveLor.Development.EditControl.EditControl();
          this.label1 = new System.Windows.Forms.Label();
          this.cboFileModus = new System.Windows.Forms.ComboBox();
          this.lblFileModus = new System.Windows.Forms.Label();
          this.numFileSize = new MelveLor.Development.EditControl.EditControl();
          this.lblFileSize = new System.Windows.Forms.Label();
          this.chkTraceDataTracing = new System.Windows.Forms.CheckBox();
          this.chkTraceListInfos = new System.Windows.Forms.CheckBox();
          this.chkTraceWriteData = new System.Windows.Forms.CheckBox();
          this.chkTraceSpecificAlarms = new System.Windows.Forms.CheckBox();
          this.chkTraceInfo = new System.Windows.Forms.CheckBox();
          this.chkTraceWindowMessages = new System.Windows.Forms.CheckBox();
          this.chkTraceWriteCommand = new System.Windows.Forms.CheckBox();
          this.chkTraceReadCommand = new System.Windows.Forms.CheckBox();
          this.chkTraceProtocolErrors = new System.Windows.Forms.CheckBox();
          this.chkTraceInternalErrors = new System.Windows.Forms.CheckBox();
          this.chkTraceProtocolFunctions = new System.Windows.Forms.CheckBox();
          this.chkTraceInternalFunctions = new System.Windows.Forms.CheckBox();
          this.chkTraceTextsSendToSpy = new System.Windows.Forms.CheckBox();
          this.chkTraceSureLogging = new System.Windows.Forms.CheckBox();
          ((System.ComponentModel.ISupportInitialize)(this.editControl1)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.numFileSize)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
          this.SuspendLayout();
          // 
          // editControl1
          // 
          this.editControl1.Location = new System.Drawing.Point(155, 6);
          this.editControl1.Name = "editControl1";
          this.editControl1.Size = new System.Drawing.Size(185, 20);
          this.editControl1.TabIndex = 22;
          this.editControl1.Text = "editControl1";
          // 
          // label1
          // 
          this.label1.Location = new System.Drawing.Point(3, 6);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(151, 16);
          this.label1.TabIndex = 21;
          this.label1.Text = "_Aktuelle Treiberversion";
          this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
          // 
          // cboFileModus
          // 
          this.cboFileModus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.cboFileModus.FormattingEnabled = true;
          this.cboFileModus.Location = new System.Drawing.Point(269, 174);
          this.cboFileModus.Name = "cboFileModus";
          this.cboFileModus.Size = new System.Drawing.Size(201, 21);
          this.cboFileModus.TabIndex = 17;
          this.cboFileModus.Tag = "LogFileSplit";
          // 
          // lblFileModus
          // 
          this.lblFileModus.Location = new System.Drawing.Point(266, 155);
          this.lblFileModus.Name = "lblFileModus";
          this.lblFileModus.Size = new System.Drawing.Size(204, 16);
          this.lblFileModus.TabIndex = 16;
          this.lblFileModus.Text = "_Aufzeichnungsmodus bei unendlich";
          this.lblFileModus.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
          // 
          // numFileSize
          // 
          this.numFileSize.DataType = MelveLor.Development.EditControl.DataTypes.Long;
          this.numFileSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
          this.numFileSize.LimitMax = 2147483647;
          this.numFileSize.LimitMin = 1;
          this.numFileSize.Location = new System.Drawing.Point(269, 132);
          this.numFileSize.Name = "numFileSize";
          this.numFileSize.Size = new System.Drawing.Size(201, 20);
          this.numFileSize.TabIndex = 15;
          this.numFileSize.Tag = "LogFileSize";
          this.numFileSize.Text = "numFileSize";
          // 
          // lblFileSize
          // 
          this.lblFileSize.Location = new System.Drawing.Point(266, 114);
          this.lblFileSize.Name = "lblFileSize";
          this.lblFileSize.Size = new System.Drawing.Size(204, 15);
          this.lblFileSize.TabIndex = 14;
          this.lblFileSize.Text = "_Dateigröße";
          this.lblFileSize.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
          // 
          // chkTraceDataTracing
          // 
          this.chkTraceDataTracing.AutoSize = true;
          this.chkTraceDataTracing.Location = new System.Drawing.Point(269, 36);
          this.chkTraceDataTracing.Name = "chkTraceDataTracing";
          this.chkTraceDataTracing.Size = new System.Drawing.Size(111, 17);
          this.chkTraceDataTracing.TabIndex = 13;
          this.chkTraceDataTracing.Tag = "trace_level_12";
          this.chkTraceDataTracing.Text = "_Datenverfolgung";
          this.chkTraceDataTracing.UseVisualStyleBackColor = true;
          // 
          // chkTraceListInfos
          // 
          this.chkTraceListInfos.AutoSize = true;
          this.chkTraceListInfos.Location = new System.Drawing.Point(269, 18);
          this.chkTraceListInfos.Name = "chkTraceListInfos";
          this.chkTraceListInfos.Size = new System.Drawing.Size(86, 17);
          this.chkTraceListInfos.TabIndex = 12;
          this.chkTraceListInfos.Tag = "trace_level_11";
          this.chkTraceListInfos.Text = "_Listen Infos";
          this.chkTraceListInfos.UseVisualStyleBackColor = true;
          // 
          // chkTraceWriteData
          // 
          this.chkTraceWriteData.AutoSize = true;
          this.chkTraceWriteData.Location = new System.Drawing.Point(269, 0);
          this.chkTraceWriteData.Name = "chkTraceWriteData";
          this.chkTraceWriteData.Size = new System.Drawing.Size(95, 17);
          this.chkTraceWriteData.TabIndex = 11;
          this.chkTraceWriteData.Tag = "trace_level_10";
          this.chkTraceWriteData.Text = "_Schreibdaten";
          this.chkTraceWriteData.UseVisualStyleBackColor = true;
          // 
          // chkTraceSpecificAlarms
          // 
          this.chkTraceSpecificAlarms.AutoSize = true;
          this.chkTraceSpecificAlarms.Location = new System.Drawing.Point(3, 178);
          this.chkTraceSpecificAlarms.Name = "chkTraceSpecificAlarms";
          this.chkTraceSpecificAlarms.Size = new System.Drawing.Size(142, 17);
          this.chkTraceSpecificAlarms.TabIndex = 10;
          this.chkTraceSpecificAlarms.Tag = "trace_level_9";
          this.chkTraceSpecificAlarms.Text = "_Spezifische Meldungen";
          this.chkTraceSpecificAlarms.UseVisualStyleBackColor = true;
          // 
          // chkTraceInfo
          // 
          this.chkTraceInfo.AutoSize = true;
          this.chkTraceInfo.Location = new System.Drawing.Point(3, 161);
          this.chkTraceInfo.Name = "chkTraceInfo";
          this.chkTraceInfo.Size = new System.Drawing.Size(50, 17);
          this.chkTraceInfo.TabIndex = 9;
          this.chkTraceInfo.Tag = "trace_level_8";
          this.chkTraceInfo.Text = "_Info";
          this.chkTraceInfo.UseVisualStyleBackColor = true;
          // 
          // chkTraceWindowMessages
          // 
          this.chkTraceWindowMessages.AutoSize = true;
          this.chkTraceWindowMessages.Location = new System.Drawing.Point(3, 143);
          this.chkTraceWindowMessages.Name = "chkTraceWindowMessages";
          this.chkTraceWindowMessages.Size = new System.Drawing.Size(127, 17);
          this.chkTraceWindowMessages.TabIndex = 8;
          this.chkTraceWindowMessages.Tag = "trace_level_7";
          this.chkTraceWindowMessages.Text = "_Windows Messages";
          this.chkTraceWindowMessages.UseVisualStyleBackColor = true;
          // 
          // chkTraceWriteCommand
          // 
          this.chkTraceWriteCommand.AutoSize = true;
          this.chkTraceWriteCommand.Location = new System.Drawing.Point(3, 125);
          this.chkTraceWriteCommand.Name = "chkTraceWriteCommand";
          this.chkTraceWriteCommand.Size = new System.Drawing.Size(103, 17);
          this.chkTraceWriteCommand.TabIndex = 7;
          this.chkTraceWriteCommand.Tag = "trace_level_6";
          this.chkTraceWriteCommand.Text = "_Schreibbefehle";
          this.chkTraceWriteCommand.UseVisualStyleBackColor = true;
          // 
          // chkTraceReadCommand
          // 
          this.chkTraceReadCommand.AutoSize = true;
          this.chkTraceReadCommand.Location = new System.Drawing.Point(3, 107);
          this.chkTraceReadCommand.Name = "chkTraceReadCommand";
          this.chkTraceReadCommand.Size = new System.Drawing.Size(90, 17);
          this.chkTraceReadCommand.TabIndex = 6;
          this.chkTraceReadCommand.Tag = "trace_level_5";
          this.chkTraceReadCommand.Text = "_Lesebefehle";
          this.chkTraceReadCommand.UseVisualStyleBackColor = true;
          // 
          // chkTraceProtocolErrors
          // 
          this.chkTraceProtocolErrors.AutoSize = true;
          this.chkTraceProtocolErrors.Location = new System.Drawing.Point(3, 89);
          this.chkTraceProtocolErrors.Name = "chkTraceProtocolErrors";
          this.chkTraceProtocolErrors.Size = new System.Drawing.Size(103, 17);
          this.chkTraceProtocolErrors.TabIndex = 5;
          this.chkTraceProtocolErrors.Tag = "trace_level_4";
          this.chkTraceProtocolErrors.Text = "_Protokol Fehler";
          this.chkTraceProtocolErrors.UseVisualStyleBackColor = true;
          // 
          // chkTraceInternalErrors
          // 
          this.chkTraceInternalErrors.AutoSize = true;
          this.chkTraceInternalErrors.Location = new System.Drawing.Point(3, 71);
          this.chkTraceInternalErrors.Name = "chkTraceInternalErrors";
          this.chkTraceInternalErrors.Size = new System.Drawing.Size(97, 17);
          this.chkTraceInternalErrors.TabIndex = 4;
          this.chkTraceInternalErrors.Tag = "trace_level_3";
          this.chkTraceInternalErrors.Text = "_Interne Fehler";
          this.chkTraceInternalErrors.UseVisualStyleBackColor = true;
          // 
          // chkTraceProtocolFunctions
          // 
          this.chkTraceProtocolFunctions.AutoSize = true;
          this.chkTraceProtocolFunctions.Location = new System.Drawing.Point(3, 53);
          this.chkTraceProtocolFunctions.Name = "chkTraceProtocolFunctions";
          this.chkTraceProtocolFunctions.Size = new System.Drawing.Size(127, 17);
          this.chkTraceProtocolFunctions.TabIndex = 3;
          this.chkTraceProtocolFunctions.Tag = "trace_level_2";
          this.chkTraceProtocolFunctions.Text = "_Protokol Funktionen";
          this.chkTraceProtocolFunctions.UseVisualStyleBackColor = true;
          // 
          // chkTraceInternalFunctions
          // 
          this.chkTraceInternalFunctions.AutoSize = true;
          this.chkTraceInternalFunctions.Location = new System.Drawing.Point(3, 36);
          this.chkTraceInternalFunctions.Name = "chkTraceInternalFunctions";
          this.chkTraceInternalFunctions.Size = new System.Drawing.Size(121, 17);
          this.chkTraceInternalFunctions.TabIndex = 2;
          this.chkTraceInternalFunctions.Tag = "trace_level_1";
          this.chkTraceInternalFunctions.Text = "_Interne Funktionen";
          this.chkTraceInternalFunctions.UseVisualStyleBackColor = true;
          // 
          // chkTraceTextsSendToSpy
          // 
          this.chkTraceTextsSendToSpy.AutoSize = true;
          this.chkTraceTextsSendToSpy.Location = new System.Drawing.Point(3, 18);
          this.chkTraceTextsSendToSpy.Name = "chkTraceTextsSendToSpy";
          this.chkTraceTextsSendToSpy.Size = new System.Drawing.Size(164, 17);
          this.chkTraceTextsSendToSpy.TabIndex = 1;
          this.chkTraceTextsSendToSpy.Tag = "LogFileSpy";
          this.chkTraceTextsSendToSpy.Text = "_Trace Texte an Spy senden";
          this.chkTraceTextsSendToSpy.UseVisualStyleBackColor = true;
          // 
          // chkTraceSureLogging
          // 
          this.chkTraceSureLogging.AutoSize = true;
          this.chkTraceSureLogging.Location = new System.Drawing.Point(3, 0);
          this.chkTraceSureLogging.Name = "chkTraceSureLogging";
          this.chkTraceSureLogging.Size = new System.Drawing.Size(112, 17);
          this.chkTraceSureLogging.TabIndex = 0;
          this.chkTraceSureLogging.Tag = "LogFileClose";
          this.chkTraceSureLogging.Text = "_Sicheres Loggen";
          this.chkTraceSureLogging.UseVisualStyleBackColor = true;
          // 
          // Traces
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.cboFileModus);
          this.Controls.Add(this.lblFileModus);
          this.Controls.Add(this.numFileSize);
          this.Controls.Add(this.lblFileSize);
          this.Controls.Add(this.chkTraceDataTracing);
          this.Controls.Add(this.chkTraceListInfos);
          this.Controls.Add(this.chkTraceWriteData);
          this.Controls.Add(this.chkTraceSpecificAlarms);
          this.Controls.Add(this.chkTraceInfo);
          this.Controls.Add(this.chkTraceWindowMessages);
          this.Controls.Add(this.chkTraceWriteCommand);
          this.Controls.Add(this.chkTraceReadCommand);
          this.Controls.Add(this.chkTraceProtocolErrors);
          this.Controls.Add(this.chkTraceInternalErrors);
          this.Controls.Add(this.chkTraceProtocolFunctions);
          this.Controls.Add(this.chkTraceInternalFunctions);
          this.Controls.Add(this.chkTraceTextsSendToSpy);
          this.Controls.Add(this.chkTraceSureLogging);
          this.Name = "Traces";
          this.Size = new System.Drawing.Size(558, 208);
          ((System.ComponentModel.ISupportInitialize)(this.editControl1)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.numFileSize)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
          this.ResumeLayout(false);
          this.PerformLayout();

    }

    #endregion
  }
}

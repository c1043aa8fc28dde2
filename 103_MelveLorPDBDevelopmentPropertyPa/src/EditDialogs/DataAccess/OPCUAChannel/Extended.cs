/*
 * A property page that edits the extended settings of an OPC UA channel node through nine
 * checkboxes and one combo box. Assigning DataSource detaches all handlers, copies the node's
 * values into the controls, then reattaches them, so each later user edit is written to the node
 * at once. SaveData commits the edits with ApplyChanges, and it also runs whenever focus leaves
 * the page. The node's VirtualChanged event decides whether the whole page is enabled. The
 * autodetect checkbox is enabled only while single access to field elements is on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
  public class Extended : PropertyDialogBase, IPropertyDialog
	{
    /// <summary>
    /// The node being edited; it is null until DataSource receives an OPCUAChannelNode.
    /// CheckBoxChanged and ComboBoxChanged use it without a null check, which holds only because
    /// their handlers are attached after a non-null assignment.
    /// </summary>
    private OPCUAChannelNode _opc;
    private IContainer components;
    private CheckBox chkRepeatInitConnect;
    private CheckBox chkWriteSingleFieldElements;
    private CheckBox chkIgnorBadQualityValues;
    private ComboBox cboAccessStruct;
    private Label lblAccessStruct;
    private Seperator sepStructrure;
    private Seperator sepExtended;
    private CheckBox chkOnCreateMonitorItemsDoNotUseRegisterNodes;
    private CheckBox chkOnReadingWritingVariablesUseNodeId;
    private CheckBox chkSingleAccessFieldElementsWithIndexRange;
    private CheckBox chkAutodetectSingleAccessToStructureElements;
    private CheckBox chkDetermineEncodingInfoOfStructuresOnSystemStart;
    private CheckBox chkReconnectUnavailableVariables;


    #region Construction and Deconstruction

    /// <summary>
    /// No control handlers are attached here, so toggling controls before DataSource is set changes
    /// no node.
    /// </summary>
    public Extended()
		{
      InitializeComponent();
      InitTagProperties();
      CreateEvents();
    }

    private void CreateEvents()
    {
    }
    /// <summary>
    /// Called from the DataSource setter and from disposal. Removing a handler that was never
    /// attached does nothing, so calling this before any node exists, or twice, has no effect.
    /// </summary>
    private void DeleteEvents()
    {
      DeleteVirtualizationEvents();
      DeleteGridRefreshEvents();
    }

    private void DisposeObjects(bool disposing)
    {
      if (disposing)
      {
        DeleteEvents();
      }
    }

    /// <summary>
    /// Names must match exactly, including case. Unknown names are ignored, and a null array throws
    /// in foreach.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
      
      foreach (string disabledControl in disableControls)
      {
        switch (disabledControl)
        {
          case "RepeatInitConnect" :
            chkRepeatInitConnect.Enabled = false;
            break;
          case "WriteSingleFieldElements":
            chkWriteSingleFieldElements.Enabled = false;
            break;
        }
      }
    }

    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      foreach (string invisibleControl in InvisibleControls)
      {
        switch (invisibleControl)
        {
          case "RepeatInitConnect":
            chkRepeatInitConnect.Visible = false;
            break;
          case "WriteSingleFieldElements":
            chkWriteSingleFieldElements.Visible = false;
            break;
        }
      }
    }

    #endregion Construction and Deconstruction
    
    #region Public Properties

    public string Caption
    {
      // The caption is a localized text looked up under the key "grpExtended".
      get { return GetMyText("grpExtended"); }
    }

    public object DataSource 
    {
      set 
			{
        // Unhook VirtualChanged from the previous node before _opc is replaced; once reassigned,
        // the old node can no longer be unsubscribed and would keep this page alive and calling
        // back. The control handlers are removed too, so that filling the controls does not
        // raise CheckedChanged or SelectedIndexChanged and write the values straight back into
        // the node. They are reattached only after every control holds the node's values.
        DeleteEvents();

        // The "as" cast turns any other type into null. The page then keeps showing the old values
        // but has no handlers attached, and SaveData does nothing.
        _opc = value as OPCUAChannelNode;
        if (_opc != null)
        {
          CreateVirtualizationEvents();
          // The combo box must be filled before its SelectedIndex is set from the node's
          // StructureAccess.
          InitMe();

          cboAccessStruct.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboAccessStruct, _opc.StructureAccess);
          chkIgnorBadQualityValues.Checked = _opc.IgnoreBadQualityValues;
          chkRepeatInitConnect.Checked = _opc.RetryConnectingAfterInitialization;
          chkWriteSingleFieldElements.Checked = _opc.SingleAccessToFieldElements;
          chkOnCreateMonitorItemsDoNotUseRegisterNodes.Checked = _opc.OnCreateMonitorItemsDoNotUseRegisterNodes;
          chkOnReadingWritingVariablesUseNodeId.Checked = _opc.OnReadingWritingVariablesUseNodeId;
          chkSingleAccessFieldElementsWithIndexRange.Checked = _opc.SingleAccessFieldElementsWithIndexRange;
          chkAutodetectSingleAccessToStructureElements.Checked = _opc.AutodetectSingleAccessToStructureElements;
          chkDetermineEncodingInfoOfStructuresOnSystemStart.Checked = _opc.DetermineEncodingInfoOfStructuresOnSystemStart;
          chkReconnectUnavailableVariables.Checked = _opc.ReconnectUnavailableVariables;

          // This runs after the checkboxes are loaded, so the autodetect enabled state matches the
          // node's SingleAccessToFieldElements.
          ControlAutodetectSingleAccessToStructureElements();

          CreateGridRefreshEvents();
          SetVirtualStates();
				}
			}
		}

    /// <summary>
    /// The handlers have already written each edit into the node; this only commits them, and it is
    /// a no-op without a node.
    /// </summary>
    public void SaveData()
    {
      if (_opc != null)
      {
        _opc.ApplyChanges();
			}
		}

    #endregion Public Properties

    #region Private Properties

    private void InitTagProperties()
    {
    }

    private void InitMe()
    {
      FillAccessStruct();
    }

    private string GetMyText(string name)
    {
      return GetText(name);
    }

    private void FillAccessStruct()
    {
      // It is filled only once, so assigning another node does not add duplicate items. The
      // enumeration values come from the first node's "StructureAccess" configuration and are
      // reused for later nodes.
      if (cboAccessStruct.Items.Count == 0)
        MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(cboAccessStruct, _opc.Configuration["StructureAccess"].EnumerationValues.ToArray());
    }

    private void SetVirtualStates()
    {
      if (_opc != null)
      {
        // The page is disabled only when IsVirtualVisible and IsVirtual are both true. For
        // example, true/true gives Enabled false, while true/false or false/true gives Enabled
        // true.
        Enabled = !_opc.IsVirtualVisible || !_opc.IsVirtual;
      }
    }

    private void _opc_VirtualChanged(object sender, EventArgs e)
    {
      SetVirtualStates();
    }

    private void CreateVirtualizationEvents()
    {
      if (_opc != null)
      {
        _opc.VirtualChanged += new System.EventHandler(this._opc_VirtualChanged);
      }
    }  
    private void DeleteVirtualizationEvents()
    {
      if (_opc != null)
      {
        // A new delegate with the same target and method compares equal, so this removes the
        // handler added in CreateVirtualizationEvents.
        _opc.VirtualChanged -= new System.EventHandler(this._opc_VirtualChanged);
      }
    }

    #endregion Private Properties

    #region Event Handler

    /// <summary>
    /// Saving before the base call commits the edits as soon as the user moves away from the page.
    /// </summary>
    protected override void OnLeave(EventArgs e)
    {
      SaveData();
      base.OnLeave(e);
    }

    #endregion Event Handler

    #region Private Methodes

    /// <summary>
    /// These are attached only after the controls hold the node's values, so loading never writes
    /// back into the node.
    /// </summary>
    private void CreateGridRefreshEvents()
    {
      chkRepeatInitConnect.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkWriteSingleFieldElements.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkIgnorBadQualityValues.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkOnCreateMonitorItemsDoNotUseRegisterNodes.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkOnReadingWritingVariablesUseNodeId.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkSingleAccessFieldElementsWithIndexRange.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkAutodetectSingleAccessToStructureElements.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkDetermineEncodingInfoOfStructuresOnSystemStart.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkReconnectUnavailableVariables.CheckedChanged += new EventHandler(CheckBoxChanged);

      cboAccessStruct.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
    }

    private void DeleteGridRefreshEvents()
    {
      chkRepeatInitConnect.CheckedChanged -= new EventHandler(CheckBoxChanged);
      chkWriteSingleFieldElements.CheckedChanged -= new EventHandler(CheckBoxChanged);
      chkIgnorBadQualityValues.CheckedChanged -= new EventHandler(CheckBoxChanged);
      chkOnCreateMonitorItemsDoNotUseRegisterNodes.CheckedChanged -= new EventHandler(CheckBoxChanged);
      chkOnReadingWritingVariablesUseNodeId.CheckedChanged -= new EventHandler(CheckBoxChanged);
      chkSingleAccessFieldElementsWithIndexRange.CheckedChanged -= new EventHandler(CheckBoxChanged);
      chkAutodetectSingleAccessToStructureElements.CheckedChanged -= new EventHandler(CheckBoxChanged);
      chkDetermineEncodingInfoOfStructuresOnSystemStart.CheckedChanged -= new EventHandler(CheckBoxChanged);
      chkReconnectUnavailableVariables.CheckedChanged -= new EventHandler(CheckBoxChanged);

      cboAccessStruct.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
    }

    /// <summary>
    /// The sender is matched by reference, and each checkbox maps to exactly one node property. The
    /// autodetect enabled state is recomputed after every change, but only
    /// chkWriteSingleFieldElements actually affects it.
    /// </summary>
    private void CheckBoxChanged(object sender, EventArgs e)
    {
      CheckBox chk = sender as CheckBox;
      if (chk != null)
      {
        if (chk == chkRepeatInitConnect)
        {
          _opc.RetryConnectingAfterInitialization = chk.Checked;
        }
        else if (chk == chkWriteSingleFieldElements)
        {
          _opc.SingleAccessToFieldElements = chk.Checked;
        }
        else if (chk == chkIgnorBadQualityValues)
        {
          _opc.IgnoreBadQualityValues = chk.Checked;
        }
        else if (chk == chkOnCreateMonitorItemsDoNotUseRegisterNodes)
        {
          _opc.OnCreateMonitorItemsDoNotUseRegisterNodes = chk.Checked;
        }
        else if (chk == chkOnReadingWritingVariablesUseNodeId)
        {
          _opc.OnReadingWritingVariablesUseNodeId = chk.Checked;
        }
        else if (chk == chkSingleAccessFieldElementsWithIndexRange)
        {
          _opc.SingleAccessFieldElementsWithIndexRange = chk.Checked;
        }
        else if (chk == chkAutodetectSingleAccessToStructureElements)
        {
          _opc.AutodetectSingleAccessToStructureElements = chk.Checked;
        }
        else if (chk == chkDetermineEncodingInfoOfStructuresOnSystemStart)
        {
          _opc.DetermineEncodingInfoOfStructuresOnSystemStart = chk.Checked;
        }
        else if (chk == chkReconnectUnavailableVariables)
        {
          _opc.ReconnectUnavailableVariables = chk.Checked;
        }

        ControlAutodetectSingleAccessToStructureElements();
      }
    }

    private void ComboBoxChanged(object sender, EventArgs e)
    {
      ComboBox cbo = sender as ComboBox;
      if (cbo != null)
      {
        // Converts the selected item back to the Int32 that is stored in StructureAccess.
        if (cbo == cboAccessStruct)
          _opc.StructureAccess = ComboBoxItemInt32.GetComboBoxValue(cbo);
      }
    }

    private void ControlAutodetectSingleAccessToStructureElements()
    {
      // For example, unchecking chkWriteSingleFieldElements sets SingleAccessToFieldElements to
      // false, and this greys out the autodetect checkbox. That checkbox keeps its Checked state,
      // and the node keeps its AutodetectSingleAccessToStructureElements value.
      chkAutodetectSingleAccessToStructureElements.Enabled = _opc.SingleAccessToFieldElements;
    }
    #endregion Private Methodes

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
		{
      // InitializeComponent never creates components, so it stays null unless it is assigned
      // elsewhere, and the null check is needed.
      if( disposing&& (components != null) )
      {
        components.Dispose();
      }
      // Detaches the node's VirtualChanged handler so the node no longer references this disposed
      // control.
      DisposeObjects(disposing);
      base.Dispose( disposing );
		}

    /// <summary>
    /// The autodetect checkbox sits at x 118, indented under chkWriteSingleFieldElements at x 99,
    /// which shows its dependency on that option. The tab indexes follow the vertical order of the
    /// controls.
    /// </summary>
    private void InitializeComponent()
    {
      this.chkRepeatInitConnect = new System.Windows.Forms.CheckBox();
      this.chkWriteSingleFieldElements = new System.Windows.Forms.CheckBox();
      this.chkIgnorBadQualityValues = new System.Windows.Forms.CheckBox();
      this.cboAccessStruct = new System.Windows.Forms.ComboBox();
      this.lblAccessStruct = new System.Windows.Forms.Label();
      this.sepStructrure = new MelveLor.Development.Seperator();
      this.sepExtended = new MelveLor.Development.Seperator();
      this.chkOnCreateMonitorItemsDoNotUseRegisterNodes = new System.Windows.Forms.CheckBox();
      this.chkOnReadingWritingVariablesUseNodeId = new System.Windows.Forms.CheckBox();
      this.chkSingleAccessFieldElementsWithIndexRange = new System.Windows.Forms.CheckBox();
      this.chkAutodetectSingleAccessToStructureElements = new System.Windows.Forms.CheckBox();
      this.chkDetermineEncodingInfoOfStructuresOnSystemStart = new System.Windows.Forms.CheckBox();
      this.chkReconnectUnavailableVariables = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // chkRepeatInitConnect
      // 
      this.chkRepeatInitConnect.AutoSize = true;
      this.chkRepeatInitConnect.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkRepeatInitConnect.Location = new System.Drawing.Point(99, 93);
      this.chkRepeatInitConnect.Name = "chkRepeatInitConnect";
      this.chkRepeatInitConnect.Size = new System.Drawing.Size(287, 17);
      this.chkRepeatInitConnect.TabIndex = 5;
      this.chkRepeatInitConnect.Text = "_Verbindungsversuche nach Iinitialisierung wiederholen";
      this.chkRepeatInitConnect.UseVisualStyleBackColor = true;
      // 
      // chkWriteSingleFieldElements
      // 
      this.chkWriteSingleFieldElements.AutoSize = true;
      this.chkWriteSingleFieldElements.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkWriteSingleFieldElements.Location = new System.Drawing.Point(99, 15);
      this.chkWriteSingleFieldElements.Name = "chkWriteSingleFieldElements";
      this.chkWriteSingleFieldElements.Size = new System.Drawing.Size(189, 17);
      this.chkWriteSingleFieldElements.TabIndex = 1;
      this.chkWriteSingleFieldElements.Text = "_Einzelzugriff auf Strukturelemente";
      this.chkWriteSingleFieldElements.UseVisualStyleBackColor = true;
      // 
      // chkIgnorBadQualityValues
      // 
      this.chkIgnorBadQualityValues.AutoSize = true;
      this.chkIgnorBadQualityValues.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkIgnorBadQualityValues.Location = new System.Drawing.Point(99, 129);
      this.chkIgnorBadQualityValues.Name = "chkIgnorBadQualityValues";
      this.chkIgnorBadQualityValues.Size = new System.Drawing.Size(139, 17);
      this.chkIgnorBadQualityValues.TabIndex = 7;
      this.chkIgnorBadQualityValues.Text = "_IgnorBadQualityValues";
      this.chkIgnorBadQualityValues.UseVisualStyleBackColor = true;
      // 
      // cboAccessStruct
      // 
      this.cboAccessStruct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboAccessStruct.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboAccessStruct.FormattingEnabled = true;
      this.cboAccessStruct.Location = new System.Drawing.Point(99, 204);
      this.cboAccessStruct.Name = "cboAccessStruct";
      this.cboAccessStruct.Size = new System.Drawing.Size(218, 21);
      this.cboAccessStruct.TabIndex = 12;
      // 
      // lblAccessStruct
      // 
      this.lblAccessStruct.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblAccessStruct.Location = new System.Drawing.Point(3, 205);
      this.lblAccessStruct.Name = "lblAccessStruct";
      this.lblAccessStruct.Size = new System.Drawing.Size(90, 17);
      this.lblAccessStruct.TabIndex = 11;
      this.lblAccessStruct.Text = "_Strukturzugriff";
      this.lblAccessStruct.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // sepStructrure
      // 
      this.sepStructrure.Location = new System.Drawing.Point(1, 185);
      this.sepStructrure.Name = "sepStructrure";
      this.sepStructrure.Size = new System.Drawing.Size(622, 13);
      this.sepStructrure.TabIndex = 10;
      this.sepStructrure.Text = "_Strukturen";
      // 
      // sepExtended
      // 
      this.sepExtended.Location = new System.Drawing.Point(1, 0);
      this.sepExtended.Name = "sepExtended";
      this.sepExtended.Size = new System.Drawing.Size(622, 13);
      this.sepExtended.TabIndex = 0;
      this.sepExtended.Text = "_Erweitert";
      // 
      // chkOnCreateMonitorItemsDoNotUseRegisterNodes
      // 
      this.chkOnCreateMonitorItemsDoNotUseRegisterNodes.AutoSize = true;
      this.chkOnCreateMonitorItemsDoNotUseRegisterNodes.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkOnCreateMonitorItemsDoNotUseRegisterNodes.Location = new System.Drawing.Point(99, 147);
      this.chkOnCreateMonitorItemsDoNotUseRegisterNodes.Name = "chkOnCreateMonitorItemsDoNotUseRegisterNodes";
      this.chkOnCreateMonitorItemsDoNotUseRegisterNodes.Size = new System.Drawing.Size(460, 17);
      this.chkOnCreateMonitorItemsDoNotUseRegisterNodes.TabIndex = 8;
      this.chkOnCreateMonitorItemsDoNotUseRegisterNodes.Text = "_Beim Anmelden von Monitored Items in Subscriptions keine registrierten Nodes verw" +
    "enden ";
      this.chkOnCreateMonitorItemsDoNotUseRegisterNodes.UseVisualStyleBackColor = true;
      // 
      // chkOnReadingWritingVariablesUseNodeId
      // 
      this.chkOnReadingWritingVariablesUseNodeId.AutoSize = true;
      this.chkOnReadingWritingVariablesUseNodeId.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkOnReadingWritingVariablesUseNodeId.Location = new System.Drawing.Point(99, 164);
      this.chkOnReadingWritingVariablesUseNodeId.Name = "chkOnReadingWritingVariablesUseNodeId";
      this.chkOnReadingWritingVariablesUseNodeId.Size = new System.Drawing.Size(521, 17);
      this.chkOnReadingWritingVariablesUseNodeId.TabIndex = 9;
      this.chkOnReadingWritingVariablesUseNodeId.Text = "_Beim Lesen und Schreiben von Variablen die canonische NodeId verwenden, anstelle " +
    "einer registrierten";
      this.chkOnReadingWritingVariablesUseNodeId.UseVisualStyleBackColor = true;
      // 
      // chkSingleAccessFieldElementsWithIndexRange
      // 
      this.chkSingleAccessFieldElementsWithIndexRange.AutoSize = true;
      this.chkSingleAccessFieldElementsWithIndexRange.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkSingleAccessFieldElementsWithIndexRange.Location = new System.Drawing.Point(99, 57);
      this.chkSingleAccessFieldElementsWithIndexRange.Name = "chkSingleAccessFieldElementsWithIndexRange";
      this.chkSingleAccessFieldElementsWithIndexRange.Size = new System.Drawing.Size(293, 17);
      this.chkSingleAccessFieldElementsWithIndexRange.TabIndex = 3;
      this.chkSingleAccessFieldElementsWithIndexRange.Text = "_Einzelzugriff auf Feldelemente mit \'IndexRange\' Angabe";
      this.chkSingleAccessFieldElementsWithIndexRange.UseVisualStyleBackColor = true;
      // 
      // chkAutodetectSingleAccessToStructureElements
      // 
      this.chkAutodetectSingleAccessToStructureElements.AutoSize = true;
      this.chkAutodetectSingleAccessToStructureElements.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkAutodetectSingleAccessToStructureElements.Location = new System.Drawing.Point(118, 32);
      this.chkAutodetectSingleAccessToStructureElements.Name = "chkAutodetectSingleAccessToStructureElements";
      this.chkAutodetectSingleAccessToStructureElements.Size = new System.Drawing.Size(260, 17);
      this.chkAutodetectSingleAccessToStructureElements.TabIndex = 2;
      this.chkAutodetectSingleAccessToStructureElements.Text = "_Einzelzugriff auf Strukturelemente automatisieren";
      this.chkAutodetectSingleAccessToStructureElements.UseVisualStyleBackColor = true;
      // 
      // chkDetermineEncodingInfoOfStructuresOnSystemStart
      // 
      this.chkDetermineEncodingInfoOfStructuresOnSystemStart.AutoSize = true;
      this.chkDetermineEncodingInfoOfStructuresOnSystemStart.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkDetermineEncodingInfoOfStructuresOnSystemStart.Location = new System.Drawing.Point(99, 75);
      this.chkDetermineEncodingInfoOfStructuresOnSystemStart.Name = "chkDetermineEncodingInfoOfStructuresOnSystemStart";
      this.chkDetermineEncodingInfoOfStructuresOnSystemStart.Size = new System.Drawing.Size(274, 17);
      this.chkDetermineEncodingInfoOfStructuresOnSystemStart.TabIndex = 4;
      this.chkDetermineEncodingInfoOfStructuresOnSystemStart.Text = "_Encoding von Strukturen beim Systemstart ermitteln";
      this.chkDetermineEncodingInfoOfStructuresOnSystemStart.UseVisualStyleBackColor = true;
      // 
      // chkReconnectUnavailableVariables
      // 
      this.chkReconnectUnavailableVariables.AutoSize = true;
      this.chkReconnectUnavailableVariables.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkReconnectUnavailableVariables.Location = new System.Drawing.Point(99, 111);
      this.chkReconnectUnavailableVariables.Name = "chkReconnectUnavailableVariables";
      this.chkReconnectUnavailableVariables.Size = new System.Drawing.Size(184, 17);
      this.chkReconnectUnavailableVariables.TabIndex = 6;
      this.chkReconnectUnavailableVariables.Text = "_ReconnectUnavailableVariables";
      this.chkReconnectUnavailableVariables.UseVisualStyleBackColor = true;
      // 
      // Extended
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.chkReconnectUnavailableVariables);
      this.Controls.Add(this.chkAutodetectSingleAccessToStructureElements);
      this.Controls.Add(this.chkDetermineEncodingInfoOfStructuresOnSystemStart);
      this.Controls.Add(this.chkSingleAccessFieldElementsWithIndexRange);
      this.Controls.Add(this.chkOnReadingWritingVariablesUseNodeId);
      this.Controls.Add(this.chkOnCreateMonitorItemsDoNotUseRegisterNodes);
      this.Controls.Add(this.sepExtended);
      this.Controls.Add(this.cboAccessStruct);
      this.Controls.Add(this.lblAccessStruct);
      this.Controls.Add(this.sepStructrure);
      this.Controls.Add(this.chkIgnorBadQualityValues);
      this.Controls.Add(this.chkRepeatInitConnect);
      this.Controls.Add(this.chkWriteSingleFieldElements);
      this.Name = "Extended";
      this.Size = new System.Drawing.Size(630, 232);
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion Component Designer generated code
	}
}

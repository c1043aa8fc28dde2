/*
 * Edits a server project's connection settings and its optional redundant slave server, writing
 * each change straight into a ServerProjectConfigurationNode. Assigning DataSource first detaches
 * the field change handlers, then copies the node's values into the controls, then reattaches
 * them, so loading does not echo back into the node. After that, each field handler copies the
 * edited value onto the node, and SaveData, which also runs when focus leaves the control, only
 * calls ApplyChanges. The redundancy checkbox is wired once in the constructor; it enables or
 * disables the slave panel and parks the slave computer name in that field's Tag while redundancy
 * is off. The pick buttons open selection dialogs and put a non-empty result into the matching
 * field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

using SybeRen.PDB.Global.Helper;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
	public partial class ServerProjectRedundance : PropertyDialogBase, IPropertyDialog
  {
    #region Private Member

    /// <summary>
    /// The node bound through DataSource; the field handlers write into it directly. It stays null
    /// until an object of this type is assigned.
    /// </summary>
    private ServerProjectConfigurationNode _serverProject = null;
    private EditControl txtServerProjectName;
    private EditControl txtComputerName;
    private Label lblServerProjectName;
    private Label lblComputerName;
    private Button btnSelectServerProject;
    private Label lblClientPort;
    private EditControl numClientPort;
    private EditControl numServerPort;
    private Label lblServerPort;
    private Seperator sepServer;
    private CheckBox chkRedundanceServer;
    private Seperator seperator1;
    private Panel panel1;
    private CheckBox chkConnectSlaveAtStartUp;
    private EditControl numClientPortSlave;
    private EditControl numServerPortSlave;
    private Label lblClientPortSlave;
    private Label lblServerPortSlave;
    private EditControl txtComputerNameSlave;
    private Label lblComputerNameSlave;
    private Button btnSelectComputerName;
    private Button btnComputerNameSlave;

    #endregion

    #region Konstruktor

    public ServerProjectRedundance()
    {
      // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
      InitializeComponent();

      // Only the redundancy checkbox is hooked here. The field handlers are attached later, once
      // DataSource has a node, because they write into _serverProject without a null check.
      CreateEvents();
    }
    #endregion

    #region Private

    /// <summary>
    /// When disposing, detaches the checkbox handler and, through DeleteEvents, the field handlers
    /// as well.
    /// </summary>
    private void DisposeObjects(bool disposing)
    {
      if (disposing)
      {
        DeleteEvents();
      }
    }

    #region Events

    private void CreateEvents()
    {
      chkRedundanceServer.CheckedChanged += new EventHandler(chkRedundanceServer_CheckedChanged);
    }

    private void DeleteEvents()
    {
      chkRedundanceServer.CheckedChanged -= new EventHandler(chkRedundanceServer_CheckedChanged);

      DeleteGridRefreshEvents();
    }

    #endregion

    #region Interface

    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (string Control in disableControls)
      {

      }
    }

    internal void SetControlsInvisible(string[] disableControls)
    {
      foreach (string Control in disableControls)
      {

      }
    }

    #endregion

    #endregion

    #region IPropertyDialog Member

    public string Caption
    {
      get
      {
        return GetText("grpStandard");
      }
    }

    public object DataSource
    {
      set
      {
        // The as cast turns any other type into null. The field handlers are then detached before
        // any control is touched, so the assignments below are not written back. If null is
        // assigned, they stay detached and the controls keep showing the previous values.
        _serverProject = value as ServerProjectConfigurationNode;
        // Alte Events freigeben
        this.DeleteGridRefreshEvents();
        if (_serverProject != null)
        {
          // If this changes Checked, chkRedundanceServer_CheckedChanged runs, since it is attached
          // from the constructor. It writes the same flag back and may move the slave name between
          // Tag and Value, but the slave name is overwritten from the node a few lines below.
          this.chkRedundanceServer.Checked = _serverProject.IsRedundanceEnabled;

          panel1.Enabled = chkRedundanceServer.Checked;

          this.txtComputerName.Value = _serverProject.ComputerName;
          this.txtServerProjectName.Value = _serverProject.ProjectName;
          this.numClientPort.Value = _serverProject.ClientPort;
          this.numServerPort.Value = _serverProject.ServerPort;
          
          panel1.Enabled = chkRedundanceServer.Checked;

          this.txtComputerNameSlave.Value = _serverProject.ComputerNameSlave;
          this.numServerPortSlave.Value = _serverProject.ServerPortSlave;
          this.numClientPortSlave.Value = _serverProject.ClientPortSlave;
          this.chkConnectSlaveAtStartUp.Checked = _serverProject.ConnectSlaveAtStartUp;

          // Alle Events freigeben
          this.CreateGridRefreshEvents();
        }
      }
    }

    public void SaveData()
    {
      // The handlers have already copied every edit into the node, so saving only calls
      // ApplyChanges. With no node bound, it does nothing.
      if (_serverProject != null)
      {
        // Speichern der Daten

        _serverProject.ApplyChanges();
      }
    }
    #endregion

    #region Private

    #region Controls Event

    /// <summary>
    /// Every EditControl shares TextBoxChanged, which tells the fields apart by sender, while the
    /// start-up checkbox has its own handler. Keep this list paired one-to-one with
    /// DeleteGridRefreshEvents; otherwise a handler could be attached twice and run twice per edit.
    /// </summary>
    private void CreateGridRefreshEvents()
    {
      txtComputerName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
      txtServerProjectName.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
      numClientPort.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      numServerPort.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

      this.txtComputerNameSlave.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.numClientPortSlave.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.numServerPortSlave.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.chkConnectSlaveAtStartUp.CheckedChanged += new EventHandler(chkConnectSlaveAtStartUp_CheckedChanged);
    }    

    private void DeleteGridRefreshEvents()
    {
      txtComputerName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
      txtServerProjectName.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
      numClientPort.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      numServerPort.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      
      this.txtComputerNameSlave.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.numClientPortSlave.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.numServerPortSlave.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.chkConnectSlaveAtStartUp.CheckedChanged -= new EventHandler(chkConnectSlaveAtStartUp_CheckedChanged);
    }

    /// <summary>
    /// The sender check means only chkConnectSlaveAtStartUp can update ConnectSlaveAtStartUp.
    /// </summary>
    private void chkConnectSlaveAtStartUp_CheckedChanged(object sender, EventArgs e)
    {
      CheckBox edChange = sender as CheckBox;
      if (edChange != null)
      {
        if (edChange == chkConnectSlaveAtStartUp)
          _serverProject.ConnectSlaveAtStartUp = edChange.Checked;
      }

    }

    /// <summary>
    /// Maps the sending control to the node property it edits. Text fields are cast to string. Port
    /// fields go through CGlobal.GetNumericValue with a ushort second argument: 4002 for client
    /// ports and 4001 for server ports. A sender not listed here is ignored.
    /// </summary>
    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl edChange = sender as EditControl;
      if (edChange != null)
      {
        if (edChange == txtComputerName)
          this._serverProject.ComputerName = (string)edChange.Value;
        else if (edChange == txtServerProjectName)
          this._serverProject.ProjectName = (string)edChange.Value;
        else if (edChange == numClientPort)
          this._serverProject.ClientPort = CGlobal.GetNumericValue(edChange.Value, (ushort)4002);
        else if (edChange == numServerPort)
          this._serverProject.ServerPort = CGlobal.GetNumericValue(edChange.Value, (ushort)4001);
        else if (edChange == txtComputerNameSlave)
          this._serverProject.ComputerNameSlave = (string)edChange.Value;
        else if (edChange == numClientPortSlave)
          this._serverProject.ClientPortSlave = CGlobal.GetNumericValue(edChange.Value, (ushort)4002);
        else if (edChange == numServerPortSlave)
          this._serverProject.ServerPortSlave = CGlobal.GetNumericValue(edChange.Value, (ushort)4001);
      }
    }

    /// <summary>
    /// Commits the node every time focus leaves this control, not only when SaveData is called
    /// explicitly.
    /// </summary>
    protected override void OnLeave(EventArgs e)
    {
      this.SaveData();

      base.OnLeave(e);
    }

    private void btnSelectServerProject_Click(object sender, EventArgs e)
    {
      // The dialog receives "7." and the current project name. A null or empty result keeps the
      // current name.
      string result = FServerProjects.ShowDialog("7.", (string)this.txtServerProjectName.Value);
      if (string.IsNullOrEmpty(result) == false)
      {
        this.txtServerProjectName.Value = result;
      }
    }


    /// <summary>
    /// Unchecking stores the slave computer name in the field's Tag and clears the field; checking
    /// again restores it from Tag. Tag starts as the designer's empty string, so checking the box
    /// before it was ever unchecked sets the name to empty.
    /// </summary>
    private void chkRedundanceServer_CheckedChanged(object sender, EventArgs e)
    {
      if (!chkRedundanceServer.Checked)
      {
        txtComputerNameSlave.Tag = txtComputerNameSlave.Value;
        txtComputerNameSlave.Value = "";
      }
      else
        txtComputerNameSlave.Value = txtComputerNameSlave.Tag;
            
      // This handler is attached in the constructor, before any node exists, so it needs this null
      // check.
      if (this._serverProject != null)
        this._serverProject.IsRedundanceEnabled = chkRedundanceServer.Checked;

      panel1.Enabled = chkRedundanceServer.Checked;
      }

    private void btnSelectComputerName_Click(object sender, EventArgs e)
    {
      string result = FSelectComputerName.ShowDialog(txtComputerName.Value.ToString());

      // IsNullOrWhiteSpace also rejects a blank result, unlike the IsNullOrEmpty check in the
      // project picker.
      if (string.IsNullOrWhiteSpace(result) == false)
      {
        this.txtComputerName.Value = result;
      }
    }

    /// <summary>
    /// Works like btnSelectComputerName_Click, but for the slave field. Because the button sits
    /// inside panel1, it can only be used while redundancy is enabled.
    /// </summary>
    private void btnComputerNameSlave_Click(object sender, EventArgs e)
    { 
      string result = FSelectComputerName.ShowDialog(txtComputerNameSlave.Value.ToString());

      if (string.IsNullOrWhiteSpace(result) == false)
      {
        this.txtComputerNameSlave.Value = result;
      }
    }

    #endregion

    #endregion
  }
}

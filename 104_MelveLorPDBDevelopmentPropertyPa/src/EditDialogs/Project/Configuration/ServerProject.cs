/*
 * A WinForms property page for editing a ServerProjectConfigurationNode. Setting DataSource copies
 * the node's name, computer name, server project name and port into edit controls, then attaches
 * one shared ValueChanged handler to all four. That handler checks each text value; an accepted
 * value is written straight into the node, and a rejected one shows a message and puts the
 * previous value back. Leaving the page calls SaveData, which runs the node's ApplyChanges. Two
 * buttons open selection dialogs and put a non-empty result into the matching edit control.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;


using SybeRen.PDB.Global.Helper;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
  public class ServerProject : PropertyDialogBase, IPropertyDialog
  {
    /// <summary>
    /// The node being edited. It becomes null when DataSource receives any other type. In that case
    /// the controls keep their old values and no handlers are attached.
    /// </summary>
    ServerProjectConfigurationNode _serverProject;

    #region Windowscontols

    private System.ComponentModel.IContainer components;

    private EditControl txtServerProjectName;
    private EditControl txtComputerName;
    private Label lblServerProjectName;
    private Label lblComputerName;
    private Button btnSelectServerProject;
    private EditControl numServerPort;
    private Label lblServerPort;
    private Seperator sepServer;
    private Button btnSelectComputerName;
    private Seperator sepCommon;
    private EditControl txtName;
    private Label lblName;

    #endregion

    public ServerProject()
    {
      InitializeComponent();
    }

    void DisposeObjects(bool disposing)
    {
     
    }
    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (var controlName in disableControls)
      {
      }
    }

    internal void SetControlsInvisible(string[] disableControls)
    {
      foreach (var controlName in disableControls)
      {
      }
    }
    #region Properties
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
        _serverProject = value as ServerProjectConfigurationNode;
        // The handlers are removed first so the assignments below cannot reach TextBoxChanged.
        // Removing before adding also keeps exactly one subscription per control when DataSource
        // is set repeatedly.
        DeleteGridRefreshEvents();
        
        if (_serverProject != null)
        {
          txtName.Value = _serverProject.Name;
          txtComputerName.Value = _serverProject.ComputerName;
          txtServerProjectName.Value = _serverProject.ProjectName;
          numServerPort.Value = _serverProject.ServerPort;
          // The handlers are attached only for a non-null node, because TextBoxChanged writes to
          // _serverProject without a null check.
          CreateGridRefreshEvents();
        }
      }
    }
    #endregion
    #region Public Functions
    public void SaveData()
    {
      if (_serverProject != null)
      {
        _serverProject.ApplyChanges();
      }
    }

    #endregion

    #region Private Functions
    void CreateGridRefreshEvents()
    {
      txtName.ValueChanged += TextBoxChanged;
      txtComputerName.ValueChanged += TextBoxChanged;
      txtServerProjectName.ValueChanged += TextBoxChanged;
      numServerPort.ValueChanged += TextBoxChanged;
    }
    void DeleteGridRefreshEvents()
    {
      txtName.ValueChanged -= TextBoxChanged;
      txtComputerName.ValueChanged -= TextBoxChanged;
      txtServerProjectName.ValueChanged -= TextBoxChanged;
      numServerPort.ValueChanged -= TextBoxChanged;
    }
    /// <summary>
    /// Finds the field that changed by comparing the sender's reference against each control. A
    /// text value is read as a string, with null turned into "", and is checked by its matching
    /// InvalidInputs rule. Only an allowed value is cast back and stored on the node, and each
    /// branch returns so no other branch runs.
    /// </summary>
    void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl editControl = sender as EditControl;
      if (editControl != null)
      {
        if (editControl == txtName)
        {
          var result = InvalidInputs.CheckServerName(CGlobal.GetStringValue(editControl.Value, ""));
          if (!result.IsAllowed)
          {
            ShowMessage(editControl, result, e);
            return;
          }
          _serverProject.Name = (string)editControl.Value;
          return;
        }
        if (editControl == txtComputerName)
        {
          var result = InvalidInputs.CheckComputerName(CGlobal.GetStringValue(editControl.Value, ""));
          if (!result.IsAllowed)
          {
            ShowMessage(editControl, result, e);
            return;
          }
          _serverProject.ComputerName = (string)editControl.Value;
          return;
        }
        if (editControl == txtServerProjectName)
        {
          var result = InvalidInputs.CheckServerProjectName(CGlobal.GetStringValue(editControl.Value, ""));
          if (!result.IsAllowed)
          {
            ShowMessage(editControl, result, e);
            return;
          }
          _serverProject.ProjectName = (string)editControl.Value;
          return;
        }

        if (editControl == numServerPort)
        {
          // The port gets no InvalidInputs check here; the designer sets the control to Int with a
          // LimitMax of 65535. 4001 is passed as the default to GetNumericValue.
          _serverProject.ServerPort = CGlobal.GetNumericValue(editControl.Value, (ushort)4001);
        }
        

      }
    }

    /// <summary>
    /// The handler is detached while the previous value is restored. Otherwise resetting the value
    /// would go through validation again, and that could repeat.
    /// </summary>
    void ShowMessage(EditControl editControl, InvalidInputsResult result, ValueChangedEventArgs e)
    {
      MessageBox.Show(result.Information, "SybeRen. Development");

      editControl.ValueChanged -= TextBoxChanged;
      editControl.Value = e.PreviousValue;
      editControl.ValueChanged += TextBoxChanged;
    }

    /// <summary>
    /// Leaving the page commits the edits already written into the node.
    /// </summary>
    protected override void OnLeave(EventArgs e)
    {
      SaveData();
      base.OnLeave(e);
    }

    #endregion

    #region EventHandlers

    private void btnSelectServerProject_Click(object sender, EventArgs e)
    {
      string connection = MelveLor.Development.Selection.Dialogs.Project.FServerProjects.ShowDialog("7.3", (string)txtServerProjectName.Value);
      // A null or empty result leaves the current server project name unchanged.
      if (!string.IsNullOrEmpty(connection))
      {
        txtServerProjectName.Value = connection;
      }
    }

    private void btnSelectComputerName_Click(object sender, EventArgs e)
    {
      string connection = FSelectComputerName.ShowDialog(CGlobal.GetStringValue(txtComputerName.Value, ""));
      // Whitespace-only results are also ignored here, unlike the server project selection, which
      // only rejects null or empty.
      if(!string.IsNullOrWhiteSpace(connection))
      {
        txtComputerName.Value = connection;
      }
    }
    #endregion

    #region ComponentDesigner
    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerProject));
      this.txtServerProjectName = new MelveLor.Development.EditControl.EditControl();
      this.txtComputerName = new MelveLor.Development.EditControl.EditControl();
      this.lblServerProjectName = new System.Windows.Forms.Label();
      this.lblComputerName = new System.Windows.Forms.Label();
      this.btnSelectServerProject = new System.Windows.Forms.Button();
      this.numServerPort = new MelveLor.Development.EditControl.EditControl();
      this.lblServerPort = new System.Windows.Forms.Label();
      this.sepServer = new MelveLor.Development.Seperator();
      this.btnSelectComputerName = new System.Windows.Forms.Button();
      this.sepCommon = new MelveLor.Development.Seperator();
      this.txtName = new MelveLor.Development.EditControl.EditControl();
      this.lblName = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.txtServerProjectName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numServerPort)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // txtServerProjectName
      // 
      this.txtServerProjectName.LimitMax = 255D;
      this.txtServerProjectName.Location = new System.Drawing.Point(159, 60);
      this.txtServerProjectName.MaxLength = 255;
      this.txtServerProjectName.Name = "txtServerProjectName";
      this.txtServerProjectName.Size = new System.Drawing.Size(203, 20);
      this.txtServerProjectName.TabIndex = 2;
      this.txtServerProjectName.Text = "txtServerProjectName";
      // 
      // txtComputerName
      // 
      this.txtComputerName.LimitMax = 255D;
      this.txtComputerName.Location = new System.Drawing.Point(159, 87);
      this.txtComputerName.MaxLength = 255;
      this.txtComputerName.Name = "txtComputerName";
      this.txtComputerName.Size = new System.Drawing.Size(203, 20);
      this.txtComputerName.TabIndex = 5;
      this.txtComputerName.Text = "txtComputerName";
      // 
      // lblServerProjectName
      // 
      this.lblServerProjectName.Location = new System.Drawing.Point(5, 60);
      this.lblServerProjectName.Name = "lblServerProjectName";
      this.lblServerProjectName.Size = new System.Drawing.Size(152, 17);
      this.lblServerProjectName.TabIndex = 1;
      this.lblServerProjectName.Text = "_Server Projectname";
      this.lblServerProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblComputerName
      // 
      this.lblComputerName.Location = new System.Drawing.Point(4, 87);
      this.lblComputerName.Name = "lblComputerName";
      this.lblComputerName.Size = new System.Drawing.Size(153, 17);
      this.lblComputerName.TabIndex = 4;
      this.lblComputerName.Text = "Computer name/IP-Address";
      this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnSelectServerProject
      // 
      this.btnSelectServerProject.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectServerProject.Image")));
      this.btnSelectServerProject.Location = new System.Drawing.Point(366, 60);
      this.btnSelectServerProject.Name = "btnSelectServerProject";
      this.btnSelectServerProject.Size = new System.Drawing.Size(22, 21);
      this.btnSelectServerProject.TabIndex = 3;
      this.btnSelectServerProject.Tag = "NO";
      this.btnSelectServerProject.Click += new System.EventHandler(this.btnSelectServerProject_Click);
      // 
      // numServerPort
      // 
      this.numServerPort.DataType = MelveLor.Development.EditControl.DataTypes.Int;
      this.numServerPort.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.LimitMinMax;
      this.numServerPort.LimitMax = 65535D;
      this.numServerPort.Location = new System.Drawing.Point(483, 60);
      this.numServerPort.Name = "numServerPort";
      this.numServerPort.Size = new System.Drawing.Size(100, 20);
      this.numServerPort.TabIndex = 7;
      this.numServerPort.Text = "numServerPort";
      // 
      // lblServerPort
      // 
      this.lblServerPort.Location = new System.Drawing.Point(390, 61);
      this.lblServerPort.Name = "lblServerPort";
      this.lblServerPort.Size = new System.Drawing.Size(92, 17);
      this.lblServerPort.TabIndex = 6;
      this.lblServerPort.Text = "_ServerPort";
      this.lblServerPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // sepServer
      // 
      this.sepServer.Location = new System.Drawing.Point(3, 43);
      this.sepServer.Name = "sepServer";
      this.sepServer.Size = new System.Drawing.Size(601, 13);
      this.sepServer.TabIndex = 0;
      this.sepServer.TabStop = false;
      this.sepServer.Text = "_Servereinstellungen";
      // 
      // btnSelectComputerName
      // 
      this.btnSelectComputerName.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectComputerName.Image")));
      this.btnSelectComputerName.Location = new System.Drawing.Point(366, 87);
      this.btnSelectComputerName.Name = "btnSelectComputerName";
      this.btnSelectComputerName.Size = new System.Drawing.Size(22, 21);
      this.btnSelectComputerName.TabIndex = 19;
      this.btnSelectComputerName.Tag = "NO";
      this.btnSelectComputerName.Click += new System.EventHandler(this.btnSelectComputerName_Click);
      // 
      // sepCommon
      // 
      this.sepCommon.Location = new System.Drawing.Point(4, 3);
      this.sepCommon.Name = "sepCommon";
      this.sepCommon.Size = new System.Drawing.Size(601, 13);
      this.sepCommon.TabIndex = 20;
      this.sepCommon.TabStop = false;
      this.sepCommon.Text = "_Allgemein";
      // 
      // txtName
      // 
      this.txtName.LimitMax = 255D;
      this.txtName.Location = new System.Drawing.Point(159, 19);
      this.txtName.MaxLength = 255;
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(203, 20);
      this.txtName.TabIndex = 22;
      this.txtName.Text = "txtName";
      // 
      // lblName
      // 
      this.lblName.Location = new System.Drawing.Point(5, 19);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(152, 17);
      this.lblName.TabIndex = 21;
      this.lblName.Text = "Name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // ServerProject
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.txtName);
      this.Controls.Add(this.sepCommon);
      this.Controls.Add(this.btnSelectComputerName);
      this.Controls.Add(this.sepServer);
      this.Controls.Add(this.numServerPort);
      this.Controls.Add(this.txtServerProjectName);
      this.Controls.Add(this.txtComputerName);
      this.Controls.Add(this.btnSelectServerProject);
      this.Controls.Add(this.lblServerPort);
      this.Controls.Add(this.lblName);
      this.Controls.Add(this.lblComputerName);
      this.Controls.Add(this.lblServerProjectName);
      this.Name = "ServerProject";
      this.Size = new System.Drawing.Size(619, 126);
      ((System.ComponentModel.ISupportInitialize)(this.txtServerProjectName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numServerPort)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #endregion

  }
}

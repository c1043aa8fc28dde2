/*
 * Edits one OPC channel node on a property page. Setting DataSource copies the node's fields into
 * the edit controls, and only then attaches change handlers, so each later edit is written
 * straight back into the node. Name, comment and computer name are checked before they are stored,
 * and a rejected value is put back into its control. Leaving the page, or picking a different OPC
 * server, calls ApplyChanges on the node. The static DriverHelper is rebuilt over the node's OPC
 * configuration dictionary on each DataSource assignment, and it raises DriverChanged when the
 * server name changes.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.Development.Helper;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using System.ComponentModel;
using System.Data;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
  /// <summary>
  /// Zusammenfassung für Common.
  /// </summary>
  public class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
  {
    /// <summary>
    /// The channel being edited; null until DataSource receives an OPCChannelNode, and every change
    /// handler writes into it.
    /// </summary>
    OPCChannelNode _opc = null;
    private System.Windows.Forms.Label lblComputerName;
    private System.Windows.Forms.Label lblName;
    private MelveLor.Development.EditControl.EditControl txtName;
    private MelveLor.Development.EditControl.EditControl txtOPCServerName;
    private System.Windows.Forms.Label lblOPCServerName;
    private MelveLor.Development.EditControl.EditControl txtDescription;
    private System.Windows.Forms.Label lblDescription;
    private MelveLor.Development.EditControl.EditControl txtComputerName;
    private MelveLor.Development.EditControl.EditControl txtComment;
    private System.Windows.Forms.Label lblComment;
    private System.Windows.Forms.CheckBox chkEnabled;
    private System.Windows.Forms.Button btnOPCServerName;
    private MelveLor.Development.EditControl.EditControl txtSeparator;
    private System.Windows.Forms.Label lblSeparator;
    private System.Windows.Forms.Button btnBrowserProperties;
    private MelveLor.Development.EditControl.EditControl txtBrowserProperties;
    private System.Windows.Forms.Label lblBrowserProperties;
    private System.Windows.Forms.Button btnSelectBrowser;
    private MelveLor.Development.EditControl.EditControl txtBrowser;
    private System.Windows.Forms.Label lblBrowser;
    private System.Windows.Forms.CheckBox chkIsDefaultChannel;
    private System.ComponentModel.IContainer components = null;
    #region Konstruktor
    /// <summary>
    /// InitializeComponent must run first because CreateEvents attaches to the buttons it creates;
    /// field change handlers are attached later, by DataSource, not here.
    /// </summary>
    public Common()
    {
      InitializeComponent();
      InitTagProperties();
      CreateEvents();
    }
    #endregion

    private void CreateEvents()
    {
      btnOPCServerName.Click += new System.EventHandler(btnOPCServerName_Click);
      btnSelectBrowser.Click += new EventHandler(btnSelectBrowser_Click);
      btnBrowserProperties.Click += new EventHandler(btnBrowserProperties_Click);
    }
    /// <summary>
    /// Detaches the button handlers and the field handlers; reached through DisposeObjects when
    /// disposing.
    /// </summary>
    private void DeleteEvents()
    {
      btnOPCServerName.Click -= new System.EventHandler(btnOPCServerName_Click);
      btnSelectBrowser.Click -= new EventHandler(btnSelectBrowser_Click);
      btnBrowserProperties.Click -= new EventHandler(btnBrowserProperties_Click);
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
    /// Accepted keys are "ComputerName", "Name", "OPCServerName", "Separator", "Comment" and
    /// "Enabled"; any other key is ignored, so the browser, description and default-channel
    /// controls can't be disabled this way. Example: {"Name", "x"} disables only txtName.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (string s in disableControls)
      {
        switch (s)
        {
          case "ComputerName": txtComputerName.Enabled = false; break;
          case "Name": txtName.Enabled = false; break;
          case "OPCServerName": txtOPCServerName.Enabled = false; break;
          case "Separator": txtSeparator.Enabled = false; break;
          case "Comment": txtComment.Enabled = false; break;
          case "Enabled": chkEnabled.Enabled = false; break;
        }
      }
    }
    /// <summary>
    /// Uses the same keys as SetControlsDisabled but hides the control; its label and search button
    /// stay visible.
    /// </summary>
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      foreach (string s in InvisibleControls)
      {
        switch (s)
        {
          case "ComputerName": txtComputerName.Visible = false; break;
          case "Name": txtName.Visible = false; break;
          case "OPCServerName": txtOPCServerName.Visible = false; break;
          case "Separator": txtSeparator.Visible = false; break;
          case "Comment": txtComment.Visible = false; break;
          case "Enabled": chkEnabled.Visible = false; break;
        }
      }
    }
    #region CVarCaptionName
    /// <summary>
    /// Property Bezeichnung des Reiters wird zurückgegeben
    /// </summary>
    public string Caption
    {
      get
      {
        // The tab caption comes from the text resource "grpStandard" through the base class
        // GetText.
        return GetMyText("grpStandard");
      }
    }
    #endregion

    #region CVarDataSource
    /// <summary>
    /// Die Datenquelle ist in diesem Fall ein OPC-Kanal
    /// </summary>
    public object DataSource
    {
      set
      {
        // A value that is not an OPCChannelNode sets _opc to null; the controls then keep their
        // old values with no handlers attached.
        _opc = value as OPCChannelNode;
        // Handlers are detached before the controls are filled, so that loading values doesn't run
        // TextBoxChanged and write them back or validate them. This also keeps a second DataSource
        // assignment from attaching every handler twice.
        DeleteGridRefreshEvents();
        if (_opc != null)
        {
          // Replaces the shared DriverHelper with one over this channel's OPC configuration; the
          // previous instance is disposed.
          DriverHelper.CreateInstance(_opc.OpcConfiguration);
          InitMe();
          txtComputerName.Value = CGlobal.GetStringValue(_opc.ComputerName);
          txtComment.Value = CGlobal.GetStringValue(_opc.Comment);
          txtDescription.Value = CGlobal.GetStringValue(_opc.Description);
          txtName.Value = CGlobal.GetStringValue(_opc.Name);
          txtOPCServerName.Value = CGlobal.GetStringValue(_opc.OPCServerName);
          txtSeparator.Value = CGlobal.GetStringValue(_opc.Separator);
          chkEnabled.Checked = _opc.DefinitionActive;
          // The default-channel box is shown only for a virtual channel whose communicator has a
          // virtual adaptor, but its checked state is loaded in every case.
          chkIsDefaultChannel.Visible = _opc.IsVirtual && BaseService.HasVirtualAdaptor(_opc.Project.Communicator); 
          chkIsDefaultChannel.Checked = _opc.IsDefaultChannel;
          txtBrowser.Value = CGlobal.GetStringValue(_opc.Browser);
          txtBrowserProperties.Value = CGlobal.GetStringValue(_opc.BrowserProperties);
          // Attached only after all values are loaded, so from here on each edit goes to _opc.
          CreateGridRefreshEvents();
        }
      }
    }
    #endregion

    #region CFuncSaveData
    /// <summary>
    /// Speichert die Änderungen des Kanals zurück
    /// </summary>
    public void SaveData()
    {
      // Commits the edits already copied into the node; does nothing when no channel is set.
      if (_opc != null)
        _opc.ApplyChanges();
    }
    #endregion
    #region WindowsEvents
    /// <summary>
    /// Lets the user pick a device for the project and channel type. On confirmation with a device,
    /// copies its name, description and browser file into the controls; the name also goes into the
    /// browser properties field.
    /// </summary>
    private void btnOPCServerName_Click(object sender, System.EventArgs e)
    {
      FSearchDevice dlg = new FSearchDevice();
      if (dlg.ShowDialog(_opc.Project.ProjectInfo, _opc.Type, true) && dlg.DeviceProperties != null)
      {
        bool modified = false;
        // Compared before the overwrite below. Because the handlers are attached, each assignment
        // that follows runs TextBoxChanged and writes into the node.
        if (txtOPCServerName.Value.ToString() != dlg.DeviceProperties.Name)
          modified = true;
        txtOPCServerName.Value = dlg.DeviceProperties.Name;
        txtBrowserProperties.Value = dlg.DeviceProperties.Name;
        txtDescription.Value = dlg.DeviceProperties.Description;
        txtBrowser.Value = dlg.DeviceProperties.BrowserFile;
        if (modified)
        {
          // Only when the server name really changed is the configuration cleared and the changes
          // applied. DriverChanged is then raised on DriverHelper.Instance, which DataSource
          // created for this channel.
          _opc.OpcConfiguration.Clear();
          SaveData();
          DriverHelper.Instance.DriverHasChanged();
        }
      }
    }
    /// <summary>
    /// txtBrowser is read-only, so this dialog sets it; TextBoxChanged then copies the file name to
    /// the node. The using block disposes the dialog.
    /// </summary>
    private void btnSelectBrowser_Click(object sender, EventArgs e)
    {
      using (FSearchBrowser dlg = new FSearchBrowser())
        if (dlg.ShowDialog((string)null) && dlg.BrowseProperties != null)
          txtBrowser.Value = dlg.BrowseProperties.BrowserFile;
    }
    private void btnBrowserProperties_Click(object sender, EventArgs e)
    {
      // The path is DriversPath, a backslash, then the browser file name from txtBrowser. A null
      // result leaves the field unchanged.
      string properties = BrowserHelper.GetBrowserProperties(MelveLor.PDB.Helper.RaldeRenInfoHelper.RaldeRenInfo.DriversPath + @"\" + txtBrowser.Value.ToString());
      if (properties != null)
        txtBrowserProperties.Value = properties;
    }
    #endregion
    #region Privates

    private void InitTagProperties()
    {
    }
    private void InitMe()
    {
    }
    private string GetMyText(string name)
    {
      return GetText(name);
    }
    /// <summary>
    /// Leaving the page commits the edits to the node before the base handling runs.
    /// </summary>
    protected override void OnLeave(EventArgs e)
    {
      SaveData();
      base.OnLeave(e);
    }
    #endregion

    #region Ereignisse der Controls
    /// <summary>
    /// All edit controls share TextBoxChanged and both check boxes share CheckBoxChanged; those
    /// handlers branch on the sender.
    /// </summary>
    private void CreateGridRefreshEvents()
    {
      chkEnabled.CheckedChanged += new System.EventHandler(CheckBoxChanged);
      chkIsDefaultChannel.CheckedChanged += new EventHandler(CheckBoxChanged);
      txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtComputerName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtSeparator.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtDescription.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtOPCServerName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtBrowser.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtBrowserProperties.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

    }
    /// <summary>
    /// Removing with a new delegate works because delegates compare equal by target and method.
    /// Removing a handler that isn't attached does nothing, which the first DataSource assignment
    /// depends on.
    /// </summary>
    private void DeleteGridRefreshEvents()
    {
      chkEnabled.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
      chkIsDefaultChannel.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
      txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtComputerName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtSeparator.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtDescription.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtOPCServerName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtBrowser.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      txtBrowserProperties.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
    }
    /// <summary>
    /// Ändert die Werte des Kanals beim Ändern einer Textbox
    /// </summary>
    private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
    {
      // The sender is matched by reference against each field, and only the matching node property
      // is set.
      MelveLor.Development.EditControl.EditControl obj = sender as MelveLor.Development.EditControl.EditControl;
      if (obj != null)
      {
        if (obj == txtName)
        {
          try
          {
            // The name must pass the general input check against the channel table and the
            // communicator's channel-name rule. Otherwise the previous value is restored, and the
            // handler is passed so the restore can manage it.
            if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.Name.ClipboardName, _opc.Table, obj.Value, true) && BaseService.IsAllowedChannelName(_opc.Project.Communicator, obj.Value.ToString(), true))
              _opc.Name = (string)obj.Value;
            else
              Global.TrySetEditControlPreviousValue(obj, new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged), e.PreviousValue);
          }
          catch (ConstraintException)
          {
            // A ConstraintException raised while storing the name shows a message saying the
            // definition exists, then reverts the control.
            MessageBox.Show(GTH.MessageDefinitionExists((string)obj.Value), GTH.MessageDefinitionExistsCaption);
            Global.TrySetEditControlPreviousValue(obj, new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged), e.PreviousValue);
          }
        }
        else
        {
          if (obj == txtComment)
          {
            // A rejected comment is reverted by direct assignment while the handler is still
            // attached, so the handler runs again with the old value and checks it again.
            if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.Comment.ClipboardName, _opc.Table, obj.Value, true))
              _opc.Comment = (string)obj.Value;
            else obj.Value = (string)e.PreviousValue;
          }
          else
          {
            if (obj == txtComputerName)
            {
              // The computer name is reverted with the handler detached, so restoring the value
              // does not re-enter this check.
              if (!Global.IsInputAllowed("ComputerName", _opc.Table, obj.Value, true))
              {
                txtComputerName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
                txtComputerName.Value = e.PreviousValue;
                txtComputerName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
              }
              else
                _opc.ComputerName = (string)obj.Value;
            }
            else
            {
              if (obj == txtDescription)
              {
                // Description, server name, separator, browser and browser properties are stored
                // without any check. Description, separator and browser are read-only in the
                // designer, so they change through code.
                _opc.Description = (string)obj.Value;
              }
              else
              {
                if (obj == txtOPCServerName)
                {
                  _opc.OPCServerName = (string)obj.Value;
                }
                else
                  if (obj == txtSeparator)
                  {
                    _opc.Separator = (string)obj.Value;
                  }
                  else
                    if (obj == txtBrowser)
                    {
                      _opc.Browser = (string)obj.Value;
                    }
                    else
                      if (obj == txtBrowserProperties)
                      {
                        _opc.BrowserProperties = (string)obj.Value;
                      }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// chkEnabled maps to DefinitionActive and chkIsDefaultChannel maps to IsDefaultChannel.
    /// </summary>
    private void CheckBoxChanged(object sender, EventArgs e)
    {
      CheckBox cb = sender as CheckBox;
      if (cb != null)
      {
        if (cb == chkEnabled)
          _opc.DefinitionActive = cb.Checked;
        else
          if (cb == chkIsDefaultChannel)
            _opc.IsDefaultChannel = cb.Checked;
      }
    }
    #endregion

    #region Vom Komponenten-Designer generierter Code
    /// <summary>
    /// Die verwendeten Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Designer components are disposed first, then DisposeObjects detaches all handlers.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      DisposeObjects(disposing);
      base.Dispose(disposing);
    }
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblComputerName = new System.Windows.Forms.Label();
      this.lblName = new System.Windows.Forms.Label();
      this.txtName = new MelveLor.Development.EditControl.EditControl();
      this.txtOPCServerName = new MelveLor.Development.EditControl.EditControl();
      this.lblOPCServerName = new System.Windows.Forms.Label();
      this.txtDescription = new MelveLor.Development.EditControl.EditControl();
      this.lblDescription = new System.Windows.Forms.Label();
      this.txtComputerName = new MelveLor.Development.EditControl.EditControl();
      this.txtComment = new MelveLor.Development.EditControl.EditControl();
      this.lblComment = new System.Windows.Forms.Label();
      this.chkEnabled = new System.Windows.Forms.CheckBox();
      this.btnOPCServerName = new System.Windows.Forms.Button();
      this.txtSeparator = new MelveLor.Development.EditControl.EditControl();
      this.lblSeparator = new System.Windows.Forms.Label();
      this.btnBrowserProperties = new System.Windows.Forms.Button();
      this.txtBrowserProperties = new MelveLor.Development.EditControl.EditControl();
      this.lblBrowserProperties = new System.Windows.Forms.Label();
      this.btnSelectBrowser = new System.Windows.Forms.Button();
      this.txtBrowser = new MelveLor.Development.EditControl.EditControl();
      this.lblBrowser = new System.Windows.Forms.Label();
      this.chkIsDefaultChannel = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtOPCServerName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // lblComputerName
      // 
      this.lblComputerName.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblComputerName.Location = new System.Drawing.Point(3, 77);
      this.lblComputerName.Name = "lblComputerName";
      this.lblComputerName.Size = new System.Drawing.Size(121, 14);
      this.lblComputerName.TabIndex = 7;
      this.lblComputerName.Text = "_Rechnername";
      this.lblComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblName
      // 
      this.lblName.Location = new System.Drawing.Point(3, 1);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(121, 16);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "_Name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtName
      // 
      this.txtName.LimitMax = 255;
      this.txtName.Location = new System.Drawing.Point(125, 0);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(430, 20);
      this.txtName.TabIndex = 1;
      this.txtName.Text = "txtName";
      // 
      // txtOPCServerName
      // 
      this.txtOPCServerName.LimitMax = 255;
      this.txtOPCServerName.Location = new System.Drawing.Point(125, 25);
      this.txtOPCServerName.Name = "txtOPCServerName";
      this.txtOPCServerName.Size = new System.Drawing.Size(403, 20);
      this.txtOPCServerName.TabIndex = 3;
      this.txtOPCServerName.Text = "txtOPCServerName";
      // 
      // lblOPCServerName
      // 
      this.lblOPCServerName.Location = new System.Drawing.Point(3, 25);
      this.lblOPCServerName.Name = "lblOPCServerName";
      this.lblOPCServerName.Size = new System.Drawing.Size(121, 16);
      this.lblOPCServerName.TabIndex = 2;
      this.lblOPCServerName.Text = "_OPCServerName";
      this.lblOPCServerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtDescription
      // 
      this.txtDescription.LimitMax = 255;
      this.txtDescription.Location = new System.Drawing.Point(125, 50);
      this.txtDescription.Name = "txtDescription";
      this.txtDescription.ReadOnly = true;
      this.txtDescription.Size = new System.Drawing.Size(430, 20);
      this.txtDescription.TabIndex = 6;
      this.txtDescription.Text = "txtDescription";
      // 
      // lblDescription
      // 
      this.lblDescription.Location = new System.Drawing.Point(3, 51);
      this.lblDescription.Name = "lblDescription";
      this.lblDescription.Size = new System.Drawing.Size(121, 16);
      this.lblDescription.TabIndex = 5;
      this.lblDescription.Text = "_Beschreibung";
      this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtComputerName
      // 
      this.txtComputerName.LimitMax = 255;
      this.txtComputerName.Location = new System.Drawing.Point(125, 75);
      this.txtComputerName.Name = "txtComputerName";
      this.txtComputerName.Size = new System.Drawing.Size(430, 20);
      this.txtComputerName.TabIndex = 8;
      this.txtComputerName.Text = "txtComputerName";
      // 
      // txtComment
      // 
      this.txtComment.LimitMax = 255;
      this.txtComment.Location = new System.Drawing.Point(125, 175);
      this.txtComment.Name = "txtComment";
      this.txtComment.Size = new System.Drawing.Size(430, 20);
      this.txtComment.TabIndex = 14;
      this.txtComment.Text = "txtComment";
      // 
      // lblComment
      // 
      this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblComment.Location = new System.Drawing.Point(3, 177);
      this.lblComment.Name = "lblComment";
      this.lblComment.Size = new System.Drawing.Size(121, 14);
      this.lblComment.TabIndex = 13;
      this.lblComment.Text = "_Kommentar";
      this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // chkEnabled
      // 
      this.chkEnabled.AutoSize = true;
      this.chkEnabled.Location = new System.Drawing.Point(125, 200);
      this.chkEnabled.Name = "chkEnabled";
      this.chkEnabled.Size = new System.Drawing.Size(130, 17);
      this.chkEnabled.TabIndex = 15;
      this.chkEnabled.Text = "_Kommunikation aktiv";
      this.chkEnabled.UseVisualStyleBackColor = true;
      // 
      // btnOPCServerName
      // 
      this.btnOPCServerName.Image = Gifs.Find;
      this.btnOPCServerName.Location = new System.Drawing.Point(533, 25);
      this.btnOPCServerName.Name = "btnOPCServerName";
      this.btnOPCServerName.Size = new System.Drawing.Size(22, 21);
      this.btnOPCServerName.TabIndex = 4;
      this.btnOPCServerName.Tag = "NO";
      // 
      // txtSeparator
      // 
      this.txtSeparator.BackColor = System.Drawing.SystemColors.Control;
      this.txtSeparator.LimitMax = 1;
      this.txtSeparator.Location = new System.Drawing.Point(125, 150);
      this.txtSeparator.MaxLength = 1;
      this.txtSeparator.Name = "txtSeparator";
      this.txtSeparator.ReadOnly = true;
      this.txtSeparator.Size = new System.Drawing.Size(21, 20);
      this.txtSeparator.TabIndex = 12;
      this.txtSeparator.Text = "txtSeparator";
      // 
      // lblSeparator
      // 
      this.lblSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblSeparator.Location = new System.Drawing.Point(2, 153);
      this.lblSeparator.Name = "lblSeparator";
      this.lblSeparator.Size = new System.Drawing.Size(121, 14);
      this.lblSeparator.TabIndex = 11;
      this.lblSeparator.Text = "_Separatorzeichen";
      this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnBrowserProperties
      // 
      this.btnBrowserProperties.Image = Gifs.Find;
      this.btnBrowserProperties.Location = new System.Drawing.Point(533, 124);
      this.btnBrowserProperties.Name = "btnBrowserProperties";
      this.btnBrowserProperties.Size = new System.Drawing.Size(22, 21);
      this.btnBrowserProperties.TabIndex = 34;
      this.btnBrowserProperties.Tag = "NO";
      // 
      // txtBrowserProperties
      // 
      this.txtBrowserProperties.LimitMax = 255;
      this.txtBrowserProperties.Location = new System.Drawing.Point(125, 125);
      this.txtBrowserProperties.Name = "txtBrowserProperties";
      this.txtBrowserProperties.Size = new System.Drawing.Size(403, 20);
      this.txtBrowserProperties.TabIndex = 33;
      this.txtBrowserProperties.Text = "txtBrowserProperties";
      // 
      // lblBrowserProperties
      // 
      this.lblBrowserProperties.Location = new System.Drawing.Point(-5, 125);
      this.lblBrowserProperties.Name = "lblBrowserProperties";
      this.lblBrowserProperties.Size = new System.Drawing.Size(126, 16);
      this.lblBrowserProperties.TabIndex = 32;
      this.lblBrowserProperties.Text = "_Browseeigenschaften";
      this.lblBrowserProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnSelectBrowser
      // 
      this.btnSelectBrowser.Image = Gifs.Find;
      this.btnSelectBrowser.Location = new System.Drawing.Point(533, 100);
      this.btnSelectBrowser.Name = "btnSelectBrowser";
      this.btnSelectBrowser.Size = new System.Drawing.Size(22, 21);
      this.btnSelectBrowser.TabIndex = 31;
      this.btnSelectBrowser.Tag = "NO";
      // 
      // txtBrowser
      // 
      this.txtBrowser.LimitMax = 255;
      this.txtBrowser.Location = new System.Drawing.Point(125, 100);
      this.txtBrowser.Name = "txtBrowser";
      this.txtBrowser.ReadOnly = true;
      this.txtBrowser.Size = new System.Drawing.Size(403, 20);
      this.txtBrowser.TabIndex = 30;
      this.txtBrowser.Text = "txtBrowser";
      // 
      // lblBrowser
      // 
      this.lblBrowser.Location = new System.Drawing.Point(-5, 100);
      this.lblBrowser.Name = "lblBrowser";
      this.lblBrowser.Size = new System.Drawing.Size(126, 16);
      this.lblBrowser.TabIndex = 29;
      this.lblBrowser.Text = "_Browser";
      this.lblBrowser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // chkIsDefaultChannel
      // 
      this.chkIsDefaultChannel.AutoSize = true;
      this.chkIsDefaultChannel.Location = new System.Drawing.Point(374, 200);
      this.chkIsDefaultChannel.Name = "chkIsDefaultChannel";
      this.chkIsDefaultChannel.Size = new System.Drawing.Size(154, 17);
      this.chkIsDefaultChannel.TabIndex = 35;
      this.chkIsDefaultChannel.Text = "_Standardkanal im Adapter";
      this.chkIsDefaultChannel.UseVisualStyleBackColor = true;
      // 
      // Common
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.chkIsDefaultChannel);
      this.Controls.Add(this.btnBrowserProperties);
      this.Controls.Add(this.txtBrowserProperties);
      this.Controls.Add(this.lblBrowserProperties);
      this.Controls.Add(this.btnSelectBrowser);
      this.Controls.Add(this.txtBrowser);
      this.Controls.Add(this.lblBrowser);
      this.Controls.Add(this.txtSeparator);
      this.Controls.Add(this.lblSeparator);
      this.Controls.Add(this.chkEnabled);
      this.Controls.Add(this.txtComment);
      this.Controls.Add(this.lblComment);
      this.Controls.Add(this.txtComputerName);
      this.Controls.Add(this.txtDescription);
      this.Controls.Add(this.lblDescription);
      this.Controls.Add(this.txtOPCServerName);
      this.Controls.Add(this.lblOPCServerName);
      this.Controls.Add(this.txtName);
      this.Controls.Add(this.lblName);
      this.Controls.Add(this.lblComputerName);
      this.Controls.Add(this.btnOPCServerName);
      this.Name = "Common";
      this.Size = new System.Drawing.Size(558, 217);
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtOPCServerName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSeparator)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtBrowserProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtBrowser)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
  /// <summary>
  /// Wraps the OPC configuration dictionary of the current channel; a single shared instance is
  /// reached through Instance.
  /// </summary>
  class DriverHelper : IDisposable
  {
    MelveLor.PDB.Collections.ConfigEntryDictionary _configEntryDictionary = null;
    /// <summary>
    /// Check box states are stored as strings: "-1" for checked and "0" otherwise.
    /// </summary>
    const string CheckBoxActiv = "-1";
    const string CheckBoxInActiv = "0";
    private static DriverHelper _instance;
    private DriverHelper(MelveLor.PDB.Collections.ConfigEntryDictionary configEntryDictionary)
    {
      _configEntryDictionary = configEntryDictionary;
    }
    #region IDisposable Member
    public void Dispose()
    {
      _configEntryDictionary = null;
      // Clears the shared slot, so Instance returns null until CreateInstance runs again.
      _instance = null;
    }
    #endregion
    #region Public Properties
    public static DriverHelper Instance
    {
      get
      {
        return _instance;
      }
    }
    #endregion
    #region Public Functions
    public static void CreateInstance(MelveLor.PDB.Collections.ConfigEntryDictionary configEntryDictionary)
    {
      // The old instance is disposed before it is replaced. Handlers attached to its events are
      // not carried over to the new instance.
      if (_instance != null)
        _instance.Dispose();
      _instance = new DriverHelper(configEntryDictionary);
    }
    public void WriteConfig(string name, object value)
    {
      try
      {
        // The indexer adds or replaces the entry; any exception is swallowed, so a failed write is
        // silent.
        _configEntryDictionary[name] = value;
      }
      catch (Exception)
      {
        // Schlucken, kommt eigentlich nicht vor
      }
    }
    public object ReadConfig(string name, object defaultvalue)
    {
      object ret = null;
      // Reading a missing key writes the default into the dictionary and returns it. Example:
      // ReadConfig("K", "0") on an empty dictionary stores "0" under "K".
      if (_configEntryDictionary.ContainsKey(name))
        ret = _configEntryDictionary[name];
      else
      {
        WriteConfig(name, defaultvalue);
        ret = defaultvalue;
      }
      return ret;
    }
    public void DeleteConfig(string name)
    {
      try
      {
        // Removes the entry only if it is present; exceptions are swallowed.
        if (_configEntryDictionary.ContainsKey(name))
          _configEntryDictionary.Remove(name);
      }
      catch (Exception)
      {
        // Schlucken, kommt eigentlich nicht vor
      }
    }
    public event EventHandler SetDefaultValues;
    /// <summary>
    /// Raises SetDefaultValues with empty arguments when any handler is attached.
    /// </summary>
    public void TryToSetDefaultValues()
    {
      if (SetDefaultValues != null)
        SetDefaultValues(this, EventArgs.Empty);
    }
    public event EventHandler DriverChanged;
    public void DriverHasChanged()
    {
      if (DriverChanged != null)
        DriverChanged(this, EventArgs.Empty);
    }

    public string GetCheckBoxValue(CheckBox checkbox)
    {
      // Only CheckState.Checked yields "-1"; Unchecked and Indeterminate both yield "0".
      if (checkbox.CheckState == CheckState.Checked)
        return CheckBoxActiv;
      else
        return CheckBoxInActiv;
    }
    public void SetCheckBoxState(CheckBox checkbox, bool defaultValue)
    {
      bool bActiv = false;
      string a = CheckBoxInActiv;
      if (defaultValue)
        a = CheckBoxActiv;
      // The config key is the check box's Tag as a string, so Tag must be non-null. This reads
      // through _instance rather than this. A missing key gets the default written. Example:
      // defaultValue true on an empty dictionary stores "-1" and checks the box. Any stored value
      // other than "-1" leaves it unchecked.
      object o1 = _instance.ReadConfig(checkbox.Tag.ToString(), a);
      if (o1 != null)
      {
        if (o1.ToString() == CheckBoxActiv)
          bActiv = true;
      }
      checkbox.Checked = bActiv;
    }
    #endregion
  }
}

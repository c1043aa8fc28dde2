/*
 * A WinForms property page that edits a ServerProjectsConfigurationNode: a multiserver flag, a
 * flag for using the default server name as a prefix, and two server-name choices. Assigning
 * DataSource first detaches the change handlers, fills the two lists from the node's
 * configuration, copies the node's values into the controls and then reattaches the handlers.
 * After that, each checkbox or list change is written straight into the node. The node's
 * ApplyChanges runs when focus leaves the page. The multiserver checkbox also enables or disables
 * the panel that holds the other controls.
 */
using System;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Server
{
  public class ServerProjects : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
  {
    #region funields
    /// <summary>
    /// Node being edited. It stays null until DataSource receives a
    /// ServerProjectsConfigurationNode, and every change handler dereferences it.
    /// </summary>
    private MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectsConfigurationNode _client = null;
    #endregion funields
    #region construction destruction
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.CheckBox chkMultiServer;
    private MelveLor.Development.Seperator sepMultiServer;
    private System.Windows.Forms.Panel panMultiServer;
    private System.Windows.Forms.Label lblUserServerName;
    private System.Windows.Forms.ComboBox cboUserServerName;
    private System.Windows.Forms.Label lblDefaultserver;
    private System.Windows.Forms.ComboBox cboDefaultServer;
    private MelveLor.Development.Seperator sepCentralUserManagement;
    private System.Windows.Forms.CheckBox chkUseDefaultServerNameAsPrefix;


    /// <summary>
    /// No change handlers are attached here, because they need _client; DataSource attaches them
    /// once a node is set.
    /// </summary>
    public ServerProjects()
    {
      InitializeComponent();
      CreateEvents();
    }

    /// <summary>
    /// Dispose des Objektes
    /// </summary>
    /// <param name="disposing"></param>
    void DisposeObjects(bool disposing)
    {
      if (disposing)
      {
        DeleteEvents();
      }
    }

    #endregion construction destruction
    #region events
    void CreateEvents()
    {
    }
    void DeleteEvents()
    {
      DeleteGridRefreshEvents();
    }
    /// <summary>
    /// Each list is filled only while it is empty. If DataSource is set again on a list that
    /// already holds 3 entries, the values are not appended a second time.
    /// </summary>
    void FillComboBoxes()
    {
      if (cboDefaultServer.Items.Count == 0)
      {
        MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(cboDefaultServer, _client.Configuration["DefaultServerName"].EnumerationValues.ToArray());
      }

      if (cboUserServerName.Items.Count == 0)
      {
        MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(cboUserServerName, _client.Configuration["UserServerName"].EnumerationValues.ToArray());
      }

    }
    #endregion events
    #region methods
    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (string s in disableControls)
      {
      }
    }
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      foreach (string s in InvisibleControls)
      {
      }

    }
    #endregion methods
    #region properties
    public string Caption
    {
      get { return GetMyText("grpStandard"); }
    }
    /// <summary>
    /// Any value that is not a ServerProjectsConfigurationNode leaves _client null. The handlers
    /// then stay detached and the controls keep what they last showed.
    /// </summary>
    public object DataSource
    {
      set
      {
        _client = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectsConfigurationNode;
        // Handlers are removed before loading, so the Checked and SelectedIndex assignments below
        // raise no events that would write the same values back into the node.
        DeleteGridRefreshEvents();
        if (_client != null)
        {
          // The lists must hold their items before the index lookups below search them for the
          // node's values.
          InitMe();
          chkMultiServer.Checked = _client.IsMultiServer;
          chkUseDefaultServerNameAsPrefix.Checked = _client.UseDefaultServerNameAsPrefix;
          cboDefaultServer.SelectedIndex = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboDefaultServer, _client.DefaultServerName);
          cboUserServerName.SelectedIndex = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboUserServerName, _client.UserServerName);

          // The panel state is set by hand here because CheckBoxChanged is not attached yet.
          panMultiServer.Enabled = chkMultiServer.Checked;
          CreateGridRefreshEvents();
        }
      }
    }
    #endregion properties
    #region IPropertyDialog Members

    public void SaveData()
    {
      if (_client != null)
      {
        _client.ApplyChanges();
      }
    }
    #endregion
    #region common_fields
    void InitMe()
    {
      FillComboBoxes();
    }

    string GetMyText(string name)
    {
      return base.GetText(name);
    }

    /// <summary>
    /// Edits are committed as soon as focus moves off the page, not only when the host calls
    /// SaveData.
    /// </summary>
    protected override void OnLeave(EventArgs e)
    {
      SaveData();
      base.OnLeave(e);
    }
    void CreateGridRefreshEvents()
    {
      this.chkMultiServer.CheckedChanged += new EventHandler(CheckBoxChanged);
      this.chkUseDefaultServerNameAsPrefix.CheckedChanged += new EventHandler(CheckBoxChanged);
      this.cboDefaultServer.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
      this.cboUserServerName.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
    }
    /// <summary>
    /// Removing a handler that is not attached from these control events does nothing. So this can
    /// run on the first DataSource assignment, before anything was attached.
    /// </summary>
    void DeleteGridRefreshEvents()
    {
      this.chkMultiServer.CheckedChanged -= new EventHandler(CheckBoxChanged);
      this.chkUseDefaultServerNameAsPrefix.CheckedChanged -= new EventHandler(CheckBoxChanged);
      this.cboDefaultServer.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
      this.cboUserServerName.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
    }
    /// <summary>
    /// Both checkboxes share this handler, and the sender decides which node property changes. For
    /// example, unchecking multiserver sets IsMultiServer to false and also disables
    /// panMultiServer.
    /// </summary>
    private void CheckBoxChanged(object sender, EventArgs e)
    {
      System.Windows.Forms.CheckBox cb = sender as System.Windows.Forms.CheckBox;
      if (cb != null)
      {
        if (cb == this.chkMultiServer)
        {
          _client.IsMultiServer = cb.Checked;
          this.panMultiServer.Enabled = cb.Checked;
        }
        if (cb == this.chkUseDefaultServerNameAsPrefix)
        {
          _client.UseDefaultServerNameAsPrefix = cb.Checked;
        }
      }
    }
    /// <summary>
    /// Both lists share this handler. The selected item's value goes to the node property that
    /// matches the sender, and any other sender is ignored.
    /// </summary>
    private void ComboBoxChanged(object sender, EventArgs e)
    {
      System.Windows.Forms.ComboBox cb = sender as System.Windows.Forms.ComboBox;
      if (cb != null)
      {
        if (cboUserServerName == cb)
        {
          _client.UserServerName = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cb);
        }
        else if (cboDefaultServer == cb)
        {
          _client.DefaultServerName = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cb);
        }
      }
    }


    #endregion
    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // The designer components are disposed first, then DisposeObjects detaches the change
      // handlers, then the base control is disposed.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      DisposeObjects(disposing);
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
            this.chkMultiServer = new System.Windows.Forms.CheckBox();
            this.sepMultiServer = new MelveLor.Development.Seperator();
            this.panMultiServer = new System.Windows.Forms.Panel();
            this.chkUseDefaultServerNameAsPrefix = new System.Windows.Forms.CheckBox();
            this.sepCentralUserManagement = new MelveLor.Development.Seperator();
            this.lblUserServerName = new System.Windows.Forms.Label();
            this.cboUserServerName = new System.Windows.Forms.ComboBox();
            this.lblDefaultserver = new System.Windows.Forms.Label();
            this.cboDefaultServer = new System.Windows.Forms.ComboBox();
            this.panMultiServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkMultiServer
            // 
            this.chkMultiServer.AutoSize = true;
            this.chkMultiServer.Location = new System.Drawing.Point(3, 1);
            this.chkMultiServer.Name = "chkMultiServer";
            this.chkMultiServer.Size = new System.Drawing.Size(77, 17);
            this.chkMultiServer.TabIndex = 1;
            this.chkMultiServer.Text = "Multiserver";
            this.chkMultiServer.UseVisualStyleBackColor = true;
            // 
            // sepMultiServer
            // 
            this.sepMultiServer.Location = new System.Drawing.Point(0, 3);
            this.sepMultiServer.Name = "sepMultiServer";
            this.sepMultiServer.Size = new System.Drawing.Size(598, 13);
            this.sepMultiServer.TabIndex = 0;
            this.sepMultiServer.TabStop = false;
            // 
            // panMultiServer
            // 
            this.panMultiServer.Controls.Add(this.chkUseDefaultServerNameAsPrefix);
            this.panMultiServer.Controls.Add(this.sepCentralUserManagement);
            this.panMultiServer.Controls.Add(this.lblUserServerName);
            this.panMultiServer.Controls.Add(this.cboUserServerName);
            this.panMultiServer.Controls.Add(this.lblDefaultserver);
            this.panMultiServer.Controls.Add(this.cboDefaultServer);
            this.panMultiServer.Location = new System.Drawing.Point(6, 20);
            this.panMultiServer.Name = "panMultiServer";
            this.panMultiServer.Size = new System.Drawing.Size(598, 176);
            this.panMultiServer.TabIndex = 2;
            this.panMultiServer.Visible = true;
            // 
            // chkUseDefaultServerNameAsPrefix
            // 
            this.chkUseDefaultServerNameAsPrefix.AutoSize = true;
            this.chkUseDefaultServerNameAsPrefix.Location = new System.Drawing.Point(224, 30);
            this.chkUseDefaultServerNameAsPrefix.Name = "chkUseDefaultServerNameAsPrefix";
            this.chkUseDefaultServerNameAsPrefix.Size = new System.Drawing.Size(314, 17);
            this.chkUseDefaultServerNameAsPrefix.TabIndex = 2;
            this.chkUseDefaultServerNameAsPrefix.Text = "Auswahl von Defintionen: Defaultserver als Prefix verwenden";
            this.chkUseDefaultServerNameAsPrefix.UseVisualStyleBackColor = true;
            // 
            // sepCentralUserManagement
            // 
            this.sepCentralUserManagement.Location = new System.Drawing.Point(46, 53);
            this.sepCentralUserManagement.Name = "sepCentralUserManagement";
            this.sepCentralUserManagement.Size = new System.Drawing.Size(549, 13);
            this.sepCentralUserManagement.TabIndex = 3;
            this.sepCentralUserManagement.TabStop = false;
            this.sepCentralUserManagement.Text = "Zentrale Benutzerverwaltung";
            // 
            // lblUserServerName
            // 
            this.lblUserServerName.Location = new System.Drawing.Point(104, 73);
            this.lblUserServerName.Name = "lblUserServerName";
            this.lblUserServerName.Size = new System.Drawing.Size(119, 17);
            this.lblUserServerName.TabIndex = 4;
            this.lblUserServerName.Text = "Benutzerserver";
            this.lblUserServerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboUserServerName
            // 
            this.cboUserServerName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUserServerName.FormattingEnabled = true;
            this.cboUserServerName.Location = new System.Drawing.Point(224, 72);
            this.cboUserServerName.Name = "cboUserServerName";
            this.cboUserServerName.Size = new System.Drawing.Size(276, 21);
            this.cboUserServerName.TabIndex = 5;
            // 
            // lblDefaultserver
            // 
            this.lblDefaultserver.Location = new System.Drawing.Point(104, 2);
            this.lblDefaultserver.Name = "lblDefaultserver";
            this.lblDefaultserver.Size = new System.Drawing.Size(119, 17);
            this.lblDefaultserver.TabIndex = 0;
            this.lblDefaultserver.Text = "Defaultserver";
            this.lblDefaultserver.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDefaultServer
            // 
            this.cboDefaultServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultServer.FormattingEnabled = true;
            this.cboDefaultServer.Location = new System.Drawing.Point(224, 2);
            this.cboDefaultServer.Name = "cboDefaultServer";
            this.cboDefaultServer.Size = new System.Drawing.Size(276, 21);
            this.cboDefaultServer.TabIndex = 1;
            // 
            // ServerProjects
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panMultiServer);
            this.Controls.Add(this.chkMultiServer);
            this.Controls.Add(this.sepMultiServer);
            this.Name = "ServerProjects";
            this.Size = new System.Drawing.Size(610, 208);
            this.panMultiServer.ResumeLayout(false);
            this.panMultiServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
    }

    #endregion Component Designer generated code
  }
}

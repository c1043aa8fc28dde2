/*
 * A WinForms property page that edits six per-area default-server choices of a
 * ServerProjectsConfigurationNode: variables, texts, alarms, trends, recipes and logging.
 * Assigning DataSource detaches all handlers, fills each list once from the node's configuration
 * entries, selects the node's current values and then reattaches the handlers. Each later list
 * change is written straight into the node, and the node's ApplyChanges runs when focus leaves the
 * page. The panel holding the lists is enabled only while the node's IsMultiServer flag is set.
 * The page keeps this in step by subscribing to the node's IsMultiServerChanged event for as long
 * as a node is assigned.
 */
using System;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Server
{
  public class ServerProjectsDefaultServer : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
  {
    #region funields
    /// <summary>
    /// Node being edited. It is also the source of the IsMultiServerChanged event that this page
    /// subscribes to while the node is assigned.
    /// </summary>
    private MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectsConfigurationNode _client = null;
    #endregion funields
    #region construction destruction
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblDefaultserverVariables;
    private System.Windows.Forms.ComboBox cboDefaultserverVariables;
    private System.Windows.Forms.Label lblDefaultserverTexts;
    private System.Windows.Forms.ComboBox cboDefaultserverTexts;
    private System.Windows.Forms.Label lblDefaultserverAlarms;
    private System.Windows.Forms.ComboBox cboDefaultserverAlarms;
    private System.Windows.Forms.Label lblDefaultserverTrends;
    private System.Windows.Forms.ComboBox cboDefaultserverTrends;
    private System.Windows.Forms.Label lblDefaultserverRecipes;
    private System.Windows.Forms.ComboBox cboDefaultserverRecipes;
    private System.Windows.Forms.Label lblDefaultserverLogging;
    private System.Windows.Forms.ComboBox cboDefaultserverLogging;
    private MelveLor.Development.Seperator sepDefaultServerInfo;
    private System.Windows.Forms.Panel panel1;
    #endregion construction destruction
    #region construction destruction
    /// <summary>
    /// No handlers are attached here, because they need _client and the node event; DataSource
    /// attaches them once a node exists.
    /// </summary>
    public ServerProjectsDefaultServer()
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
    /// Each of the six lists is filled only while it has no items, so repeated DataSource
    /// assignments do not duplicate entries. The items come from the EnumerationValues of the
    /// configuration entry named by each key.
    /// </summary>
    void FillComboBoxes()
    {
      if (cboDefaultserverVariables.Items.Count == 0)
      {
        MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(cboDefaultserverVariables, _client.Configuration["DefaultServerVariables"].EnumerationValues.ToArray());
      }
      if (cboDefaultserverTexts.Items.Count == 0)
      {
        MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(cboDefaultserverTexts, _client.Configuration["DefaultServerTexts"].EnumerationValues.ToArray());
      }
      if (cboDefaultserverAlarms.Items.Count == 0)
      {
        MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(cboDefaultserverAlarms, _client.Configuration["DefaultServerAlarms"].EnumerationValues.ToArray());
      }
      if (cboDefaultserverTrends.Items.Count == 0)
      {
        MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(cboDefaultserverTrends, _client.Configuration["DefaultServerTrends"].EnumerationValues.ToArray());
      }
      if (cboDefaultserverRecipes.Items.Count == 0)
      {
        MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(cboDefaultserverRecipes, _client.Configuration["DefaultServerRecipes"].EnumerationValues.ToArray());
      }
      if (cboDefaultserverLogging.Items.Count == 0)
      {
        MelveLor.Development.ComboBoxItemString.FillComboBoxEnums(cboDefaultserverLogging, _client.Configuration["DefaultServerLogging"].EnumerationValues.ToArray());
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
    /// Any value that is not a ServerProjectsConfigurationNode leaves _client null. All handlers,
    /// including the node event, then stay detached until a node is set.
    /// </summary>
    public object DataSource
    {
      set
      {
        // Handlers are detached while the lists are loaded, so setting SelectedIndex below does
        // not write the same values back into _client. This runs before _client is replaced, so
        // the node event is detached from the previous node, the only one it is attached to.
        DeleteGridRefreshEvents();
        _client = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectsConfigurationNode;
        if (_client != null)
        {
          // Items must exist before the index lookups below search each list for the node's value.
          InitMe();
          // The initial panel state is read here because IsMultiServerChanged is only subscribed
          // at the end of this setter.
          panel1.Enabled = _client.IsMultiServer;
          cboDefaultserverVariables.SelectedIndex = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboDefaultserverVariables, _client.DefaultServerVariables);
          cboDefaultserverTexts.SelectedIndex = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboDefaultserverTexts, _client.DefaultServerTexts);
          cboDefaultserverAlarms.SelectedIndex = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboDefaultserverAlarms, _client.DefaultServerAlarms);
          cboDefaultserverTrends.SelectedIndex = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboDefaultserverTrends, _client.DefaultServerTrends);
          cboDefaultserverRecipes.SelectedIndex = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboDefaultserverRecipes, _client.DefaultServerRecipes);
          cboDefaultserverLogging.SelectedIndex = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboDefaultserverLogging, _client.DefaultServerLogging);
          // Attaching last means only selections made after loading, plus this node's
          // IsMultiServerChanged, reach the handlers.
          CreateGridRefreshEvents();
        }
      }
    }
    #endregion properties
    #region IPropertyDialog Members

    /// <summary>
    /// Commits the node's pending edits through ApplyChanges and does nothing without a node.
    /// OnLeave calls it too, so the edits are saved whenever focus leaves the page.
    /// </summary>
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

    protected override void OnLeave(EventArgs e)
    {
      SaveData();
      base.OnLeave(e);
    }
    /// <summary>
    /// Needs a non-null _client because it subscribes to the node's event. The setter calls it only
    /// inside its null check, after DeleteGridRefreshEvents has run, so setting the same node twice
    /// does not subscribe twice.
    /// </summary>
    void CreateGridRefreshEvents()
    {
      _client.IsMultiServerChanged += new EventHandler(_client_IsMultiServerChanged);
      this.cboDefaultserverVariables.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
      this.cboDefaultserverTexts.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
      this.cboDefaultserverAlarms.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
      this.cboDefaultserverTrends.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
      this.cboDefaultserverRecipes.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
      this.cboDefaultserverLogging.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
    }
    /// <summary>
    /// The node event can only be removed when a node exists. Removing a handler that is not
    /// attached from the list events does nothing, so the list handlers are removed
    /// unconditionally.
    /// </summary>
    void DeleteGridRefreshEvents()
    {
      if (_client != null)
      {
        _client.IsMultiServerChanged -= new EventHandler(_client_IsMultiServerChanged);
      }
      this.cboDefaultserverVariables.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
      this.cboDefaultserverTexts.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
      this.cboDefaultserverAlarms.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
      this.cboDefaultserverTrends.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
      this.cboDefaultserverRecipes.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
      this.cboDefaultserverLogging.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
    }
    /// <summary>
    /// Reads the flag from the node rather than from the event arguments, so the panel shows
    /// whatever IsMultiServer holds at the moment the node raises the event.
    /// </summary>
    private void _client_IsMultiServerChanged(object sender, EventArgs e)
    {
      this.panel1.Enabled = _client.IsMultiServer;
    }
    /// <summary>
    /// All six lists share this handler. The else-if chain compares the sender by reference and
    /// writes exactly one node property; a sender matching none of the lists changes nothing. For
    /// example, a new selection in the alarms list writes only DefaultServerAlarms.
    /// </summary>
    private void ComboBoxChanged(object sender, EventArgs e)
    {
      System.Windows.Forms.ComboBox cb = sender as System.Windows.Forms.ComboBox;
      {
        if (cb != null)
        {
          if (cboDefaultserverVariables == cb)
          {
            _client.DefaultServerVariables = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cb);
          }
          else if (cboDefaultserverTexts == cb)
          {
            _client.DefaultServerTexts = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cb);
          }
          else if (cboDefaultserverAlarms == cb)
          {
            _client.DefaultServerAlarms = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cb);
          }
          else if (cboDefaultserverTrends == cb)
          {
            _client.DefaultServerTrends = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cb);
          }
          else if (cboDefaultserverRecipes == cb)
          {
            _client.DefaultServerRecipes = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cb);
          }
          else if (cboDefaultserverLogging == cb)
          {
            _client.DefaultServerLogging = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cb);
          }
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
      // The designer components are disposed first, then DisposeObjects detaches the list handlers
      // and the node event, then the base control is disposed.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      DisposeObjects(disposing);
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
            this.lblDefaultserverVariables = new System.Windows.Forms.Label();
            this.cboDefaultserverVariables = new System.Windows.Forms.ComboBox();
            this.lblDefaultserverTexts = new System.Windows.Forms.Label();
            this.cboDefaultserverTexts = new System.Windows.Forms.ComboBox();
            this.lblDefaultserverAlarms = new System.Windows.Forms.Label();
            this.cboDefaultserverAlarms = new System.Windows.Forms.ComboBox();
            this.lblDefaultserverTrends = new System.Windows.Forms.Label();
            this.cboDefaultserverTrends = new System.Windows.Forms.ComboBox();
            this.lblDefaultserverRecipes = new System.Windows.Forms.Label();
            this.cboDefaultserverRecipes = new System.Windows.Forms.ComboBox();
            this.lblDefaultserverLogging = new System.Windows.Forms.Label();
            this.cboDefaultserverLogging = new System.Windows.Forms.ComboBox();
            this.sepDefaultServerInfo = new MelveLor.Development.Seperator();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDefaultserverVariables
            // 
            this.lblDefaultserverVariables.Location = new System.Drawing.Point(123, 3);
            this.lblDefaultserverVariables.Name = "lblDefaultserverVariables";
            this.lblDefaultserverVariables.Size = new System.Drawing.Size(119, 17);
            this.lblDefaultserverVariables.TabIndex = 0;
            this.lblDefaultserverVariables.Text = "Variablen";
            this.lblDefaultserverVariables.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDefaultserverVariables
            // 
            this.cboDefaultserverVariables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultserverVariables.FormattingEnabled = true;
            this.cboDefaultserverVariables.Location = new System.Drawing.Point(243, 2);
            this.cboDefaultserverVariables.Name = "cboDefaultserverVariables";
            this.cboDefaultserverVariables.Size = new System.Drawing.Size(276, 21);
            this.cboDefaultserverVariables.TabIndex = 1;
            // 
            // lblDefaultserverTexts
            // 
            this.lblDefaultserverTexts.Location = new System.Drawing.Point(123, 30);
            this.lblDefaultserverTexts.Name = "lblDefaultserverTexts";
            this.lblDefaultserverTexts.Size = new System.Drawing.Size(119, 17);
            this.lblDefaultserverTexts.TabIndex = 2;
            this.lblDefaultserverTexts.Text = "Texte";
            this.lblDefaultserverTexts.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDefaultserverTexts
            // 
            this.cboDefaultserverTexts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultserverTexts.FormattingEnabled = true;
            this.cboDefaultserverTexts.Location = new System.Drawing.Point(243, 29);
            this.cboDefaultserverTexts.Name = "cboDefaultserverTexts";
            this.cboDefaultserverTexts.Size = new System.Drawing.Size(276, 21);
            this.cboDefaultserverTexts.TabIndex = 3;
            // 
            // lblDefaultserverAlarms
            // 
            this.lblDefaultserverAlarms.Location = new System.Drawing.Point(123, 57);
            this.lblDefaultserverAlarms.Name = "lblDefaultserverAlarms";
            this.lblDefaultserverAlarms.Size = new System.Drawing.Size(119, 17);
            this.lblDefaultserverAlarms.TabIndex = 4;
            this.lblDefaultserverAlarms.Text = "Alarme";
            this.lblDefaultserverAlarms.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDefaultserverAlarms
            // 
            this.cboDefaultserverAlarms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultserverAlarms.FormattingEnabled = true;
            this.cboDefaultserverAlarms.Location = new System.Drawing.Point(243, 56);
            this.cboDefaultserverAlarms.Name = "cboDefaultserverAlarms";
            this.cboDefaultserverAlarms.Size = new System.Drawing.Size(276, 21);
            this.cboDefaultserverAlarms.TabIndex = 5;
            // 
            // lblDefaultserverTrends
            // 
            this.lblDefaultserverTrends.Location = new System.Drawing.Point(123, 84);
            this.lblDefaultserverTrends.Name = "lblDefaultserverTrends";
            this.lblDefaultserverTrends.Size = new System.Drawing.Size(119, 17);
            this.lblDefaultserverTrends.TabIndex = 6;
            this.lblDefaultserverTrends.Text = "Trends";
            this.lblDefaultserverTrends.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDefaultserverTrends
            // 
            this.cboDefaultserverTrends.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultserverTrends.FormattingEnabled = true;
            this.cboDefaultserverTrends.Location = new System.Drawing.Point(243, 83);
            this.cboDefaultserverTrends.Name = "cboDefaultserverTrends";
            this.cboDefaultserverTrends.Size = new System.Drawing.Size(276, 21);
            this.cboDefaultserverTrends.TabIndex = 7;
            // 
            // lblDefaultserverRecipes
            // 
            this.lblDefaultserverRecipes.Location = new System.Drawing.Point(123, 111);
            this.lblDefaultserverRecipes.Name = "lblDefaultserverRecipes";
            this.lblDefaultserverRecipes.Size = new System.Drawing.Size(119, 17);
            this.lblDefaultserverRecipes.TabIndex = 8;
            this.lblDefaultserverRecipes.Text = "Rezepte";
            this.lblDefaultserverRecipes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDefaultserverRecipes
            // 
            this.cboDefaultserverRecipes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultserverRecipes.FormattingEnabled = true;
            this.cboDefaultserverRecipes.Location = new System.Drawing.Point(243, 110);
            this.cboDefaultserverRecipes.Name = "cboDefaultserverRecipes";
            this.cboDefaultserverRecipes.Size = new System.Drawing.Size(276, 21);
            this.cboDefaultserverRecipes.TabIndex = 9;
            // 
            // lblDefaultserverLogging
            // 
            this.lblDefaultserverLogging.Location = new System.Drawing.Point(123, 138);
            this.lblDefaultserverLogging.Name = "lblDefaultserverLogging";
            this.lblDefaultserverLogging.Size = new System.Drawing.Size(119, 17);
            this.lblDefaultserverLogging.TabIndex = 10;
            this.lblDefaultserverLogging.Text = "Logging";
            this.lblDefaultserverLogging.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDefaultserverLogging
            // 
            this.cboDefaultserverLogging.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultserverLogging.FormattingEnabled = true;
            this.cboDefaultserverLogging.Location = new System.Drawing.Point(243, 137);
            this.cboDefaultserverLogging.Name = "cboDefaultserverLogging";
            this.cboDefaultserverLogging.Size = new System.Drawing.Size(276, 21);
            this.cboDefaultserverLogging.TabIndex = 11;
            // 
            // sepDefaultServerInfo
            // 
            this.sepDefaultServerInfo.Location = new System.Drawing.Point(0, 3);
            this.sepDefaultServerInfo.Name = "sepDefaultServerInfo";
            this.sepDefaultServerInfo.Size = new System.Drawing.Size(607, 13);
            this.sepDefaultServerInfo.TabIndex = 0;
            this.sepDefaultServerInfo.TabStop = false;
            this.sepDefaultServerInfo.Text = "Erweiterte Defaultserver Einstellungen";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cboDefaultserverVariables);
            this.panel1.Controls.Add(this.lblDefaultserverLogging);
            this.panel1.Controls.Add(this.lblDefaultserverVariables);
            this.panel1.Controls.Add(this.cboDefaultserverLogging);
            this.panel1.Controls.Add(this.cboDefaultserverTexts);
            this.panel1.Controls.Add(this.lblDefaultserverRecipes);
            this.panel1.Controls.Add(this.lblDefaultserverTexts);
            this.panel1.Controls.Add(this.cboDefaultserverRecipes);
            this.panel1.Controls.Add(this.cboDefaultserverAlarms);
            this.panel1.Controls.Add(this.lblDefaultserverTrends);
            this.panel1.Controls.Add(this.lblDefaultserverAlarms);
            this.panel1.Controls.Add(this.cboDefaultserverTrends);
            this.panel1.Location = new System.Drawing.Point(6, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(598, 176);
            this.panel1.TabIndex = 1;
            // 
            // ServerProjectsDefaultServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sepDefaultServerInfo);
            this.Controls.Add(this.panel1);
            this.Name = "ServerProjectsDefaultServer";
            this.Size = new System.Drawing.Size(610, 208);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
    }

    #endregion Component Designer generated code
  }
}

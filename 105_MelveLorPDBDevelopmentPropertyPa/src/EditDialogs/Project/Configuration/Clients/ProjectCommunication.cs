/*
 * Hosts a settings page that edits the communication options of one
 * ServerProjectConfigurationNode: connection and call timeouts, reconnect on error, maximum
 * reconnects and connection attempts at start. Two sets of handlers work together. The first is
 * attached in the constructor and only enables, disables and prefills controls when a checkbox
 * changes. The second is attached only after the DataSource setter has filled the controls, and it
 * writes each later edit straight into the node. Timeouts are shown in seconds but stored in
 * milliseconds, and a count of -1 goes with a checked companion checkbox. SaveData, which also
 * runs when the page loses focus, asks the node to apply the collected changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
  public class ProjectCommunication : PropertyDialogBase, IPropertyDialog
  {
    #region Variables
    /// <summary>
    /// Is null when DataSource is given anything other than a ServerProjectConfigurationNode; the
    /// write-back handlers use it unchecked, which holds only because they are attached after a
    /// non-null node has been loaded.
    /// </summary>
    private ServerProjectConfigurationNode _client = null;
    #endregion

    #region Constructor
    public ProjectCommunication()
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();

      CreateEvents();
    }
    #endregion

    /// <summary>
    /// Called from Dispose so that both handler sets are detached only on an explicit dispose, not
    /// from a finalizer.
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
      this.chkTimeOutWatch.CheckedChanged += new System.EventHandler(this.chkTimeOutWatch_CheckedChanged);
      this.chkReconnectOnError.CheckedChanged += new System.EventHandler(this.chkReconnectOnError_CheckedChanged);
      this.chkMaxReconnect.CheckedChanged += new System.EventHandler(this.chkMaxReconnect_CheckedChanged);
      this.chkCountAttemptByReconnectOnStart.CheckedChanged += new System.EventHandler(this.chkCountAttemptByReconnectOnStart_CheckedChanged);
    }
    private void DeleteEvents()
    {
      this.chkTimeOutWatch.CheckedChanged -= new System.EventHandler(this.chkTimeOutWatch_CheckedChanged);
      this.chkReconnectOnError.CheckedChanged -= new System.EventHandler(this.chkReconnectOnError_CheckedChanged);
      this.chkMaxReconnect.CheckedChanged -= new System.EventHandler(this.chkMaxReconnect_CheckedChanged);
      this.chkCountAttemptByReconnectOnStart.CheckedChanged -= new System.EventHandler(this.chkCountAttemptByReconnectOnStart_CheckedChanged);

      // Also removes the write-back handlers so that a disposed page no longer writes into the
      // node.
      this.DeleteGridRefreshEvents();
    }
    #endregion

    /// <summary>
    /// sets all Controls Enabled=false in the array
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
      // Names that match no case are ignored; "MaxReconnect" disables both the number field and
      // its checkbox. The enable handlers set Enabled again on later checkbox changes, so this
      // only lasts until one of those runs.
      foreach (string disableControl in disableControls)
      {
        switch (disableControl)
        {
          case "TimeOutWatch":
            this.chkTimeOutWatch.Enabled = false;
            break;
          case "ConnectionTimeout":
            this.numConnectionTimeout.Enabled = false;
            break;
          case "RPCTimeOut":
            this.numRPCTimeOut.Enabled = false;
            break;
          case "ReconnectOnError":
            this.chkReconnectOnError.Enabled = false;
            break;
          case "MaxReconnect":
            this.numMaxReconnect.Enabled = false;
            this.chkMaxReconnect.Enabled = false;
            break;
        }
      }
    }

    /// <summary>
    /// sets all Controls visible=false in the array
    /// </summary>
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      foreach (string invisibleControl in InvisibleControls)
      {
        switch (invisibleControl)
        {
          case "TimeOutWatch":
            this.chkTimeOutWatch.Visible = false;
            break;
          case "ConnectionTimeout":
            this.numConnectionTimeout.Visible = false;
            break;
          case "RPCTimeOut":
            this.numRPCTimeOut.Visible = false;
            break;
          case "ReconnectOnError":
            this.chkReconnectOnError.Visible = false;
            break;
          case "MaxReconnect":
            this.numMaxReconnect.Visible = false;
            this.chkMaxReconnect.Visible = false;
            break;
        }
      }
    }

    #region Interface Member

    #region Property
    public string Caption
    {
      get
      {
        // The caption comes from the base class text lookup under the key "grpStandard", not from
        // any control.
        return this.GetMyText("grpStandard");
      }
    }
    /// <summary>
    /// gets or sets the DataSource, ProjectConfigurationNode
    /// </summary>
    public Object DataSource
    {
      set
      {
        this._client = value as ServerProjectConfigurationNode;
        // Detaching first keeps a repeated assignment from subscribing twice, and it keeps the
        // programmatic loads below from writing values back into a node.
        this.DeleteGridRefreshEvents();
        if (this._client != null)
        {
          this.InitMe();

          // A zero in either stored timeout shows the watch as off. Otherwise both are shown in
          // seconds; for example, a ConnectionTimeout of 30000 ms is shown as 30.
          if (this._client.RPCTimeOut == 0 ||
              this._client.ConnectionTimeout == 0)
          {
            // Changing Checked runs EnableTimeOutWatch through the constructor handlers, which
            // zeros the fields when off. When on, it first fills 60 and 20 into empty fields, and
            // the next two lines then overwrite them with the stored values.
            this.chkTimeOutWatch.Checked = false;
          }
          else
          {
            this.chkTimeOutWatch.Checked = true;
            this.numConnectionTimeout.Value = this._client.ConnectionTimeout / 1000;
            this.numRPCTimeOut.Value = this._client.RPCTimeOut / 1000;
          }

          // This runs EnableMaxReconnect if the state changes, which writes -1 or 3. The stored
          // count is then written on the following lines, so it wins.
          this.chkMaxReconnect.Checked = this._client.MaxReconnect == -1;
          // Called directly because setting Checked raises CheckedChanged only when the value
          // actually changes, so the enable state would otherwise stay stale.
          this.EnableReconnectOnError(this._client.ReconnectOnError);
          this.chkReconnectOnError.Checked = this._client.ReconnectOnError;
          this.numMaxReconnect.Value = this._client.MaxReconnect;

          this.chkCountAttemptByReconnectOnStart.Checked = this._client.ConnectionAttempts == -1;
          // This resets the field to -1 or 1, so the stored attempt count has to be written after
          // it, below.
          this.EnableCountAttemptByReconnectOnStart(this.chkCountAttemptByReconnectOnStart.Checked);
          this.numCountAttemptByReconnectOnStart.Enabled = !this.chkCountAttemptByReconnectOnStart.Checked;
          
          this.numCountAttemptByReconnectOnStart.Value = this._client.ConnectionAttempts;
          



          // Attached last, so only user edits made after the load reach the node.
          this.CreateGridRefreshEvents();
        }
      }
    }
    #endregion

    #region Method
    /// <summary>
    /// applies the current changes in the GUI in the ServerProjectConfigurationNode.
    /// </summary>
    public void SaveData()
    {
      if (this._client != null)
      {
        // Only applies changes that the write-back handlers have already stored in the node;
        // nothing is read from the controls here.
        this._client.ApplyChanges();
      }
    }
    #endregion

    #endregion

    #region Private methods
    private void InitMe()
    {
    }

    private string GetMyText(string name)
    {
      return this.GetText(name);
    }
    #endregion

    #region Events

    #region Checkboxes
    #region Count Attempt By Reconnect On Start
    private void chkCountAttemptByReconnectOnStart_CheckedChanged(object sender, EventArgs e)
    {
      this.EnableCountAttemptByReconnectOnStart(this.chkCountAttemptByReconnectOnStart.Checked);
    }
    /// <summary>
    /// Checked locks the count field at -1; unchecked makes it editable again starting from 1.
    /// </summary>
    private void EnableCountAttemptByReconnectOnStart(bool enable)
    {
      this.numCountAttemptByReconnectOnStart.Enabled = !enable;
      if (enable)
      {
        this.numCountAttemptByReconnectOnStart.Value = -1;
      }
      else
      {
        this.numCountAttemptByReconnectOnStart.Value = 1;
      }
    }
    #endregion
    #region MaxReconnect
    private void chkMaxReconnect_CheckedChanged(object sender, EventArgs e)
    {
      this.EnableMaxReconnect(this.chkMaxReconnect.Checked);
    }
    /// <summary>
    /// Same pattern as the attempt count: checked means -1 and a locked field, and unchecked resets
    /// the field to 3.
    /// </summary>
    private void EnableMaxReconnect(bool enable)
    {
      this.numMaxReconnect.Enabled = !enable;
      if (enable)
      {
        this.numMaxReconnect.Value = -1;
      }
      else
      {
        this.numMaxReconnect.Value = 3;
      }
    }
    #endregion
    #region ReconnectOnError
    private void chkReconnectOnError_CheckedChanged(object sender, EventArgs e)
    {
      this.EnableReconnectOnError(this.chkReconnectOnError.Checked);
    }
    /// <summary>
    /// The max-reconnect checkbox is usable only while reconnect on error is on. The number field
    /// also needs that checkbox to be unchecked, because a checked box pins the field at -1.
    /// </summary>
    private void EnableReconnectOnError(bool enable)
    {
      this.chkMaxReconnect.Enabled = enable;
      if (enable)
      {
        this.numMaxReconnect.Enabled = !this.chkMaxReconnect.Checked;
      }
      else
      {
        this.numMaxReconnect.Enabled = enable;
      }
    }
    #endregion
    #region TimeOutWatch
    private void chkTimeOutWatch_CheckedChanged(object sender, EventArgs e)
    {
      this.EnableTimeOutWatch(this.chkTimeOutWatch.Checked);
    }
    /// <summary>
    /// Off writes 0 to both fields, and 0 is what the DataSource setter reads as "watch off". On
    /// replaces only zero values with defaults of 60 s for the connection and 20 s for calls, and
    /// keeps any nonzero value.
    /// </summary>
    private void EnableTimeOutWatch(bool enable)
    {
      this.numConnectionTimeout.Enabled = enable;
      this.numRPCTimeOut.Enabled = enable;
      if (!enable)
      {
        this.numConnectionTimeout.Value = 0;
        this.numRPCTimeOut.Value = 0;
      }
      else
      {
        if ((int)this.numConnectionTimeout.Value == 0)
        {
          this.numConnectionTimeout.Value = 60;
        }
        if ((int)this.numRPCTimeOut.Value == 0)
        {
          this.numRPCTimeOut.Value = 20;
        }
      }
    }
    #endregion
    #endregion
    #endregion

    #region DialogBase
    protected override void OnLeave(EventArgs e)
    {
      // Saving here means leaving the page commits the edits without an explicit SaveData call
      // from the host.
      this.SaveData();
      base.OnLeave(e);
    }
    #endregion

    #region Refresh Data
    private void CreateGridRefreshEvents()
    {
      this.chkMaxReconnect.CheckedChanged += new EventHandler(this.CheckBoxChanged);
      this.chkReconnectOnError.CheckedChanged += new EventHandler(this.CheckBoxChanged);
      this.chkTimeOutWatch.CheckedChanged += new EventHandler(this.CheckBoxChanged);
      this.numConnectionTimeout.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
      this.numMaxReconnect.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
      this.numRPCTimeOut.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
      this.numCountAttemptByReconnectOnStart.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
    }
    private void DeleteGridRefreshEvents()
    {
      this.chkMaxReconnect.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
      this.chkReconnectOnError.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
      this.chkTimeOutWatch.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
      this.numConnectionTimeout.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
      this.numMaxReconnect.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
      this.numRPCTimeOut.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
      this.numCountAttemptByReconnectOnStart.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
    }
    /// <summary>
    /// Seconds are multiplied by 1000 before storing; for example, 60 becomes 60000 ms. The two
    /// counts are stored unscaled, so -1 passes through as -1. Each value is converted by
    /// CGlobal.GetNumericValue with 0 as its second argument.
    /// </summary>
    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl editControl = sender as EditControl;
      if (editControl != null)
      {
        if (editControl == this.numConnectionTimeout)
        {
          this._client.ConnectionTimeout = 1000 * CGlobal.GetNumericValue(editControl.Value, 0);
        }
        else if (editControl == this.numRPCTimeOut)
        {
          this._client.RPCTimeOut = 1000 * CGlobal.GetNumericValue(editControl.Value, 0);
        }
        else if (editControl == this.numMaxReconnect)
        {
          this._client.MaxReconnect = CGlobal.GetNumericValue(editControl.Value, 0);
        }
        else if (editControl == this.numCountAttemptByReconnectOnStart)
        {
          this._client.ConnectionAttempts = CGlobal.GetNumericValue(editControl.Value, 0);
        }
      }
    }
    /// <summary>
    /// Only ReconnectOnError is written here. The other checkboxes reach the node only through the
    /// numeric values that their enable handlers put into the fields.
    /// </summary>
    private void CheckBoxChanged(object sender, EventArgs e)
    {
      CheckBox checkBox = sender as CheckBox;
      if (checkBox != null)
      {
        if (checkBox == this.chkReconnectOnError)
        {
          this._client.ReconnectOnError = checkBox.Checked;
        }
      }
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The component container is disposed first, and then DisposeObjects detaches the handlers
      // before the base class cleans up.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      this.DisposeObjects(disposing);
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.chkMaxReconnect = new System.Windows.Forms.CheckBox();
      this.numMaxReconnect = new MelveLor.Development.EditControl.EditControl();
      this.lblMaxReconnect = new System.Windows.Forms.Label();
      this.chkTimeOutWatch = new System.Windows.Forms.CheckBox();
      this.chkReconnectOnError = new System.Windows.Forms.CheckBox();
      this.lblConnectionTimeout = new System.Windows.Forms.Label();
      this.lblRPCTimeOutUnit = new System.Windows.Forms.Label();
      this.numConnectionTimeout = new MelveLor.Development.EditControl.EditControl();
      this.numRPCTimeOut = new MelveLor.Development.EditControl.EditControl();
      this.lblConnectionTimeoutUnit = new System.Windows.Forms.Label();
      this.lblRPCTimeOut = new System.Windows.Forms.Label();
      this.sepTimeOutWatch = new MelveLor.Development.Seperator();
      this.chkCountAttemptByReconnectOnStart = new System.Windows.Forms.CheckBox();
      this.numCountAttemptByReconnectOnStart = new MelveLor.Development.EditControl.EditControl();
      this.sepCountAttemptByReconnectOnStart = new MelveLor.Development.Seperator();
      this.lblCountAttemptByReconnectOnStart = new System.Windows.Forms.Label();
      this.seperator2 = new MelveLor.Development.Seperator();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxReconnect)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numConnectionTimeout)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numRPCTimeOut)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numCountAttemptByReconnectOnStart)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // chkMaxReconnect
      // 
      this.chkMaxReconnect.AutoSize = true;
      this.chkMaxReconnect.Location = new System.Drawing.Point(198, 114);
      this.chkMaxReconnect.Name = "chkMaxReconnect";
      this.chkMaxReconnect.Size = new System.Drawing.Size(80, 17);
      this.chkMaxReconnect.TabIndex = 9;
      this.chkMaxReconnect.Text = "_Unendlich";
      this.chkMaxReconnect.UseVisualStyleBackColor = true;
      // 
      // numMaxReconnect
      // 
      this.numMaxReconnect.DataType = MelveLor.Development.EditControl.DataTypes.Int;
      this.numMaxReconnect.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
      this.numMaxReconnect.LimitMax = 2147483647;
      this.numMaxReconnect.LimitMin = -1;
      this.numMaxReconnect.Location = new System.Drawing.Point(281, 113);
      this.numMaxReconnect.Name = "numMaxReconnect";
      this.numMaxReconnect.Size = new System.Drawing.Size(74, 20);
      this.numMaxReconnect.TabIndex = 11;
      this.numMaxReconnect.Text = "numMaxReconnect";
      // 
      // lblMaxReconnect
      // 
      this.lblMaxReconnect.AutoSize = true;
      this.lblMaxReconnect.Location = new System.Drawing.Point(356, 116);
      this.lblMaxReconnect.Name = "lblMaxReconnect";
      this.lblMaxReconnect.Size = new System.Drawing.Size(52, 13);
      this.lblMaxReconnect.TabIndex = 10;
      this.lblMaxReconnect.Text = "Versuche";
      this.lblMaxReconnect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // chkTimeOutWatch
      // 
      this.chkTimeOutWatch.AutoSize = true;
      this.chkTimeOutWatch.Location = new System.Drawing.Point(1, -1);
      this.chkTimeOutWatch.Name = "chkTimeOutWatch";
      this.chkTimeOutWatch.Size = new System.Drawing.Size(128, 17);
      this.chkTimeOutWatch.TabIndex = 1;
      this.chkTimeOutWatch.Text = "_keine Überwachung";
      this.chkTimeOutWatch.UseVisualStyleBackColor = true;
      // 
      // chkReconnectOnError
      // 
      this.chkReconnectOnError.AutoSize = true;
      this.chkReconnectOnError.Location = new System.Drawing.Point(1, 92);
      this.chkReconnectOnError.Name = "chkReconnectOnError";
      this.chkReconnectOnError.Size = new System.Drawing.Size(172, 17);
      this.chkReconnectOnError.TabIndex = 8;
      this.chkReconnectOnError.Text = "_Wiederverbinden nach Fehler";
      this.chkReconnectOnError.UseVisualStyleBackColor = true;
      // 
      // lblConnectionTimeout
      // 
      this.lblConnectionTimeout.Location = new System.Drawing.Point(97, 19);
      this.lblConnectionTimeout.Name = "lblConnectionTimeout";
      this.lblConnectionTimeout.Size = new System.Drawing.Size(183, 17);
      this.lblConnectionTimeout.TabIndex = 2;
      this.lblConnectionTimeout.Text = "_Verbindungsaufbau";
      this.lblConnectionTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblRPCTimeOutUnit
      // 
      this.lblRPCTimeOutUnit.AutoSize = true;
      this.lblRPCTimeOutUnit.Location = new System.Drawing.Point(357, 49);
      this.lblRPCTimeOutUnit.Name = "lblRPCTimeOutUnit";
      this.lblRPCTimeOutUnit.Size = new System.Drawing.Size(18, 13);
      this.lblRPCTimeOutUnit.TabIndex = 7;
      this.lblRPCTimeOutUnit.Text = "[s]";
      this.lblRPCTimeOutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // numConnectionTimeout
      // 
      this.numConnectionTimeout.DataType = MelveLor.Development.EditControl.DataTypes.Int;
      this.numConnectionTimeout.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
      this.numConnectionTimeout.LimitMax = 2147483647;
      this.numConnectionTimeout.Location = new System.Drawing.Point(281, 19);
      this.numConnectionTimeout.Name = "numConnectionTimeout";
      this.numConnectionTimeout.Size = new System.Drawing.Size(74, 20);
      this.numConnectionTimeout.TabIndex = 3;
      this.numConnectionTimeout.Text = "numConnectionTimeout";
      // 
      // numRPCTimeOut
      // 
      this.numRPCTimeOut.DataType = MelveLor.Development.EditControl.DataTypes.Int;
      this.numRPCTimeOut.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
      this.numRPCTimeOut.LimitMax = 2147483647;
      this.numRPCTimeOut.Location = new System.Drawing.Point(281, 45);
      this.numRPCTimeOut.Name = "numRPCTimeOut";
      this.numRPCTimeOut.Size = new System.Drawing.Size(74, 20);
      this.numRPCTimeOut.TabIndex = 6;
      this.numRPCTimeOut.Text = "numRPCTimeOut";
      // 
      // lblConnectionTimeoutUnit
      // 
      this.lblConnectionTimeoutUnit.AutoSize = true;
      this.lblConnectionTimeoutUnit.Location = new System.Drawing.Point(357, 23);
      this.lblConnectionTimeoutUnit.Name = "lblConnectionTimeoutUnit";
      this.lblConnectionTimeoutUnit.Size = new System.Drawing.Size(18, 13);
      this.lblConnectionTimeoutUnit.TabIndex = 4;
      this.lblConnectionTimeoutUnit.Text = "[s]";
      this.lblConnectionTimeoutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblRPCTimeOut
      // 
      this.lblRPCTimeOut.Location = new System.Drawing.Point(97, 45);
      this.lblRPCTimeOut.Name = "lblRPCTimeOut";
      this.lblRPCTimeOut.Size = new System.Drawing.Size(183, 17);
      this.lblRPCTimeOut.TabIndex = 5;
      this.lblRPCTimeOut.Text = "_Aufrufe bei bestehender Verbindung";
      this.lblRPCTimeOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // sepTimeOutWatch
      // 
      this.sepTimeOutWatch.Location = new System.Drawing.Point(-5, 1);
      this.sepTimeOutWatch.Name = "sepTimeOutWatch";
      this.sepTimeOutWatch.Size = new System.Drawing.Size(612, 13);
      this.sepTimeOutWatch.TabIndex = 0;
      this.sepTimeOutWatch.TabStop = false;
      this.sepTimeOutWatch.Text = "_TimeOut Überwachung";
      // 
      // chkCountAttemptByReconnectOnStart
      // 
      this.chkCountAttemptByReconnectOnStart.AutoSize = true;
      this.chkCountAttemptByReconnectOnStart.Location = new System.Drawing.Point(198, 182);
      this.chkCountAttemptByReconnectOnStart.Name = "chkCountAttemptByReconnectOnStart";
      this.chkCountAttemptByReconnectOnStart.Size = new System.Drawing.Size(80, 17);
      this.chkCountAttemptByReconnectOnStart.TabIndex = 25;
      this.chkCountAttemptByReconnectOnStart.Text = "_Unendlich";
      this.chkCountAttemptByReconnectOnStart.UseVisualStyleBackColor = true;
      // 
      // numCountAttemptByReconnectOnStart
      // 
      this.numCountAttemptByReconnectOnStart.DataType = MelveLor.Development.EditControl.DataTypes.Int;
      this.numCountAttemptByReconnectOnStart.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
      this.numCountAttemptByReconnectOnStart.LimitMax = 2147483647;
      this.numCountAttemptByReconnectOnStart.LimitMin = -1;
      this.numCountAttemptByReconnectOnStart.Location = new System.Drawing.Point(281, 181);
      this.numCountAttemptByReconnectOnStart.Name = "numCountAttemptByReconnectOnStart";
      this.numCountAttemptByReconnectOnStart.Size = new System.Drawing.Size(74, 20);
      this.numCountAttemptByReconnectOnStart.TabIndex = 27;
      this.numCountAttemptByReconnectOnStart.Text = "numCountAttemptByReconnectOnStart";
      // 
      // sepCountAttemptByReconnectOnStart
      // 
      this.sepCountAttemptByReconnectOnStart.Location = new System.Drawing.Point(-5, 162);
      this.sepCountAttemptByReconnectOnStart.Name = "sepCountAttemptByReconnectOnStart";
      this.sepCountAttemptByReconnectOnStart.Size = new System.Drawing.Size(612, 14);
      this.sepCountAttemptByReconnectOnStart.TabIndex = 28;
      this.sepCountAttemptByReconnectOnStart.TabStop = false;
      this.sepCountAttemptByReconnectOnStart.Text = "_Anzahl wieder Verbindungsversuche beim Start";
      // 
      // lblCountAttemptByReconnectOnStart
      // 
      this.lblCountAttemptByReconnectOnStart.AutoSize = true;
      this.lblCountAttemptByReconnectOnStart.Location = new System.Drawing.Point(357, 185);
      this.lblCountAttemptByReconnectOnStart.Name = "lblCountAttemptByReconnectOnStart";
      this.lblCountAttemptByReconnectOnStart.Size = new System.Drawing.Size(52, 13);
      this.lblCountAttemptByReconnectOnStart.TabIndex = 29;
      this.lblCountAttemptByReconnectOnStart.Text = "Versuche";
      this.lblCountAttemptByReconnectOnStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // seperator2
      // 
      this.seperator2.Location = new System.Drawing.Point(-5, 93);
      this.seperator2.Name = "seperator2";
      this.seperator2.Size = new System.Drawing.Size(612, 14);
      this.seperator2.TabIndex = 30;
      this.seperator2.TabStop = false;
      // 
      // ProjectCommunication
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.chkCountAttemptByReconnectOnStart);
      this.Controls.Add(this.numCountAttemptByReconnectOnStart);
      this.Controls.Add(this.chkMaxReconnect);
      this.Controls.Add(this.numMaxReconnect);
      this.Controls.Add(this.chkTimeOutWatch);
      this.Controls.Add(this.lblConnectionTimeout);
      this.Controls.Add(this.lblRPCTimeOutUnit);
      this.Controls.Add(this.numConnectionTimeout);
      this.Controls.Add(this.numRPCTimeOut);
      this.Controls.Add(this.lblConnectionTimeoutUnit);
      this.Controls.Add(this.lblRPCTimeOut);
      this.Controls.Add(this.chkReconnectOnError);
      this.Controls.Add(this.lblCountAttemptByReconnectOnStart);
      this.Controls.Add(this.lblMaxReconnect);
      this.Controls.Add(this.sepTimeOutWatch);
      this.Controls.Add(this.seperator2);
      this.Controls.Add(this.sepCountAttemptByReconnectOnStart);
      this.Name = "ProjectCommunication";
      this.Size = new System.Drawing.Size(610, 206);
      ((System.ComponentModel.ISupportInitialize)(this.numMaxReconnect)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numConnectionTimeout)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numRPCTimeOut)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numCountAttemptByReconnectOnStart)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region 
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Both count fields are created with LimitMin -1 so that they can hold the -1 written for a
    /// checked checkbox; the timeout fields set no LimitMin.
    /// </summary>
    private EditControl numMaxReconnect;
    private EditControl numConnectionTimeout;
    private EditControl numRPCTimeOut;
    private CheckBox chkMaxReconnect;
    private Seperator sepTimeOutWatch;
    private Label lblMaxReconnect;
    private CheckBox chkTimeOutWatch;
    private CheckBox chkReconnectOnError;
    private Label lblConnectionTimeout;
    private Label lblRPCTimeOutUnit;
    private Label lblConnectionTimeoutUnit;
    private Label lblRPCTimeOut;
    private CheckBox chkCountAttemptByReconnectOnStart;
    private EditControl numCountAttemptByReconnectOnStart;
    private Seperator sepCountAttemptByReconnectOnStart;
    private Label lblCountAttemptByReconnectOnStart;
    private Seperator seperator2;
    #endregion


  }

}

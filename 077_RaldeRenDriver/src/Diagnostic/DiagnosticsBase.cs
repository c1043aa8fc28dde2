/*
 * Windows Forms base dialog for driver diagnostics that moves calls from other threads onto the UI
 * thread and uses a closed flag to ignore them once the form is gone. The first NewData event from
 * the driver fills the read-data tab; later ones call DisableActButtons. Subclasses override the
 * empty virtual hooks to display content, while AddUserLogText and ClearUserLogText pass text into
 * those hooks. CloseDialog and OnFormClosed set the closed flag and raise Closed. LogData writes
 * the content of the tab chosen by SelectedTab to the driver's logger.
 */
namespace RaldeRen.Driver.Diagnostic
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Driver;
  using Driver.Internal;

  /// <summary>
  /// Signature of LogUserData, so it can be posted to the UI thread with BeginInvoke.
  /// </summary>
  public delegate void LogUserDataEventHandler( string args );
  public delegate void ClearUserDataEventHandler();

  public class DiagnosticsBase : Form, IDiagnosticsDialog
  {
    /// <summary>
    /// Set by the first NewData event, so FillReadDataTab runs once per dialog instance and later
    /// events go to DisableActButtons.
    /// </summary>
    private bool dataFilled;

    /// <summary>
    /// Set by CloseDialog and OnFormClosed; once true, AddUserLogText and ClearUserLogText return
    /// without touching the form.
    /// </summary>
    public bool dialogClosed;
    // Required Designer variable.
    private IContainer components;
    private MainMenu mainMenu1;

    internal DiagnosticsBase( DriverBase driver )
    {
      InitializeComponent();
      Driver = driver;
      ReadItems = new System.Collections.ArrayList();
      SelectedTab = 0;
      dialogClosed = false;
    }
    /// <summary>
    /// Leaves Driver, ReadItems and the other state unset; DataHasChanged ignores events while
    /// Driver is null.
    /// </summary>
    internal DiagnosticsBase()
    {
      InitializeComponent();
    } // end DiagnosticsBase

    internal DriverBase Driver { get; set; }

    /// <summary>
    /// Holds int keys into Driver.ServerItems; LogData cases 0 and 2 enumerate them.
    /// </summary>
    internal System.Collections.ArrayList ReadItems { get; set; }

    /// <summary>
    /// Chooses the LogData branch: 0 active items, 1 groups, 2 items of ActGroupName, 3 the
    /// subclass hook; any other value logs nothing.
    /// </summary>
    internal int SelectedTab { get; set; }

    internal bool StopLogging { get; set; }

    internal bool DisplayOnline { get; set; }

    internal bool ListSetExternal { get; set; }

    internal string ActGroupName { get; set; }

    internal void DataHasChanged( object sender, DataChangedEventArgs dcea )
    {
      // When raised on a worker thread, the handler posts itself to the UI thread without waiting
      // and returns, so the rest always runs on the UI thread.
      if( InvokeRequired )
      {
        DataChangedEventHandler ddcea = new DataChangedEventHandler( DataHasChanged );
        BeginInvoke( ddcea, new object[] { sender, dcea } );
        return;
      }

      if( Driver != null && dcea.EventType == DiagEventTypes.NewData )
      {
        if( !dataFilled )
        {
          dataFilled = true;
          FillReadDataTab();
        } // if
        else
          DisableActButtons();
      } // if
    }

    public event EventHandler<EventArgs> Closed;

    virtual protected void LogUserData( string args )
    {
    }

    virtual protected void ClearUserData()
    {
    }

    virtual protected void LogUserLogData()
    {
    }

    public void AddUserLogText( string newText )
    {
      // The flag is tested again just before posting, to narrow the window in which a closing form
      // would still receive a BeginInvoke.
      if( this.dialogClosed )
        return;
      if( InvokeRequired )
      {
        LogUserDataEventHandler ddcea = new LogUserDataEventHandler( LogUserData );
        if( this.dialogClosed )
          return;
        BeginInvoke( ddcea, new object[] { newText } );
        return;
      }

      LogUserData( newText );

    } // end AddUserLogText

    public void ClearUserLogText()
    {
      if( this.dialogClosed )
        return;
      if( InvokeRequired )
      {
        ClearUserDataEventHandler ddcea = new ClearUserDataEventHandler( ClearUserData );
        if( this.dialogClosed )
          return;
        BeginInvoke( ddcea );
        return;
      }

      ClearUserData();

    } // end ClearUserLogText

    internal virtual void FillReadDataTab()
    {
    }

    internal virtual void DisableActButtons()
    {
    }

    public void CloseDialog()
    {
      if( InvokeRequired )
      {
        // Re-posts itself to the UI thread, because Close must run there.
        BeginInvoke( new MethodInvoker( CloseDialog ) );
        return;
      }
      // The flag is set before Close, so log calls arriving while the form closes are dropped.
      dialogClosed = true;
      Close();
    } // end CloseDialog

    protected override void OnFormClosed( FormClosedEventArgs e )
    {
      // Also set here so that a close by the user, not through CloseDialog, stops logging too;
      // Closed is raised after the base handler.
      dialogClosed = true;
      base.OnFormClosed( e );
      Closed?.Invoke( this, EventArgs.Empty );
    }

    /// <summary>
    /// Counts the dots at index 1 and above, subtracts one when there are two or more, and returns
    /// three spaces per remaining dot. For "a.b.c", 2 dots become 1, giving "   "; "a.b" also gives
    /// three spaces; "a" or "" gives an empty string.
    /// </summary>
    public string HierarchicalPrefix( string str )
    {
      int ii = str.Length - 1;
      string res = string.Empty;
      int nDots = 0;
      while( ii > 0 )
      {
        if( str[ii--] == '.' )
          nDots++;
      } // while
      if( nDots > 1 )
        nDots--;
      for( int cnt = 0; cnt < nDots; cnt++ )
        res += "   ";
      return res;
    }

    internal void LogData()
    {
      switch( SelectedTab )
      {
        case 0:
          string s = "Active Items in driver: " + ReadItems.Count;
          Driver.Logger.LogMessage( EventCategory.Basic, "Driver.Global.BlancText", s );

          // One array is reused for every item: full name, read count, positive, negative, then
          // write count, positive, negative.
          var arg = new object[7];
          foreach( int item in ReadItems )
          {
            Item v = Driver.ServerItems[item];
            arg[0] = v.VarNameFullStruct;
            arg[1] = v.AccessDiagnostics.CountRead.ToString();
            arg[2] = v.AccessDiagnostics.ReadPositive.ToString();
            arg[3] = v.AccessDiagnostics.ReadNegative.ToString();
            arg[4] = v.AccessDiagnostics.WriteCounter.ToString();
            arg[5] = v.AccessDiagnostics.WritePositive.ToString();
            arg[6] = v.AccessDiagnostics.WriteNegative.ToString();
            s = string.Format( "{0} Read: {1} Pos: {2} Neg: {3} Write: {4} Pos: {5} Neg: {6}", arg );
            Driver.Logger.LogMessage( EventCategory.Basic, "Driver.Global.BlancText", s );
          } // foreach
          break;

        // Logs the group count, then one line per group with its name, update rate in ms and
        // active flag.
        case 1:
          s = "Groups in driver: " + Driver.Groups.Count;
          Driver.Logger.LogMessage( EventCategory.Basic, "Driver.Global.BlancText", s );
          foreach( ItemGroup grp in Driver.Groups.Values )
          {
            s = "Name: " + grp.GroupName + " UpDateRate: " + grp.UpdateRate + "ms" + "  active: " + grp.Active;
            Driver.Logger.LogMessage( EventCategory.Basic, "Driver.Global.BlancText", s );
          } // foreach
          break;

        case 2:
          s = "Items listed: " + ReadItems.Count + " from group: " + ActGroupName;
          Driver.Logger.LogMessage( EventCategory.Basic, "Driver.Global.BlancText", s );
          var arg1 = new object[7];
          foreach( int item in ReadItems )
          {
            Item v = Driver.ServerItems[item];
            arg1[0] = v.VarNameFullStruct;
            arg1[1] = v.AccessDiagnostics.CountRead.ToString();
            arg1[2] = v.AccessDiagnostics.ReadPositive.ToString();
            arg1[3] = v.AccessDiagnostics.ReadNegative.ToString();
            arg1[4] = v.AccessDiagnostics.WriteCounter.ToString();
            arg1[5] = v.AccessDiagnostics.WritePositive.ToString();
            arg1[6] = v.AccessDiagnostics.WriteNegative.ToString();
            s = string.Format( "{0} Read: {1} Pos: {2} Neg: {3} Write: {4} Pos: {5} Neg: {6}", arg1 );
            Driver.Logger.LogMessage( EventCategory.Basic, "Driver.Global.BlancText", s );
          } // foreach
          break;

        // The user-log tab has no generic content; the subclass decides what to log.
        case 3:
          LogUserLogData();
          break;

      } // switch
    } // end LogData

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Forms Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.SuspendLayout();
      // 
      // DiagnosticsBase
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(176, 54);
      this.Menu = this.mainMenu1;
      this.Name = "DiagnosticsBase";
      this.Text = "DiagnosticsBase";
      this.ResumeLayout(false);

    }
    #endregion

    #region IDiagnosticsDialog Members

    /// <summary>
    /// Explicit interface member that forwards to Form.BringToFront.
    /// </summary>
    void IDiagnosticsDialog.BringToFront()
    {
      BringToFront();
    }

    #endregion
  } // end DiagnosticsBase
} // end namespace RaldeRen.Driver.Diagnostic

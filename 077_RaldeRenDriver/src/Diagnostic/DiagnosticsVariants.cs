namespace RaldeRen.Driver.Diagnostic
{
  using System;
  using System.Windows.Forms;
  using Driver;

  /// <summary>
  /// Smallest variant of the diagnostics dialog (screens below 440x300): the user log only.
  /// </summary>
  public class DiagnosticsXS : DiagnosticsBase
  {
    private TextBox userLog;

    public DiagnosticsXS()
      : base()
    {
      InitializeVariant();
    }

    internal DiagnosticsXS( DriverBase driver )
      : base( driver )
    {
      InitializeVariant();
    }

    /// <summary>
    /// Lines of the user log shown in the dialog.
    /// </summary>
    internal string[] UserLogLines
    {
      get { return userLog.Lines; }
    }

    protected override void LogUserData( string args )
    {
      userLog.AppendText( args + Environment.NewLine );
    }

    protected override void ClearUserData()
    {
      userLog.Clear();
    }

    protected override void LogUserLogData()
    {
      if( Driver == null )
        return;
      foreach( string line in userLog.Lines )
        Driver.Logger.LogMessage( EventCategory.Basic, "Driver.Global.BlancText", line );
    }

    private void InitializeVariant()
    {
      userLog = new TextBox();
      userLog.Multiline = true;
      userLog.ReadOnly = true;
      userLog.ScrollBars = ScrollBars.Vertical;
      userLog.Dock = DockStyle.Fill;
      Controls.Add( userLog );
      Text = "Diagnostics";
    }
  }

  /// <summary>
  /// Middle variant of the diagnostics dialog (screens below 800x600): the items of the driver
  /// with their access counters above the user log.
  /// </summary>
  public class DiagnosticsM : DiagnosticsXS
  {
    private ListBox readData;

    internal DiagnosticsM( DriverBase driver )
      : base( driver )
    {
      readData = new ListBox();
      readData.Dock = DockStyle.Top;
      readData.Height = 160;
      Controls.Add( readData );
      Width = 600;
      Height = 400;
      Shown += ( sender, e ) => FillReadDataTab();
    }

    /// <summary>
    /// Lines of the read data list shown in the dialog.
    /// </summary>
    internal string[] ReadDataLines
    {
      get
      {
        string[] lines = new string[readData.Items.Count];
        readData.Items.CopyTo( lines, 0 );
        return lines;
      }
    }

    internal override void FillReadDataTab()
    {
      ReadItems.Clear();
      foreach( Item item in Driver.ServerItems )
      {
        if( item.IsItemActive )
          ReadItems.Add( item.ServerHandle );
      }
      DisableActButtons();
    }

    internal override void DisableActButtons()
    {
      readData.BeginUpdate();
      readData.Items.Clear();
      foreach( int serverHandle in ReadItems )
      {
        Item v = Driver.ServerItems[serverHandle];
        readData.Items.Add( string.Format( "{0} Read: {1} Pos: {2} Neg: {3} Write: {4} Pos: {5} Neg: {6}",
          v.VarNameFullStruct, v.AccessDiagnostics.CountRead, v.AccessDiagnostics.ReadPositive,
          v.AccessDiagnostics.ReadNegative, v.AccessDiagnostics.WriteCounter,
          v.AccessDiagnostics.WritePositive, v.AccessDiagnostics.WriteNegative ) );
      }
      readData.EndUpdate();
    }
  }

  /// <summary>
  /// Largest variant of the diagnostics dialog: the middle variant in a larger window.
  /// </summary>
  public class DiagnosticsXL : DiagnosticsM
  {
    internal DiagnosticsXL( DriverBase driver )
      : base( driver )
    {
      Width = 900;
      Height = 600;
    }
  }
}

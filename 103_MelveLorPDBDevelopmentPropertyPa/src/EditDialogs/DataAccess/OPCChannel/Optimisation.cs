/*
 * Shows eight checkboxes that mirror boolean settings of an OPC channel node and write each change
 * straight back to it. Setting DataSource unhooks the old node, copies the new node's flags into
 * the checkboxes while their CheckedChanged handlers are detached, and then reattaches them.
 * Leaving the page calls SaveData, which asks the node to apply its changes. The whole page is
 * disabled while the node is both virtual and IsVirtualVisible, and this is re-checked whenever
 * the node raises VirtualChanged.
 */
using System;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
  public partial class Optimisation : PropertyDialogBase, IPropertyDialog
  {
    #region private members
    /// <summary>
    /// The bound channel node. It stays null until DataSource receives an OPCChannelNode, and while
    /// it is null every handler and SaveData do nothing.
    /// </summary>
    private OPCChannelNode _opc;
    #endregion private members

    /// <summary>
    /// InitializeComponent must run first, because the checkbox fields are only created there.
    /// Checkbox handlers are not attached here; DataSource attaches them.
    /// </summary>
    public Optimisation()
    {
      InitializeComponent();

      InitTagProperties();

      CreateEvents();
    }

    private void CreateEvents()
    {
      
    }

    /// <summary>
    /// Removing a handler that was never attached has no effect on a .NET event, so this is
    /// harmless before any DataSource was set.
    /// </summary>
    private void DeleteEvents()
    {
      DeleteVirtualizationEvents();
      DeleteGridRefreshEvents();
    }

    /// <summary>
    /// Removes the handlers on the channel and on the checkboxes when disposing. Called from
    /// Dispose.
    /// </summary>
    private void DisposeObjects(bool disposing)
    {
      if (disposing)
      {
        // Event löschen
        DeleteEvents();
      }
    }

    /// <summary>
    /// Each name that matches one of seven checkbox names disables that checkbox, and unknown names
    /// are ignored. StartSuspended is not among the names. Nothing in this class enables a checkbox
    /// again.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (string cs in disableControls)
      {
        switch (cs)
        {
          case "ActivateItemStatic":
            chkActivateItemStatic.Enabled = false;
            break;
          case "DontReadInitValuesSynchron":
            chkDontReadInitValuesSynchron.Enabled = false;
            break;
          case "DontUseShutdownInterface":
            chkDontUseShutdownInterface.Enabled = false;
            break;
          case "ReadDirectFromHardware":
            chkReadDirectFromHardware.Enabled = false;
            break;
          case "ReReadByConflict":
            chkReReadByConflict.Enabled = false;
            break;
          case "UnicodeStrings":
            chkUnicodeStrings.Enabled = false;
            break;
          case "UseCallbackInterfaceVersion1_0":
            chkUseCallbackInterfaceVersion1_0.Enabled = false;
            break;
        }
      }
    }

    /// <summary>
    /// Matches the same seven names as SetControlsDisabled but hides the checkbox instead, ignoring
    /// unknown names.
    /// </summary>
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      foreach (string cs in InvisibleControls)
      {
        switch (cs)
        {
          case "ActivateItemStatic":
            chkActivateItemStatic.Visible = false;
            break;
          case "DontReadInitValuesSynchron":
            chkDontReadInitValuesSynchron.Visible = false;
            break;
          case "DontUseShutdownInterface":
            chkDontUseShutdownInterface.Visible = false;
            break;
          case "ReadDirectFromHardware":
            chkReadDirectFromHardware.Visible = false;
            break;
          case "ReReadByConflict":
            chkReReadByConflict.Visible = false;
            break;
          case "UnicodeStrings":
            chkUnicodeStrings.Visible = false;
            break;
          case "UseCallbackInterfaceVersion1_0":
            chkUseCallbackInterfaceVersion1_0.Visible = false;
            break;
        }
      }
    }

    #region IPropertyDialog Members
    public string Caption
    {
      get
      {
        // The caption is the localized text looked up for the key "grpOptimize".
        return GetMyText("grpOptimize");
      }
    }

    public object DataSource
    {
      set
      {
        //alte Events löschen
        DeleteVirtualizationEvents();

        // A value that is not an OPCChannelNode leaves _opc null, and the checkboxes keep whatever
        // they last showed.
        _opc = value as OPCChannelNode;
        if (_opc != null)
        {
          // neue Events anhängen
          CreateVirtualizationEvents();

          // Setting Checked raises CheckedChanged, so the handlers are removed first to keep the
          // initial copy from writing the values back into the node. Removing them also means that
          // setting DataSource again attaches each handler only once.
          DeleteGridRefreshEvents();
          InitMe();

          // Checkboxen initialisieren 
          chkActivateItemStatic.Checked = _opc.ActivateItemsStatic;
          chkDontReadInitValuesSynchron.Checked = _opc.DontReadStartValuesSynchronous;
          chkDontUseShutdownInterface.Checked = _opc.DontConnectOPCShutdownInterface;
          chkReadDirectFromHardware.Checked = _opc.ReadDataDirectFromPLC;
          chkReReadByConflict.Checked = _opc.RepeatReadingInCaseOfReadWriteConflict;
          chkUnicodeStrings.Checked = _opc.OPCServerUsesUnicodeStrings;
          chkUseCallbackInterfaceVersion1_0.Checked = _opc.UseOnlyDataCallbackInterfaceV1_0;
          chkStartSuspended.Checked = _opc.StartSuspended;

          CreateGridRefreshEvents();

          // Applies the lock state of the newly bound node.
          SetVirtualStates();
        }
      }
    } // public object DataSource

    /// <summary>
    /// Checkbox edits have already been written into the node by CheckBoxChanged; this only asks
    /// the node to apply them.
    /// </summary>
    public void SaveData()
    {
      if (_opc != null)
        _opc.ApplyChanges();
    }

    #endregion IPropertyDialog Members


    #region private functions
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
    #endregion private functions

    protected override void OnLeave(EventArgs e)
    {
      // Saves each time focus leaves the page, so switching pages commits the edits.
      SaveData();

      base.OnLeave(e);
    }

    #region Virtualization

    private void SetVirtualStates()
    {
      // Example: IsVirtualVisible true and IsVirtual true gives Enabled false; if either is false,
      // Enabled is true.
      if (_opc != null)
      {
        // The page is locked only while IsVirtualVisible is set. If it is not set, the page is
        // enabled, so a lock from an earlier virtual channel does not remain.
        Enabled = !_opc.IsVirtualVisible || !_opc.IsVirtual;
      }
    }

    /// <summary>
    /// The node raises this whenever its virtual state changes, so the lock follows it while the
    /// page is open.
    /// </summary>
    private void _opc_VirtualChanged(object sender, EventArgs e)
    {
      SetVirtualStates();
    }

    private void CreateVirtualizationEvents()
    {
      if (_opc != null)
        _opc.VirtualChanged += new System.EventHandler(_opc_VirtualChanged);
    }

    private void DeleteVirtualizationEvents()
    {
      // Delegates compare equal by target and method, so this new delegate removes the one added
      // in CreateVirtualizationEvents.
      if (_opc != null)
        _opc.VirtualChanged -= new System.EventHandler(_opc_VirtualChanged);
    }
    #endregion Virtualization

    #region Initialisation Grid and Checkboxes

    private void CreateGridRefreshEvents()
    {
      // Checkboxen durchschleifen
      chkActivateItemStatic.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkDontReadInitValuesSynchron.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkDontUseShutdownInterface.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkReadDirectFromHardware.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkReReadByConflict.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkUnicodeStrings.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkUseCallbackInterfaceVersion1_0.CheckedChanged += new EventHandler(CheckBoxChanged);
      chkStartSuspended.CheckedChanged += new EventHandler(CheckBoxChanged);
    }

    private void DeleteGridRefreshEvents()
    {
      // Checkboxen durchschleifen
      chkActivateItemStatic.CheckedChanged -= CheckBoxChanged;
      chkDontReadInitValuesSynchron.CheckedChanged -= CheckBoxChanged;
      chkDontUseShutdownInterface.CheckedChanged -= CheckBoxChanged;
      chkReadDirectFromHardware.CheckedChanged -= CheckBoxChanged;
      chkReReadByConflict.CheckedChanged -= CheckBoxChanged;
      chkUnicodeStrings.CheckedChanged -= CheckBoxChanged;
      chkUseCallbackInterfaceVersion1_0.CheckedChanged -= CheckBoxChanged;
      chkStartSuspended.CheckedChanged -= CheckBoxChanged;
    }

    #endregion Initialisation Grid

    #region Callbacks
    /// <summary>
    /// Finds the sender by reference and writes its Checked value into the matching node property
    /// right away. Only one comparison can match, because each checkbox is a distinct object.
    /// </summary>
    private void CheckBoxChanged(object sender, EventArgs e)
    {
      CheckBox cbx = sender as CheckBox;
      if (cbx != null && _opc != null)
      {
        if (cbx == chkActivateItemStatic) _opc.ActivateItemsStatic = cbx.Checked;
        if (cbx == chkDontReadInitValuesSynchron) _opc.DontReadStartValuesSynchronous = cbx.Checked;
        if (cbx == chkDontUseShutdownInterface) _opc.DontConnectOPCShutdownInterface = cbx.Checked;
        if (cbx == chkReadDirectFromHardware) _opc.ReadDataDirectFromPLC = cbx.Checked;
        if (cbx == chkReReadByConflict) _opc.RepeatReadingInCaseOfReadWriteConflict = cbx.Checked;
        if (cbx == chkUnicodeStrings) _opc.OPCServerUsesUnicodeStrings = cbx.Checked;
        if (cbx == chkUseCallbackInterfaceVersion1_0) _opc.UseOnlyDataCallbackInterfaceV1_0 = cbx.Checked;
        if (cbx == chkStartSuspended) _opc.StartSuspended = cbx.Checked;
      }
    }
    #endregion Callbacks

    /// <summary>
    /// Handlers come off first, while _opc and the checkboxes still exist; after that the designer
    /// components are disposed, then the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      DisposeObjects(disposing);
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  } // public class Optimisation : PropertyDialogBase, IPropertyDialog
} // namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel

namespace RaldeRen.Driver {

  using System;
  using System.Collections;
  using System.Collections.ObjectModel;
  using System.Xml;
  using System.Threading;
  using System.IO;
  using System.Collections.Generic;
  using RaldeRen.Driver.Diagnostic;
  using RaldeRen.Driver.Tools;
  using RaldeRen.Driver.Diagnostics;
  using RaldeRen.Driver.Internal;
  using RaldeRen.Driver.Interface;

  /// <summary>
  /// The main driver class.
  /// </summary>
  /// <remarks>This class contains the default implementation of a driver.
  /// Use new-keyword to overwrite the default behavior
  /// </remarks>
  public abstract class DriverBase : IMelveLorDriver, IRaldeRenDriver, IDriverDebugConfiguration, IDisposable {
    /* # variables #*/

    private string driverConfig = string.Empty;

    private bool hardwareInit = false;       // used in CommunicationSart
    private bool showDiagnostic = false;     // configuration setting
    private bool diagnosticDialogOnTop = false;  // configuration setting

    private string channelName = string.Empty;
    private string projectName = string.Empty;

    /// <summary>
    /// Indicates if StartCommunicaion was called.
    /// </summary>
    private bool startCommunicationCalled = false;

    /// <summary>
    /// Indicates if the communication blocks were built once.
    /// </summary>
    private bool buildBlocksCalled = false;

    /// <summary>
    /// If SwitchSuspendState is true, communication will be started.
    /// </summary>
    private bool suspendCommunication = false;
    /// <summary>
    /// Is true, if PutConfig or SetDriverConfiguration to switch suspendComm is called
    /// </summary>
    private bool suspendCommandCalled = false;
    /// <summary>
    /// Used for show ones error message about missing suspend command.
    /// </summary>
    private bool suspendErrorShown = false;

    private bool driverShutdown = false;
    /// <summary> InProgress diagnostics user dialog. </summary>
    public IDiagnosticsDialog dialogDiag;

    /* #### */
    private bool useMultipleReadWrite = false;

    private IItemSyntax itemCheck = null;
    private List<Item>[] itemChangList = null;
    private bool noResultChecking = false;

    // For diagnostics: we need the timestamp of the last request that returns a result
    // otherwise if there is no result at all we won't see that ...
    private DateTime getLastResultList;

    protected Logger logger = new Logger();
    /// <summary> Diagnostics for driver tests. </summary>
    protected DriverDiagnostics driverDiagnostics = null;

    protected DriverBase() {
    }

    /// <summary>
    /// NtSetTimerResolution sets the timer resolution to the specified value. 
    /// </summary>
    /// <remarks>
    /// See http://msdn.microsoft.com/en-us/library/ms644903(v=vs.85).aspx for details.
    /// </remarks>
    /// <param name="desiredResolution">The desired timer resolution, in 100-nanosecond units. </param>
    /// <param name="setResolution">If this parameter is TRUE, the resolution is being set; 
    /// otherwise, the resolution is being cleared.</param>
    /// <param name="currentResolution">Pointer to a variable that receives the actual timer resolution, 
    /// in 100-nanosecond units.</param>
    [System.Runtime.InteropServices.DllImport("ntdll.dll", EntryPoint = "NtSetTimerResolution")]
    public static extern void NtSetTimerResolution(uint desiredResolution, bool setResolution, ref uint currentResolution);

    /// <summary>
    ///   Logging to RaldeRen Application Event log
    /// </summary>
    public Logger Logger {
      get {
        return logger;
      }
    }

    protected bool SupportItemActivationChange { get; set; }
    protected bool SupportSuspendChannel { get; set; }
    internal bool SupportBlockProtocol { get; private set; }

    // the ComLine for reading and writing
    internal IProtocolFactory DriverFactory { get; private set; }
    internal Hashtable CommunicationLines {
      get {
        return comLines;
      }
    }

    // hold the item structures returned from the AddItems-Method
    internal Dictionary<string, ItemGroup> Groups {
      get {
        return groupList;
      }
    }

    // hold the item structures returned from the AdItems Method
    Hashtable comLines;
    Dictionary<string, ItemGroup> groupList;
    // hold the item structures returned from the AddItems-Method
    List<Item> serverItems;
    /// <summary>
    /// A new read-only view over the live list. Items added later appear in it too.
    /// </summary>
    public ReadOnlyCollection<Item> ServerItems {
      get {
        return serverItems.AsReadOnly();
      }
    }

    // for the read- and write-methods
    internal IItemSyntax ItemSyntax {
      get {
        return itemCheck;
      }
    }
    /// <summary>
    /// return the itemCheck if ... else null
    /// </summary>
    internal IItemSyntaxCheck ItemCheck {
      get {
        return itemCheck as IItemSyntaxCheck;
      }
    }

    /// <summary>
    /// Return the itemCheck if ... else null
    /// </summary>
    internal IItemSyntaxCheckBlock ItemCheckBlock {
      get {
        return itemCheck as IItemSyntaxCheckBlock;
      }
    }
    #region IRaldeRenDriver
    protected abstract IProtocolFactory CreateDriverFactory();
    ResultList readWriteResults;
    TraceInfo traceGroups;
    #endregion IRaldeRenDriver

    #region IMelveLorDriver members

    /// <summary>
    /// Must run before AddItems and the other members. The collections, the result list and
    /// DriverFactory are created only here.
    /// </summary>
    public bool InitNextGenerationDriver(IApplicationEventLog applicationEventLog, RunTimeType runTimeType) {
      groupList = new Dictionary<string, ItemGroup>();
      serverItems = new List<Item>();
      comLines = new Hashtable();
      readWriteResults = new ResultList(logger);
      logger.ExternalLogger = applicationEventLog;
      // Global members are static, so the last driver initialized in the process sets the logger
      // and runtime type for all drivers.
      Global.Logger = logger;
      Global.RuntimeType = runTimeType;
      // In Runtime mode, Access diagnostics stay on regardless of the ShowDiagnosticDialog
      // setting.
      if (Global.RuntimeType == RunTimeType.Runtime) {
        // with runtime, write diagnostics to Access DB
        Global.UseAccessDiagnostics = true;
      }

      Global.UserLogging = new UserLogging(this);
      driverDiagnostics = new DriverDiagnostics(this);

      GlobalTexts.SetTexts(logger);

      try {
        DriverFactory = CreateDriverFactory();
        logger.SetDebugTraceGroupsConfig();
        DriverFactory.InitializeErrorTexts();
        logger.LogMessage(EventCategory.INFO, "Driver.Global.SystemStart", Global.AssemblyFileVersionCore, DriverFactory.ProtocolVersion);
        // The timer resolution is set before protocol properties are initialized. Any exception in
        // this block makes initialization return false.
        this.SetNewTimeResolution();
        DriverFactory.InitializeProtocolProperties();
        return true;
      } catch (System.Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.InitNDG", ex.Message);
      }
      return false;
    }

    public object GetDriverProperty(string propertyName) {
      try {
        switch (propertyName) {
          case "WriteStructElements":
            return DriverFactory.WriteStructElements;
          case "WriteStructBranches":
            return DriverFactory.WriteStructBranches;
          case "ReadStructElements":
            return DriverFactory.ReadStructElements;
          case "ReadStructBranches":
            return DriverFactory.ReadStructBranches;
          case "WriteArrayElements":
            return DriverFactory.WriteArrayElements;
          case "WriteBits":
            return DriverFactory.WriteBits;
          case "ReadArrayElements":
            return DriverFactory.ReadArrayElements;
          case "SupportMultiThreading":
            return DriverFactory.SupportMultiThreading;
          case "InterfaceVersion":
          case "DriverVersion":
            return Global.AssemblyFileVersionCore;
          default:
            break;
        }
      } catch {
      }
      return null;
    }

    public object SetDriverProperty(string propertyName, object propertyValue) {
      try {
        switch (propertyName) {
          case "ChannelName":
            {
              ProtocolFactoryBase protocolFactory = DriverFactory as ProtocolFactoryBase;
              if (protocolFactory != null) {
                protocolFactory.ChannelName = propertyValue.ToString();
              }
              break;
            }
          case "ProjectName":
            {
              ProtocolFactoryBase protocolFactory = DriverFactory as ProtocolFactoryBase;
              if (protocolFactory != null) {
                protocolFactory.ProjectName = propertyValue.ToString();
              }
              break;
            }
          #region SwitchComState
          // suspendCommandCalled is set before the cast. A value that is not a bool throws, is
          // swallowed, and returns null with the flag already set.
          case "SuspendCommunication": {
            suspendCommandCalled = true;
            // toggle suspendComm
            suspendCommunication = (bool)propertyValue;
            this.SwitchSuspendState(suspendCommunication);
            return true;
          }
        #endregion
        }
      } catch {
      }
      return null;
    }

    /// <summary> The configuration of this driver </summary>
    public bool PutConfig(string configuration) {
      try {
        // The wrapper root lets a configuration with several top-level elements be read as one XML
        // document.
        driverConfig = "<Dummy>" + configuration + "</Dummy>";
        XmlTextReader xmlReader = new XmlTextReader(new StringReader(driverConfig));
        while (xmlReader.Read()) {
          switch (xmlReader.Name) {
            case "Monitoring": {
              // Only the first Monitoring element is used. Later ones are ignored.
              if (traceGroups == null) {
                traceGroups = new TraceInfo(xmlReader);
              }
              break;
            }
            case "Global": {
              showDiagnostic = XMLTools.ReadAttribute(xmlReader, "ShowDiagnosticDialog", false);
              diagnosticDialogOnTop = XMLTools.ReadAttribute(xmlReader, "DiagnosticDialogOnTop", false);
              // In NG mode, diagnostics to the Access database are switched off unless the dialog
              // is shown. In Runtime mode they stay on, as set in InitNextGenerationDriver.
              if (!showDiagnostic) {
                if (Global.RuntimeType == RunTimeType.NG) {
                  Global.UseAccessDiagnostics = false;
                }
              }
              break;
            }
          }
        }
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.PutConfig", ex.Message);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Creates the item structures and the server item list with the help of the initItem list.
    /// </summary>
    /// <param name="groups">the item list of ralderen</param>
    /// <returns>Always true</returns>
    public bool AddItems(IItemGroup[] groups) {
      try {
        int groupIndex = 0;
        List<Item> serverIdHelp = new List<Item>();

        // Created once and reused for every later AddItems call.
        if (itemCheck == null) {
          itemCheck = DriverFactory.CreateNewSyntaxCheck();
        }

        foreach (IItemGroup group in groups) {
          groupIndex++;
          foreach (IInitItem initItem in group.Items) {
            // test, if it is only an item or a structure
            Item newItem;
            if (initItem.Members != null && initItem.Members.Length != 0) {
              newItem = new Structure(initItem, ItemType.StructRootElement);
            } else {
              newItem = new Item(initItem, ItemType.SingleBaseItem);
            }
            int structMemberCount = 0;

            newItem.GroupUpdateRate = group.UpdateRate;
            newItem.IsGroupActive = group.Active;

            // Call the function
            InternalAddItem(initItem, serverIdHelp, newItem, null, ref structMemberCount);
            newItem.ActivationChanged += new EventHandler(newItem_ActivationChanged);
          }
          // A group name seen before gets no second entry; when its ItemGroup has ids, it is
          // replaced by a new ItemGroup holding the old ids followed by this group's ids.
          if (groupList.ContainsKey(group.Name)) {
            // When diag groups are added, there is already the group from Fieldbus
            Item[] newIds = groupList[group.Name].ServerItemIds;
            if (newIds != null) {
              Item[] combinedIds = new Item[newIds.Length + serverIdHelp.Count];
              newIds.CopyTo(combinedIds, 0);
              serverIdHelp.ToArray().CopyTo(combinedIds, newIds.Length);
              groupList[group.Name] = new ItemGroup(group, combinedIds);
            }
          } else {
            ItemGroup newGroup = new ItemGroup(group, serverIdHelp.ToArray());
            groupList.Add(newGroup.GroupName, newGroup);
          }
          // change list is cleared without constructing a new list
          serverIdHelp.Clear();
        }
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.AddItems", ex.Message);
      }

      // Lines are built after all groups, even when adding items threw part way.
      if (DriverFactory.SupportMultilineProtocol) {
        this.BuildCommunicationLines(DriverFactory.MaxProtocolLines);
      } else {
        this.BuildCommunicationLine();
      }
      // The configuration is consumed by InitProtocolLine for each line. A line created after this
      // point gets an empty configuration.
      driverConfig = string.Empty;
      return true;
    }

    /// <summary>
    /// timeStamps is set to null, different timestamps where after item activation change.
    /// </summary>
    /// <param name="sender">not used</param>
    /// <param name="e">not used</param>
    private void newItem_ActivationChanged(object sender, EventArgs e) {
      // Changes are only collected when the line type supports item activation changes. They are
      // kept per line until StartCommunicationInternal hands them over.
      if (!SupportItemActivationChange) {
        return;
      }
      if (itemChangList == null) {
        // Sized MaxProtocolLines + 1 for the same reason as BuildCommunicationLines, so
        // item.ItemInfo.Line can be used as the index without an offset.
        itemChangList = new List<Item>[DriverFactory.MaxProtocolLines + 1];
      }
      Item item = (Item)sender;
      int lineIndex = item.ItemInfo.Line;
      if (itemChangList[lineIndex] == null) {
        itemChangList[lineIndex] = new List<Item>();
      }
      itemChangList[lineIndex].Add(item);
    }

    private static void ItemToDebugOutput(Item item) {
    }

    private static void StructToDebugOutput(Structure item, bool start) {
    }

    /// <summary>
    /// The InternalAddItem checks and builds the item, structure and serveritems. It works recursivly,
    /// hence a new function is needed.
    /// </summary>
    /// <param name="initItem">The IItem by Ralderen</param>
    /// <param name="serverIdHelp">The serveritem array</param>
    /// <param name="newItem">A temporary item to be added to the server item list</param>
    /// <param name="previousItem">Not used in first iteration</param>
    /// <param name="structMemberCount">Count the members of an struct.</param>
    private void InternalAddItem(IInitItem initItem, List<Item> serverIdHelp, Item newItem,
     Item previousItem, ref int structMemberCount) {
      bool success = false;

      // Item information are set in the ItemInfoBase of the new item
      newItem.ItemInfo = DriverFactory.CreateNewItemInfoBlock();
      // Only one-dimensional arrays carry a size. Multi-dimensional ones are handled as non-array
      // items.
      if (initItem.ArrayDimension == 1 && initItem.ArraySizes != null && initItem.ArraySizes.Length != 0) {
        newItem.ItemInfo.ArraySize = initItem.ArraySizes[0];
      } else {
        newItem.ItemInfo.ArraySize = -1;
      }
      newItem.ItemInfo.StringLength = initItem.StringLength;
      // A size of 0 or below is treated as "no array". -1 is the marker the read and write calls
      // below pass for "no array index".
      if (newItem.ItemInfo.ArraySize < 1) {   // only arrays with dimension 1 are allowed
        newItem.ItemInfo.ArraySize = -1;
      }

      // privateitemcheck can now decide over the hardware line setting of the current item and under it's members
      if (this.ItemCheck != null) {
        success = this.ItemCheck.CheckItemAddress(initItem, newItem);
      } else if (this.ItemCheckBlock != null) {
        success = this.ItemCheckBlock.CheckItemAddress(initItem, newItem, previousItem);
      } else {
        initItem.Result = InitSuccess.Failed;
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.ItemCheckInstance");
        return;
      }

      // If the itemIDCheck failed => no more adding
      if (!success) {
        logger.LogMessage(EventCategory.WARNING, "Driver.Global.ItemIDError", initItem.Address);
        initItem.Result = InitSuccess.UnknownItemId;
        return;
      }
      initItem.Result = InitSuccess.Success;

      // ItemCheck success and other initialisation is given,
      if (newItem.ParentItem != null) {
        //  newItem.VarNameFullStruct also needed
        newItem.VarNameFullStruct = this.ItemSyntax.BuildFullStructMemberAddress(newItem.ParentItem.VarNameFullStruct, newItem.Address);
      }

      // now the item can be added to the server item list
      serverItems.Add(newItem);
      serverIdHelp.Add(newItem);
      // The server handle is the item's index in serverItems. Handles are handed out depth first,
      // so a structure's first member always gets the root's handle + 1, and each member follows
      // its predecessor's subtree.
      newItem.ServerHandle = serverItems.Count - 1;
      // The serverhandle is the index of the newItem in the serverItemList
      initItem.ServerHandle = newItem.ServerHandle;


      // If the structure is no simple item and has now more childs,
      //  then test every member for a type structure or item
      Structure struc = newItem as Structure;
      if (struc == null) {
        ItemToDebugOutput(newItem);
        return;
      }
      StructToDebugOutput(struc, true);

      // Attention: struc == newItem and newItem can be changed later!
      if (initItem.Members != null && initItem.Members.Length != 0) {
        if (initItem.ArrayDimension == 1 && initItem.ArraySizes != null && initItem.ArraySizes.Length != 0) {
          if (initItem.ArraySizes[0] > 0) {
            // The counter is passed by reference through the whole recursion. A one-dimensional
            // array of structures counts every member once per element. For example, 3 members in
            // an array of 4 add 12. A size of 0 or less counts the members once.
            structMemberCount += initItem.Members.Length * initItem.ArraySizes[0];
          } else {
            structMemberCount += initItem.Members.Length;
          }
        } else {
          structMemberCount += initItem.Members.Length;
        }
        Item previousMem = null;  // firstMember is null
        foreach (IInitItem itm in initItem.Members) {
          if (itm.Members != null && itm.Members.Length != 0) {
            newItem = new Structure(itm, ItemType.StructBranchElement);
          } else {
            // A leaf member typed VARIANT, with or without the array flag, is reported as an empty
            // structure but is still added as a plain member item.
            if (((int)itm.OPCType & ~(int)System.Runtime.InteropServices.VarEnum.VT_ARRAY) == (int)System.Runtime.InteropServices.VarEnum.VT_VARIANT) {
              logger.LogMessage(EventCategory.WARNING, "Driver.Global.EmptyStruct",
                initItem.Address + " ...-> " + itm.Address);
            }
            newItem = new Item(itm, ItemType.StructItemElement);
          }
          // Every level copies the root from its parent, so a member at any depth points at the
          // top-level structure.
          newItem.StructureRootItem = ((Structure)struc).StructureRootItem;  // push root item through
          newItem.ParentItem = struc;
          newItem.GroupUpdateRate = struc.GroupUpdateRate;
          newItem.IsGroupActive = struc.IsGroupActive;
          InternalAddItem(itm, serverIdHelp, newItem, previousMem, ref structMemberCount);
          struc.AddMember(newItem);
          previousMem = newItem;
        }
        // handle memberStructure after a complete structure is added
        if (itemCheck is IItemSyntaxCheckBlock) {
          success = ((IItemSyntaxCheckBlock)itemCheck).UpdateItemInfo(struc, previousItem);
        }
      }
      // struc != null => we have an structure and we know the number of members
      ((Structure)struc).StructMembersCount = structMemberCount;
      #region TestOutput Struct
      StructToDebugOutput(struc, false);
      #endregion TestOutput Struct


    }

    /// <summary>
    /// Start the background communication.
    /// </summary>
    /// <returns>Always true</returns>
    public bool StartCommunication() {
      using (logger.TrackThis(DriverCoreTraceGroups.Start | DriverCoreTraceGroups.Communication, "StartCommunication")) {
        return StartCommunicationInternal(false);
      }
    }
    /// <summary>
    ///  Stop all background threads.
    /// </summary>
    /// <returns>Always true</returns>
    public bool StopCommunication() {
      using (logger.TrackThis(DriverCoreTraceGroups.Start | DriverCoreTraceGroups.Communication, "StopCommunication")) {
        try {
          // Before the first start this does nothing, and recorded activation changes are kept.
          // Afterwards they are discarded on stop.
          if (startCommunicationCalled) {
            if (itemChangList != null) {
              foreach (List<Item> lst in itemChangList) {
                if (lst != null) {
                  lst.Clear();
                }
              }
            }
            foreach (IProtocol comLine in comLines.Values) {
              comLine.StopCommunication();
            }
          }
        } catch (System.Exception ex) {
          logger.LogMessage(EventCategory.ERROR, "Driver.Global.StopCommunication", ex.Message);
          return false;
        }
        return true;
      }
    }
    #region ChangeActivationStates
    private void ChangeItemActiveState(IActivationData itemList, bool activation) {

      switch (itemList.Type) {
        case CommandType.Single: {
          IActivateSingle activate = itemList as IActivateSingle;
          // activate.Item is used directly as the index into serverItems.
          serverItems[activate.Item].ChangeItemActiveState(activation);
          break;
        }
        case CommandType.Multi: {
          // Multi entries are applied recursively in their given order.
          foreach (IActivationData com in ((IMultiActivate)itemList).Values) {
            this.ChangeItemActiveState(com, activation);
          }
          break;
        }
        case CommandType.Structure: {
          IActivateStruct activate = itemList as IActivateStruct;
          serverItems[activate.ServerHandle].ChangeItemActiveState(activation);
          break;
        }
      }
    }

    /// <summary>
    /// This function is only called if an item was deactivated.
    /// </summary>
    public bool ChangeItemActiveStates(IActivationData activate, IActivationData deactivate) {

      // Lines are stopped before states change and restarted afterwards. When suspended, states
      // are changed but blocks are not rebuilt and nothing is restarted.
      if (!suspendCommunication) {
        StopCommunication();
      }
      try {
        if (activate != null) {
          this.ChangeItemActiveState(activate, true);
        }
        if (deactivate != null) {
          this.ChangeItemActiveState(deactivate, false);
        }
      } catch (System.Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.ChangeItemActiveStates", ex.Message);
      }
      if (suspendCommunication) {
        return true;
      }
      // Blocks are rebuilt after the activation change so the lines work with the new states
      // before communication starts again.
      this.BuildComBlocks();
      // last call will tell the combacks, that timeStamps must not be new generated
      this.StartCommunicationInternal(false);

      if (driverDiagnostics != null) {
        driverDiagnostics.OnDriverDataChanged(DiagEventTypes.VarChange);
      }

      return true;
    }
    #endregion ChangeActivationStates
    /// <summary>
    /// Change the groups active marker. This function is only called if an group was deactivated.
    /// </summary>
    public bool ChangeGroupActiveState(string[] groups, bool[] activate) {
      // While suspended, the call returns without applying anything, unlike
      // ChangeItemActiveStates, which still records item states while suspended.
      if (suspendCommunication) {
        return true;
      }
      this.StopCommunication();     // else maybe multiple readings for the same item
      try {
        // groups and activate are parallel arrays, and the enumerator is moved once before the
        // loop so Current holds the flag for the first group. An unknown group name or a shorter
        // activate array throws, the error is logged, and groups already handled keep their new
        // state.
        IEnumerator activationEnum = activate.GetEnumerator();
        activationEnum.MoveNext();
        foreach (string group in groups) {
          ItemGroup itemGroup = groupList[group];
          itemGroup.Active = (bool)activationEnum.Current;
          if (traceGroups != null && traceGroups.ChangeGroups) {
            logger.LogMessage(EventCategory.INFO, (bool)activationEnum.Current ? "Driver.Global.ChangeGroupActiv" : "Driver.Global.ChangeGroupDeactive", group);
          }
          logger.TraceThis(DriverCoreTraceGroups.ItemActivation, "Group {0} activated", group);
          foreach (Item item in itemGroup.ServerItemIds) {
            item.IsGroupActive = (bool)activationEnum.Current;
          }
          activationEnum.MoveNext();
        }

        activationEnum.Reset();
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.ChangeGroupActiveState", ex.Message);
      }
      this.BuildComBlocks();
      // last call will tell the combacks, that timeStamps mustn't be new generated
      StartCommunicationInternal(false);
      if (driverDiagnostics != null) {
        driverDiagnostics.OnDriverDataChanged(DiagEventTypes.GrpChange);
      }
      return true;
    }
    /// <summary>
    /// Change the address of an item.
    /// </summary>
    public InitSuccess SetAddress(int serverHandle, string newAddress) {
      // An out-of-range handle makes ReadOnlyCollection throw ArgumentOutOfRangeException, which
      // is not caught here.
      if (traceGroups != null && traceGroups.ChangeItemIDs) {
        logger.LogMessage(EventCategory.INFO, "Driver.Global.ChangeItemID", ServerItems[serverHandle].Address, newAddress);
      }
      Item item = ServerItems[serverHandle];
      try {
        // Only NotImplementedException is turned into Failed. Other exceptions from the check
        // reach the caller.
        if (!this.ItemSyntax.CheckChangedAddress(item, newAddress)) {
          return InitSuccess.UnknownItemId;
        }
      } catch (System.NotImplementedException) {
        logger.LogMessage(EventCategory.WARNING, "Driver.Global.ChangeAddressNotImplemented", item.Address);
        return InitSuccess.Failed;
      }

      string oldAddress = item.Address;
      item.Address = newAddress;
      IRegisterAddressChange comLine = comLines[ServerItems[serverHandle].ItemInfo.Line] as IRegisterAddressChange;
      if (comLine != null) {
        comLine.AddressChanged(item, oldAddress);
      }
      // Block lines group items by address, so the changed address needs new blocks on that line.
      if (SupportBlockProtocol) {
        IBlockProtocol comLineBlock = (IBlockProtocol)comLines[ServerItems[serverHandle].ItemInfo.Line];
        if (comLineBlock != null) {
          comLineBlock.BuildCommunicationBlocks();
        }
      }

      if (driverDiagnostics != null) {
        driverDiagnostics.OnDriverDataChanged(DiagEventTypes.RdChange);
      }

      return InitSuccess.Success;
    }

    /// <summary>
    /// Read all results that have to be given to ralderen since the last function call.
    /// </summary>
    /// <returns> IDriverResult array</returns>
    public IDriverResult[] GetResults() {
      // Results are removed as they are returned, so each call yields only what was queued since
      // the previous call.
      IDriverResult[] result = readWriteResults.GetAndClearResults();
      if (driverDiagnostics != null) {
        driverDiagnostics.UpdateGetResultsInfo(result.Length);
      }
      return result;
    }

    /// <summary>
    /// Show the protocol specific diagnostics
    /// </summary>
    public bool ShowDiagnostic() {
      if (!logger.CanShowDialog) {
        return false;
      }
      try {
        if (driverShutdown) {
          return true;
        }

        if (!Global.UseAccessDiagnostics) {
          return true;
        }

        // Only one dialog exists at a time. dialogDiag_Closed resets the field so the next call
        // creates a new dialog.
        if (dialogDiag == null) {
          dialogDiag = DiagnosticsFactory.ShowNewDiagnosticsDialog(driverDiagnostics, channelName, diagnosticDialogOnTop);
          dialogDiag.Closed += dialogDiag_Closed;
        } else {
          // only bring form to top
          dialogDiag.BringToFront();
        }
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.WARNING, "Driver.Global.ShowDiagnostic", ex.Message);
        return false;
      }
      return true;
    }

    void dialogDiag_Closed(object sender, EventArgs e) {
      if (dialogDiag != null) {
        // Unsubscribes so the closed dialog no longer keeps a reference to this driver.
        dialogDiag.Closed -= dialogDiag_Closed;
      }
      dialogDiag = null;
    }


    /// <summary>
    /// Switch the driver down.
    /// </summary>
    public void Exit() {
      // Set first so ShowDiagnostic no longer opens a dialog while shutting down.
      driverShutdown = true;
      StopCommunication();
      try {
        if (dialogDiag != null) {
          dialogDiag.CloseDialog();
        }
        foreach (IProtocol comLine in comLines.Values) {
          // Locks on the line instance, so exiting does not overlap with any other section locked
          // on the same instance.
          lock (comLine) {
            comLine.ExitCommunication();
          }
        }
      } catch (System.Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.Exit", ex.Message);
      }
      logger.LogMessage(EventCategory.INFO, "Driver.Global.SystemEnd");
    }

    /* #### */
    /// <summary>
    /// Read synchronous items.
    /// </summary>
    /// <returns>Success of the item read</returns>
    public bool SyncRead(IDriverData command) {
      try {
        OPCQuality quality;
        switch (command.Type) {
          case CommandType.Single: {
            IReadDataSingle itemCommand = (IReadDataSingle)command;
            ItemResult itemResult = new ItemResult();
            Item item = ServerItems[itemCommand.ServerHandle.Item];
            if (item == null) {
              logger.LogMessage(EventCategory.WARNING, "Driver.Global.NoSingleItemFound");
              return false;
            }
            IProtocol comLine = (IProtocol)comLines[item.ItemInfo.Line];
            if (comLine == null) {
              logger.LogMessage(EventCategory.WARNING, "Driver.Global.NoLineFound");
              break;
            }

            // -1 means no array index. Only the first index of a multi-index handle is used.
            int readArrayIndex = -1;
            // testarraysize
            if (itemCommand.ServerHandle.ArrayIndexes != null && itemCommand.ServerHandle.ArrayIndexes.Length != 0) {
              readArrayIndex = itemCommand.ServerHandle.ArrayIndexes[0];
              quality = comLine.ReadItem(item, itemCommand.ServerHandle.ArrayIndexes[0], itemResult);
            } else {
              quality = comLine.ReadItem(item, -1, itemResult);
            }
            itemCommand.TimeStamp = itemResult.Timestamp;
            itemCommand.Quality = quality;
            itemCommand.ClientHandle = new ItemHandle(item.ClientHandle);

            // Value and result bookkeeping are only updated for good quality. Other qualities
            // leave the previous value in the command.
            if (quality.Data == OPCQualityTypes.Good) {
              itemCommand.Value = itemResult.ItemValue;
              if (!noResultChecking) {
                readWriteResults.CheckResultList(itemCommand.ServerHandle.Item, itemResult.Timestamp, null, readArrayIndex, -1, true);
              }
            }
            break;
          }
          case CommandType.Structure: {
            IReadDataStruct itemRead = (IReadDataStruct)command;
            Structure structure = (Structure)ServerItems[itemRead.ServerHandle];
            IStructProtocol comLine = (IStructProtocol)comLines[structure.ItemInfo.Line];
            StructureResult structResult = new StructureResult();
            if (comLine == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.NoComLineFound");
              return false;
            }

            quality = comLine.ReadStruct(structure, structResult);
            // set the right handles with each command read
            itemRead.ClientHandle = structure.ClientHandle;
            // set result and other things
            itemRead.Quality = quality;
            itemRead.TimeStamp = structResult.Timestamp;
            // The result value is exchanged at the beginning of the communication, because the driver does not
            // know, the value!= null but nevertheless something is not ok!
            if (quality.Data == OPCQualityTypes.Good) {
              int serverIDIncr = 0;
              // create an array with all the items
              IReadMember[] readMember = ReadMember.CreateReadMembers(structure, structResult, quality, ref serverIDIncr);
              itemRead.MemberValues = readMember;
              if (!noResultChecking) {
                readWriteResults.CheckResultList(itemRead.ServerHandle, structResult.Timestamp, null, -1, -1, true);
              }
            }
            break;
          }
          case CommandType.Multi: {
            IMultiData itemCommand = (IMultiData)command;
            bool success = true;
            if (!this.useMultipleReadWrite) {
              // stress checkResultlist with 100 reads and 10ms sleep between
              int readCounter = 100;
              noResultChecking = true;
              foreach (IDriverData com in itemCommand.Values) {
                success &= this.SyncRead(com);
                if (--readCounter == 0) {
                  readCounter = 100;
                  Thread.Sleep(10);
                }
              }
              noResultChecking = false;
              return success;
            }
            break;
          }
        }
      } catch (System.Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.SyncRead", ex.Message);
        // Reset here as well so an exception does not leave result checking switched off.
        noResultChecking = false;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Write synchronous items.
    /// </summary>
    /// <returns>Success on the write function</returns>
    public bool SyncWrite(IDriverData command) {
      int item = 0;
      Item dataItem = null;
      // important, dataItem has to be set correctly
      try {
        switch (command.Type) {
          case CommandType.Single: {
            IWriteDataSingle itemCommand = command as IWriteDataSingle;
            // Member > 0 addresses a structure member by its own server handle. 0 means the item
            // itself.
            if (itemCommand.ServerHandle.Member > 0) {
              item = itemCommand.ServerHandle.Member;
            } else {
              item = itemCommand.ServerHandle.Item;
            }
            dataItem = ServerItems[item];
            if (dataItem == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.NoSingleItemFound");
              return false;
            }
            IProtocol comLine = (IProtocol)comLines[dataItem.ItemInfo.Line];
            if (comLine == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.NoComLineFound");
              break;
            }
            // length should not be null ... it could be but than itemCommand = null;
            // testarraysize
            int readArrayIndex = -1;
            if (itemCommand.ServerHandle.ArrayIndexes != null && itemCommand.ServerHandle.ArrayIndexes.Length != 0) {
              readArrayIndex = itemCommand.ServerHandle.ArrayIndexes[0];
              itemCommand.Quality = comLine.WriteItem(dataItem, itemCommand.Value, itemCommand.ServerHandle.ArrayIndexes[0], itemCommand.BitNumber);
            } else {
              itemCommand.Quality = comLine.WriteItem(dataItem, itemCommand.Value, -1, itemCommand.BitNumber);
            }

            // set the right handles with each command read
            if (itemCommand.ServerHandle.Member > 0) {
              // is member
              Item structItem = dataItem.StructureRootItem;
              if (itemCommand.ServerHandle.ArrayIndexes != null && itemCommand.ServerHandle.ArrayIndexes.Length != 0) {
                itemCommand.ClientHandle = new ItemHandle(structItem.ClientHandle, dataItem.ClientHandle, itemCommand.ServerHandle.ArrayIndexes[0]);
              } else {
                itemCommand.ClientHandle = new ItemHandle(structItem.ClientHandle, dataItem.ClientHandle, -1);
              }
            } else {
              if (itemCommand.ServerHandle.ArrayIndexes != null && itemCommand.ServerHandle.ArrayIndexes.Length != 0) {
                itemCommand.ClientHandle = new ItemHandle(dataItem.ClientHandle, 0, itemCommand.ServerHandle.ArrayIndexes[0]);
              } else {
                itemCommand.ClientHandle = new ItemHandle(dataItem.ClientHandle, 0, -1);
              }
            }
            if (itemCommand.Quality.Data == OPCQualityTypes.Good) {
              // Result bookkeeping uses the time of the write, since a write brings no device
              // timestamp.
              readWriteResults.CheckResultList(item, RaldeRen.Runtime.FastDateTime.Now, itemCommand.Value, readArrayIndex, itemCommand.BitNumber, false);
            }
            break;
          }

          case CommandType.Structure: {
            IWriteDataStruct itemCommand = (IWriteDataStruct)command;
            dataItem = (Structure)serverItems[itemCommand.ServerHandle];
            IStructProtocol comLine = (IStructProtocol)comLines[dataItem.ItemInfo.Line];
            if (comLine == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.NoComLineFound");
              return false;
            }

            // Values are handed to the line in the order of MemberValues.
            List<object> dataValues = new List<object>();
            foreach (IWriteMember writeItem in itemCommand.MemberValues) {
              dataValues.Add(writeItem.Value);
            }
            // Do io
            itemCommand.Quality = comLine.WriteStruct((Structure)dataItem, dataValues.ToArray());

            // set the right handles with each command read
            // Set cliendHandle to the structure-Handles
            itemCommand.ClientHandle = dataItem.ClientHandle;
            // The first member of a structure is registered right after its root, so its handle is
            // the root's handle plus one.
            int index = itemCommand.ServerHandle + 1;
            // Datetime can be precalculated because the lookup-operation is expensive
            // a slight difference is accepted in case the asynchronous quality is handled differently by opc-server
            DateTime now = DateTime.Now;
            foreach (IWriteMember writeItem in itemCommand.MemberValues) {
              writeItem.Quality = itemCommand.Quality;
              dataItem = ServerItems[index];
              writeItem.ClientMemberHandle = dataItem.ClientHandle;
              if (itemCommand.Quality.Data == OPCQualityTypes.Good) {
                readWriteResults.CheckResultList(dataItem.ServerHandle, now, writeItem.Value, -1, -1, false);
              }
              index++;
            }
            break;
          }

          case CommandType.Multi: {
            IMultiData itemCommand = (IMultiData)command;
            bool success = true;
            if (!this.useMultipleReadWrite) {
              foreach (IDriverData com in itemCommand.Values) {
                success &= this.SyncWrite(com);
              }
              return success;
            }
            break;
          }
        }
      } catch (System.Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.SyncWrite", ex.Message);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Read asynchronous items.
    /// </summary>
    /// <returns>Success of the ralderenItem read.</returns>
    public bool AsyncRead(IAsyncDriverData command, out int transactionId) {
      // One transaction id per top-level call. A Multi command passes the same id to every
      // sub-read.
      transactionId = Global.GetNewTransactionId();
      return this.InternalAsyncRead(command, transactionId);
    }

    private bool InternalAsyncRead(IAsyncDriverData command, int transactionId) {
      try {
        int item;
        switch (command.Type) {
          case CommandType.Single: {
            IAsyncReadDataSingle itemCommand = (IAsyncReadDataSingle)command;
            // Member > 0 means sub-item of compound-item
            if (itemCommand.Member > 0) {
              item = itemCommand.Member;
            } else {
              item = itemCommand.Item;
            }
            Item dataItem = ServerItems[item];
            if (dataItem == null) {
              logger.LogMessage(EventCategory.WARNING, "Driver.Global.NoSingleItemFound");
              return false;
            }
            IProtocol comLine = (IProtocol)comLines[dataItem.ItemInfo.Line];
            if (comLine == null) {
              logger.LogMessage(EventCategory.WARNING, "Driver.Global.NoComLineFound");
              return false;
            }
            // length should not be null ... it could be but than itemCommand = null;
            if (itemCommand.ArrayIndexes != null && itemCommand.ArrayIndexes.Length != 0) {
              comLine.ReadItemRequest(dataItem, itemCommand.ArrayIndexes[0], transactionId);
            } else {
              comLine.ReadItemRequest(dataItem, -1, transactionId);
            }
            break;
          }

          case CommandType.Structure: {
            IAsyncReadDataStruct itemCommand = (IAsyncReadDataStruct)command;
            Structure dataItem = (Structure)ServerItems[itemCommand.ServerHandle];
            if (dataItem == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.StructsNotSupported");
              return false;
            }
            // Maybe exchanged to block protokoll??!!
            IStructProtocol comLine = (IStructProtocol)comLines[dataItem.ItemInfo.Line];
            if (comLine == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.StructsNotSupported");
              return false;
            }
            comLine.ReadStructRequest(dataItem, transactionId);
            break;
          }

          case CommandType.Multi: {
            IAsyncMultiData itemCommand = (IAsyncMultiData)command;
            foreach (IAsyncDriverData com in itemCommand.Values) {
              InternalAsyncRead(com, transactionId);
            }
            break;
          }
        }
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.AsyncRead", ex.Message);
        return false;
      }
      return true;
    }

    /// <summary> Write asynchronous items. </summary>
    /// <returns> Success of the ralderen item write </returns>
    public bool AsyncWrite(IAsyncDriverData command, out int transactionId) {
      transactionId = Global.GetNewTransactionId();
      return this.InternalAsyncWrite(command, transactionId);
    }

    private bool InternalAsyncWrite(IAsyncDriverData command, int transactionId) {
      try {
        int item;
        switch (command.Type) {
          case CommandType.Single: {
            IAsyncWriteDataSingle itemCommand = (IAsyncWriteDataSingle)command;
            if (itemCommand.ServerHandle.Member > 0) {
              item = itemCommand.ServerHandle.Member;
            } else {
              item = itemCommand.ServerHandle.Item;
            }
            Item dataItem = ServerItems[item];
            if (dataItem == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.NoSingleItemFound");
              return false;
            }
            IProtocol comLine = (IProtocol)comLines[dataItem.ItemInfo.Line];
            if (comLine == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.NoComLineFound");
              return false;
            }
            // length should not be null ... it could be but than itemCommand = null;
            if (itemCommand.ServerHandle.ArrayIndexes != null && itemCommand.ServerHandle.ArrayIndexes.Length != 0) {
              comLine.WriteItemRequest(dataItem, itemCommand.Value, itemCommand.ServerHandle.ArrayIndexes[0], itemCommand.BitNumber, transactionId);
            } else {
              comLine.WriteItemRequest(dataItem, itemCommand.Value, -1, itemCommand.BitNumber, transactionId);
            }
            break;
          }

          case CommandType.Structure: {
            IAsyncWriteDataStruct itemCommand = command as IAsyncWriteDataStruct;
            Structure dataItem = (Structure)ServerItems[itemCommand.ServerHandle];
            if (dataItem == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.NoStructItemFound");
              return false;
            }
            IStructProtocol comLine = (IStructProtocol)comLines[dataItem.ItemInfo.Line];
            if (comLine == null) {
              logger.LogMessage(EventCategory.ERROR, "Driver.Global.NoComLineFound");
              return false;
            }
            comLine.WriteStructRequest(dataItem, itemCommand.ServerMemberValues, transactionId);
            break;
          }

          case CommandType.Multi: {
            IAsyncMultiData itemCommand = (IAsyncMultiData)command;
            bool success = true;
            foreach (IAsyncDriverData com in itemCommand.Values) {
              success &= this.InternalAsyncWrite(com, transactionId);
            }
            return success;
          }
        }
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.AsyncWrite", ex.Message);
        return false;
      }
      return true;
    }
    #endregion IMelveLorDriver members

    #region Suspend/Resume Communication
    /// <summary>
    /// Suspend/Resume communication for all protocols via ISuspendChannel interface if this interface is implemented.
    /// </summary>
    /// <param name="suspendComm">Indicates how to switch the communication state: True - suspend, false - resume</param>
    private void SwitchSuspendState(bool suspendComm) {
      try {
        if (comLines == null) {
          return;
        }
        // Logged once per driver, shared with the same message from InitProtocolLine.
        if (!suspendErrorShown && !SupportSuspendChannel) {
          logger.LogMessage(EventCategory.ERROR, "Driver.Global.NotSupportSuspend", channelName);
          suspendErrorShown = true;
        }
        foreach (IProtocol comLine in comLines.Values) {
          // On resume the line is re-initialized before its suspension is lifted. A line without
          // ISuspendChannel makes the cast throw. The error is logged and the remaining lines are
          // not switched.
          if (!suspendComm) {
            // initialize modbus communication if it was suspended with SuspendChannel(true) (after pushing from runtime)
            comLine.InitializeCommunication();
          }
          ((ISuspendChannel)comLine).SuspendChannel(suspendComm);
        }
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.SwtichSuspendState", ex.Message);
      }
    }
    #endregion Suspend/Resume Communication

    #region HelperFunctions
    /// <summary>
    /// CloseDiagnostic closes the diagnosticForm if the form is forced to close
    /// </summary>
    public void CloseDiagnostic() {
      dialogDiag.CloseDialog();
      dialogDiag = null;
    }

    private bool BuildCommunicationLine() {
      try {
        this.InitProtocolLine(1, this.serverItems.ToArray());
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.BuildComLinesEX", ex.Message);
        return false;
      }
      return true;
    }

    private bool BuildCommunicationLines(uint countProtocolLines) {
      List<Item>[] includedItemsPerLine;
      int[] lineNumberArray;
      try {
        // Line numbers index these arrays directly, so one extra slot is needed for the highest
        // line. For example, MaxProtocolLines 4 gives five slots, indexes 0 to 4. An item whose
        // Line is above MaxProtocolLines throws IndexOutOfRangeException, which is logged below,
        // and the method returns false.
        countProtocolLines++;
        lineNumberArray = new int[countProtocolLines];
        includedItemsPerLine = new List<Item>[countProtocolLines];
        for (int lineindex = 0; lineindex < countProtocolLines; lineindex++) {
          // -1 marks a line number that no item uses. Such a line gets no protocol instance and no
          // entry in comLines.
          lineNumberArray[lineindex] = -1;
        }

        foreach (Item item in ServerItems) {
          int lineIndex = item.ItemInfo.Line;
          lineNumberArray[lineIndex] = lineIndex;
          if (includedItemsPerLine[lineIndex] == null) {
            includedItemsPerLine[lineIndex] = new List<Item>();
          }
          includedItemsPerLine[lineIndex].Add(item);
        }

        for (int lineindex = 0; lineindex < countProtocolLines; lineindex++) {
          if (lineNumberArray[lineindex] != -1) {
            this.InitProtocolLine(lineNumberArray[lineindex],
              includedItemsPerLine[lineNumberArray[lineindex]].ToArray());
          }
        }
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.BuildComLinesEX", ex.Message);
        return false;
      }
      return true;
    }


    /// <summary>
    /// The index becomes the key in comLines and must be unique among the lines.
    /// </summary>
    protected internal void InitProtocolLine(int index, Item[] itemList) {
      IProtocol currentComLine = DriverFactory.CreateNewProtocol();
      currentComLine.LineIndex = index;

      #region OPCProperties #remarks goes in type
      currentComLine.SkipAllCyclicReadJobs = DriverFactory.SkipAllCyclicReadJobs;
      currentComLine.SkipCyclicStructReadJobs = DriverFactory.SkipCyclicStructReadJobs;
      currentComLine.SkipCyclicSingleReadJobs = DriverFactory.SkipCyclicSingleReadJobs;
      currentComLine.CanReadStructBranches = DriverFactory.CanReadStructBranches;
      #endregion OPCProperties
      // it is allowed to return false on this method! return value not used
      bool setOK = currentComLine.InitializeConfiguration(driverConfig);
      currentComLine.AddItemList(itemList);
      currentComLine.AsyncReadResult += Protocol_AsyncReadResult;
      currentComLine.AsyncWriteResult += Protocol_AsyncWriteResult;
      currentComLine.CyclicReadResult += Protocol_CyclicReadResult;
      IStructProtocol structProtocol = currentComLine as IStructProtocol;
      if (structProtocol != null) {
        structProtocol.AsyncReadStructResult += StructProtocol_AsyncReadStructResult;
        structProtocol.AsyncWriteStructResult += StructProtocol_AsyncWriteStructResult;
        structProtocol.CyclicReadStructResult += StructProtocol_CyclicReadStructResult;
      }

      // These flags are overwritten for every line created, so after several lines they reflect
      // the last line built.
      useMultipleReadWrite = false;
      this.SupportBlockProtocol = currentComLine is IBlockProtocol;
      this.SupportItemActivationChange = currentComLine is IItemActivationChange;
      this.SupportSuspendChannel = currentComLine is ISuspendChannel;
      if (suspendCommandCalled && !SupportSuspendChannel) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.NotSupportSuspend", channelName);
        suspendErrorShown = true;
      }
      // Keys are boxed int line indexes. Every lookup uses comLines[item.ItemInfo.Line] with an
      // int, so the key type must stay int or lookups return null. A second line with the same
      // index makes Hashtable.Add throw ArgumentException.
      comLines.Add(index, currentComLine);
      if (!setOK) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.BuildComLines", setOK);
      }
    }

    /// <summary>
    /// StructProtocol_CyclicReadStructResult
    /// </summary>
    private void StructProtocol_CyclicReadStructResult(object sender, ChangeDataStructEventArgs e) {
      // Starts at 0 for each result, matching the counter that CreateReadMembers takes by
      // reference.
      int sid = 0;
      IReadMember[] members = null;
      try {
        StructureResult selectedItems = new StructureResult();
        selectedItems.ItemValues = e.Values;
        selectedItems.Timestamp = e.Timestamp;
        members = RaldeRen.Driver.Interface.ReadMember.CreateReadMembers(e.Structure, selectedItems, e.Quality, ref sid);
        RaldeRen.Driver.Interface.ChangeStructResult readCommand = new RaldeRen.Driver.Interface.ChangeStructResult(
        e.Structure.ClientHandle,
          e.Structure.ServerHandle, e.Timestamp, e.Quality, members);
        readWriteResults.Add(readCommand);
      } catch (System.Exception ex) {
        logger.LogMessage(EventCategory.WARNING, "Driver.Global.CyclicReadStructResult", ex.Message, e.Structure.VarNameFullStruct);
      }
    }

    /// <summary>
    /// StructProtocol_AsyncWriteStructResult
    /// </summary>
    private void StructProtocol_AsyncWriteStructResult(object sender, AsyncWriteStructResultEventArgs e) {
      int serverIDIncr = 0;
      RaldeRen.Driver.Interface.AsyncWriteStructResult command;
      try {
        command = new RaldeRen.Driver.Interface.AsyncWriteStructResult();
        command.TransactionID = e.TransactionId;
        command.ClientHandle = e.Item.ClientHandle;
        command.ServerHandle = e.Item.ServerHandle;
        command.Quality = e.Quality;
        // create an array with all the items
        command.MemberResults = RaldeRen.Driver.Interface.WriteMember.CreateWriteMembers(e.Structure, e.Quality, ref serverIDIncr);
        readWriteResults.Add(command);
      } catch (System.Exception ex) {
        logger.LogMessage(EventCategory.WARNING, "Driver.Global.AsyncWriteStructResult", ex.Message, e.Item.VarNameFullStruct);
      }
    }

    private void StructProtocol_AsyncReadStructResult(object sender, AsyncReadStructResultEventArgs e) {
      int serverIDIncr = 0;
      IReadMember[] members = null;
      RaldeRen.Driver.Interface.AsyncReadStructResult command;
      try {
        StructureResult selectedItems = new StructureResult();
        selectedItems.ItemValues = e.Values;
        selectedItems.Timestamp = e.Timestamp;

        // create an array with all the items
        members = RaldeRen.Driver.Interface.ReadMember.CreateReadMembers(e.Structure, selectedItems, e.Quality, ref serverIDIncr);
        command = new RaldeRen.Driver.Interface.AsyncReadStructResult(
          e.TransactionId, e.Item.ClientHandle,
          e.Item.ServerHandle, e.Timestamp, e.Quality, members);
        readWriteResults.Add(command);
      } catch (System.Exception ex) {
        logger.LogMessage(EventCategory.WARNING, "Driver.Global.AsyncReadStructResult", ex.Message, e.Item.VarNameFullStruct);
      }
    }

    private void Protocol_CyclicReadResult(object sender, ChangeDataResultEventArgs e) {
      ItemHandle hndClient = new ItemHandle(e.Item.ClientHandle);
      ItemHandle hndOPC = new ItemHandle(e.Item.ServerHandle);
      RaldeRen.Driver.Interface.ChangeDataSingle command = new RaldeRen.Driver.Interface.ChangeDataSingle(
        e.Timestamp, e.Quality, hndClient, hndOPC, e.Value);
      readWriteResults.Add(command);
    }

    private void Protocol_AsyncWriteResult(object sender, AsyncWriteResultEventArgs e) {
      ItemHandle hndClient;
      ItemHandle hndOPC;
      // Results for structure members carry the root's handles plus the member's. Plain items
      // carry member 0 and no array index.
      if (e.Item.ItemType == ItemType.StructItemElement) {
        Structure structItem = e.Item.StructureRootItem;
        hndClient = new ItemHandle(structItem.ClientHandle, e.Item.ClientHandle, -1);
        hndOPC = new ItemHandle(structItem.ServerHandle, e.Item.ServerHandle, -1);

      } else {
        hndClient = new ItemHandle(e.Item.ClientHandle, 0, -1);
        hndOPC = new ItemHandle(e.Item.ServerHandle);
      }

      RaldeRen.Driver.Interface.AsyncWriteSingleResult command = new RaldeRen.Driver.Interface.AsyncWriteSingleResult(
        e.TransactionId,
        hndClient,
        hndOPC,
        null,       // the status should always be good, bad is not allowed
        e.Quality);

      readWriteResults.Add(command);
    }

    private void Protocol_AsyncReadResult(object sender, AsyncReadResultEventArgs e) {
      ItemHandle hndClient;
      ItemHandle hndOPC;
      if (e.Item.ItemType == ItemType.StructItemElement) {
        Structure structItem = e.Item.StructureRootItem;
        hndClient = new ItemHandle(structItem.ClientHandle, e.Item.ClientHandle, -1);
        hndOPC = new ItemHandle(structItem.ServerHandle, e.Item.ServerHandle, -1);

      } else {
        hndClient = new ItemHandle(e.Item.ClientHandle, 0, -1);
        hndOPC = new ItemHandle(e.Item.ServerHandle);
      }

      RaldeRen.Driver.Interface.AsyncReadSingleResult command = new RaldeRen.Driver.Interface.AsyncReadSingleResult(
        e.TransactionId,
        e.Timestamp,
        e.Quality,
        hndClient,
        hndOPC,
        e.Value);

      readWriteResults.Add(command);

    }
    private bool BuildComBlocks() {
      bool success = true;
      // Without block protocol support there is nothing to build, which counts as success.
      if (!this.SupportBlockProtocol) {
        return true;
      }
      try {
        foreach (object obj in comLines.Values) {
          IBlockProtocol comLinesBlock = obj as IBlockProtocol;
          // Every line is attempted even when one fails, and the result reports whether all
          // succeeded.
          if (comLinesBlock != null && !comLinesBlock.BuildCommunicationBlocks()) {
            success = false;
          }
        }
      } catch (Exception ex) {
        logger.LogMessage(EventCategory.ERROR, "Driver.Global.BuildComBlocks", ex.Message);
        success = false;
      }
      return success;
    }
    /// <summary>
    /// Implements the DriverConfigfunction
    /// </summary>
    /// <param name="internalStartCom">internal is true, than a called from item-deactivated state</param>
    /// <returns>Absolute success</returns>
    private bool StartCommunicationInternal(bool internalStartCom) {
      using (logger.TrackThis(DriverCoreTraceGroups.Start | DriverCoreTraceGroups.Communication, "StartCommunicationInternal")) {
        bool success = true;

        // While suspended, nothing is initialized or started, and pending activation changes stay
        // queued.
        if (suspendCommunication) {
          return true;
        }

        try {
          // Activation changes recorded by newItem_ActivationChanged are passed to each line
          // before it starts. The list is then cleared so each change is delivered only once.
          if (itemChangList != null && SupportItemActivationChange) {
            foreach (IProtocol comLine in comLines.Values) {

              if (itemChangList[comLine.LineIndex] != null) {
                IItemActivationChange comLineBlock = comLine as IItemActivationChange;
                if (comLineBlock != null) {
                  logger.TraceThis(DriverCoreTraceGroups.Start | DriverCoreTraceGroups.Communication,
                      "Change item activation on line:{0}.", comLine.LineIndex);
                  comLineBlock.ItemActivationChanged(itemChangList[comLine.LineIndex]);
                }
              }
              if (itemChangList[comLine.LineIndex] != null) {
                itemChangList[comLine.LineIndex].Clear();
              }
            }
          }
          // Passing false also sets startCommunicationCalled, so the restart paths in
          // ChangeItemActiveStates and ChangeGroupActiveState start the lines too.
          if (!internalStartCom) {
            // trick for compatibility: StartCommunication is called with PutConfig and also as command
            // sequence in previous framework version: Counter for StartCommunication calls
            startCommunicationCalled = true;
          }
          // Hardware is initialized only on the first start here. Resuming from suspend
          // re-initializes through SwitchSuspendState instead.
          if (!hardwareInit) {
            foreach (IProtocol comLine in comLines.Values) {
              logger.TraceThis(DriverCoreTraceGroups.Start | DriverCoreTraceGroups.Communication,
                  "Initialize communication on line:{0}.", comLine.LineIndex);
              comLine.InitializeCommunication();
            }
            hardwareInit = true;
          }
          // Blocks are built here only on the first start. Later rebuilds come from activation
          // changes and SetAddress.
          if (!buildBlocksCalled) {
            BuildComBlocks();
            buildBlocksCalled = true;
          }
          if (startCommunicationCalled) {
            foreach (IProtocol comLine in comLines.Values) {
              logger.TraceThis(DriverCoreTraceGroups.Start | DriverCoreTraceGroups.Communication, " Start communication on line: {0}", comLine.LineIndex);
              if (!comLine.StartCommunication()) {
                logger.LogMessage(EventCategory.INFO, "Start communication on line {0} returned false!", comLine.LineIndex);
                success = false;
              }
            }
          }
          // Diag Form
          if (showDiagnostic && Global.RuntimeType != RunTimeType.Runtime) {
            ShowDiagnostic();
          }
        } catch (System.Exception ex) {
          logger.LogMessage(EventCategory.ERROR, "Driver.Global.StartCommunication", ex.ToString());
          return false;
        }
        return success;
      }
    }
    #endregion HelperFunctions
    /// <summary>
    /// If the time resolution is to low,
    /// serial drivers stop to work or the driver work very slowly.
    /// </summary>
    private void SetNewTimeResolution() {
      // used for prior counter resolution ///
      int timeResolutionVal = 5000;
      bool set = true;

      uint current = 0;

      // see for details: http://msdn.microsoft.com/en-us/library/windows/desktop/ms644903(v=vs.85).aspx
      NtSetTimerResolution((uint)timeResolutionVal, set, ref  current);
    }
    /// <summary>
    /// Clean up any managed resources used by this object
    /// </summary>
    /// <param name="disposing">Indicates if this call is from user's source or from garbage collector</param>
    protected virtual void Dispose(bool disposing) {
    }
    /// <summary>
    /// Clean up any managed resources used by this object
    /// </summary>
    public void Dispose() {
      Dispose(true);
      // Dispose(true) already cleans up, so finalization is not needed afterwards.
      GC.SuppressFinalize(this);
    }

    public IDriverDiagnostics GetDriverDiagnostics() {
      return driverDiagnostics;
    }
  }
}

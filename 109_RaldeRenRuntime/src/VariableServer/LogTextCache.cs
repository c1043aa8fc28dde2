/*
 * Holds the default log and message texts, keyed by caption. The constructor fills the table with
 * every default text, so a new instance is ready to use at once. The texts are composite format
 * strings: callers fill the {n} placeholders, and must pass at least as many arguments as the
 * highest index plus one. Lookups use the default string comparer, so keys are ordinal and
 * case-sensitive.
 */
using System.Collections.Generic;

namespace RaldeRen.Runtime.VariableServer
{
    /// <summary>
    /// Inherits Dictionary, so callers can also use Add, Remove or the indexer directly and bypass
    /// the first-wins rule of AddSystemText.
    /// </summary>
    class LogTextCache : Dictionary<string, string>
    {
        internal LogTextCache()
            : base()
        {
            // Seeds the table during construction. Any text added later under an existing caption
            // is therefore ignored rather than replacing the default.
            AddSystemTexts();
        }

        /// <summary>
        /// First registration wins: a duplicate caption is silently skipped rather than throwing or
        /// overwriting. Calling this twice with the same caption keeps the first text.
        /// </summary>
        public void AddSystemText(string caption, string text)
        {
            if (ContainsKey(caption) == false)
                Add(caption, text);
        }

        /// <summary>
        /// Uses the dictionary indexer, so an unknown key throws KeyNotFoundException and a null
        /// key throws ArgumentNullException. No fallback text is returned.
        /// </summary>
        public string GetSystemText(string key)
        {
            return this[key];
        }

        /// <summary>
        /// Keys share a prefix for the area that logs them, such as DataAccess, Drivers,
        /// DriverInterface, Multiplexer and OPCClient. To change a default, edit it here, because
        /// AddSystemText will not overwrite an existing caption.
        /// </summary>
        void AddSystemTexts()
        {
            AddSystemText("DataAccess.Caption", "Data Access and OPC");
            // Takes two arguments: the channel, then the error message. The same
            // channel-then-message order appears in several exception texts below.
            AddSystemText("DataAccess.ExtItemsReaderExc", "Exception while reading external items from channel {0}! Error message : {1}");
            AddSystemText("DataAccess.OPCExc", "Exception while initializing the communication to the OPC client! Error message : {0}");
            AddSystemText("DataAccess.ReaderExc", "Exception while reading the project file in part ItemSystem branch {0}! Error message : {1}");
            AddSystemText("DataAccess.EnterItemListExc", "Adding the item {0} in the item list threw an exception! Error message : {1}");
            AddSystemText("DataAccess.LeaveItemListExc", "Removing the item {0} from the item list caused an exception! Error message : {1}");
            AddSystemText("DataAccess.NotifyNewValueExc", "Notifying the system of a new item value of {0} caused an exception! Error message : {1}");
            AddSystemText("DataAccess.NoInternalProcUnit", "Internal items can't have a process unit class! Error caused by {0}");
            AddSystemText("DataAccess.UndefinedGroup", "No group defined for item {0}!");
            // Has one placeholder and ends with a label but no message slot, so the caller has to
            // append the error text itself.
            AddSystemText("DataAccess.ItemReaderExc", "Exception while reading the properties of the item {0}. Error message : ");
            AddSystemText("DataAccess.RemoteOPCError", "Loading the OPC server {0} on remote computer {1} failed!");
            AddSystemText("DataAccess.LocalOPCError", "Loading the OPC server {0} failed!");
            AddSystemText("DataAccess.LoadOPCExc", "Loading the OPC server {0} caused an exception! Error message : {1}");
            AddSystemText("DataAccess.DiscoverUASecurityError", "The determination of the OPC UA Security Settings with URI '{0}' failed! Check availability of the server and security settings!");
            AddSystemText("DataAccess.ConnectOPCUAError", "The connection to the OPC UA server {0} with URI {1} failed!");
            AddSystemText("DataAccess.SecureConnectOPCUAError", "The connection to the OPC UA server {0} with URI {1} failed! The availability of the application certificate '{2}' on the server must be guaranteed.");
            AddSystemText("DataAccess.CantCreateGroup", "Can't create group {0} in channel {1}!");
            // Needs three arguments in the order item, group, channel. For example, "A", "G", "1"
            // gives "Can't create item A in group G in channel 1!".
            AddSystemText("DataAccess.CantCreateItem", "Can't create item {0} in group {1} in channel {2}!");
            AddSystemText("DataAccess.UnitNotFound", "Unit class {0}: No unit found and default unit invalid!");
            AddSystemText("DataAccess.UnitItemUnknown", "The process unit {0} has no valid item and no constant switch ID (= {1})");
            AddSystemText("DataAccess.CircularUnit", "The process unit {0} can't calculate it's switch item? (= {1})");
            AddSystemText("DataAccess.NoUnitInClass", "Unit class {0}: No unit with corresponding switch ID (= {1}) found!");
            // Uses placeholder {4} first and fills both license counts from {3}. A caller
            // therefore passes five arguments, and index 3 appears twice in the output.
            AddSystemText("DataAccess.Info", "Licensed for {4}.\r\n{0} internal and {1} external items defined in {2} channels.\r\nLicense contains {3} external and {3} internal items.");
            // Same layout as DataAccess.Info without the license-count line. It still needs five
            // arguments, because {4} is referenced.
            AddSystemText("DataAccess.InfoInfinite", "Licensed for {4}.\r\n{0} internal and {1} external items defined in {2} channels.");
            // Needs three arguments: the external count, the internal count, and the per-kind
            // license limit.
            AddSystemText("DataAccess.TooManyItems", "Too many items ( external : {0}; internal : {1} ) for this license ( each with {2} )!\r\nThe application will be shut down!");
            AddSystemText("DataAccess.Exception", "Exception thrown in the process data system!\r\nFunction: {0} Description: {1}");
            AddSystemText("DataAccess.InitItemTracking", "Tracking for the following process items:");
            AddSystemText("DataAccess.InitItemTrackingExc", "During initialization of item tracking the following exception was thrown:\n{0}");
            // Separates the item from its options with a tab so that tracked items line up in the
            // log.
            AddSystemText("DataAccess.TrackedItem", "{0}\toptions: {1}");
            AddSystemText("DataAccess.InvalidTrackItem", "Invalid: {0}");
            AddSystemText("DataAccess.GroupActivated", "Group {0} activated.");
            AddSystemText("DataAccess.GroupDeactivated", "Group {0} deactivated.");
            AddSystemText("DataAccess.FindDriverException", "An exception was thrown while searching the driver {0}! Description: {1}");
            AddSystemText("DataAccess.LoadingDriver", "The driver {0} will be loaded from {1}.");
            AddSystemText("DataAccess.DriverNotFound", "The driver {0} could not be found! Searching for file: {1}");
            AddSystemText("DataAccess.NoDriverClass", "An instance of the driver class in {0} could not be created!");
            AddSystemText("DataAccess.NoDriverClassContained", "The file {0} does not contain the MelveLor driver interface.");
            AddSystemText("DataAccess.LoadDriverException", "An exception was thrown while loading the driver {0}. Description: {1}");
            AddSystemText("DataAccess.CannotAddGroupsAndVariables", "Failed to add the variables and groups to driver {0} on channel {1}.");
            AddSystemText("DataAccess.VariableError", "Failed to create variable {0} in driver {1}!");
            AddSystemText("DataAccess.NoUnitForDigital", "No unit allowed for bit by bit processed variable {0} (in control, StateItem / DigitalItem).");
            AddSystemText("Drivers.Caption", "Driver {0} at Channel {1}");
            AddSystemText("DriverInterface.Caption", "MelveLor Driver Interface");
            AddSystemText("DriverInterface.Exception", "The driver at channel {0} threw an exception!\r\nFunction: {1} Description: {2}");
            // The four page texts form start/finish pairs. The finish variants take a second
            // argument for the success flag.
            AddSystemText("DataAccess.StartFormActivation", "Activation of page {0} started.");
            AddSystemText("DataAccess.FinishedFormActivation", "Activation of page {0} finished. Success: {1}");
            AddSystemText("DataAccess.StartFormDeactivation", "Deactivation of page {0} started.");
            AddSystemText("DataAccess.FinishedFormDeactivation", "Deactivation of page {0} finished. Success: {1}");
            AddSystemText("DataAccess.StartBlock", "Block activation action started.");
            AddSystemText("DataAccess.FinishBlock", "Block activation action finished.");
            // These two texts have no placeholders and end in a space, because the caller appends
            // the item being activated or deactivated.
            AddSystemText("DataAccess.ShouldActivate", "Activation added: ");
            AddSystemText("DataAccess.ShouldDeactivate", "Deactivation added: ");
            AddSystemText("Multiplexer.EmptyMuxVar", "No switchvalue for multiplexer {0}!");
            AddSystemText("DataAccess.EmptyStructureDefinition", "The structure definition '{0}' has no member variables. The definition is discarded.");
            // Needs one argument: the number of timer overruns.
            AddSystemText("DataAccess.DriverQueryTimerOverrun", "The timer for the driver cycle has several overflows (number: {0}). \r \n This can be produced by using the method Application.DoEvents() in the change event of a variable server.");
            // Takes the item in {0}, the configured type in {1}, and the server type in {2}. The
            // caller must pass them in that order even though the sentence names {1} first.
            AddSystemText("DataAccess.IncompatibleOPCTypes", "The range of the configured data type '{1}' of the item: '{0}' does not match the value range of the data type in the OPC Server '{2}'.");
            // OPCClient captions are numbered codes, and the dollar sign is part of the key. A
            // lookup must use exactly "OPCClient.$50nn".
            AddSystemText("OPCClient.$5001", "Connect to OPC Server failed!");
            AddSystemText("OPCClient.$5002", "Server has no IOPCServer interface!");
            AddSystemText("OPCClient.$5003", "OPC Server has status no config!");
            AddSystemText("OPCClient.$5004", "OPC Server has status status suspended!");
            AddSystemText("OPCClient.$5005", "OPC Server has status failed!");
            AddSystemText("OPCClient.$5006", "Failed to get OPC Server status!");
            AddSystemText("OPCClient.$5007", "No OPC-Shutdown interface.");
            AddSystemText("OPCClient.$5008", "Connected to OPC Server '{0}' on '{1}'");
            // Needs five arguments: group name, update rate in milliseconds, async read flag,
            // async write flag, and active flag.
            AddSystemText("OPCClient.$5009", "Add group '{0}' with {1} ms update rate, async read={2}, async write={3},  active={4};");
            AddSystemText("OPCClient.$5010", "Group '{0}' already added");
            AddSystemText("OPCClient.$5011", "Failed to add group '{0}'!");
            AddSystemText("OPCClient.$5012", "Successfully added Group '{0}' revised update rate = {1}.");
            AddSystemText("OPCClient.$5013", "Failed to connect to OPCAsyncIO2 in group '{0}'");
            // Takes the item count first and the group name second.
            AddSystemText("OPCClient.$5014", "Start add {0} items to group '{1}'");
            AddSystemText("OPCClient.$5015", "Error adding Item '{0}'!");
            AddSystemText("OPCClient.$5016", "Add no Items to group '{0}'");
            AddSystemText("OPCClient.$5017", "Not all items could be added to group '{0}'");
            AddSystemText("OPCClient.$5018", "Error adding Items to group '{0}'!");
            AddSystemText("OPCClient.$5019", "Failed to request async read (old interface)!");
            AddSystemText("OPCClient.$5020", "Failed to request async read!");
            AddSystemText("OPCClient.$5021", "Sync Read Failed!");
            AddSystemText("OPCClient.$5022", "Async Write Failed (old interface)!");
            AddSystemText("OPCClient.$5023", "Async Write Failed!");
            AddSystemText("OPCClient.$5024", "Sync Write Failed!");
        }
    }
}

using System;
using System.Collections.Generic;
using MelveLor.Browser.Shared;
using MelveLor.Browser.Shared.Helper;
using System.ComponentModel.Composition;
using MelveLor.PDB;
using AccessRights = MelveLor.Browser.Shared.AccessRights;
using System.Collections;
using GarbeMex;
using GarbeMex.Base;
using System.Windows.Forms;
using System.IO;
using MelveLor.PDB.Helper;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;

namespace MelveLor.CoDeSysOPCUA.Brw
{
    /// <summary>
    /// Browser implementation
    /// </summary>
    public class Browser : BrowserBase, IDisposable
    {
        private Branch _RootBranch = null;
        public static int Powertags = 9999;
        public static string DeviceType = "Custom";
        private Branch _NullBranch = null;
        private bool[] _ParseFinished;
        private BrowserInitInfo _InitInfo;
        private Dictionary<string, string> _ItemIDs = new Dictionary<string, string>();
        private List<StructureInfo> _Structures = new List<StructureInfo>();
        private int index;

        /// <summary>
        /// Comparer class for branch sorting
        /// </summary>
        private class BranchComparer : IComparer<IBranch>
        {
            #region IComparer<IBranch> Member
            /// <summary>
            /// Compares two branches
            /// </summary>
            /// <param name="a">Branch a</param>
            /// <param name="b">Branch b</param>
            /// <returns>Compare result</returns>
            public int Compare(IBranch a, IBranch b)
            {
                // Natural ordering, so "Item2" sorts before "Item10".
                return SafeNativeMethods.StrCmpLogicalW(a.Name, b.Name);
            }
            #endregion
        }

        /// <summary>
        /// Comparer class for item sorting
        /// </summary>
        private class ItemInfoComparer : IComparer<ItemInfo>
        {
            #region IComparer<ItemInfo> Member
            /// <summary>
            /// Compares two item infos
            /// </summary>
            /// <param name="a">ItemInfo a</param>
            /// <param name="b">ItemInfo b</param>
            /// <returns>Compare result</returns>
            public int Compare(ItemInfo a, ItemInfo b)
            {
                return SafeNativeMethods.StrCmpLogicalW(a.DisplayName, b.DisplayName);
            }
            #endregion
        }

        /// <summary>
        /// Helper class to Invoke the Win32 function 'StrCmpLogicalW'
        /// </summary>
        [System.Security.SuppressUnmanagedCodeSecurity]
        internal static class SafeNativeMethods
        {
            /// <summary>
            /// Invokes the Win32 function 'StrCmpLogicalW'
            /// </summary>
            [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
            public static extern int StrCmpLogicalW(string psz1, string psz2);
        }

        /// <summary>
        /// Clean resources
        /// </summary>
        private void Dispose()
        {
        }

        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Browser()
        {
        }

        /// <summary>
        /// Initializes the browser
        /// </summary>
        /// <param name="initInfo">Initialisation informations</param>
        public override void Initialize(BrowserInitInfo initInfo)
        {
            try
            {
                _InitInfo = initInfo;
                BrowserHelper.InitInfo = initInfo;
                DeviceConfigParser parser = new DeviceConfigParser(null);
                // The device configuration is expected next to the project as "<project
                // name>.Device.config".
                DeviceConfigModel model = parser.ReadConfig(System.IO.Path.Combine(initInfo.ProjectInfo.Path,
                                                                                                        initInfo.ProjectInfo.Name + ".Device.config"));
                String licFileName = "custom";
                // The device name from the project's device configuration chooses the license
                // file; unknown names fall back to custom.lic.
                switch (model.Device.Name)
                {
                    case "c430":
                        licFileName = "C143.0.0.lic";
                        break;
                    case "v450":
                        licFileName = "V145.0.0.lic";
                        break;
                    case "c520":
                        licFileName = "C152.0.0.lic";
                        break;
                    case "c530":
                        licFileName = "C153.0.0.lic";
                        break;
                    case "c550":
                        licFileName = "C155.0.0.lic";
                        break;
                    default:
                        licFileName = "custom.lic";
                        break;
                }
                LicenseParser licparser = new LicenseParser(null);
                // Powertags is static, so the value read here is shared by every Browser instance
                // in the process.
                Powertags = licparser.ReadLicense(System.IO.Path.Combine(initInfo.ProjectInfo.Path, licFileName)).RaldeRen.Powertags;
                DeviceType = model.Device.Name;
                // The log file is set up before LoadConfig so later entries land in a freshly
                // cleared file.
                InitLogFile(initInfo);
                CoDeSysHelper.LoadConfig();
            }
            catch (Exception e)
            {
                // Any failure while reading configuration or license is logged, and message
                // display is switched on as the fallback configuration.
                LogMessages.CreateErrorLogEntry(e, "Browser.Initialize(BrowserInitInfo)", CoDeSysHelper.GetText("InitBrowser"));
                LoadDefaultConfig();
                Dispose();
            }
        }

        /// <summary>
        /// Browses the given branch; for the root, parses all configured devices
        /// </summary>
        public override IBranch Browse(IBranch branchToBrowse, bool bDeep)
        {
            try
            {

                if (branchToBrowse == null)
                {
                    if (!bDeep)
                    {
                        Branch rootBranch = new Branch(null, "");

                        // One flag per configured device; with zero devices the loop is skipped
                        // and an empty root is returned.
                        _ParseFinished = new bool[CoDeSysHelper._Devices.Count];
                        index = 0;
                        for (int i = 0; i < CoDeSysHelper._Devices.Count; i++)
                        {
                            DeviceItem deviceItem = CoDeSysHelper._Devices[i];
                            // The parser reads the current device from these static helper fields,
                            // so they must be set before Parse and are overwritten for every
                            // device in turn.
                            CoDeSysHelper._Alias = deviceItem.Alias;
                            CoDeSysHelper._NamespaceIndex = deviceItem.NamespaceIndex;
                            CoDeSysHelper._DeviceType = deviceItem.DeviceType;
                            CoDeSysHelper._Filename = deviceItem.Filename;

                            XmlParser parser = new XmlParser();
                            parser.ParseFinished += ParseFinished;
                            _ParseFinished[i] = false;
                            parser.Parse();
                            // Parse may complete asynchronously; pumping messages lets the
                            // ParseFinished event run on this thread. If the event never fires,
                            // this loop never exits.
                            while (!_ParseFinished[i])
                            {
                                Application.DoEvents();
                            }

                            parser.ParseFinished -= ParseFinished;
                            // _RootBranch holds the tree from the most recent ParseFinished; a
                            // device that produced no items and no sub-branches is left out of the
                            // root.
                            if (_RootBranch._itemInfos.Count > 0 || _RootBranch._subBranches.Count > 0)
                            {
                                rootBranch._subBranches.Add(this._RootBranch);
                            }
                        }
                        _NullBranch = rootBranch;
                        return rootBranch;
                    }
                    else
                    {
                        // A deep browse of the root returns the tree built by the last shallow
                        // browse, or null if none has run yet.
                        return _NullBranch;
                    }
                }
                else
                {
                    return branchToBrowse;
                }
            }
            catch (Exception ex)
            {
                LogMessages.CreateErrorLogEntry(ex, "Browser.Browse()", (ex.Message + ": " + ex.GetType()));
                return branchToBrowse;
            }
        }

        private MelveLor.Browser.Shared.ItemInfo CreateItemInfo(string line)
        {
            // Builds a read-only DINT state item for the given name under the internals alias
            // prefix.
            return new ItemInfo()
            {
                AccessRight = AccessRights.ReadOnly,
                Alias = "__INTERNALS." + line + "_State",
                Comment = "Communication state of Logic and Motion driver.",
                DataType = EvbevioDataTypes.DINT,
                DisplayName = line + "_State",
                FieldSize = 0,
                FieldsOffset = 0,
                ItemID = line + "._State"
            };
        }


        /// <summary>
        /// All structures
        /// </summary>
        public override StructureInfo[] Structures
        {
            get { return _Structures.ToArray(); }
        }

        /// <summary>
        /// Get structure info
        /// </summary>
        /// <param name="structureName">Name of the structure</param>
        /// <returns>The structure info or null</returns>
        public override StructureInfo GetStructure(string structureName)
        {
            foreach (StructureInfo info in _Structures)
            {
                if (info.Name == structureName)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the item id for the given alias of the current OPC UA node
        /// </summary>
        /// <param name="alias">Alias of the node</param>
        /// <returns>Item id</returns>
        protected override string OnGetItemId(string alias)
        {
            // The parser built each browsed item's id with its own device's type
            ItemInfo item = FindItem(_NullBranch, alias);
            if (item != null)
            {
                return item.ItemID;
            }
            // Else the channel's device named by the alias's first part gives the device type
            DeviceItem device = CoDeSysHelper._Devices.Find(d => d.Alias == alias.Split('.')[0]);
            string deviceType = device != null ? device.DeviceType : CoDeSysHelper._DeviceType;
            bool isDeviceNamespace = true;
            // Check, whether the aias belongs to multiple devices
            foreach (IBranch subBranch in _RootBranch.Branches)
            {
                // The second dot-separated segment of the alias is compared with the top-level
                // branch names; an alias without a dot makes Split return one element and this
                // index throws.
                if (((Branch)subBranch).Name == alias.Split('.')[1])
                {
                    isDeviceNamespace = false;
                    break;
                }
            }
            // An empty namespace always uses the double-dot form, even when the alias matches a
            // branch.
            if (isDeviceNamespace || CoDeSysHelper._IsEmptyNamespace)
            {   // Get item id for single device, because the alias belongs to the current device
                // A device-namespace alias gets a double dot after the device type. For alias
                // "A.B.C" with device type "T" this gives "s=|var|T..B.C"; the other branch gives
                // "s=|var|T.B.C".
                return "s=|var|" + deviceType + ".." + alias.Substring(alias.IndexOf('.') + 1);
            }
            else
            {   // Get item id for multiple devices, because the alias belongs to multiple devices
                return "s=|var|" + deviceType + "." + alias.Substring(alias.IndexOf('.') + 1);
            }
        }

        /// <summary>
        /// Finds the browsed item of the given alias in the branch and its sub-branches
        /// </summary>
        private static ItemInfo FindItem(IBranch branch, string alias)
        {
            if (branch == null)
            {
                return null;
            }
            foreach (ItemInfo item in branch.Items)
            {
                if (item.Alias == alias)
                {
                    return item;
                }
            }
            foreach (IBranch subBranch in branch.Branches)
            {
                ItemInfo item = FindItem(subBranch, alias);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the item id for a set of given aliases of the current OPC UA node
        /// </summary>
        /// <param name="aliases">Aliases of the node</param>
        /// <returns>Array of item ids</returns>
        protected override string[] OnGetItemIdRange(string[] aliases)
        {
            List<string> itemIds = new List<string>();
            foreach (string alias in aliases)
            {
                // Ids come back in the same order as the aliases.
                itemIds.Add(OnGetItemId(alias));
            }
            return itemIds.ToArray();
        }

        /// <summary>
        /// Returns true if the browser has a configuration dialog
        /// </summary>
        /// <returns>True if there is a configuration dialog</returns>
        public override bool HasConfigurationDialog
        {
            get { return false; }
        }

        /// <summary>
        /// Initializes the logging file
        /// </summary>
        /// <param name="initInfo">Initialisation informations for project path</param>
        private void InitLogFile(BrowserInitInfo initInfo)
        {
            // Clear all log messages
            LogMessages.Messages.Clear();
            try
            {
                String DriversPath = RaldeRenInfoHelper.RaldeRenInfo.DriversPath + "\\OPCUA\\";
                LogFile.FileName = initInfo.ProjectInfo.Path + "\\LanrovelOPCUABrowserLogger.txt";
                // The previous log is deleted so each initialization starts a new file.
                LogFile.Delete();
                LogFile.WriteCRLF("System information:");
                LogFile.WriteCRLF("Version                      | " + initInfo.ProjectInfo.ProductType.ToString() + " " +
                    initInfo.ProjectInfo.MelveLorVersion);
                LogFile.WriteCRLF("Project                      | " + initInfo.ProjectInfo.ProjectType.ToString());
                // The file version is read from the installed drivers folder, not from the running
                // assembly.
                FileVersionInfo ver = FileVersionInfo.GetVersionInfo(Path.Combine(DriversPath, "RaldeRen.LanrovelOPCUA.Brw.dll"));
                LogFile.WriteCRLF("RaldeRen.LanrovelOPCUA.Brw.dll     | " + ver.FileVersion + "(Debug=" + ver.IsDebug + ")");
                LogFile.WriteCRLF("");
                LogFile.WriteCRLF("Messages:");
            }
            catch (Exception ex)
            {
                // A logging failure is reported directly to the user, since the log file cannot be
                // used.
                MessageBox.Show(CoDeSysHelper.GetTextParams("LogError", ex.GetType(), ex.Message), CoDeSysHelper.GetText("LogFileError"));
            }
        }

        /// <summary>
        /// Initializes the browser with the given configuration
        /// </summary>
        /// <param name="configuration">Configuration string</param>
        private void Initialize(String configuration)
        {
            try
            {
                CoDeSysHelper.LoadConfig();
            }
            catch (Exception e)
            {
                LogMessages.CreateErrorLogEntry(e, "Browser.Initialize(string)", CoDeSysHelper.GetText("ConfigNotValid"));
                LoadDefaultConfig();
            }
        }

        /// <summary>
        /// Loads the default configuration
        /// </summary>
        private void LoadDefaultConfig()
        {
            // Setting this flag allows collected parse messages to be shown in the messages
            // dialog. The default configuration has no devices, so a browser whose licence can't
            // be read keeps none from an earlier initialisation.
            CoDeSysHelper._MessagesFlag = true;
            CoDeSysHelper._Devices.Clear();
        }

        /// <summary>
        /// Parsing progress event handler
        /// </summary>
        /// <param name="sender">Event origin</param>
        /// <param name="message">Parsing progress message</param>
        private void ParseProgress(Object sender, String message)
        {
            ReportProgress(0, message);
        }

        /// <summary>
        /// Parsing finished event handler
        /// </summary>
        /// <param name="sender">Event origion</param>
        /// <param name="args">Parsing result</param>
        private void ParseFinished(Object sender, ParseFinishedEventArgs args)
        {
            try
            {
                // A failure here is logged and the unmodified parse result is used instead.
                // The split settings of the channel's configuration drive the post-processing.
                BrowserHelper.SplitArray = CoDeSysHelper._SplitArrays;
                BrowserHelper.SplitStructure = CoDeSysHelper._SplitStructures;
                args = BrowserHelper.ModifyParseResult(args);
            }
            catch (Exception e)
            {
                LogMessages.CreateErrorLogEntry(e, "ModifyParseResult()", (e.Message + ": " + e.GetType()));
            }
            _RootBranch = args.RootBranch;
            _ItemIDs = args.ItemIDs;
            // Structures accumulate across devices, while item ids and the root branch are
            // replaced by each device's result.
            _Structures.AddRange(args.Structures);
            // The handler marks slot index, not the loop's i; both start at zero and advance once
            // per device, so the Browse wait loop ends only while each parse raises ParseFinished
            // exactly once. Browse resets the index with each new array.
            _ParseFinished[index++] = true;
            // The messages dialog is shown once, after the last device has finished, and only when
            // messages exist and the message flag is set.
            if (LogMessages.Messages.Count > 0 && CoDeSysHelper._MessagesFlag && index == CoDeSysHelper._Devices.Count)
            {
                MessagesDialog dlg = new MessagesDialog(LogMessages.Messages);
                dlg.ShowDialog();
                LogMessages.Messages.Clear();
            }
        }

        /// <summary>
        /// Error event handler
        /// </summary>
        /// <param name="sender">Event origion</param>
        private void ParseError(Object sender)
        {
            return;
        }
    }
}

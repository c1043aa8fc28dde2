/*
 * Wraps one project's database connection and serves the editors that work on it. The constructor
 * loads a data-layer class by reflection, chosen by the project's database type and version, and
 * hooks the connection's system and node events. Each Communicator made by NewCommunicator is kept
 * in a shared list, and every change made here or reported by the connection is relayed to all of
 * them. A license check can make the project read-only, which blocks node edits and most data-page
 * writes. When the last communicator is disposed the project disposes itself, detaching events and
 * disposing the connection.
 */
namespace MelveLor.PDB
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using MelveLor.Development;
    using MelveLor.Development.Services;
    using MelveLor.PDB.Collections;
    using MelveLor.PDB.Helper;
    using MelveLor.PDB.Shared.Helper.Updater;

    internal class ProviderProject : IDisposable
    {
        /// <summary>
        /// Taken from the loaded connection's Systems and keyed by SystemTypes; every lookup below
        /// checks for null and backs off when a system is absent.
        /// </summary>
        private SystemDictionary _systems;
        private IDatabaseConnection _dbAccess;
        /// <summary>
        /// Filled only by NewCommunicator; entries are removed when a communicator raises Disposed,
        /// and the list is nulled at the end of Dispose.
        /// </summary>
        private ArrayList _communicators = new ArrayList();
        private ProjectInfo _projectInfo;
        private IDataPage _dpStructMembers;

        /// <summary>
        /// Starts true and is set in the constructor by the license check; AddNode and RemoveNode
        /// refuse all work while it is true, and SetDataPage accepts only selection systems.
        /// </summary>
        private bool _bIsReadOnly = true;

        // PDB Editors ProjectInfo
        private ProjectInfo _providerProjectInfo;
        /// <summary>
        /// Set by every successful edit and by every forwarded connection event; only Save clears
        /// it, and only after the connection's Save returns.
        /// </summary>
        private bool hasChanged;
        /// <summary>
        /// File version of the data layer loaded from a specific-version path; stays null when the
        /// layer comes from the Version install folder, and the AssemblyResolve handler compares
        /// against it.
        /// </summary>
        private string assemblyFileVersion;

        public event System.EventHandler Disposed;

        public IProjectInfo ProjectInfo
        {
            get { return _projectInfo; }
        }

        /// <summary>
        /// Exposes only the keys, so callers see which system types exist but not the systems
        /// themselves.
        /// </summary>
        public ICollection Systems
        {
            get { return _systems.Keys; }
        }

        public ProviderProject(ProjectInfo prjInfo)
            : this(prjInfo, false)
        {
        }

        /// <summary>
        /// The order matters: the resolve handler is hooked before the connection assembly loads,
        /// _projectInfo is set before CreateDatabaseConnection reads it, and _systems is filled
        /// before AttachToEvents walks it.
        /// </summary>
        internal ProviderProject(ProjectInfo prjInfo, bool isMergerProject)
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            _providerProjectInfo = prjInfo;

            _projectInfo = prjInfo;
            _dbAccess = CreateDatabaseConnection(isMergerProject);
            _systems = _dbAccess.Systems;

            AttachToEvents();

            // Edit rights come from the license for this project and its UI type; without them the
            // project stays read-only.
            _bIsReadOnly = !LicenseHelper.CheckProjectEdit(prjInfo, prjInfo.UIType);
            // The license-change handler is only registered when an IDE license is installed at
            // construction; otherwise the read-only state is fixed for the project's life.
            if (LicenseHelper.InstalledLicense == LicenseTypes.Ide)
            {
                LicenseHelper.InstalledLicenseChanged += new EventHandler(LicenseHelper_InstalledLicenseChanged);
            }
        }

        private void LicenseHelper_InstalledLicenseChanged(object sender, EventArgs e)
        {
            _bIsReadOnly = !LicenseHelper.CheckProjectEdit(_projectInfo, _projectInfo.UIType);
        }

        /// <summary>
        /// Chooses the connection class and its assembly from DatabaseType, then instantiates it
        /// through reflection with the ProjectInfo as the only constructor argument. For a merger
        /// MDB project whose Version is neither "7.0" nor "7.1", ProjectEngine is used; every other
        /// MDB project uses ScriptEngineADONET.
        /// </summary>
        IDatabaseConnection CreateDatabaseConnection(bool isMergerProject = false)
        {
            string type = null;
            string assemblyName = null;

            if (_projectInfo.DatabaseType == DatabaseTypes.Xml)
            {
                type = "MelveLor.PDB.XML.DBConnectXML";
                assemblyName = "SybeRen.PDB.XML.dll";
            }
            else if (_projectInfo.DatabaseType == DatabaseTypes.Mdb)
            {
                if (isMergerProject && _projectInfo.Version != "7.0" && _projectInfo.Version != "7.1")
                {
                    type = "MelveLor.PDB.Access.ProjectEngine";
                    assemblyName = "SybeRen.PDB.DataAccessLayerMdb.dll";
                }
                else
                {
                    type = "MelveLor.PDB.Access.ScriptEngineADONET";
                    assemblyName = "SybeRen.PDB.Access.dll";
                }
            }
            else if (_projectInfo.DatabaseType == DatabaseTypes.Tortabex)
            {
                type = "RaldeRen.PDB.TORTABEX.DBConnectTORTABEX";
                assemblyName = "SybeRen.PDB.TORTABEX.dll";
            }

            string path;

            // If this DBVersion has no specific data layer installed, the layer is loaded from the
            // install folder of the project's Version. Example: Version "7.1" and an XML project
            // give <RaldeRen path>\7.1\Development\bin\SybeRen.PDB.XML.dll. new Version needs at
            // least "major.minor", so a Version or DBVersion such as "7" throws here.
            if (!Shared.Helper.Updater.InstalledPDBFileInfo.IsSpecificPDBVersionSupported(
                _projectInfo.DatabaseType,
                new Version(_projectInfo.DBVersion),
                assemblyName))
            {
                // Built by plain concatenation, so RaldeRenInfo.Path is expected without a
                // trailing separator.
                path = RaldeRenInfoHelper.RaldeRenInfo.Path + "\\" + _projectInfo.Version + @"\Development\bin\" + assemblyName;

                // CodeBase plus Version make the loader bind this file under the project's own
                // version.
                var assemblyInstance = Assembly.Load(new AssemblyName
                {
                    CodeBase = path,
                    Version = new Version(_projectInfo.Version)
                });

                // The type name must exist in the loaded assembly, since the result goes straight
                // into CreateInstance.
                Type instanceType = assemblyInstance.GetType(type);

                object objInstance = Activator.CreateInstance(instanceType, new object[] { _projectInfo });

                return (IDatabaseConnection)objInstance;
            }

            // A data layer for this DBVersion is installed, so it is loaded by file from the path
            // the updater reports.
            var specificPDBVersionAssembly = Assembly.LoadFile(
                    Shared.Helper.Updater.InstalledPDBFileInfo
                        .TryToGetSpecificPDBVersionAssemblyPathName(
                            _projectInfo.DatabaseType,
                            new Version(_projectInfo.DBVersion),
                            assemblyName));

            // Recorded before the instance is created, so any request for the MDB data-access
            // assembly raised while the constructor runs can already be matched by
            // CurrentDomain_AssemblyResolve.
            assemblyFileVersion = this.GetAssemblyFileVersion(specificPDBVersionAssembly);

            object objSpecificVersionInstance = Activator.CreateInstance(specificPDBVersionAssembly.GetType(type), new object[] { _projectInfo });

            return (IDatabaseConnection)objSpecificVersionInstance;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name == "SybeRen.DataAccessLayerMdb, Version=7.2.0.0, Culture=neutral, PublicKeyToken=3d70d0e64510241c")
            {
                // RequestingAssembly can be null, and then the version here is null too.
                string assemblyFileVersion = this.GetAssemblyFileVersion(args.RequestingAssembly);

                if (this.assemblyFileVersion == assemblyFileVersion)
                {
                    var specificPDBVersionAssembly = Assembly.LoadFile(
                        Shared.Helper.Updater.InstalledPDBFileInfo
                            .TryToGetSpecificPDBVersionAssemblyPathName(
                                _projectInfo.DatabaseType,
                                new Version(_projectInfo.DBVersion),
                                "SybeRen.DataAccessLayerMdb.dll"));

                    return specificPDBVersionAssembly;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the first AssemblyFileVersionAttribute, inherited ones included. Yields null for a
        /// null assembly or one without the attribute, so two unversioned assemblies compare as
        /// equal.
        /// </summary>
        private string GetAssemblyFileVersion(Assembly assembly)
        {
            AssemblyFileVersionAttribute fileVersion = null;

            if (assembly != null)
            {
                var attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);

                if (attributes.Length > 0)
                {
                    fileVersion =
                        attributes[0] as AssemblyFileVersionAttribute;
                }
            }

            return fileVersion == null ? null : fileVersion.Version;
        }

        /// <summary>
        /// Steps run in a fixed order. Event detaching still needs _dbAccess and _systems, so it
        /// comes before those fields are nulled, and Disposed is raised after the connection is
        /// gone but before subscribers are dropped. Communicators are only removed from the list
        /// here, not disposed.
        /// </summary>
        public void Dispose()
        {
            if (LicenseHelper.InstalledLicense == LicenseTypes.Ide)
            {
                LicenseHelper.InstalledLicenseChanged -= new EventHandler(LicenseHelper_InstalledLicenseChanged);
            }

            if (_communicators != null)
            {
                _communicators.Clear();
            }

            if (_dbAccess != null)
            {
                _dbAccess.Dispose();
            }

            DetachFromEvents();

            // Listeners are told after the connection has been disposed.
            if (Disposed != null)
            {
                Disposed(this, System.EventArgs.Empty);
            }

            _communicators = null;
            _systems = null;
            _projectInfo = null;
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
            Disposed = null;
        }

        /// <summary>
        /// Every communicator is tracked and watched for disposal; the project lives until the last
        /// of them is disposed.
        /// </summary>
        public Communicator NewCommunicator()
        {
            Communicator comm = new Communicator(this);
            comm.Disposed += new EventHandler(comm_Disposed);
            _communicators.Add(comm);
            return comm;
        }

        /// <summary>
        /// Returns null when the system type is not present in this project.
        /// </summary>
        public RootNode GetSystemRoot(SystemTypes systemType)
        {
            ISystem system = _systems[systemType];
            if (system == null)
            {
                return null;
            }

            return system.SystemRoot;
        }

        public bool IsVisibleSystem(SystemTypes systemType)
        {
            ISystem system = _systems[systemType];
            if (system == null)
            {
                return false;
            }

            return system.IsVisible;
        }

        /// <summary>
        /// These system types remain writable through SetDataPage even when the project is
        /// read-only.
        /// </summary>
        private bool IsSelectionSystem(SystemTypes systemType)
        {
            switch (systemType)
            {
                case SystemTypes.QualityGrp:
                case SystemTypes.QualityUnits:
                case SystemTypes.Module:
                case SystemTypes.ModuleGrp:
                case SystemTypes.SubModule:
                case SystemTypes.SelResource:
                case SystemTypes.SelApplication:
                case SystemTypes.SelPicture:
                case SystemTypes.SelTool:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds the system's groups and then assigns help ids to all of its nodes. Unlike the
        /// other methods here, a failure is logged and rethrown to the caller.
        /// </summary>
        public void InitializeSystem(SystemTypes systemType)
        {
            ISystem system = _systems[systemType];
            if (system == null)
            {
                return;
            }

            try
            {
                system.InitializeGroups();

                SetHelpIds(system);
            }
            catch (System.Exception ex)
            {
                string strData = System.Environment.NewLine + "SystemType: " + systemType.ToString();
                ErrLog.Log(MethodBase.GetCurrentMethod(), strData, ex);
                throw;
            }
        }

        /// <summary>
        /// Created on first use and reused; reads the embedded "MelveLor.PDB.HelpIds" resources of
        /// this assembly.
        /// </summary>
        ResourceManager _helpIdResMnger;

        /// <summary>
        /// Looks up the key with the invariant culture and appends ".html" to the result. A stored
        /// value "topic" becomes "topic.html"; a missing key yields null, and null is returned
        /// unchanged.
        /// </summary>
        private string GetHelpId(string resourceKey)
        {
            if (_helpIdResMnger == null)
            {
                _helpIdResMnger = new ResourceManager("MelveLor.PDB.HelpIds", typeof(ProviderProject).Assembly);
            }

            string helpId = _helpIdResMnger.GetString(resourceKey, CultureInfo.InvariantCulture);

            if (helpId != null)
            {
                helpId += ".html";
            }

            return helpId;
        }

        /// <summary>
        /// Keys are "&lt;system&gt;.&lt;node type&gt;" built from the two converters, applied to
        /// every node in the system's flat node list.
        /// </summary>
        private void SetHelpIds(ISystem system)
        {
            foreach (Node nd in system.SystemRoot.FlatNodes)
            {
                nd.HelpId = GetHelpId(SystemTypesConverter.ChangeType(nd.SystemType) + "." + NodeTypesConverter.ChangeType(nd.NodeType));
            }
        }

        /// <summary>
        /// Converts the system's page into a DataPage inside a using block, so the DataPage must
        /// hold its own copy of what it needs once the source is disposed. Items and SubGroups then
        /// get help ids keyed "&lt;system&gt;.&lt;node type&gt;.Items" or ".SubGroups". Failures
        /// are logged and whatever page had been built by then is returned, so the result may be
        /// null.
        /// </summary>
        public IDataPage GetDataPage(Communicator communicator, SystemTypes systemType, string key, EditorTableTypes editorTableTypes, Guid editorGuid)
        {
            ISystem system = _systems[systemType];
            IDataPage dataPage = null;
            if (system == null)
            {
                return dataPage;
            }

            try
            {
                using (SystemDataPage editorTableAndEditorTypeEx = system.GetDataPage(key, editorTableTypes))
                {
                    dataPage = editorTableAndEditorTypeEx != null ? new DataPage(editorTableAndEditorTypeEx) : null;
                }

                if (dataPage != null)
                {
                    if (dataPage.Items != null)
                    {
                        dataPage.Items.HelpId = GetHelpId(SystemTypesConverter.ChangeType(dataPage.SenderSystemType) + "." + NodeTypesConverter.ChangeType(dataPage.SenderNodeType) + ".Items");
                    }

                    if (dataPage.SubGroups != null)
                    {
                        dataPage.SubGroups.HelpId = GetHelpId(SystemTypesConverter.ChangeType(dataPage.SenderSystemType) + "." + NodeTypesConverter.ChangeType(dataPage.SenderNodeType) + ".SubGroups");
                    }
                }
            }
            catch (System.Exception ex)
            {
                string strData = System.Environment.NewLine + "SystemType: " + systemType.ToString();
                ErrLog.Log(MethodBase.GetCurrentMethod(), strData, ex);
            }

            return dataPage;
        }

        public void SetDataPage(Communicator communicator, IDataPage dp, Guid editorGuid)
        {
            // The cast fails for any IDataPage that is not a DataPage.
            DataPage myDP = (DataPage)dp;

            ISystem system = _systems[myDP.SenderSystemType];
            if (system == null)
            {
                return;
            }

            // Lookup happens first, so an unknown system returns silently before the read-only
            // rule is applied.
            if (_bIsReadOnly && !this.IsSelectionSystem(myDP.SenderSystemType))
            {
                return;
            }

            try
            {
                // The change flags are read before the write, so notification follows their state
                // as the editor submitted them.
                bool changed = myDP.GroupsChanged || myDP.ItemsChanged || myDP.ParameterChanged;

                system.SetDataPage(myDP.Key, myDP);

                if (changed)
                {
                    hasChanged = true;

                    DataChangedEventArgs eventArgs = new DataChangedEventArgs(myDP.Key, myDP.SenderSystemType, myDP.SenderNodeType);

                    // Every communicator is told, the one that made the write included.
                    foreach (Communicator comm in _communicators)
                    {
                        comm.CallDataChanged(eventArgs);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string strData = System.Environment.NewLine + "SystemType: " + myDP.SenderSystemType.ToString();
                ErrLog.Log(MethodBase.GetCurrentMethod(), strData, ex);
            }
        }

        /// <summary>
        /// Returns the new node, or null when the project is read-only, the system is absent or the
        /// add fails; failures are only logged.
        /// </summary>
        public Node AddNode(Communicator communicator, SystemTypes systemType, string ParentKey)
        {
            if (_bIsReadOnly)
            {
                return null;
            }

            ISystem system = _systems[systemType];
            Node node = null;
            if (system == null)
            {
                return node;
            }

            try
            {
                node = system.AddNode(ParentKey);
                NodeEventArgs eventArgs = new NodeEventArgs(systemType, node.Key);

                // All communicators receive DataChanged, but NodeAdded goes only to the others;
                // the caller receives the node as the return value.
                foreach (Communicator comm in _communicators)
                {
                    DataChangedEventArgs eventArgsDataChanged = new DataChangedEventArgs(node.Key, systemType, node.NodeType);
                    comm.CallDataChanged(eventArgsDataChanged);

                    if (comm != communicator)
                    {
                        comm.CallNodeAdded(eventArgs);
                    }
                }

                hasChanged = true;
            }
            catch (System.Exception ex)
            {
                string strData = System.Environment.NewLine + "SystemType: " + systemType.ToString();
                ErrLog.Log(MethodBase.GetCurrentMethod(), strData, ex);
            }

            return node;
        }

        /// <summary>
        /// Returns the system's own result, false when the project is read-only, the system is
        /// absent or an exception is logged.
        /// </summary>
        public bool RemoveNode(Communicator communicator, SystemTypes systemType, string Key)
        {
            if (_bIsReadOnly)
            {
                return false;
            }

            ISystem system = _systems[systemType];
            bool retVal = false;
            if (system == null)
            {
                return retVal;
            }

            try
            {
                // The node type is read before removal, while the node can still be found; an
                // unknown key leaves the enum's default value.
                NodeTypes type = default(NodeTypes);
                Node removedNode = (Node)system.SystemRoot.FlatNodes[Key];
                if (removedNode != null)
                {
                    type = removedNode.NodeType;
                }

                retVal = system.RemoveNode(Key);
                NodeEventArgs eventArgs = new NodeEventArgs(systemType, Key);

                // Notifications go out and hasChanged is set whatever RemoveNode returned,
                // including false.
                foreach (Communicator comm in _communicators)
                {
                    DataChangedEventArgs eventArgsDataChanged = new DataChangedEventArgs(Key, systemType, type);
                    comm.CallDataChanged(eventArgsDataChanged);

                    if (comm != communicator)
                    {
                        comm.CallNodeDeleted(eventArgs);
                    }
                }

                hasChanged = true;
            }
            catch (System.Exception ex)
            {
                string strData = System.Environment.NewLine + "SystemType: " + systemType.ToString();
                ErrLog.Log(MethodBase.GetCurrentMethod(), strData, ex);
            }

            return retVal;
        }

        /// <summary>
        /// Writes only when something changed. If the connection's Save throws, the error is
        /// logged, the flag stays true, and a later call tries again.
        /// </summary>
        public void Save()
        {
            try
            {
                if (hasChanged)
                {
                    _dbAccess.Save();
                    hasChanged = false;
                }
            }
            catch (System.Exception ex)
            {
                ErrLog.Log(MethodBase.GetCurrentMethod(), "", ex);
            }
        }

        public bool HasChanged
        {
            get { return hasChanged; }
        }

        /// <summary>
        /// Subscribes to the connection's system add and remove events and to the node events of
        /// every system present now. Values that are not ISystem become null and are skipped.
        /// </summary>
        private void AttachToEvents()
        {
            _dbAccess.SystemAdded += new SystemChangedEventHandler(_dbAccess_SystemAdded);
            _dbAccess.SystemRemove += new SystemChangedEventHandler(_dbAccess_SystemRemove);

            foreach (object objSystem in _systems.Values)
            {
                ISystem system = objSystem as ISystem;
                AttachToSystemEvents(system);
            }
        }

        private void AttachToSystemEvents(ISystem system)
        {
            if (system != null)
            {
                system.AfterNodeAdded += new NodeChangedEventHandler(system_AfterNodeAdded);
                system.BeforeNodeDeleted += new NodeChangedEventHandler(system_BeforeNodeDeleted);
                system.AfterNodeUpdated += new NodeChangedEventHandler(system_AfterNodeUpdated);
            }
        }

        /// <summary>
        /// Mirror of AttachToEvents; it needs _dbAccess and _systems to still be set.
        /// </summary>
        private void DetachFromEvents()
        {
            _dbAccess.SystemAdded -= new SystemChangedEventHandler(_dbAccess_SystemAdded);
            _dbAccess.SystemRemove -= new SystemChangedEventHandler(_dbAccess_SystemRemove);

            foreach (object objSystem in _systems.Values)
            {
                ISystem system = objSystem as ISystem;
                DetachFromSystemEvents(system);
            }
        }

        private void DetachFromSystemEvents(ISystem system)
        {
            if (system != null)
            {
                system.AfterNodeAdded -= new NodeChangedEventHandler(system_AfterNodeAdded);
                system.BeforeNodeDeleted -= new NodeChangedEventHandler(system_BeforeNodeDeleted);
                system.AfterNodeUpdated -= new NodeChangedEventHandler(system_AfterNodeUpdated);
            }
        }

        /// <summary>
        /// Relays an editor's lock change to every communicator.
        /// </summary>
        internal void CallLockStateChanged(string editorKey, bool canWrite)
        {
            foreach (Communicator comm in _communicators)
            {
                comm.CallLockStateChanged(editorKey, canWrite);
            }
        }

        /// <summary>
        /// Same object as ProjectInfo at construction, but this field is kept when Dispose nulls
        /// _projectInfo.
        /// </summary>
        internal ProjectInfo ProviderProjectInfo
        {
            get { return _providerProjectInfo; }
        }

        /// <summary>
        /// Unsubscribes the communicator and drops it from the list; once the list is empty the
        /// whole project disposes itself. After that _communicators is null, so later calls do
        /// nothing.
        /// </summary>
        private void comm_Disposed(object sender, EventArgs e)
        {
            Communicator comm = sender as Communicator;
            if (comm != null)
            {
                comm.Disposed -= new EventHandler(comm_Disposed);
            }

            if (_communicators != null)
            {
                if (_communicators.Contains(comm))
                {
                    _communicators.Remove(comm);
                }

                if (_communicators.Count == 0)
                {
                    this.Dispose();
                }
            }
        }

        /// <summary>
        /// Node events raised by a system are forwarded to every communicator, with no exclusion of
        /// a sender, and mark the project changed.
        /// </summary>
        private void system_AfterNodeAdded(object sender, NodeEventArgs e)
        {
            foreach (Communicator comm in _communicators)
            {
                comm.CallNodeAdded(e);
            }

            hasChanged = true;
        }

        private void system_BeforeNodeDeleted(object sender, NodeEventArgs e)
        {
            foreach (Communicator comm in _communicators)
            {
                comm.CallNodeDeleted(e);
            }

            hasChanged = true;
        }

        private void system_AfterNodeUpdated(object sender, NodeEventArgs e)
        {
            foreach (Communicator comm in _communicators)
            {
                comm.CallNodeUpdated(e);
            }

            hasChanged = true;
        }

        /// <summary>
        /// Hooks the new system's node events before telling communicators; a null lookup is
        /// ignored by AttachToSystemEvents.
        /// </summary>
        private void _dbAccess_SystemAdded(object sender, SystemChangedEventArgs e)
        {
            ISystem system = _systems[e.SystemType];
            AttachToSystemEvents(system);

            foreach (Communicator comm in _communicators)
            {
                comm.CallSystemAdded(e);
            }

            hasChanged = true;
        }

        /// <summary>
        /// Unhooks the system's node events before telling communicators it is being removed.
        /// </summary>
        private void _dbAccess_SystemRemove(object sender, SystemChangedEventArgs e)
        {
            ISystem system = _systems[e.SystemType];
            DetachFromSystemEvents(system);

            foreach (Communicator comm in _communicators)
            {
                comm.CallSystemRemove(e);
            }

            hasChanged = true;
        }
    }
}

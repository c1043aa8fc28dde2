using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB;
using MelveLor.PDB.Helper;

namespace RaldeRen.Provider
{
    /// <summary>
    /// An open project: hands out its systems, each working on the data pages of the communicator.
    /// </summary>
    internal class Project : IProject
    {
        private readonly Dictionary<Type, ISystem> systems = new Dictionary<Type, ISystem>();

        public Project(ICommunicator communicator)
        {
            this.Communicator = communicator;
            this.ProjectInfo = new ProjectInfo(communicator?.ProjectInfo);
        }

        internal ICommunicator Communicator { get; private set; }

        public ProjectInfo ProjectInfo { get; }

        // The provider refuses every write while the licence forbids project edit; this tells the callers.
        public bool IsReadOnly => this.IsDemoMode;

        public bool IsDemoMode => this.Communicator == null
            || !LicenseHelper.CheckProjectEdit(this.Communicator.ProjectInfo, this.Communicator.ProjectInfo.UIType);

        public string FilePath => this.ProjectInfo.Path;

        public T GetSystem<T>() where T : class, ISystem
        {
            if (this.Communicator == null)
            {
                return null;
            }

            ISystem system;
            if (!this.systems.TryGetValue(typeof(T), out system))
            {
                system = this.CreateSystem(typeof(T));
                this.systems[typeof(T)] = system;
            }

            return system as T;
        }

        private ISystem CreateSystem(Type type)
        {
            if (type == typeof(IProjectSystem))
            {
                return new ProjectSystem(this);
            }

            if (type == typeof(IAlarmSystem))
            {
                return new AlarmSystem(this);
            }

            if (type == typeof(IVariableSystem))
            {
                return new VariableSystem(this);
            }

            if (type == typeof(ILanguageSystem))
            {
                return new LanguageSystem(this);
            }

            if (type == typeof(IRecipeSystem))
            {
                return new RecipeSystem(this);
            }

            if (type == typeof(ILoggingSystem))
            {
                return new LoggingSystem(this);
            }

            if (type == typeof(ITrendSystem))
            {
                return new TrendSystem(this);
            }

            if (type == typeof(IUserManagerSystem))
            {
                return new UserManagerSystem(this);
            }

            return null;
        }

        /// <summary>
        /// A write whose data page is not written yet: refused (false) while the licence keeps the
        /// project read-only, as the provider would drop the page; otherwise not supported.
        /// </summary>
        internal bool Refuse(string name) => this.IsReadOnly ? false : throw new NotSupportedException(name + ": not written yet");

        /// <summary>
        /// The rows, not deleted, of the list page (GroupTable) or element page (ItemTable) of the
        /// system's node with the key; none for a null key or when there is no such page.
        /// </summary>
        internal IEnumerable<DataRow> Rows(SystemTypes system, string key, EditorTableTypes type = EditorTableTypes.ItemTable)
        {
            IDataPage page = key == null ? null : this.Communicator.GetDataPage(system, key, type, Guid.Empty);
            EditorTable table = type == EditorTableTypes.GroupTable ? page?.SubGroups : page?.Items;
            return table == null ? Enumerable.Empty<DataRow>() : table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted);
        }

        /// <summary>
        /// The child nodes of the system's node with the key; none when there is no such node.
        /// </summary>
        internal IEnumerable<Node> Children(SystemTypes system, string key)
        {
            return (IEnumerable<Node>)this.Communicator.GetSystemRoot(system)?.FlatNodes[key]?.Children ?? Enumerable.Empty<Node>();
        }

        /// <summary>
        /// The system's nodes of the type; none when the system has no tree.
        /// </summary>
        internal IEnumerable<Node> Nodes(SystemTypes system, NodeTypes type)
        {
            return this.Communicator.GetSystemRoot(system)?.FlatNodes.Cast<Node>().Where(n => n.NodeType == type).ToList() ?? Enumerable.Empty<Node>();
        }

        /// <summary>
        /// The key of the system's node of the type named so (its Name parameter), null when there is none.
        /// </summary>
        internal string KeyOf(SystemTypes system, NodeTypes type, string name)
        {
            return this.Nodes(system, type).FirstOrDefault(n => n.DBParameters["Name"]?.Value as string == name)?.Key;
        }

        /// <summary>
        /// The row of a parameter page (its first), null when the project has no such page.
        /// </summary>
        internal DataRow Row(SystemTypes system, string key)
        {
            return this.Communicator.GetDataPage(system, key, EditorTableTypes.ParameterTable, Guid.Empty)?.Parameter.Rows[0];
        }

        public void Save()
        {
            this.Communicator?.Save();
        }

        public void Dispose()
        {
            this.Communicator?.Dispose();
            this.Communicator = null;
        }
    }
}

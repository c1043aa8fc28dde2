/*
 * Serves as the project database for the page tests by keeping two dictionaries. One holds system
 * roots that AddNode creates on demand, and the other holds data pages by node key that SetTable
 * and SetItems fill. GetDataPage always returns a copy with its changes accepted, so objects built
 * by Open start unchanged and never write into the stored tables. SetDataPage does nothing except
 * count its calls. PropertyWindow builds a form with one tab per edit dialog type that a property
 * object lists, binds each page to the object, and looks up controls by name at any depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using SybeRen.PDB;

namespace Net48.Tests.PropertyPages
{
    /// <summary>
    /// A project database as the studio's communicator hands it out: nodes per system, and per node
    /// a data page (parameter row and item rows) that GetDataPage copies out. It is no licensed
    /// project: SetDataPage only counts the pages handed back (the tests on it expect none), and a
    /// change written back is tested through the provider (StudioHostTests).
    /// </summary>
    public sealed class StudioProject : ICommunicator, IProjectInfo
    {
        /// <summary>
        /// One root per system, created the first time AddNode sees that system.
        /// </summary>
        private readonly Dictionary<SystemTypes, RootNode> roots = new Dictionary<SystemTypes, RootNode>();
        /// <summary>
        /// Keyed by node key alone, so the same key under two systems would share a single page.
        /// </summary>
        private readonly Dictionary<string, Page> pages = new Dictionary<string, Page>();

        public int SetDataPageCount { get; private set; }

        public Node AddNode(SystemTypes systemType, NodeTypes nodeType, string key, string parentKey, string text = null)
        {
            if (!roots.TryGetValue(systemType, out RootNode root))
            {
                // The root's key is "Root" plus the system name, for example "RootProject"; nodes
                // without a parent key point to it.
                root = new RootNode(systemType, systemType.ToString(), "Root" + systemType);
                roots.Add(systemType, root);
            }
            // The text defaults to the key; the node is added to the root's sub-nodes whether or
            // not a parent key is given.
            Node node = new Node(systemType, nodeType, text ?? key, key, parentKey ?? root.Key);
            root.AddSubNode(node);
            return node;
        }

        /// <summary>
        /// Sets the node's parameter table (one row) or item table.
        /// </summary>
        public EditorTable SetTable(SystemTypes systemType, NodeTypes nodeType, string key, bool items, params (string Name, Type Type, object Value)[] columns)
        {
            // The table is named after the node key.
            EditorTable table = new EditorTable(key);
            foreach (var column in columns)
            {
                table.Columns.Add(column.Name, column.Type);
            }
            // Builds the single row from the column values in order, storing DBNull for null.
            table.Rows.Add(columns.Select(c => c.Value ?? DBNull.Value).ToArray());
            // Accepting leaves the row Unchanged, so the page's changed flags read false until
            // something edits it.
            table.AcceptChanges();
            // An existing page for the key is reused, so a node can have both a parameter table
            // and an item table; calling again for the same kind replaces that table.
            if (!pages.TryGetValue(key, out Page page))
            {
                page = new Page(key, systemType, nodeType);
                pages.Add(key, page);
            }
            if (items)
            {
                page.Items = table;
            }
            else
            {
                page.Parameter = table;
            }
            return table;
        }

        /// <summary>
        /// Gives the node an item table of count variables named prefix1, prefix2, ...
        /// </summary>
        public void SetItems(SystemTypes systemType, NodeTypes nodeType, string key, string prefix, int count)
        {
            // The first row comes from SetTable; for example prefix "Var" and count 3 give Var1,
            // Var2, Var3, and a count of 0 or 1 still gives Var1.
            EditorTable table = SetTable(systemType, nodeType, key, true, ("Name", typeof(string), prefix + 1));
            for (int i = 2; i <= count; i++)
            {
                table.Rows.Add(prefix + i);
            }
            // Accepted again so that the rows added after SetTable are also Unchanged.
            table.AcceptChanges();
        }

        /// <summary>
        /// The node's property object over a copy of its data page, on its parameter row or its first item row.
        /// </summary>
        public T Open<T>(SystemTypes systemType, string key, bool items, Func<IDataPage, DataRow, T> create) where T : DataRowObjectBase
        {
            // An unknown key gives a null page, and the next line then throws a
            // NullReferenceException.
            IDataPage page = GetDataPage(systemType, key, EditorTableTypes.None, Guid.Empty);
            return create(page, items ? page.Items.Rows[0] : page.Parameter.Rows[0]);
        }

        public static ConfigurationEntry Enumeration(EditorTable table, string column, params (int Value, string Text)[] values)
        {
            // The entry goes on the table's Configuration object, which page copies share by
            // reference.
            ConfigurationEntry entry = table.Configuration.AddVisibleConfigurationEntry(column, FieldType.Integer);
            foreach (var value in values)
            {
                entry.EnumerationValues.Add(value.Value, value.Text);
            }
            return entry;
        }

        // ICommunicator
        public IProvider Provider => null;
        /// <summary>
        /// A fresh list of the systems that have a root, that is, those passed to AddNode.
        /// </summary>
        public ICollection Systems => roots.Keys.ToList();
        public IProjectInfo ProjectInfo => this;
        public RootNode GetSystemRoot(SystemTypes systemType) => roots.TryGetValue(systemType, out RootNode root) ? root : null;
        public bool IsVisibleSystem(SystemTypes systemType) => roots.ContainsKey(systemType);
        public void InitializeSystem(SystemTypes systemType) { }
        public IDataPage GetDataPage(SystemTypes systemType, string key, Guid editorGuid) => GetDataPage(systemType, key, EditorTableTypes.None, editorGuid);

        public IDataPage GetDataPage(SystemTypes systemType, string key, EditorTableTypes editorTableTypes, Guid editorGuid)
        {
            // Only the key is used; the system, table types and editor GUID are ignored, and an
            // unknown key returns null.
            return pages.TryGetValue(key, out Page page) ? page.Copy() : null;
        }

        public void SetDataPage(IDataPage dp, Guid editorGuid)
        {
            // Nothing is stored; only the number of calls is recorded.
            SetDataPageCount++;
        }

        /// <summary>
        /// Adding or removing a node through the interface throws.
        /// </summary>
        public Node AddNode(SystemTypes systemType, string parentKey) => throw new NotSupportedException();
        public bool RemoveNode(SystemTypes systemType, string key) => throw new NotSupportedException();
        public void Save() { }
        public void Dispose() { }
#pragma warning disable CS0067
        /// <summary>
        /// Declared to satisfy the interface but never raised, hence the suppressed unused-event
        /// warning.
        /// </summary>
        public event EventHandler DataChanged;
        public event NodeChangedEventHandler NodeAdded;
        public event NodeChangedEventHandler NodeUpdated;
        public event NodeChangedEventHandler NodeDeleted;
        public event LockStateChangedEventHandler LockStateChanged;
        public event SystemChangedEventHandler SystemAdded;
        public event SystemChangedEventHandler SystemRemove;
#pragma warning restore CS0067

        // IProjectInfo
        public string ProjectName { get; set; } = "Plant";
        public string ProjectPath { get; set; } = "/projects/Plant";
        public ProjectTypes ProjectType { get; set; } = ProjectTypes.Single;
        public ProductTypes ProductType { get; set; }
        public FrameworkTypes FrameworkType { get; set; }
        public DatabaseTypes DatabaseType { get; set; }
        /// <summary>
        /// Fixed project information reported to anything that reads ProjectInfo.
        /// </summary>
        public string Version { get; set; } = "7.1";
        public string DBVersion { get; set; } = "7.1.0.0";
        public int LCID { get; set; } = 1033;
        public UITypes UIType { get; set; }
        public PlugInSupportOptions PlugInSupportOption { get; set; }

        private sealed class Page : IDataPage
        {
            public Page(string key, SystemTypes systemType, NodeTypes nodeType)
            {
                Key = key;
                SenderSystemType = systemType;
                SenderNodeType = nodeType;
            }

            public string Key { get; }
            public SystemTypes SenderSystemType { get; }
            public NodeTypes SenderNodeType { get; }
            public EditorTable Parameter { get; set; }
            /// <summary>
            /// GetChanges returns non-null once any row has been added, edited or deleted since the
            /// last AcceptChanges.
            /// </summary>
            public bool ParameterChanged => Parameter?.GetChanges() != null;
            public EditorTable Items { get; set; }
            public bool ItemsChanged => Items?.GetChanges() != null;
            /// <summary>
            /// The page never has subgroups.
            /// </summary>
            public EditorTable SubGroups => null;
            public bool GroupsChanged => false;

            public Page Copy()
            {
                // Both tables are rebuilt, so edits through a copy never reach the stored page.
                return new Page(Key, SenderSystemType, SenderNodeType) { Parameter = CopyTable(Parameter), Items = CopyTable(Items) };
            }

            private static EditorTable CopyTable(EditorTable table)
            {
                if (table == null)
                {
                    return null;
                }
                // Configuration and ParentNode are shared with the source, while columns and rows
                // are rebuilt; only column names and types are copied.
                EditorTable copy = new EditorTable(table.TableName) { Configuration = table.Configuration, ParentNode = table.ParentNode };
                foreach (DataColumn column in table.Columns)
                {
                    copy.Columns.Add(column.ColumnName, column.DataType);
                }
                foreach (DataRow row in table.Rows)
                {
                    copy.Rows.Add(row.ItemArray);
                }
                // Accepting makes the copy start with no pending changes.
                copy.AcceptChanges();
                return copy;
            }

            public void Dispose() { }
        }
    }

    /// <summary>
    /// The studio's part: create the property object that the project database names for a node,
    /// then each of its pages, hand it the object and show it as a tab of a form.
    /// </summary>
    public static class PropertyWindow
    {
        public static Form Show(DataRowObjectBase propertyObject, out List<IPropertyDialog> pages)
        {
            Form form = new Form { Width = 640, Height = 480 };
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            form.Controls.Add(tabs);
            pages = new List<IPropertyDialog>();
            // Tabs follow the order of EditDialogTypes, so an index into pages matches the tab
            // order.
            foreach (Type type in propertyObject.EditDialogTypes)
            {
                // Each dialog type needs a public parameterless constructor.
                IPropertyDialog page = (IPropertyDialog)Activator.CreateInstance(type);
                Control control = (Control)page;
                control.Dock = DockStyle.Fill;
                TabPage tab = new TabPage(page.Caption);
                tab.Controls.Add(control);
                tabs.TabPages.Add(tab);
                // The page is bound once it sits on its tab but before the form is shown.
                page.DataSource = propertyObject;
                pages.Add(page);
            }
            form.Show();
            // Runs pending messages so the pages are loaded before the caller reads controls; the
            // caller disposes the form.
            Application.DoEvents();
            return form;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all nested controls; it throws if no control or more than one has the name,
            // or if the match is not a T.
            return (T)root.Controls.Find(name, true).Single();
        }
    }
}

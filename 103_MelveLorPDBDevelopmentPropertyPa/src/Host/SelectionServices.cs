using System;
using System.Collections.Generic;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB;

namespace MelveLor.Development
{
    /// <summary>
    /// Where a go-to request (F12) comes from: the property object of the page.
    /// </summary>
    public class GoToSourceInfoPropertyPage
    {
        public GoToSourceInfoPropertyPage(DataRowObjectBase dataRowObjectBase)
        {
            DataRowObject = dataRowObjectBase;
        }

        public DataRowObjectBase DataRowObject { get; }
    }
}

// The studio's selection-dialog services that the property pages call: the alarm service (does an
// alarm type's assignment exist), the data-access service (the PowerTag counts the licence page
// shows) and the go-to source of a property page. They belong to the studio's selection-dialog
// library, which no folder holds; they work on the project database through its communicator.

namespace MelveLor.Development.Selection.Dialogs
{
    /// <summary>
    /// Reads the nodes and data pages of one system of the project through a communicator.
    /// </summary>
    public class BaseService
    {
        protected BaseService(ICommunicator communicator, SystemTypes systemType)
        {
            Communicator = communicator;
            SystemType = systemType;
        }

        public ICommunicator Communicator { get; }

        public SystemTypes SystemType { get; }

        protected RootNode GetRoot()
        {
            Communicator.InitializeSystem(SystemType);
            return Communicator.GetSystemRoot(SystemType);
        }

        /// <summary>
        /// The rows of a node's item table; an empty list when the node has none.
        /// </summary>
        protected IList<DataRow> GetItemRows(Node node)
        {
            List<DataRow> rows = new List<DataRow>();
            using (IDataPage dataPage = Communicator.GetDataPage(SystemType, node.Key, EditorTableTypes.ItemTable, Guid.NewGuid()))
            {
                if (dataPage?.Items != null)
                {
                    foreach (DataRow row in dataPage.Items.Rows)
                    {
                        if (row.RowState != DataRowState.Deleted)
                        {
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }

        protected static IEnumerable<Node> Descendants(Node node)
        {
            foreach (Node child in node.Children)
            {
                yield return child;
                foreach (Node grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// A value of the server projects configuration (the project system's node
        /// "ServerProjectConfigurations"); defaultValue when the project has no such value.
        /// </summary>
        public static object GetServerProjectsConfigValue(ICommunicator communicator, string name, object defaultValue)
        {
            return GetConfigValue(communicator, "ServerProjectConfigurations", name, defaultValue);
        }

        /// <summary>
        /// Writes a value of the server projects configuration back to the project.
        /// </summary>
        public static void SetServerProjectsConfigValue(ICommunicator communicator, string name, object value)
        {
            SetConfigValue(communicator, "ServerProjectConfigurations", name, value);
        }

        /// <summary>
        /// A value of the plug-in system configuration (the project system's node
        /// "PlugInSystemConfiguration"); defaultValue when the project has no such value.
        /// </summary>
        public static object GetPlugInSystemConfigurationValue(ICommunicator communicator, string name, object defaultValue)
        {
            return GetConfigValue(communicator, "PlugInSystemConfiguration", name, defaultValue);
        }

        private static object GetConfigValue(ICommunicator communicator, string key, string name, object defaultValue)
        {
            if (communicator == null)
            {
                return defaultValue;
            }
            using (IDataPage dataPage = communicator.GetDataPage(SystemTypes.Project, key, EditorTableTypes.Default, Guid.NewGuid()))
            {
                DataTable parameter = dataPage?.Parameter;
                if (parameter == null || parameter.Rows.Count == 0 || !parameter.Columns.Contains(name) || parameter.Rows[0][name] is DBNull)
                {
                    return defaultValue;
                }
                return parameter.Rows[0][name];
            }
        }

        private static void SetConfigValue(ICommunicator communicator, string key, string name, object value)
        {
            if (communicator == null)
            {
                return;
            }
            Guid editorGuid = Guid.NewGuid();
            using (IDataPage dataPage = communicator.GetDataPage(SystemTypes.Project, key, EditorTableTypes.Default, editorGuid))
            {
                DataTable parameter = dataPage?.Parameter;
                if (parameter == null || parameter.Rows.Count == 0 || !parameter.Columns.Contains(name))
                {
                    return;
                }
                parameter.Rows[0][name] = value;
                communicator.SetDataPage(dataPage, editorGuid);
            }
        }

        /// <summary>
        /// true when the data access system holds a virtual adaptor (a node of type
        /// AdaptorDataAccess), which a virtual channel can be the default channel of.
        /// </summary>
        public static bool HasVirtualAdaptor(ICommunicator communicator)
        {
            if (communicator == null)
            {
                return false;
            }
            communicator.InitializeSystem(SystemTypes.DataAccess);
            RootNode root = communicator.GetSystemRoot(SystemTypes.DataAccess);
            return root != null && Find(root, n => n.NodeType == NodeTypes.AdaptorDataAccess) != null;
        }

        /// <summary>
        /// A channel name is allowed when it is not empty and no channel of the data access system
        /// has it yet (compared without case); a refused name is reported when showMessage is set.
        /// </summary>
        public static bool IsAllowedChannelName(ICommunicator communicator, string name, bool showMessage)
        {
            bool allowed = !string.IsNullOrWhiteSpace(name);
            if (allowed && communicator != null)
            {
                communicator.InitializeSystem(SystemTypes.DataAccess);
                RootNode root = communicator.GetSystemRoot(SystemTypes.DataAccess);
                Node channels = root == null ? null : Find(root, n => n.Key == "Channels");
                if (channels != null)
                {
                    foreach (Node channel in channels.Children)
                    {
                        if (string.Equals(channel.Text, name, StringComparison.OrdinalIgnoreCase))
                        {
                            allowed = false;
                            break;
                        }
                    }
                }
            }
            if (!allowed && showMessage)
            {
                System.Windows.Forms.MessageBox.Show(CText.GetTextParams("msgChannelNameNotAllowed", name), "RaldeRen 7.Development");
            }
            return allowed;
        }

        protected static Node Find(Node node, Func<Node, bool> match)
        {
            foreach (Node candidate in Descendants(node))
            {
                if (match(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }
    }
}

namespace MelveLor.Development.Selection.Dialogs.Alarm
{
    using MelveLor.Development.Selection.Dialogs;

    public enum AssignmentTypes
    {
        NONE = 0,
        AS = 1,
        AS_Variable = 2,
    }

    /// <summary>
    /// The alarm system of a project: answers whether an alarm type holds an assignment.
    /// </summary>
    public class AlarmService : BaseService
    {
        private AlarmService(ICommunicator communicator)
            : base(communicator, SystemTypes.Alarm)
        {
        }

        /// <summary>
        /// null when there is no communicator or the project has no alarm system.
        /// </summary>
        public static AlarmService GetAlarmService(ICommunicator communicator)
        {
            if (communicator == null || !communicator.IsVisibleSystem(SystemTypes.Alarm))
            {
                return null;
            }
            return new AlarmService(communicator);
        }

        /// <summary>
        /// The names of the item rows (assignments) of the alarm type node named alarmTypeName.
        /// </summary>
        public List<string> GetAssignmentNames(string alarmTypeName)
        {
            List<string> names = new List<string>();
            RootNode root = GetRoot();
            Node typeNode = root == null ? null : Find(root, n => string.Equals(n.Text, alarmTypeName, StringComparison.OrdinalIgnoreCase));
            if (typeNode == null)
            {
                return names;
            }
            foreach (DataRow row in GetItemRows(typeNode))
            {
                if (row.Table.Columns.Contains("Name") && !(row["Name"] is DBNull))
                {
                    names.Add(Convert.ToString(row["Name"]));
                }
            }
            return names;
        }

        /// <summary>
        /// true when the alarm type node named alarmTypeName holds an item row with the name
        /// assignmentName (compared without case).
        /// </summary>
        public bool IsAssignementExists(string alarmTypeName, AssignmentTypes assignmentType, string assignmentName)
        {
            RootNode root = GetRoot();
            Node typeNode = root == null ? null : Find(root, n => string.Equals(n.Text, alarmTypeName, StringComparison.OrdinalIgnoreCase));
            if (typeNode == null)
            {
                return false;
            }
            foreach (DataRow row in GetItemRows(typeNode))
            {
                if (row.Table.Columns.Contains("Name") && string.Equals(Convert.ToString(row["Name"]), assignmentName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

namespace MelveLor.Development.Selection.Dialogs.DataAccess
{
    using MelveLor.Development.Selection.Dialogs;

    /// <summary>
    /// The data access system of a project: counts its channels and variables for the licence
    /// page.
    /// </summary>
    public class DataAccessService : BaseService
    {
        /// <summary>
        /// Key of the node that holds the channels, and of the internal variables node under it.
        /// </summary>
        private const string ChannelsKey = "Channels";
        private const string InternalVarsKey = "InternalVars";

        private DataAccessService(ICommunicator communicator)
            : base(communicator, SystemTypes.DataAccess)
        {
        }

        public static DataAccessService GetDataAccessService(ICommunicator communicator)
        {
            if (communicator == null)
            {
                throw new ArgumentNullException(nameof(communicator));
            }
            return new DataAccessService(communicator);
        }

        /// <summary>
        /// Channels are the nodes under "Channels" other than the internal variables; external
        /// variables are the item rows of the channels and the nodes below them, internal variables
        /// those of the internal variables node.
        /// </summary>
        public PowerTagInfo GetPowerTagInfo()
        {
            RootNode root = GetRoot();
            if (root == null)
            {
                throw new InvalidOperationException("The project has no data access system.");
            }

            PowerTagInfo info = new PowerTagInfo();
            Node channels = Find(root, n => n.Key == ChannelsKey);
            if (channels == null)
            {
                return info;
            }

            foreach (Node channel in channels.Children)
            {
                if (channel.Key == InternalVarsKey)
                {
                    info.InternalVarsCount += GetItemRows(channel).Count;
                    continue;
                }

                info.ChannelCount++;
                info.ExternalVarsCount += GetItemRows(channel).Count;
                foreach (Node node in Descendants(channel))
                {
                    info.ExternalVarsCount += GetItemRows(node).Count;
                }
            }
            return info;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB;
using RaldeRen.Settings;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The alarm system over the Alarm pages: the item table of the "AlarmClasses" node holds the
    /// alarm classes, with the state texts of the default language in Sign1 to Sign4. The AlarmGroup
    /// nodes under "AlarmGroups", nested by their parent key, are the groups (their attributes in the
    /// node's parameters, the text in LanguageText), the item table of each the alarms of the group;
    /// the ValueAlarmType and BitBlockAlarmType nodes are the alarm types, their item tables the
    /// numerical and bit block alarms; the "AlarmSystemConfiguration" node is the configuration.
    /// </summary>
    internal partial class AlarmSystem : IAlarmSystem
    {
        private const string AlarmClassesKey = "AlarmClasses";

        private const string AlarmGroupsKey = "AlarmGroups";

        private readonly Project project;

        public AlarmSystem(Project project)
        {
            this.project = project;
            project.Communicator.InitializeSystem(SystemTypes.Alarm);
        }

        public IProject Project => this.project;

        private ICommunicator Communicator => this.project.Communicator;

        public IEnumerable<AlarmClass> GetAlarmClasses()
        {
            IDataPage page = this.GetClassesPage();
            return page == null ? Enumerable.Empty<AlarmClass>()
                : page.Items.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(ToAlarmClass).ToList();
        }

        public AlarmClass GetAlarmClass(string name)
        {
            return this.GetAlarmClasses().FirstOrDefault(c => c.Name == name);
        }

        public bool InsertAlarmClass(AlarmClass item)
        {
            return this.Change(table =>
            {
                DataRow row = table.NewRow();
                Fill(row, item);
                table.Rows.Add(row);
            });
        }

        public bool UpdateAlarmClass(string name, AlarmClass item)
        {
            return this.Change(table =>
            {
                DataRow row = Find(table, name);
                if (row != null)
                {
                    Fill(row, item);
                }
            });
        }

        public bool DeleteAlarmClass(string name)
        {
            return this.Change(table => Find(table, name)?.Delete());
        }

        private IDataPage GetClassesPage()
        {
            return this.Communicator.GetDataPage(SystemTypes.Alarm, AlarmClassesKey, EditorTableTypes.ItemTable, Guid.Empty);
        }

        /// <summary>
        /// Edits the class table and hands the page back to the provider, which drops it while the
        /// project is read-only. True when the change was taken.
        /// </summary>
        private bool Change(Action<DataTable> change)
        {
            IDataPage page = this.GetClassesPage();
            if (page == null)
            {
                return false;
            }

            change(page.Items);
            this.Communicator.SetDataPage(page, Guid.Empty);
            return !this.project.IsReadOnly;
        }

        private static DataRow Find(DataTable table, string name)
        {
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && (string)r["Name"] == name);
        }

        private IEnumerable<Node> Nodes(NodeTypes type) => this.project.Nodes(SystemTypes.Alarm, type);

        /// <summary>
        /// The key of the group of the full name ("A.B"; empty for the "AlarmGroups" node), null
        /// when there is none.
        /// </summary>
        private string GroupKey(string fullName)
        {
            string key = AlarmGroupsKey;
            IEnumerable<Node> groups = this.Nodes(NodeTypes.AlarmGroup);
            foreach (string name in (fullName ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                key = key == null ? null : groups.FirstOrDefault(n => n.ParentKey == key && Value(n, "Name") as string == name)?.Key;
            }

            return key;
        }

        private IEnumerable<Node> GroupNodes(string parentName)
        {
            string key = this.GroupKey(parentName);
            return this.Nodes(NodeTypes.AlarmGroup).Where(n => n.ParentKey == key);
        }

        private string TypeKey(NodeTypes type, string name) => this.project.KeyOf(SystemTypes.Alarm, type, name);

        private IEnumerable<DataRow> Rows(string key) => this.project.Rows(SystemTypes.Alarm, key);

        private static object Value(Node node, string name) => node.DBParameters[name]?.Value;

        private static int Number(object value) => value is int number ? number : int.TryParse(value as string, out number) ? number : 0;

        /// <summary>
        /// An alarm type's variable mode: 0 takes the alarm's variable, 1 the type's.
        /// </summary>
        private static AlarmTypeVariableMode VariableMode(object mode) => Number(mode) == 1 ? AlarmTypeVariableMode.UseVariableFromAlarmType : AlarmTypeVariableMode.ConfigureVariableOrField;

        /// <summary>
        /// An alarm type's priority mode: 0 takes the alarm's priority, 1 the type's; 2 (both added)
        /// has no name here and stays 2.
        /// </summary>
        private static AlarmTypePriorityMode PriorityMode(object mode)
        {
            int number = Number(mode);
            return number == 0 ? AlarmTypePriorityMode.UseField : number == 1 ? AlarmTypePriorityMode.UseAlarmTypePriority : (AlarmTypePriorityMode)number;
        }

        private static AlarmGroup ToAlarmGroup(Node node)
        {
            return new AlarmGroup
            {
                Name = Value(node, "Name") as string,
                Text = Value(node, "LanguageText") as string,
                VariableAcknowledgeFullName = Value(node, "ItmAck") as string,
                VariableDeactivationFullName = Value(node, "ItmOff") as string,
                VariableDeactivationBitNumber = Number(Value(node, "ItmOffB")),
                VariablePriorityFullName = Value(node, "ItmPrio") as string,
                VariableStateFullName = Value(node, "ItmSt") as string,
            };
        }

        /// <summary>
        /// AType Numeric is an alarm of a value alarm type, BitBlock one of a bit block alarm type,
        /// none (or Bit) an alarm of no type.
        /// </summary>
        private static Alarm ToAlarm(DataRow row)
        {
            string aType = (row["AType"] as string ?? string.Empty).ToLowerInvariant();
            return new Alarm
            {
                Name = row["Name"] as string,
                AlarmType = aType == "numeric" ? AlarmType.NumericalType : aType == "bitblock" ? AlarmType.ByAlarmType : AlarmType.Off,
                AlarmTypeName = row["TypeName"] as string,
                ClassName = row["Cls"] as string,
                Comment = row["Cmt"] as string,
                Priority = Number(row["Prio"]),
                Text = row["Text"] as string,
                TextParams = row["ParamNames"] as string,
                VariableAcknowledgeFullName = row["ItmAck"] as string,
                VariableEventFullName = row["ItmEvt"] as string,
                VariableEventBitNumber = Number(row["ItmEvtB"]),
                VariableStateFullName = row["ItmSt"] as string,
            };
        }

        private static NumericalAlarmType ToNumericalAlarmType(Node node)
        {
            return new NumericalAlarmType
            {
                Name = Value(node, "Name") as string,
                Comment = Value(node, "Cmt") as string,
                AcknowledgeVariableMode = VariableMode(Value(node, "ItmAckMode")),
                StateVariableMode = VariableMode(Value(node, "ItmStMode")),
                PriorityMode = PriorityMode(Value(node, "PrioMode")),
                ResetMode = (AlarmTypeResetMode)Number(Value(node, "ResetMode")),
            };
        }

        private static BitBlockAlarmType ToBitBlockAlarmType(Node node)
        {
            return new BitBlockAlarmType
            {
                Name = Value(node, "Name") as string,
                Comment = Value(node, "Cmt") as string,
                AcknowledgeVariableMode = VariableMode(Value(node, "ItmAckMode")),
                StateVariableMode = VariableMode(Value(node, "ItmStMode")),
                PriorityMode = PriorityMode(Value(node, "PrioMode")),
            };
        }

        private static NumericalAlarm ToNumericalAlarm(DataRow row)
        {
            return new NumericalAlarm
            {
                Name = row["Name"] as string,
                ClassName = row["Cls"] as string,
                Comment = row["Cmt"] as string,
                Enabled = row["On"] as bool? != false,
                Parameter1 = row["P1"] as string,
                Parameter2 = Number(row["P2"]),
                Priority = Number(row["Prio"]),
                Text = row["Text"] as string,
                Value = Number(row["Value"]),
                VariableAcknowledgeFullName = row["ItmAck"] as string,
                VariableStateFullName = row["ItmSt"] as string,
            };
        }

        private static BitBlockAlarm ToBitBlockAlarm(DataRow row)
        {
            return new BitBlockAlarm
            {
                Name = row["Name"] as string,
                BitNumber = Number(row["BitNo"]),
                ClassName = row["Cls"] as string,
                Priority = Number(row["Prio"]),
                Text = row["Text"] as string,
                VariableAcknowledgeFullName = row["ItmAck"] as string,
                VariableStateFullName = row["ItmSt"] as string,
            };
        }

        private static AlarmClass ToAlarmClass(DataRow row)
        {
            return new AlarmClass
            {
                Name = row["Name"] as string,
                StatusTextActive = row["Sign1"] as string,
                StatusTextActiveAcknowledge = row["Sign2"] as string,
                StatusTextInActive = row["Sign3"] as string,
                StatusTextInActiveAcknowledge = row["Sign4"] as string,
            };
        }

        private static void Fill(DataRow row, AlarmClass item)
        {
            row["Name"] = item.Name;
            row["Sign1"] = (object)item.StatusTextActive ?? string.Empty;
            row["Sign2"] = (object)item.StatusTextActiveAcknowledge ?? string.Empty;
            row["Sign3"] = (object)item.StatusTextInActive ?? string.Empty;
            row["Sign4"] = (object)item.StatusTextInActiveAcknowledge ?? string.Empty;
        }
    }
}

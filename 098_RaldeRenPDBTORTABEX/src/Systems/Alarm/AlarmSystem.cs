/*
 * Exposes the alarm part of a project database as a tree-based system. The constructor builds a
 * localized root node and hands reading, writing, adding and removing nodes to an
 * AlarmSystemHelper, and the ISystem overrides forward to that helper. The class's other job is
 * keeping references consistent when an alarm type or alarm class is renamed or removed: it walks
 * the helper's NewPdAlarmSystem collections and rewrites any matching names. The helper is created
 * last in the constructor, after _resTexts and _systemRoot are set, because it receives this
 * instance and the resource texts.
 */
using System.Linq;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB;
using MelveLor.PDB.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper;
using System;
using Node = MelveLor.PDB.Node;
using SystemBase = MelveLor.PDB.SystemBase;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm
{
    public class AlarmSystem : SystemBase, ISystem
    {
        #region variables

        /// <summary>
        /// Key under which the root node is created; it is internal, so other alarm code can
        /// recognize the root by it.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainAlarm";

        private RaldeRen.PDB.TORTABEX.DBConnectTORTABEX dbConnect;

        private AlarmSystemHelper alarmSystemHelper;

        #endregion variables

        #region constructor

        public AlarmSystem(RaldeRen.PDB.TORTABEX.DBConnectTORTABEX dbConnect)
        {
            this.dbConnect = dbConnect;

            // Resource texts are picked by the project's LCID, so the root node's caption follows
            // the project language.
            _resTexts = new ResourceHelper("Resources.Alarm", dbConnect.ProjectInfo.LCID);
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = "AlarmSystem closed";
            _systemRoot.SymbolSelected = "AlarmSystem open";

            this.alarmSystemHelper = new AlarmSystemHelper(this, _resTexts);
        }

        #endregion constructor

        #region internal properties

        internal RaldeRen.PDB.TORTABEX.DBConnectTORTABEX DBConnect
        {
            get { return this.dbConnect; }
        }

        internal AlarmSystemHelper AlarmSystemHelper
        {
            get { return this.alarmSystemHelper; }
        }

        #endregion internal properties

        #region internal methods

        internal void RemoveAlarmTypeReferences(string alarmTypeName)
        {
            // Removal writes an empty string as the type name, and the recursive walk below also
            // resets each affected alarm's Type to Bit. Only alarm groups and their nested groups
            // are searched, because bit-block and value types carry no type name.
            this.ChangeAlarmTypeReferences(this.alarmSystemHelper.NewPdAlarmSystem.AlarmGroups, alarmTypeName, string.Empty);
        }

        internal void ChangeAlarmTypeReferences(string oldAlarmTypeName, string newAlarmTypeName)
        {
            // A rename happens only if GlobalFunctions.IsChangeReferenceAllowed accepts the old
            // and new pair; RemoveAlarmTypeReferences skips this check.
            if (GlobalFunctions.IsChangeReferenceAllowed(oldAlarmTypeName, newAlarmTypeName))
            {
                this.ChangeAlarmTypeReferences(this.alarmSystemHelper.NewPdAlarmSystem.AlarmGroups, oldAlarmTypeName, newAlarmTypeName);
            }
        }
    
        internal void RemoveAlarmClassReferences(string className)
        {
            // Removing a class does not blank it out: every alarm, bit-block bit and value alarm
            // that used it is moved to the class named "Alarm".
            this.ChangeAlarmClassReferences(this.alarmSystemHelper.NewPdAlarmSystem.AlarmGroups, className, "Alarm");
            this.ChangeAlarmClassReferences(this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes, className, "Alarm");
            this.ChangeAlarmClassReferences(this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes, className, "Alarm");
        }

        internal void ChangeAlarmClassReferences(string oldClassName, string newClassName)
        {
            if (GlobalFunctions.IsChangeReferenceAllowed(oldClassName, newClassName))
            {
                this.ChangeAlarmClassReferences(this.alarmSystemHelper.NewPdAlarmSystem.AlarmGroups, oldClassName, newClassName);
                this.ChangeAlarmClassReferences(this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes, oldClassName, newClassName);
                this.ChangeAlarmClassReferences(this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes, oldClassName, newClassName);
            }
        }
        #endregion internal methods

        #region ISystem implementation

        override public SystemTypes SystemType
        {
            get { return SystemTypes.AlarmSystem; }
        }

        override public void InitializeGroups()
        {
            // Makes InitializeGroups idempotent, so later calls don't run the helper's Initialize
            // again.
            if (_initialized)
            {
                return;
            }

            this.AlarmSystemHelper.Initialize();

            // Set only after Initialize returns, so if Initialize throws, the next call tries
            // again.
            _initialized = true;
        }

        override public Node AddNode(string parentkey)
        {
            return this.AlarmSystemHelper.AddNode(parentkey);
        }

        override public bool RemoveNode(string key)
        {
            return this.AlarmSystemHelper.RemoveNode(key);
        }

        /// <summary>
        /// Each Get and Set override maps one of the base class's editor-table requests for a node
        /// onto the helper's matching project-file conversion.
        /// </summary>
        override protected EditorTable GetElements(Node node)
        {
            return this.AlarmSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        override protected EditorTable GetParameter(Node node)
        {
            return this.AlarmSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        override protected EditorTable GetSubGroups(Node node)
        {
            return this.AlarmSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }

        override protected void SetElements(Node node, EditorTable elements)
        {
            this.AlarmSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }

        override protected void SetParameter(Node node, EditorTable parameter)
        {
            this.AlarmSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }

        override protected void SetSubGroups(Node node, EditorTable groups)
        {
            this.AlarmSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }

        #endregion ISystem implementation

        #region private methods
        private void ChangeAlarmTypeReferences(AlarmGroupCollection alarmGroups, string oldAlarmTypeName, string newAlarmTypeName)
        {
            // A null or empty collection ends the recursion. Nested AlarmGroups are handled by the
            // recursive call at the end of each iteration, so alarms at any depth are reached.
            if (alarmGroups != null && alarmGroups.Count > 0)
            {
                foreach (AlarmGroup group in alarmGroups)
                {
                    // The matches are copied into a list before their TypeName is changed, so the
                    // loop does not enumerate the lazy Where query while altering the property
                    // that query filters on.
                    foreach (RaldeRen.ProjectFileModel.Alarm alarm in group.Alarms.Where(x => x.TypeName == oldAlarmTypeName).ToList())
                    {
                        alarm.TypeName = newAlarmTypeName;

                        // Example: removing type "T1" sets an alarm's TypeName to "" and its Type
                        // to Bit, while renaming "T1" to "T2" changes only TypeName and keeps the
                        // existing Type.
                        if (string.IsNullOrEmpty(newAlarmTypeName))
                        {
                            alarm.Type = AlarmType.Bit;
                        }
                    }

                    this.ChangeAlarmTypeReferences(group.AlarmGroups, oldAlarmTypeName, newAlarmTypeName);
                }
            }
        }

        /// <summary>
        /// Uses the same recursive walk as the type version, but it changes only ClassName and
        /// never touches Type.
        /// </summary>
        private void ChangeAlarmClassReferences(AlarmGroupCollection alarmGroups, string oldClassName, string newClassName)
        {
            if (alarmGroups != null && alarmGroups.Count > 0)
            {
                foreach (AlarmGroup group in alarmGroups)
                {
                    foreach (RaldeRen.ProjectFileModel.Alarm alarm in group.Alarms.Where(x => x.ClassName == oldClassName).ToList())
                    {
                        alarm.ClassName = newClassName;
                    }

                    this.ChangeAlarmClassReferences(group.AlarmGroups, oldClassName, newClassName);
                }
            }
        }

        /// <summary>
        /// Bit-block types hold a flat Bits list with no nesting, so one pass over each type's bits
        /// covers every reference.
        /// </summary>
        private void ChangeAlarmClassReferences(BitBlockAlarmTypeCollection bitBlockTypes, string oldClassName, string newClassName)
        {
            if (bitBlockTypes != null && bitBlockTypes.Count > 0)
            {
                foreach (BitBlockAlarmType type in bitBlockTypes)
                {
                    foreach (BitBlockAlarm bit in type.Bits.Where(x => x.ClassName == oldClassName).ToList())
                    {
                        bit.ClassName = newClassName;
                    }
                }
            }
        }

        /// <summary>
        /// Value types are handled like bit-block types, with a single flat pass over each type's
        /// Values.
        /// </summary>
        private void ChangeAlarmClassReferences(ValueAlarmTypeCollection valueTypes, string oldClassName, string newClassName)
        {
            if (valueTypes != null && valueTypes.Count > 0)
            {
                foreach (ValueAlarmType type in valueTypes)
                {
                    foreach (ValueAlarm value in type.Values.Where(x => x.ClassName == oldClassName).ToList())
                    {
                        value.ClassName = newClassName;
                    }
                }
            }
        }
        #endregion private methods
    }
}

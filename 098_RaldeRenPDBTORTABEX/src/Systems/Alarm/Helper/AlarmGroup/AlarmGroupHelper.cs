/*
 * Gives the alarm-group tree and its tables their entry points. Each call finds the alarm group
 * behind a view node through GlobalFunctions.GetHierarchicalItemFromViewNode, chooses the
 * collection that group belongs to, and hands the work to the nested GroupDefinitionHelper.
 * Initialize builds one view node per group, recursively and without events. Tables show either
 * one group's parameters or one row per child group, and table edits are applied back through
 * EditorTableHelper.
 */
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;


namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.AlarmGroup
{
    internal partial class AlarmGroupHelper : GroupsHelper<AlarmSystemHelper>
    {
        /// <summary>
        /// Static, so node keys from every instance come from one counter; GroupDefinitionHelper
        /// increments it for each new view node.
        /// </summary>
        private static int keyIndexForViewNode;
        private AlarmSystemHelper alarmSystemHelper;
        private GroupDefinitionHelper groupDefinitionHelper;

        internal AlarmGroupHelper(AlarmSystemHelper alarmSystemHelper)
            : base(alarmSystemHelper)
        {
            this.alarmSystemHelper = alarmSystemHelper;
            groupDefinitionHelper = new GroupDefinitionHelper(alarmSystemHelper);
        }

        /// <summary>
        /// Starts from the alarm system's top-level groups.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            InitializeGroups(viewNodeParent, alarmSystemHelper.NewPdAlarmSystem.AlarmGroups);
        }

        /// <summary>
        /// If the parent node maps to a group, the new group goes into that group's child
        /// collection; otherwise it goes into the top-level collection. It is added without events,
        /// so it gets a default name, and that name becomes its developer-language text.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            RaldeRen.ProjectFileModel.AlarmGroup alarmGroupParent =
                GlobalFunctions.GetHierarchicalItemFromViewNode(alarmSystemHelper.AlarmSystem.DBConnect, viewNodeParent) as RaldeRen.ProjectFileModel.AlarmGroup;

            AlarmGroupCollection definitionParent = (alarmGroupParent == null) ? alarmSystemHelper.NewPdAlarmSystem.AlarmGroups : alarmGroupParent.AlarmGroups;

            return groupDefinitionHelper.AddDefinition(viewNodeParent, definitionParent, new RaldeRen.ProjectFileModel.AlarmGroup(), false);
        }

        /// <summary>
        /// The item found is the group to delete. When its Parent is not exactly an AlarmGroup, it
        /// belongs to the top-level collection. It is removed without the before-deleted event.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            RaldeRen.ProjectFileModel.AlarmGroup alarmGroupParent =
                GlobalFunctions.GetHierarchicalItemFromViewNode(alarmSystemHelper.AlarmSystem.DBConnect, viewNodeDelete) as RaldeRen.ProjectFileModel.AlarmGroup;

            AlarmGroupCollection definitionParent = (alarmGroupParent.Parent.GetType() != typeof(RaldeRen.ProjectFileModel.AlarmGroup))
                ? alarmSystemHelper.NewPdAlarmSystem.AlarmGroups : (alarmGroupParent.Parent as RaldeRen.ProjectFileModel.AlarmGroup).AlarmGroups;

            return groupDefinitionHelper.RemoveDefinition(viewNodeDelete, definitionParent, false);
        }

        /// <summary>
        /// AcceptChanges marks the single row as unchanged, so only later edits count as modified,
        /// and EndInit ends the initialization begun in GetEditorTable.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = null;
            RaldeRen.ProjectFileModel.AlarmGroup alarmGroup =
                GlobalFunctions.GetHierarchicalItemFromViewNode(alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.AlarmGroup;

            editorTable = groupDefinitionHelper.GetDefinition(viewNode, alarmGroup);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }

        /// <summary>
        /// Acts only when exactly one row is modified and does nothing otherwise. The parent node
        /// is taken from FlatNodes by ParentKey, because ModifyDefinition searches for the group's
        /// node below its parent. A single row needs no shared rename dictionary, so a fresh one is
        /// passed.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
            {
                RaldeRen.ProjectFileModel.AlarmGroup alarmGroup =
                    GlobalFunctions.GetHierarchicalItemFromViewNode(alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.AlarmGroup;

                AlarmGroupCollection definitionParent = (alarmGroup.Parent.GetType() != typeof(RaldeRen.ProjectFileModel.AlarmGroup))
                    ? alarmSystemHelper.NewPdAlarmSystem.AlarmGroups : (alarmGroup.Parent as RaldeRen.ProjectFileModel.AlarmGroup).AlarmGroups;

                groupDefinitionHelper.ModifyDefinition(alarmSystemHelper.AlarmSystem.SystemRoot.FlatNodes[viewNode.ParentKey], definitionParent, editorTableHelper.ModifiedRows[0], new Dictionary<string, RaldeRen.ProjectFileModel.AlarmGroup>());

                editorTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Lists only the direct child groups of the node's group, or the top-level groups when the
        /// node maps to none; it returns null when no table is built.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable editorTable = null;
            RaldeRen.ProjectFileModel.AlarmGroup alarmGroupParent =
                GlobalFunctions.GetHierarchicalItemFromViewNode(alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.AlarmGroup;

            AlarmGroupCollection definitionParent = (alarmGroupParent == null) ? alarmSystemHelper.NewPdAlarmSystem.AlarmGroups : alarmGroupParent.AlarmGroups;
            editorTable = groupDefinitionHelper.GetDefinitions(viewNode, definitionParent);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }
            return null;
        }

        /// <summary>
        /// The edits are applied only when a collection is found; the group behind the node is the
        /// parent, not the edited item.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            RaldeRen.ProjectFileModel.AlarmGroup alarmGroupParent =
                GlobalFunctions.GetHierarchicalItemFromViewNode(alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.AlarmGroup;

            AlarmGroupCollection definitionParent = (alarmGroupParent == null) ? alarmSystemHelper.NewPdAlarmSystem.AlarmGroups : alarmGroupParent.AlarmGroups;

            if(definitionParent != null)
            {
                // The order matters. Deletes run first to free names, renames and edits next, and
                // adds last, so an added row can take a name freed by a delete or a rename.
                groupDefinitionHelper.RemoveDefinitions(viewNode, definitionParent, editorTableHelper);
                groupDefinitionHelper.ModifyDefinitions(viewNode, definitionParent, editorTableHelper);
                groupDefinitionHelper.AddDefinitions(viewNode, definitionParent, editorTableHelper);
                // Resetting the row states keeps the same edits from being applied again.
                editorTable.AcceptChanges();
            }
        }


        /// <summary>
        /// Walks depth first, putting each group's node under its parent group's node; it stops at
        /// a null or empty collection.
        /// </summary>
        private void InitializeGroups(Node viewNodeParent, AlarmGroupCollection alarmGroups)
        {
            if (alarmGroups == null || alarmGroups.Count == 0)
            {
                return;
            }

            foreach (RaldeRen.ProjectFileModel.AlarmGroup alarmGroup in alarmGroups)
            {
                Node viewNodeNew = groupDefinitionHelper.AddViewNode(viewNodeParent, alarmGroup, false);
                InitializeGroups(viewNodeNew, alarmGroup.AlarmGroups);
            }
        }
    }
}

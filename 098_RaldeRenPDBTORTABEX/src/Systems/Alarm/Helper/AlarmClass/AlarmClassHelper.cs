/*
 * Connects the alarm class view to the alarm system model through an ItemDefinitionHelper.
 * GetItemsForView builds a table from alarmSystemHelper.NewPdAlarmSystem, and SetItemsFromView
 * writes the edited table back. Both end with AcceptChanges, so the next save sees only the edits
 * made after that point.
 */
extern alias aliasNameProjectFileModel;
extern alias aliasNameMelveLorRuntimeShared;

using System.Collections.Generic;
using aliasNameProjectFileModel::RaldeRen.ProjectFileModel;
using aliasNameMelveLorRuntimeShared::RaldeRen.Runtime.Shared;
using MelveLor.PDB.Collections;
using MelveLor.PDB;
using MelveLor.Development.Selection.Dialogs.Language;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.AlarmClass
{
	internal partial class AlarmClassHelper : ItemsHelper<AlarmSystemHelper>
	{
		#region Fields
		private AlarmSystemHelper alarmSystemHelper = null;

		private ItemDefinitionHelper itemDefinitionHelper = null;

		#endregion Fields

		#region Constructors
		internal AlarmClassHelper(AlarmSystemHelper alarmSystemHelper)
			: base(alarmSystemHelper)
		{ 
			this.alarmSystemHelper = alarmSystemHelper;

			itemDefinitionHelper = new ItemDefinitionHelper(this.alarmSystemHelper);
        }

        #endregion Constructors

        #region Methods
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            EditorTable editorTable = itemDefinitionHelper.GetDefinitions(viewNode, alarmSystemHelper.NewPdAlarmSystem);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;

                // Marks the loaded rows as unchanged, so only user edits later show up as added,
                // modified or deleted. EndInit closes the BeginInit started in GetEditorTable.
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Rows are matched to classes through the Name column.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            // Deletions and modifications run before additions, so a name freed by a deleted or
            // renamed row can be taken by an added row in the same save.
            itemDefinitionHelper.RemoveDefinitions(viewNode, alarmSystemHelper.NewPdAlarmSystem, editorTableHelper);

            // A new dictionary for each save holds the classes moved to dummy names during
            // renames.
            itemDefinitionHelper.ModifyDefinitions(viewNode,
                alarmSystemHelper.NewPdAlarmSystem,
                editorTableHelper,
                new Dictionary<string, aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass>());
            itemDefinitionHelper.AddDefinitions(viewNode, alarmSystemHelper.NewPdAlarmSystem, editorTableHelper);

            // Clears the change state so the same edits are not applied again.
            editorTable.AcceptChanges();
        }
        #endregion Methods
    }
}

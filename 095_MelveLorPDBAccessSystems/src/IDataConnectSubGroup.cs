/*
 * Declares reading a view node's subgroup EditorTable from the project file and writing one back
 * to it.
 */
namespace MelveLor.PDB.Access.Systems
{
  internal interface IDataConnectSubGroup
  {
    EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode);
    void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable);
  }
}

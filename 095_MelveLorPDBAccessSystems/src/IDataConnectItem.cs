/*
 * Declares reading a view node's item EditorTable from the project file and writing one back to
 * it.
 */
namespace MelveLor.PDB.Access.Systems
{
  internal interface IDataConnectItem
  {
    EditorTable GetItemEditorTableFromProjectFile(Node viewNode);
    void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable);
  }
}

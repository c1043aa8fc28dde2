/*
 * Declares reading a view node's parameter EditorTable from the project file and writing one back
 * to it.
 */
namespace MelveLor.PDB.Access.Systems
{
  internal interface IDataConnectParameter
  {
    EditorTable GetParameterEditorTableFromProjectFile(Node viewNode);
    void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable);
  }
}

using EditorTable = MelveLor.PDB.EditorTable;
using Node = MelveLor.PDB.Node;


namespace RaldeRen.PDB.TORTABEX
{
	// -----------------------------------------------------------------------------------
	/// <summary>
	/// <para>Schnittstelle für DataConnect_Item</para>
	/// </summary>
	// -----------------------------------------------------------------------------------
	interface IDataConnectItem
	{
		// -------------------------------------------------------------------------------
		/// <summary>
		/// <para>Methode zum Lesen des DataConnect_Item im ProjectFile</para>
		/// </summary>
		/// <param name="viewNode">Der ViewNode</param>
		/// <returns>Die EditorTable des DataConnect_Item</returns>
		// -------------------------------------------------------------------------------
		EditorTable GetItemEditorTableFromProjectFile(Node viewNode);
		
		// -------------------------------------------------------------------------------
		/// <summary>
		/// <para>Methode zum Schreiben des DataConnect_Item in das ProjectFile</para>
		/// </summary>
		/// <param name="viewNode">Der ViewNode</param>
		/// <param name="editorTable">Der Inhalt des zu schreibenden DataConnect_Item</param>
		// -------------------------------------------------------------------------------
		void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable);
	}
}

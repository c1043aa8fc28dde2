using EditorTable = MelveLor.PDB.EditorTable;
using Node = MelveLor.PDB.Node;


namespace RaldeRen.PDB.TORTABEX
{
	// -----------------------------------------------------------------------------------
	/// <summary>
	/// <para>Schnittstelle für DataConnect_subGroup</para>
	/// </summary>
	// -----------------------------------------------------------------------------------
	interface IDataConnectSubGroup
	{
		// -------------------------------------------------------------------------------
		/// <summary>
		/// <para>Methode zum Lesen des DataConnect_subGroup im ProjectFile</para>
		/// </summary>
		/// <param name="viewNode">Der ViewNode</param>
		/// <returns>Die EditorTable der DataConnect_subGroup</returns>
		// -------------------------------------------------------------------------------
		EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode);
		
		// -------------------------------------------------------------------------------
		/// <summary>
		/// <para>Methode zum Schreiben DataConnect_subGroup in das ProjectFile</para>
		/// </summary>
		/// <param name="viewNode">Der ViewNode</param>
		/// <param name="editorTable">Der Inhalt der zu schreibenden DataConnect_subGroup</param>
		// -------------------------------------------------------------------------------
		void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable);
	}
}

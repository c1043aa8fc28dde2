using EditorTable = MelveLor.PDB.EditorTable;
using Node = MelveLor.PDB.Node;


namespace RaldeRen.PDB.TORTABEX
{
	// -----------------------------------------------------------------------------------
	/// <summary>
	/// <para>Schnittstelle für DataConnect Parameter</para>
	/// </summary>
	// -----------------------------------------------------------------------------------
	interface IDataConnectParameter
	{
		// -------------------------------------------------------------------------------
		/// <summary>
		/// <para>Methode zum Lesen der Parameter im ProjectFile</para>
		/// </summary>
		/// <param name="viewNode">Der ViewNode</param>
		/// <returns>Die EditorTable der Parameter</returns>
		// -------------------------------------------------------------------------------
		EditorTable GetParameterEditorTableFromProjectFile(Node viewNode);
		
		// -------------------------------------------------------------------------------
		/// <summary>
		/// <para>Methode zum Schreiben Parameter in das ProjectFile</para>
		/// </summary>
		/// <param name="viewNode">Der ViewNode</param>
		/// <param name="editorTable">Der Inhalt der zu schreibenden Parameter</param>
		// -------------------------------------------------------------------------------
		void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable);
	}
}

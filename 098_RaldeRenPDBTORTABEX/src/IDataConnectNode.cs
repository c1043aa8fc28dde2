using EditorTable = MelveLor.PDB.EditorTable;
using Node = MelveLor.PDB.Node;


namespace RaldeRen.PDB.TORTABEX
{
	// -----------------------------------------------------------------------------------
	/// <summary>
	/// <para>Basisschnittstelle für Connections mit und ohne Items</para>
	/// </summary>
	// -----------------------------------------------------------------------------------
	interface IDataConnectNode
	{
		// -------------------------------------------------------------------------------
		/// <summary>
		/// <para>Methode zur Initialisierung einer Connection (Node)</para>
		/// </summary>
		// -------------------------------------------------------------------------------
		void Initialize();
		// -------------------------------------------------------------------------------
		/// <summary>
		/// <para>Methode zum Hinzufügen einer Connection (Node) im ProjectFile.</para>
		/// </summary>
		/// <param name="viewNodeParentkey">Der Schlüssel des Parent Nodes</param><returns>Eine erfolgreich zugefügte Connection (Node)</returns>
		// -------------------------------------------------------------------------------
		Node AddNode(string viewNodeParentkey);
		// -------------------------------------------------------------------------------
		/// <summary>
		/// <para>Methode zum removen einer Connection (Node) im ProjectFile.</para>
		/// </summary>
		/// <param name="viewNodeKey">Der Schlüssel der zu removenden Connection (Node)</param><returns>True nach erfolgreichem removen</returns>
		// -------------------------------------------------------------------------------
		bool RemoveNode(string viewNodeKey);
	}
}

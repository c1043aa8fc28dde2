namespace IDE.Extensibility.ContextMenu.ContextMenuItems
{

	/// <summary>
	///		Determines the type of a design node in the Project Explorer.
	///	</summary>
	public enum DesignTypes
	{
		/// <summary>
		///		Either no node or an unknown node type.
		/// </summary>
		Unknown,

		/// <summary>
		///		The currently selected node represents the solution.
		///	</summary>
		Solution,

		/// <summary>
		///		The currently selected node represents a project.
		///	</summary>
		Project,

		/// <summary>
		///		The currently selected node represents a design.
		///	</summary>
		Design,

		/// <summary>
		///		The currently selected node represents a file.
		///	</summary>
		File,

		/// <summary>
		///		The currently selected node represents a directory.
		///	</summary>
		Directory,

		/// <summary>
		///		No design node is selected (the node is a process-data node).
		///	</summary>
		None = Unknown,

		/// <summary>
		///		The currently selected node represents a plant file under the project's MyFiles folder.
		///	</summary>
		PlantFile
	}
}

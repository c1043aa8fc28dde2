using MelveLor.PDB;

namespace IDE.Extensibility.ContextMenu.ProjectExplorer
{
	/// <summary>
	/// Represent a node which can be included in a context menu on the project view node.
	/// </summary>
	public abstract class ProjectExplorerViewNode
	{
		/// <summary>
		/// Gets the solution for the selected node.
		/// </summary>
		/// <returns></returns>
		public virtual Solution Solution
		{
			// An auto-property with only a getter and no setter in this base class. Derived
			// classes must override it to return anything other than null.
			get;
		}

		/// <summary>
		/// Gets the project of the currently selected node. For every selected node, a project is provided. 
		/// Even nodes like DesignNodes, which does not belong to any project, are associated with the current
		/// project.
		/// </summary>
		/// <returns></returns>
		public virtual Project SelectedProject
		{
			// Like Solution, this is null unless a derived node overrides it.
			get;
		}

		/// <summary>
		/// Identifies the type of a node.
		/// </summary>
		public virtual ProjectExplorerViewNodeType NodeType
		{
			get;
		}

		/// <summary>
		/// The displayed text of the node.
		/// </summary>
		public virtual string NodeText
		{
			get;
		}

		/// <summary>
		/// The relative path to the object which is the target of the context menu command.
		/// </summary>
		public virtual string RelativePath
		{
			get;
		}
	}
}

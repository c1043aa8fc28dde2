using System.ComponentModel.Composition;

namespace IDE.Extensibility
{
	/// <summary>
	///		Base class for all RaldeRen.IDE packages that need to handle project events.
	/// </summary>
	/// <devdoc>
	///		Exposes member to handle solution events.
	/// </devdoc>
	[InheritedExport(typeof(ProjectPackageBase))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public abstract class ProjectPackageBase : LoggerPackageBase
	{
		/// <summary>
		///		Occurs when RaldeRen IDE has edited core or the saved project is external to RaldeRen IDE.
		///		For example, the user manually edits the project file by opening an instance of Notepad,
		///		making changes by hand, and then saving. This notification is also invoked 
		///		when a RaldeRen process data file was changed from outside RaldeRen IDE.
		/// </summary>
		/// <param name="project">
		///		An <see cref="Project"/> object identifying the solution that contains the project file that was changed. 
		///		For more information about the class, see RaldeRen.IDE.Extensibility.Project.
		/// </param>
		/// <devdoc>
		///		An <see cref="Project"/> object identifying the solution that contains the project file that was changed.
		///	</devdoc>
		/// <returns>
		///		This method does not return a value.
		///	</returns>
		public virtual void RaldeRenProjectFileModified(Project project)
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle a project startup event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen detect an RaldeRen project startup from the RaldeRen Toolkit,
		/// from the context menu in RaldeRen IDE for an project or if .vwProject file is opened.
		/// </remarks>
		/// <param name="project">
		///		An <see cref="Project"/> object identifying the solution that contains the project file that was changed. 
		///		For more information about the class, see RaldeRen.IDE.Extensibility.Project.
		/// </param>
		public virtual void ProjectStarted(Project project)
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle a project stopping event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen detect an RaldeRen project stopping from the RaldeRen Toolkit,
		/// from the in RaldeRen IDE context menu for a project or when RaldeRen IDE is closed.
		/// </remarks>
		/// <param name="project">
		///		An <see cref="Project"/> object identifying the solution that contains the project file that was changed. 
		///		For more information about the class, see RaldeRen.IDE.Extensibility.Project.
		/// </param>
		public virtual void ProjectStopping(Project project)
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle a project stopped event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen detect an RaldeRen project fully stopped from the RaldeRen Toolkit,
		/// from the in RaldeRen IDE context menu for a project, when RaldeRen IDE is closed or if RaldeRen IDE 
		/// detect that RaldeRen process does not respond to any message send from the outside.
		/// </remarks>
		/// <param name="project">
		///		An <see cref="Project"/> object identifying the solution that contains the project file that was changed. 
		///		For more information about the class, see RaldeRen.IDE.Extensibility.Project.
		/// </param>
		public virtual void ProjectStopped(Project project)
		{
			// This is a placeholder
		}
	}
}

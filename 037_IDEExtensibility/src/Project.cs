using System;
using RaldeRen.Provider;
using MelveLor.PDB;
using IProject = RaldeRen.Provider.IProject;

namespace IDE.Extensibility
{
	/// <summary>
	///		Represents a RaldeRen project.
	/// </summary>
	/// <devdoc>
	///		Enables you to get information about a project and access all project items. This class cannot be inherited.
	/// </devdoc>
	public sealed class Project
	{
		/// <summary>
		/// Either argument may be null. Nothing here checks them.
		/// </summary>
		internal Project(Solution solution, string projectName, string projectPath)
		{
			this.Solution = solution;
			this.ProjectName = projectName;
			this.ProjectDirectory = projectPath;
		}

		/// <summary>
		///		Gets the solution that contains the project.
		/// </summary>
		/// <value>
		///		The <see cref="Solution"/> that contains the project.
		/// </value>
		public Solution Solution
		{
			get;
		}

		/// <summary>
		///		Gets the name of the RaldeRen project.
		/// </summary>
		/// <value>
		///		The name of the project.
		/// </value>
		public string ProjectName
		{
			get;
		}

		/// <summary>
		///		Gets the full path and file name of the project including its full name, for example, "F:\RaldeRen 7\Projects\MyProject\MyProject.vwProject".
		/// </summary>
		/// <value>
		///		A <see cref="string"/> containing the full path and file name of the current project.
		/// </value>
		/// <devdoc>
		///		The full path and file name of the current project.
		/// </devdoc>
		/// <remarks>
		///		Use the <see cref="ProjectDirectory"/> property when compiling, looking up files or folders,
		///		and all other file and folder references in code, you should prepend the path to the inner
		///		file name using a mechanism such as <see cref="System.IO.Path.Combine(System.String,System.String)"/>.
		///	</remarks>
		///	<example>
		///	This example shows how to retrieve the project property from an RaldeRen IDE package. 
		///	<code>
		///	namespace MyRaldeRenIDEPackage
		///	{
		/// 		/// RaldeRenProjectPackage class implementation here... ///
		/// 		public override void RaldeRenProjectFileModified(Project project)
		///		{
		///			// here you can get project path
		///			string projectDirectory = project.ProjectDirectory;
		///		}
		///	}
		///	</code>
		///	</example>
		public string ProjectDirectory
		{
			get;
		}

		/// <summary>
		///		Gets an <see cref="IProject"/> object representing this project, 
		///		which provides you with an interface for navigating through the project and its artifacts.
		/// </summary>
		/// <value>
		///		A RaldeRen.Provider object representing the current project.
		/// </value>
		public IProject ProviderProject
		{
			get
			{
				if (this.providerProject == null)
				{
					// The provider project is created on first access and then cached until
					// Dispose. If the communicator is null, for example after Dispose, it is
					// passed to the factory as is.
					this.providerProject = ProjectFactory.CreateProject(this.communicator);
				}
				return this.providerProject;
			}
		}

		/// <summary>
		/// This is called by Solution.SetProjects when the project list is replaced. After this
		/// call, ProviderProject builds a new provider from a null communicator.
		/// </summary>
		internal void Dispose()
		{
			// Dispose providerProject object
			((IDisposable)this.providerProject)?.Dispose();
			this.providerProject = null;
			this.communicator = null;
		}

		private ICommunicator communicator;
		private IProject providerProject;
		/// <summary>
		/// If the communicator or its ProjectInfo is null, the project name and directory both end
		/// up null instead of throwing.
		/// </summary>
		internal Project(Solution solution, ICommunicator communicator) : this(solution, communicator?.ProjectInfo?.ProjectName,
																	 communicator?.ProjectInfo?.ProjectPath)
		{
			// This runs after the chained constructor, so the communicator is not set yet while
			// the name and directory are assigned.
			this.communicator = communicator;
		}
	}
}

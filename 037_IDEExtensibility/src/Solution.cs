using System.Collections.Generic;
using System.Linq;

namespace IDE.Extensibility
{
	/// <summary>
	///		Represents a RaldeRen solution.
	/// </summary>
	/// <devdoc>
	///		Enables you to get information about a solution and access all solution items. This class cannot be inherited.
	/// </devdoc>
	public sealed class Solution
	{
		/// <summary>
		///		Initializes a new instance of the <see cref="Solution"/> class.
		/// </summary>
		/// <param name="solutionName">
		///		Represents the name of the solution without the extension.
		/// </param>
		/// <param name="solutionDirectory">
		///		Represents the full path to the location where the solution is saved.
		/// </param>
		internal Solution(string solutionName, string solutionDirectory)
		{
			// No validation happens here. Null or empty values are stored exactly as given.
			this.SolutionName = solutionName;
			this.SolutionDirectory = solutionDirectory;
		}

		/// <summary>
		///		Gets the name of the RaldeRen solution.
		/// </summary>
		/// <value>
		///		The value of <see cref="SolutionName"/> is set when the solution is opened,
		///		or when a new solution is created. For changing the value of <see cref="SolutionName"/>,
		///		you have to save the solution as a new solution with different name.
		///	</value>
		public string SolutionName
		{
			get;
		}

		/// <summary>
		///		Gets the full path to the location where the solution is saved.
		/// </summary>
		/// <value>
		///		The value of <see cref="SolutionDirectory"/> is set when the solution is opened,
		///		or when a new solution is created. For changing the value of <see cref="SolutionDirectory"/>,
		///		you have to move the solution to a new location.
		///	</value>
		public string SolutionDirectory
		{
			get;
		}

		/// <summary>
		///		Gets the collection of opened projects in the solution. 
		/// </summary>
		/// <value>
		///		An <see cref="IEnumerable{T}"/> containing the opened projects in the solution.
		/// </value>
		public IEnumerable<Project> Projects
		{
			get;
			// This stays null until SetProjects is first called, so callers must check for null
			// before enumerating.
			private set;
		}

		/// <summary>
		///		Set current project collection in the solution. Allows RaldeRen IDE to set the project collection.
		/// </summary>
		/// <param name="projects">
		///		<see cref="IEnumerable{T}"/> representing the value for the current <see cref="Projects"/>.
		/// </param>
		internal void SetProjects(IEnumerable<Project> projects)
		{
			// Dispose previous projects if exists
			if (this.Projects != null && this.Projects.Any())
			{
				// The old projects are disposed before the new collection is stored. If the same
				// instances are passed in again, they come back already disposed.
				foreach (Project project in this.Projects)
				{
					project.Dispose();
				}
			}

			// The reference is stored without being copied. If the caller changes the sequence
			// afterwards, those changes show up here.
			this.Projects = projects;
		}
	}
}

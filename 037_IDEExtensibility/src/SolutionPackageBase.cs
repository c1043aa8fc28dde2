using System.ComponentModel.Composition;

namespace IDE.Extensibility
{
	/// <summary>
	///		Base class for all RaldeRen.IDE packages that need to handle solution events.
	/// </summary>
	/// <devdoc>
	///		Exposes member to handle solution events.
	/// </devdoc>
	[InheritedExport(typeof(SolutionPackageBase))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public abstract class SolutionPackageBase : LoggerPackageBase
	{
		/// <summary>
		///		Represents the current solution in RaldeRen IDE.
		/// </summary>
		public Solution Solution
		{
			get;
			private set;
		}

		/// <summary>
		/// Handle a solution opening event.
		/// </summary>
		/// <remarks>
		/// This event is fired before RaldeRen IDE opened a certain solution. You can
		/// access the project environment before RaldeRen IDE opens the certain solution.
		///	</remarks>
		/// <param name="solutionPath">
		///		A <see cref="string"/> value, which represents the solution's path. Use this value
		///		to determine the solution location, load some additional components that belong to the solution.
		/// </param>
		/// <param name="solutionName">
		///		A <see cref="string"/> value, which represents the solution's name.
		/// </param>
		public virtual void SolutionOpening(string solutionPath, string solutionName)
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle a solution opened event.
		/// </summary>
		/// <remarks>
		/// This event is fired after RaldeRen IDE has opened a certain solution. You can
		/// access the opened solution and its projects.
		///	</remarks>
		/// <param name="solution">
		///		A <see cref="Solution"/> value, which represents the opened solution.
		/// </param>
		internal void SolutionOpened(Solution solution)
		{
			// Solution is assigned before the public hook runs, so overrides of SolutionOpened()
			// can read it.
			this.Solution = solution;
			// The internal overload sets the state and then calls the public hook. Derived
			// packages override only the parameterless version.
			this.SolutionOpened();
		}

		/// <summary>
		/// Handle a solution opened event.
		/// </summary>
		/// <remarks>
		/// This event is fired after RaldeRen IDE has opened a certain solution. You can
		/// access the opened solution and its projects.
		///	</remarks>
		public virtual void SolutionOpened()
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle a solution closing event.
		/// </summary>
		/// <remarks>
		/// This event is fired before RaldeRen IDE closing a solution. This event is not called 
		/// when the user close the RaldeRen IDE, but only when RaldeRen IDE start to close the solution. 
		/// You can use this event to save project necessary information.
		///	</remarks>
		public virtual void SolutionClosing()
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle a solution closed event.
		/// </summary>
		/// <remarks>
		/// This event is fired after RaldeRen IDE has closed a solution. This event is fired 
		/// only when RaldeRen IDE has closed the solution.
		///	</remarks>
		public virtual void SolutionClosed()
		{
			// This clears the reference to the closed solution. An override that does not call
			// base leaves the old Solution in place.
			this.Solution = null;
		}

		/// <summary>
		/// Handle an solution build started event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen IDE start build process. 
		/// This event is fired when the user press in RaldeRen IDE, F5 key, select 
		/// Build Project or Build Solution, Start or Start with TraceTool from context menu.
		///	</remarks>
		public virtual void SolutionBuildStarted()
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle an solution build completed event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen IDE complete the build process. 
		/// This event is fired when the build process completed successful or not. 
		///	You can access the build result via parameter.
		///	</remarks>
		/// <param name="successful">
		///		A <see cref="bool"/> value, which represents if the solution build was successful.
		/// </param>
		public virtual void SolutionBuildCompleted(bool successful)
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle an solution merging started event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen IDE start merching process. 
		/// This event is fired when the user press in RaldeRen IDE, F5 key, select 
		/// Merge or Merge and Start from context menu.
		///	</remarks>
		public virtual void SolutionMerging()
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle an solution merging completed event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen IDE complete the merging process. 
		/// This event is fired when the mrging process completed successful or not. 
		///	You can access the merge result via parameter.
		///	</remarks>
		/// <param name="successful">
		///		A <see cref="bool"/> value, which represents if the solution merging was successful.
		/// </param>
		public virtual void SolutionMerged(bool successful)
		{
			// This is a placeholder
		}














		/// <summary>
		/// Handle an RaldeRen solution's project adding event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen IDE start adding a project into the opened solution.
		///	</remarks>
		/// <param name="projectPath">
		///		A <see cref="string"/> value, which represents path to the project that will be added.
		/// </param>
		/// <param name="projectName">
		///		A <see cref="string"/> value, which represents the project name, that will be added.
		/// </param>
		internal virtual void ProjectAdding(string projectPath, string projectName)
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle an RaldeRen solution's project added event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen IDE has added a project in opened solution.
		///	</remarks>
		/// <param name="project">
		///		A <see cref="Project"/> value, which represents the project that was added.
		/// </param>
		internal virtual void ProjectAdded(Project project)
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle an RaldeRen solution's project removing event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen IDE start removing an existing project in the opened solution.
		///	</remarks>
		/// <param name="project">
		///		A <see cref="Project"/> value, which represents the project that will be removed.
		/// </param>
		internal virtual void ProjectRemoving(Project project)
		{
			// This is a placeholder
		}

		/// <summary>
		/// Handle an RaldeRen solution's project removed event.
		/// </summary>
		/// <remarks>
		/// This event is fired when RaldeRen IDE has removed an existing project from the opened solution.
		///	</remarks>
		internal virtual void ProjectRemoved(string projectName)
		{
			// This is a placeholder
		}
	}
}

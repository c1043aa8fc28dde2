/*
 * Settable registration data for one project, exposed read-only through IProjectRegistrationInfo,
 * plus a collection type for holding several registrations.
 */
using System.Collections.ObjectModel;

using RaldeRen.ProjectFileModel;

namespace RaldeRen.RuntimeManagement
{
	public class ProjectRegistration : IProjectRegistrationInfo
	{
		public string ProjectName { get; set; }

		public string DesignerType { get; set; }

		public string ProjectType { get; set; }

		public string UIType { get; set; }

		public ProjectFileType FileType { get; set; }

		public string RuntimeVersion { get; set; }

		public string ProjectDirectory { get; set; }

		public RemLoadServerRuntime LoadAs { get; set; }

		public bool AutostartEnabled { get; set; }

		public ProjectShutdownMode ShutdownMode { get; set; }

		public bool? RunSingleAsClientServer { get; set; }

		public int HttpPort { get; set; }

		public string ExecutablePath { get; set; }

		/// <summary>
		/// The explicit interface member always returns null, so callers using the interface never
		/// get a location name from this class.
		/// </summary>
		string IProjectRegistrationInfo.LocationName { get { return null; } }
	}

	public class ProjectRegistrationCollection : Collection<ProjectRegistration>
	{
	}
}

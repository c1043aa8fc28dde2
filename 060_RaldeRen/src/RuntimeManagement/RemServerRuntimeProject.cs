using RaldeRen.NetCommands;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.RuntimeManagement
{
	#region RemServerRuntimeProject
	/// <summary>
	/// Represents an <see cref="IProjectRegistrationInfo"/> meta from a running server.
	/// </summary>
	public class RemServerRuntimeProject : IExtProjectRegistrationInfo, IProjectRegistrationInfo, IServerProjectRuntime
	{
		/// <summary>
		/// Gets or sets the Name of the Project
		/// </summary>
		[Order(16)]
		public string ProjectName { get; set; }

		/// <summary>
		/// Gets or sets the Runtime Version of the Project
		/// </summary>
		[Order(19)]
		public string RuntimeVersion { get; set; }

		/// <summary>
		/// Gets or sets the directory of the loaded project relative to the project search directory
		/// </summary>
		[Order(22)]
		public string ProjectDirectory { get; set; }

		/// <summary>Gets or sets the project directory as absolute path.</summary>
		[Order(25)]
		public string AbsolutProjectDirectory { get; set; }

		/// <summary>
		/// Gets or sets the contains the required project runtime environment.
		/// </summary>
		[Order(28)]
		public RemLoadServerRuntime LoadAs { get; set; }

		/// <summary>
		/// Gets or sets the assembly versions of the runtime.
		/// </summary>
		[Order(31)]
		public string VersionString { get; set; }

		/// <summary>
		/// Gets or sets the project key (also used as project identifier).
		/// </summary>
		[Order(34)]
		public string ProjectKey { get; set; }

		/// <summary>Gets or sets the status.</summary>
		[Order(37)]
		public RemServerRuntimeStatus Status { get; set; }

		/// <summary>Gets or sets the number of connected clients.</summary>
		[Order(40)]
		public int ConnectedClients { get; set; }

		/// <summary>
		/// Gets or sets the runtime id.
		/// </summary>
		[Order(43)]
		public Guid RuntimeId { get; set; }

		/// <summary>Gets or sets the type of the project.</summary>
		[Order(46)]
		public string ProjectType { get; set; }

		/// <summary>Gets or sets the type of the project file.</summary>
		[Order(49)]
		public ProjectFileType ProjectFileType { get; set; }

		/// <summary>Gets or sets a value indicating whether the project was started auth automatically.</summary>
		[Order(52)]
		public bool AutostartEnabled { get; set; }

		/// <summary>
		/// Gets or sets the shutdown mode.
		/// </summary>
		[Order(55)]
		public ProjectShutdownMode ShutdownMode { get; set; }

		/// <summary>Gets or sets the name of the location.</summary>
		[Order(58)]
		public string LocationName { get; set; }

		/// <summary>
		/// Gets or sets the runtime handling.
		/// </summary>
		[Order(61)]
		public RemServerManagerRuntimeHandling RuntimeHandling { get; set; }

		/// <summary>Gets or sets the path of the executable start control (startctlw.exe).</summary>
		[Order(64)]
		public string StartedFrom { get; set; }

		/// <summary>Gets or sets the start time.</summary>
		[Order(67)]
		public DateTime StartTime { get; set; }

		/// <summary>Gets or sets a value indicating whether [run single as client server].</summary>
		[Order(70)]
		public bool RunSingleAsClientServer { get; set; }

		/// <summary>Gets or sets the HTTP port.</summary>
		[Order(73)]
		public int HttpPort { get; set; }

		/// <summary>Gets or sets the HTTPS port.</summary>
		[Order(76)]
		public int HttpsPort { get; set; }

		/// <summary>Gets or sets the HTTP certificate thumbprint.</summary>
		[Order(79)]
		public string HttpCertificateThumbprint { get; set; }

		/// <summary>Gets or sets the agent process handling.</summary>
		[Order(82)]
		public ProjectHostHandling HostHandling { get; set; }

		/// <summary>Gets or sets the path of the executable.</summary>
		[Order(85)]
		public string ExecutablePath { get; set; }

		/// <summary>
		/// Gets or sets the type of the user interface. Can be either Winforms or WPF.
		/// </summary>
		[Order(88)]
		public string UserInterfaceType { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the project is a single server project.
		/// </summary>
		[Order(91)]
		public bool IsSingleServerProject { get; set; }
	}

	#endregion
}

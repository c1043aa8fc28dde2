using System.Diagnostics;
using RaldeRen.CFInteroperability;
using RaldeRen.Runtime;

namespace RaldeRen.RuntimeManagement
{
	#region RuntimeProcessParameters
	/// <summary>
	/// Represents the RuntimeProcessParameters.
	/// </summary>
	[DebuggerDisplay("RuntimeProcessParameters: {ProjectKey}, opc={PublishOPCServer}, {AutostartMode}")]
	public class RuntimeProcessParameters : ProcessParameters
	{
		/// <summary>
		/// The empty string marks an unset key, and OnParse compares against it when filling in
		/// debug values.
		/// </summary>
		const string DefaultProjectKeyArgumentValue = "";
		const string DefaultGuidArgumentValue = "";
		const bool DefaultPublishOPCServerArgumentValue = true;
		/// <summary>
		/// This mode is the default, so OnAddArgumentsToList writes /shutdownmode only when another
		/// mode is set.
		/// </summary>
		const ProjectShutdownMode DefaultShutdownModeArgumentValue = ProjectShutdownMode.RunUntilStartedClientLeft;

		/// <summary>
		/// Argument names are lower case because OnSetPropertyFromArgument lowercases incoming
		/// names before matching.
		/// </summary>
		const string ProjectKeyArgument = "/projectkey";
		const string GuidArgument = "/guid";
		const string ShutdownModeArgument = "/shutdownmode";
		const string AutostartArgument = "/autostart";
		const string PowerfailEnabledArgument = "/powerfail";
		const string SslEnabledArgument = "/ssl";

		/// <summary>
		/// Gets or sets the project key.
		/// </summary>
		/// <value>The project key.</value>
		public string? ProjectKey { get; set; }

		/// <summary>
		/// Gets or sets the unique id of the project configuration.
		/// </summary>
		/// <value>The unique id of the project configuration.</value>
		public string? Guid { get; set; }

		/// <summary>
		/// The property is still initialized to true, but it is neither parsed nor emitted as an
		/// argument.
		/// </summary>
		[Obsolete("This property ist not used any longer. The config is done in the project file.")]
		public bool PublishOPCServer { get; set; } = DefaultPublishOPCServerArgumentValue;
		/// <summary>
		/// Gets or sets the shutdown mode.
		/// </summary>
		/// <value>The shutdown mode.</value>
		public ProjectShutdownMode ShutdownMode { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether autostart is allowed.
		/// This valus is evaluated by the Server Manager.
		/// </summary>
		/// <value><see langword="true"/> if server is started automatically; otherwise, <see langword="false"/>.</value>
		public bool Autostart { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the power failure handling is enabled.
		/// If so, the runtime will wait for a given time period to the shutdown mode.
		/// </summary>
		/// <value><see langword="true" /> if power failure enabled; otherwise, <see langword="false" />.</value>
		public bool PowerfailEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the runtime will create a self certified SSL certificate if non is present. 
		/// For debugging purposes only!
		/// </summary>
		/// <value><see langword="true" /> if secure communication is enabled; otherwise, <see langword="false" />.</value>
		public bool SslEnabled { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeProcessParameters"/> class.
		/// </summary>
		public RuntimeProcessParameters()
		{
			// Only the parameterless constructor sets defaults here; the args constructor relies
			// on the base class.
			OnSetDefaultValues();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeProcessParameters"/> class from the given arguments.
		/// </summary>
		/// <param name="args">The arguments.</param>
		public RuntimeProcessParameters(string[] args) : base(args)
		{
		}


		/// <summary>
		/// This method is called to set the default property values.
		/// </summary>
		protected override void OnSetDefaultValues()
		{
			ProjectKey = DefaultProjectKeyArgumentValue;
			Guid = DefaultGuidArgumentValue;
			ShutdownMode = DefaultShutdownModeArgumentValue;
			SslEnabled = false;
		}

		/// <summary>
		/// This method is called after the arguments were parsed.
		/// </summary>
		/// <param name="args">The arguments.</param>
		protected override void OnParse(string[] args)
		{
			// Parsing runs first so that debug values are applied only when no key or guid was
			// passed.
			base.OnParse(args);
			// Within a debugger, a debugging project key and guid are used if none were given
			if (!Debugger.IsAttached)
				return;

			// If either value was given, both are left as they are; a null value also counts as
			// given here.
			if (ProjectKey != "" || Guid != "")
				return;

			// Example result: "DebuggingSession(V7.x)" together with DebugGuid in "D" format.
			ProjectKey = $"{DebugProjectKeyName}(V7.x)";
			Guid = DebugGuid.ToString("D");
		}

		/// <summary>
		/// This method is called to set a property from the given argument and value.
		/// Derived classes may override this to handle more arguments than the base class.
		/// </summary>
		/// <param name="argument">The argument.</param>
		/// <param name="value">The value.</param>
		/// <returns><see langword="true"/> if the argument was handled; otherwise, <see langword="false"/>.</returns>
		protected override bool OnSetPropertyFromArgument(string argument, string value)
		{
			// Matching ignores case, so "/ProjectKey" and "/projectkey" are handled the same way.
			switch (argument.ToLowerInvariant())
			{
				case ProjectKeyArgument:
					ProjectKey = value;
					break;
				case GuidArgument:
					Guid = value;
					break;
				case ShutdownModeArgument:
					ShutdownMode = ParseHelper.EnumParse<ProjectShutdownMode>(value);
					break;
				// Switch arguments carry no value; seeing one sets the flag, and nothing here
				// resets it to false.
				case AutostartArgument:
					Autostart = true;
					break;
				case PowerfailEnabledArgument:
					PowerfailEnabled = true;
					break;
				case SslEnabledArgument:
					SslEnabled = true;
					break;
				default:
					// Returning false reports the argument as not handled by this class.
					return false;
			}
			return true;
		}

		/// <summary>
		/// This method is called to add the arguments of the set properties to the given list.
		/// </summary>
		/// <param name="arguments">The argument list.</param>
		protected override void OnAddArgumentsToList(IList<string> arguments)
		{
			// Both identifiers are required, and the exception's parameter name is the missing
			// argument name.
			if (string.IsNullOrEmpty(Guid))
				throw new ArgumentException("Argument must be set", GuidArgument);
			if (string.IsNullOrEmpty(ProjectKey))
				throw new ArgumentException("Argument must be set", ProjectKeyArgument);

			// Key and guid are always written first, followed by the optional arguments.
			arguments.Add(RuntimeArgumentsExtensions.RuntimeArgumentsExtensions.FormatValue(ProjectKeyArgument, ProjectKey));
			arguments.Add(RuntimeArgumentsExtensions.RuntimeArgumentsExtensions.FormatValue(GuidArgument, Guid));
			if (ShutdownMode != DefaultShutdownModeArgumentValue)
				arguments.Add(RuntimeArgumentsExtensions.RuntimeArgumentsExtensions.FormatValue(ShutdownModeArgument, (object)ShutdownMode));
			if (Autostart)
				arguments.Add(AutostartArgument);
			if (PowerfailEnabled)
				arguments.Add(PowerfailEnabledArgument);
			if (SslEnabled)
				arguments.Add(SslEnabledArgument);
		}

		/// <summary>
		/// This method is called to add text to the <see cref="Help"/> property.
		/// Derived classes may override this to add more text.
		/// </summary>
		/// <returns>The Help text.</returns>
		protected override string OnGetHelpText()
		{
			return "this module is designed to be started by the RaldeRen 7 Server Manager!";
		}

		/// <summary>
		/// Guid for debugging runtime component
		/// </summary>
		public static Guid DebugGuid = new("5bb3d4f6-7f22-40ec-83fc-8e1193e79aa7");
		/// <summary>
		/// Project name (e.g. path) for debugging the runtime component
		/// </summary>
		public static string DebugProjectKeyName = "DebuggingSession";
	}
	#endregion
}

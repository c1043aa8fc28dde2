/*
 * Runs one web client connection. Each incoming text is decoded into a Command envelope and routed
 * by its cmd name, either to a built-in Caller or to a command handler loaded at run time when the
 * first QRunProject arrives. Outgoing commands pass through Send, which drops them after disposal,
 * before logon (except for a few replies) and while communication is suspended. The loaded handler
 * reports logon and logoff through callbacks that open and close this outgoing gate. Handler
 * assemblies go into load contexts kept per runtime version and shared by every connection in the
 * process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.Shared;
using RaldeRen.WebGateway.AspNetCore;
using RaldeRen.WebGateway.Callers;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Project;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.WebGateway.Serialization;
using RaldeRen.WebGateway.Services;

namespace RaldeRen.WebGateway.Handler
{
	internal class MessageHandler : IDisposable
	{
		/// <summary>
		/// Shared by all connections: one load context per runtime version string, which later
		/// sessions with the same version reuse.
		/// </summary>
		private static readonly ConcurrentDictionary<string, HandlerLoadContext> handlerLoadContexts = new ConcurrentDictionary<string, HandlerLoadContext>();
		private bool isDisposing;
		private bool hasSessionEnded;
		private readonly WebGatewayServiceConfig config;
		private readonly string webClientIp;
		private readonly Action<string> sendMessageAction;
		private readonly PingPongHandler pingPongHandler;

		/// <summary>
		/// Static, so a factory supplied in the options of any instance stays in effect for every
		/// later instance; while it is null, handlers are found and loaded from assembly files.
		/// </summary>
		internal static Func<IJsonSerializer, WebGatewayServiceConfig, Action<ICommand>, string, Func<Task>, Func<Task>, Task<ICommandHandler>> CommandHandlerFactory;

		private ICommandHandler commandHandler;
		private Dictionary<string, CallerBase> commandMapping;
		/// <summary>
		/// Changed only by the handler's logon and logoff callbacks and read in Send, which the
		/// ping timer can also reach from its own thread.
		/// </summary>
		private volatile bool isLoggedIn;

		public bool IsCommunicationSuspended
		{
			get; set;
		}

		private const string CommandHandlerTypeName = "RaldeRen.WebGateway.Handler.CommandHandler";
		/// <summary>
		/// Used both as the name passed to Assembly.Load and as the file name pattern for the
		/// install folder search.
		/// </summary>
		private const string CommandHandlerAssemblyName = "SybeRen.WebGateway";

		public IJsonSerializer Serializer
		{
			get;
		}

		public event EventHandler<string> ConnectionCloseRequested;

		public MessageHandler(Action<string> sendMessageAction, WebGatewayServiceConfig config, IJsonSerializer serializer, string webClientIp, WebGatewayOptions options)
		{
			Guard.ThrowIfArgumentNull(nameof(sendMessageAction), sendMessageAction);

			this.sendMessageAction = sendMessageAction;
			this.config = config;
			this.webClientIp = webClientIp;
			Serializer = serializer;

			// The static factory is only ever overwritten with a non-null value, never cleared.
			if (options?.CommandHandlerFactory != null)
				CommandHandlerFactory = options.CommandHandlerFactory;

			pingPongHandler = new PingPongHandler(this, config?.MaxPingPongTimeDiff ?? -1, options);
			// A ping-pong timeout becomes a close request with a reason text;
			// RequestConnectionClose raises the same event with an empty reason.
			pingPongHandler.TimedOut += (sender, args) => ConnectionCloseRequested?.Invoke(this, "ping-pong timeout");

			BuildCommandMapping();
		}

		private void BuildCommandMapping()
		{
			// Commands handled inside the gateway; any cmd not listed here goes to the loaded
			// command handler. The two ping-pong toggles get the client IP bound as state for
			// their trace lines.
			commandMapping = new Dictionary<string, CallerBase>
			{
				{ nameof(Pong), new Caller<Pong>(this, pingPongHandler.OnPongReceivedAsync) },
				{ nameof(LogMessage), new CallLogMessage(this) },
				{ nameof(QRunProject), new Caller<QRunProject>(this, HandleRunProjectAsync) },
				{ nameof(SuspendCommunication), new Caller<SuspendCommunication>(this, pingPongHandler.SuspendCommunicationAsync) },
				{ nameof(ResumeCommunication), new Caller<ResumeCommunication>(this, pingPongHandler.ResumeCommunicationAsync) },
				{ nameof(DisablePingPong), new Caller<DisablePingPong>(this, pingPongHandler.DisableAsync, webClientIp) },
				{ nameof(EnablePingPong), new Caller<EnablePingPong>(this, pingPongHandler.EnableAsync, webClientIp) }
			};
		}

		public async Task HandleMessageAsync(string message)
		{
			// After Dispose or Stop, or for empty text, the message is dropped without a trace.
			if (isDisposing || hasSessionEnded || string.IsNullOrEmpty(message))
				return;

			// The trace label shows at most the first 22 characters; for a 100-character message,
			// only characters 0 to 21 appear.
			using (DebugTrace.GetDurationTracker(TraceTags.WebGateway, WebGatewayTraceGroups.Verbose2, $"Processing msg '{message[..Math.Min(22, message.Length)]}...'"))
			{
				// Any incoming message ends a suspension before it is handled, so the client does
				// not have to send ResumeCommunication.
				if (IsCommunicationSuspended)
					await ResumeCommunicationAsync().ConfigureAwait(false);

				// Every message counts as a sign of life, not only Pong.
				pingPongHandler.OnMessageReceived();

				var cmd = Serializer.Deserialize<Command>(message);
				await HandleCommandAsync(cmd).ConfigureAwait(false);
			}
		}

		public Task HandleCommandAsync(Command command)
		{
			try
			{
				// Exceptions thrown before a task is returned, such as a null cmd key or an
				// unmapped command while no handler is loaded, are traced here; faults inside the
				// returned task reach the awaiting caller.
				if (commandMapping.TryGetValue(command.cmd, out var commandCaller))
					return commandCaller.ProcessAsync(command.val);
				else
					return commandHandler.HandleCommandAsync(command.cmd, command.val);
			}
			catch (Exception exc)
			{
				DebugTrace.WriteLine(DebugTraceLevel.Exception, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, $"Exception occurred while processing message from web client:\n{exc}");
			}

			return Task.CompletedTask;
		}

		public void Send(ICommand cmd)
		{
			if (isDisposing)
			{
				DebugTrace.WriteLine(DebugTraceLevel.Info, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, "Discarding outgoing command. (Message handler has been disposed)");
				return;
			}

			// Commands blocked before logon are dropped without any trace.
			if (!IsOutgoingCommandAllowed(cmd))
				return;

			if (IsCommunicationSuspended)
			{
				DebugTrace.WriteLine(DebugTraceLevel.Info, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, "Communication is suspended, ignoring outgoing command.");
				return;
			}

			// Serializes twice: a Ping with RequestID "3" becomes a Command with cmd "Ping" and
			// the Ping's own text in val, and that envelope is then serialized again.
			var wrap = new Command(cmd.GetType().Name, Serializer.Serialize(cmd));
			var ser = Serializer.Serialize(wrap);

			DebugTrace.WriteLine(DebugTraceLevel.Info, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, "WebGateway -> Webclient: {0}", ser);

			try
			{
				// Send errors are traced and swallowed, so callers such as the ping timer keep
				// running.
				sendMessageAction(ser);
			}
			catch (Exception exc)
			{
				DebugTrace.WriteLine(DebugTraceLevel.Exception, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, $"Exception occurred while sending command to web client:\n{exc}");
			}
		}

		private bool IsOutgoingCommandAllowed(ICommand cmd)
		{
			var cmdName = cmd.GetType().Name;

			// The quoted names are replies of the command layer, which is loaded at run time.
			return isLoggedIn
				|| cmdName == "RLogOn"
				|| cmdName == "RLogOnWithCode"
				|| cmdName == "RChangePassword"
				|| cmdName == nameof(RRunProject)
				|| cmdName == "ProjectRuntimeStatus"
				|| cmd is Ping
				|| cmd is ResumeCommunication;
		}

		/// <summary>
		/// Creates the session's command handler on the first QRunProject, then forwards the
		/// request to it. Every failure path replies with a failed RRunProject and leaves
		/// commandHandler null, so a later QRunProject tries again.
		/// </summary>
		private async Task HandleRunProjectAsync(QRunProject qrp)
		{
			DebugTrace.WriteLine(DebugTraceLevel.Info, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, $"Handling QRunProject ({qrp})..");
			// A session keeps its command handler: a repeated QRunProject goes to the handler that
			// started the project, which answers it for the project already running.
			if (commandHandler != null)
			{
				await commandHandler.HandleCommandAsync(nameof(QRunProject), Serializer.Serialize(qrp)).ConfigureAwait(false);
				return;
			}
			using (DebugTrace.GetDurationTracker(TraceTags.WebGateway, WebGatewayTraceGroups.Verbose2, $"Instantiating command handler (V{qrp.RuntimeVersion}).."))
			{
				try
				{
					// Reads the static field once, so the null check and the call use the same
					// factory.
					var commandHandlerFactory = CommandHandlerFactory;
					if (commandHandlerFactory != null)
					{
						var configuredHandler = await commandHandlerFactory(Serializer, config, Send, webClientIp, OnLogOnAsync, OnLogOffAsync).ConfigureAwait(false);
						var runtimeVersionOfHandler = configuredHandler.GetType().Assembly.GetName().Version.ToString(2);
						if (runtimeVersionOfHandler != qrp.RuntimeVersion)
						{
							DebugTrace.WriteLine(DebugTraceLevel.Error, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, $"Configured WebGateway handler ({runtimeVersionOfHandler}) is not compatible with project runtime version ({qrp.RuntimeVersion})!");
							// The rejected handler was never stored, so it is disposed here.
							configuredHandler.Dispose();
							SendRRunProjectError(qrp);
							return;
						}
						commandHandler = configuredHandler;
					}
					else
					{
						Assembly handlerAssembly = null;
						try
						{
							// Tries the assembly by name first; a load failure is swallowed and
							// leaves it null, which leads to the file search.
							handlerAssembly = Assembly.Load(CommandHandlerAssemblyName);
						}
						catch {}

						// A copy found by name is used only if its major.minor matches; otherwise
						// one is searched for on disk.
						if (handlerAssembly == null || handlerAssembly.GetName().Version.ToString(2) != qrp.RuntimeVersion)
						{
							var assemblyPath = SearchForHandlerAssemblyFile(qrp.RuntimeVersion);
							// File.Exists returns false for null, which covers a search that found
							// nothing.
							if (!File.Exists(assemblyPath))
							{
								DebugTrace.WriteLine(DebugTraceLevel.Error, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, "WebGateway handler assembly file not found");
								SendRRunProjectError(qrp);
								return;
							}

							// A new context with this path is created only for the first session
							// of a runtime version; later sessions reuse the stored context.
							handlerAssembly = handlerLoadContexts.GetOrAdd(qrp.RuntimeVersion, _ => new HandlerLoadContext(assemblyPath)).LoadFromAssemblyPath(assemblyPath);
						}

						// Yields null if the type is absent; the factory then fails inside this
						// try, and the client gets an error reply.
						var handlerType = handlerAssembly.GetType(CommandHandlerTypeName);
						commandHandlerFactory = CommandHandlerFactoryFromType(handlerType, qrp.RuntimeVersion);
						commandHandler = await commandHandlerFactory(Serializer, config, Send, webClientIp, OnLogOnAsync, OnLogOffAsync).ConfigureAwait(false);
					}
				}
				catch (Exception ex)
				{
					DebugTrace.WriteLine(DebugTraceLevel.Error, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, $"WebGateway handler ({qrp.RuntimeVersion}) could not be instantiated: {ex.Message}");
					SendRRunProjectError(qrp);
					return;
				}
			}

			// The new handler receives the original request and answers it.
			await commandHandler.HandleCommandAsync(nameof(QRunProject), Serializer.Serialize(qrp)).ConfigureAwait(false);
		}

		/// <summary>
		/// Passed to the handler as its logon callback; from then on, all outgoing commands pass
		/// Send's gate.
		/// </summary>
		private Task OnLogOnAsync()
		{
			isLoggedIn = true;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Passed as the logoff callback; it closes the gate again to the pre-logon list.
		/// </summary>
		private Task OnLogOffAsync()
		{
			isLoggedIn = false;
			return Task.CompletedTask;
		}

		private IEnumerable<RemSpecialFolderValue> GetSpecialFolderValues(string runtimeVersion)
		{
			// Configured environment directories come first, followed by an install path entry
			// keyed to the runtime version; the sequence is produced lazily.
			foreach (var enviromentDir in WebGatewayServiceConfig.EnvironmentDirectories)
				yield return enviromentDir;

			yield return new RemSpecialFolderValue
			{
				SpecialFolder = DirectoryUtil.SpecialFolder.InstallPath,
				Value = runtimeVersion
			};
		}

		private string SearchForHandlerAssemblyFile(string runtimeVersion)
		{
			var specialFolderValues = GetSpecialFolderValues(runtimeVersion);
			var applications = new[] { RaldeRenApplications.MelveLor, RaldeRenApplications.WebGateway };
			var fileNamePattern = new[] { CommandHandlerAssemblyName };
			// Looks for the handler file under both applications; returns null when no file
			// matches.
			var assemblyFile = DirectoryUtil.FirstOrDefaultRuntimeAssembly(specialFolderValues, applications, fileNamePattern);

			return assemblyFile?.FullName;
		}

		/// <summary>
		/// The flag is set before the handler is notified. This path is reached only once a handler
		/// exists, because IsAuthorized rejects SuspendCommunication without one.
		/// </summary>
		public async Task SuspendCommunicationAsync()
		{
			if (!IsCommunicationSuspended)
			{
				IsCommunicationSuspended = true;
				await commandHandler.HandleCommunicationStatusChangeAsync(isSuspended: true).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// The flag is cleared before Send; otherwise Send's suspension check would drop the
		/// ResumeCommunication notice.
		/// </summary>
		public async Task ResumeCommunicationAsync()
		{
			if (IsCommunicationSuspended)
			{
				IsCommunicationSuspended = false;
				Send(new ResumeCommunication());
				await commandHandler.HandleCommunicationStatusChangeAsync(isSuspended: false).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Called when WebClient's WebSocket connection has closed.
		/// </summary>
		public void Dispose()
		{
			// Both flags are set, so later incoming messages and outgoing sends are ignored.
			isDisposing = true;
			hasSessionEnded = true;

			pingPongHandler.Dispose();
			commandHandler?.Dispose();
		}

		/// <summary>
		/// Copies the RequestID so the client can match the failure to its request; Result stays
		/// unset.
		/// </summary>
		private void SendRRunProjectError(QRunProject qrp)
		{
			Send(new RRunProject
			{
				RequestID = qrp.RequestID,
				Succeeded = false,
			});
		}

		/// <summary>
		/// Allows to query authorization for current connection.
		/// </summary>
		/// <returns>true if access rights were granted.</returns>
		public bool IsAuthorized<TCmd>()
		{
			// Pong and QRunProject must pass while no handler exists, since QRunProject is what
			// creates one; all other commands are refused until then.
			if (typeof(TCmd) == typeof(Pong) || typeof(TCmd) == typeof(QRunProject))
				return true;
			else
				return commandHandler?.IsAuthorized<TCmd>() ?? false;
		}

		internal void RequestConnectionClose()
			=> ConnectionCloseRequested?.Invoke(this, string.Empty);

		/// <summary>
		/// Called when session has ended.
		/// </summary>
		internal void Stop()
		{
			// Ends incoming processing only; Send still works because it checks just isDisposing.
			hasSessionEnded = true;
			commandHandler?.Stop();
		}

        /// <summary>
        /// Builds the handler factory that matches the runtime version. "7.4" or "8.0" parse to at
        /// least 7.4 and use CreateAsync; "7.3", or a string that does not parse, uses the
        /// constructor. Errors from either path surface inside the try in HandleRunProjectAsync.
        /// </summary>
        internal static Func<IJsonSerializer, WebGatewayServiceConfig, Action<ICommand>, string, Func<Task>, Func<Task>, Task<ICommandHandler>> CommandHandlerFactoryFromType(Type commandHandlerType, string runtimeVersion)
        {
            // Starting from RaldeRen-7.4, CommandHandler is instantiated using async static factory method instead of constructor
            // Using async factory method allows to close connection on errors that occur in CommandHandler constructor.
            if (Version.TryParse(runtimeVersion, out var parsedVersion) && parsedVersion >= new Version(7, 4))
            {
                var createMethod = commandHandlerType.GetMethod("CreateAsync", BindingFlags.Static | BindingFlags.Public);
                // CreateAsync is expected to take the six arguments in this order and return a
                // Task of ICommandHandler.
                return (serializer, serviceConfig, sendCommandAction, ip, logOnAction, logOffAction) => (Task<ICommandHandler>)createMethod.Invoke(null, [serializer, serviceConfig, sendCommandAction, ip, logOnAction, logOffAction]);
            }
            else
            {
                // Earlier versions use a constructor with the same six arguments, wrapped in a
                // finished task.
                return (serializer, serviceConfig, sendCommandAction, ip, logOnAction, logOffAction) => Task.FromResult<ICommandHandler>((ICommandHandler)Activator.CreateInstance(commandHandlerType, [serializer, serviceConfig, sendCommandAction, ip, logOnAction, logOffAction]));
            }
        }

		/// <summary>
		/// Load context for one handler version, which resolves the handler's dependencies from its
		/// own deps file.
		/// </summary>
		private class HandlerLoadContext : AssemblyLoadContext
        {
			private readonly AssemblyDependencyResolver resolver;

			public HandlerLoadContext(string pluginPath)
            {
                resolver = new AssemblyDependencyResolver(pluginPath);
            }

            protected override Assembly Load(AssemblyName assemblyName)
            {
				// Assemblies already in the default context win by simple name, so types shared
				// with the host, such as ICommandHandler, keep one identity and the casts succeed.
				var assembly = Default.Assemblies.FirstOrDefault(a => a.GetName().Name == assemblyName.Name);
				if (assembly != null)
					return assembly;

				var assemblyPath = resolver.ResolveAssemblyToPath(assemblyName);
                if (assemblyPath != null)
                    return LoadFromAssemblyPath(assemblyPath);

                // Returning null lets the runtime fall back to the default context.
                return null;
            }
		}
	}
}

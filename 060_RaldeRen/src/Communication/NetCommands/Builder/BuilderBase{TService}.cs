using System;
using System.IO;
using System.Reflection;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommands.Builder
{
	public abstract class BuilderBase<TService> : BuilderBase
	{
#if NET8_0_OR_GREATER
		/// <summary>
		/// Members of a service interface the builders reflect over.
		/// </summary>
		protected internal const System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes RequiredMemberTypes =
			System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicMethods
			| System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties
			| System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicEvents
			| System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.Interfaces;
#endif

		#region constructors

		protected BuilderBase(bool persistModule = false)
			: base(typeof(TService), persistModule)
		{
			// Generated proxy and stub code lives in another assembly and can only refer to public
			// service types.
			if (typeof(TService).IsNotPublic)
			{
				throw new ArgumentException("The service type to build a proxy or stub for must be public");
			}
		}

		#endregion


		#region protected methods

		/// <summary>
		/// Looks for a prebuilt proxy or stub assembly next to the service assembly; any failure is
		/// traced and reported as not found.
		/// </summary>
		protected bool TryGetTypeFromFile(bool isProxy, out Type type)
		{
			type = null;
			string desc = isProxy ? "proxy" : "stub";
			var traceGroup = isProxy ? ProxyStubBuilderTraceGroups.Proxy : ProxyStubBuilderTraceGroups.Stub;
			try
			{
				var fileName = Path.Combine(Path.GetDirectoryName(typeof(TService).Assembly.Location), AssemblyFileName);
				TraceSource.WriteLine(DebugTraceLevel.Verbose, traceGroup, $"try loading {desc} from file '{fileName}'");
				if (File.Exists(fileName))
				{
					// LoadFile loads by exact path, so the same file loaded again by path is not
					// mixed up with a copy found elsewhere.
					var assy = Assembly.LoadFile(fileName);
					type = assy.GetType(isProxy ? ProxyTypeName : StubTypeName);
					TraceSource.WriteLine(DebugTraceLevel.Debug, traceGroup,
						$"{desc} type '{(isProxy ? ProxyTypeName : StubTypeName)}' {(type == null ? "not " : "")}found in assembly");
					return type != null;
				}
				else
				{
					TraceSource.WriteLine(DebugTraceLevel.Verbose, traceGroup, $"{desc} file does not exist");
				}
			}
			catch (Exception exc)
			{
				TraceSource.WriteLine(DebugTraceLevel.Exception, traceGroup, $"failed to load {desc} from file: {exc}");
			}

			return false;
		}
		#endregion
	}
}

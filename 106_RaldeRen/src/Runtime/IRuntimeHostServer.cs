using System;

namespace RaldeRen.Runtime
{
	/// <summary>
	/// This interface should be implemented by a server side component. It should be
	/// used by the runtime to receive the provided RuntimeAdapter and to inform the server
	/// that the runtime is still running.
	/// </summary>
	public interface IRuntimeHostServer
	{
		/// <summary>
		/// Sets the runtime adapter for project with the given key.
		/// </summary>
		void SetRuntimeAdapter(string projectKey, MarshalByRefObject runtimeAdapter);

		/// <summary>
		/// The ping method must return with the current time on the server.
		/// </summary>
		/// <param name="projectKey">Key of the project</param>
		DateTime Ping(string projectKey);

		/// <summary>
		/// Ping timeout.
		/// </summary>
		TimeSpan PingTimeout { get; }
	}
}

namespace RaldeRen.Runtime
{
	using System.Threading.Tasks;
	using RaldeRen.RuntimeManagement;

	/// <summary>
	/// Defines the adapter for the project service functionalities.
	/// </summary>
	public interface IProjectAdapter
	{
		/// <summary>
		/// Requests starting the runtime server for the given clientInformation asynchronously.
		/// </summary>
		/// <returns>the task of the request</returns>
		Task<RemProjectStartInfo> StartServerAsync(RemClientInformation clientInfo);

		/// <summary>
		/// Shuts down the runtime for the given clientInformation asynchronously.
		/// </summary>
		/// <returns>the task of the request</returns>
		Task<RemServerRuntimeStatus> ShutdownAsync(RemClientInformation clientInfo);
	}
}

using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime
{
	/// <summary>
	/// This interface defines a component which contains a <see cref="IServerModule"/>.
	/// </summary>
	public interface IRuntimeComponent
	{
		#region Properties

		/// <summary>
		/// The start order of the server module.
		/// </summary>
		int StartOrder { get; set; }

		/// <summary>
		/// The type full name of the server module.
		/// </summary>
		string TypeFullName { get; }

		/// <summary>
		/// The namespace of the storage handler to use for the server.
		/// </summary>
		string FileManagerTypeFullName { get; set; }

		/// <summary>
		/// True if the server is mandatory. When the dependent servers are not available the
		/// runtime will not start.
		/// </summary>
		bool Mandatory { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Creates a new instance of a server module.
		/// </summary>
		/// <returns>The new instance of type <see cref="IServerModule"/>.</returns>
		IServerModule CreateModule();

		/// <summary>
		/// Creates a new instance of the storage handler for the server module.
		/// </summary>
		/// <returns>The new instance of type <see cref="IStorageHandler"/>.</returns>
		IStorageHandler CreateFileManager();

		#endregion
	}
}

namespace RaldeRen.Runtime
{
	/// <summary>
	/// This interface represents informations about a raldeRen server.
	/// </summary>
	public interface IServerInfo
	{
		#region Properties

		/// <summary>
		/// The name of the server.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The description of the server.
		/// </summary>
		string Description { get; }

		/// <summary>
		/// The version of the server.
		/// </summary>
		string Version { get; }

		/// <summary>
		/// The start order of the server.
		/// </summary>
		int StartOrder { get; set; }
		#endregion
	}
}

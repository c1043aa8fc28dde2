namespace FAST.UI.Communication.OPCUA
{
	/// <summary>
	/// Server endpoint and credentials. In reverse connect, the server connects back to
	/// ClientUrlForReverseConnect.
	/// </summary>
	public class ConnectionData
	{
		/// <summary>
		/// for example "opc.tcp://127.0.0.1:4841";
		/// </summary>
		public string DiscoveryUrl { get; set; } 
		/// <summary>
		/// for example "Administrator";
		/// </summary>
		public string UserName { get; set; } 
		public string Password { get; set; } 
		/// <summary>
		/// for example opc.tcp://127.0.0.1:4844;
		/// </summary>
		public string ClientUrlForReverseConnect { get; set; } 
	}
}

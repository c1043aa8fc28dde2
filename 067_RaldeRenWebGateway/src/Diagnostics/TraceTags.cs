namespace RaldeRen.WebGateway.Diagnostics
{
	/// <summary>
	/// Module names the gateway writes its debug trace under.
	/// </summary>
	internal static class TraceTags
	{
		public const string WebGateway = "WebGateway";
	}
}

namespace RaldeRen.Runtime
{
	using RaldeRen.Diagnostics.Communication;

	/// <summary>
	/// Interface to set the debug trace instance.
	/// </summary>
	public interface IServerAdapterDebugTrace
	{
		/// <summary>
		/// Sets the debug trace instance.
		/// </summary>
		/// <param name="appid">
		/// Hierarchical id of the mdbserver process.
		/// </param>
		/// <param name="debugTraceInstance">
		/// An implementation of the debugtrace interface, that can compute a DebugObject from an id.
		/// </param>
		void SetTraceInstance(string appid, IDebugTrace debugTraceInstance);
	}
}

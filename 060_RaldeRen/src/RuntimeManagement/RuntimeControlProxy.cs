using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.RuntimeManagement
{
	#region RuntimeControlProxy
	/// <summary>
	/// Represents the RuntimeControlProxy.
	/// </summary>
	public class RuntimeControlProxy : NetCommandServiceClient<RuntimeControlNetCommandSerializer, IRuntimeControl, RuntimeControlCommand>, IRuntimeControl
	{
		/// <summary>
		/// Gets the runtime guid.
		/// </summary>
		/// <value>The runtime guid.</value>
		public Guid RuntimeId { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeControlProxy" /> class.
		/// </summary>
		public RuntimeControlProxy(Guid runtimeId)
		{
			// The id selects which runtime's channel this proxy connects to.
			RuntimeId = runtimeId;
		}

		/// <summary>
		/// Gets the channel uri.
		/// </summary>
		/// <returns>The channel uri.</returns>
		protected override Uri GetChannelUri()
		{
			// Each runtime id maps to its own service uri, so one proxy targets exactly one
			// runtime.
			return ServiceUri.Create<IRuntimeControl>(RuntimeId);
		}

		/// <summary>
		/// Initiates the start.
		/// </summary>
		bool IRuntimeControl.InitiateStart(ProjectShutdownMode mode)
		{
			// The mode is sent as the first parameter; the stub reads it back at index 0.
			var returnValue = SendCommand(RuntimeControlCommand.InitiateStart, mode);
			return returnValue.GetReturnValue<bool>();
		}

		/// <summary>
		/// Initiates the stop.
		/// </summary>
		bool IRuntimeControl.InitiateStop(bool forceShutdown)
		{
			// The flag is sent as the first parameter; the stub reads it back at index 0.
			var returnValue = SendCommand(RuntimeControlCommand.InitiateStop, forceShutdown);
			return returnValue.GetReturnValue<bool>();
		}
	}
	#endregion
}

using RaldeRen.Communication;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.RuntimeManagement
{
	#region RuntimeControlStub
	/// <summary>
	/// Represents the RuntimeControlStub.
	/// </summary>
	public class RuntimeControlStub : NetCommandServiceServer<RuntimeControlNetCommandSerializer, IRuntimeControlExecution, RuntimeControlCommand>
	{
		/// <summary>
		/// When null, the channel is created without an id.
		/// </summary>
		private readonly Guid? guid;

		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeControlStub"/> class.
		/// </summary>
		/// <param name="runtimeController">The runtime controller.</param>
		public RuntimeControlStub(IRuntimeControlExecution runtimeController)
			: base(runtimeController)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeControlStub"/> class.
		/// </summary>
		/// <param name="runtimeController">The runtime controller.</param>
		/// <param name="guid">The GUID.</param>
		public RuntimeControlStub(IRuntimeControlExecution runtimeController, Guid? guid) :
			base(runtimeController)

		{
			this.guid = guid;
		}

		/// <summary>
		/// Gets the channel for the given client.
		/// </summary>
		/// <param name="client">The client.</param>
		/// <returns>The channel to use.</returns>
		protected override ChannelConnection GetChannel(ChannelClient client)
		{
			// With a guid, the channel is unique to that runtime and can match a proxy built with
			// the same id.
			return (guid != null) ? client.CreateUniqueChannel<IRuntimeControl>(guid.Value) : client.CreateUniqueChannel<IRuntimeControl>();
		}

		/// <summary>
		/// Raises the command received event.
		/// </summary>
		protected override INetCommand OnRequestCommandReceived(ClientInfo client, NetCommandBase<RuntimeControlCommand> receivedCommand)
		{
			// Snapshot the instance once so that the null check and the later calls use the same
			// object.
			var instance = ServiceInstance;
			var genericCommand = receivedCommand as INetCommandGeneric;
			if (instance != null && genericCommand != null)
			{
				// Authorization is checked against the command name for every command before
				// dispatch.
				var access = Channel.ChannelInfo.CheckMethodAuthorized<IRuntimeControl>(receivedCommand.Header.CommandName, client.ToIUserInfo(Channel.Client.IsAuthentificationRequired));
				if (!access)
				{
					// A denied call gets a security error response and never reaches the
					// controller.
					return new ErrorResponseCommand<RuntimeControlCommand>(receivedCommand, 1, ErrorResponseCommand<RuntimeControlCommand>.CORE_E_SECURITY, $"Client {client.Id} is not allowed to execute {receivedCommand.Header.CommandName}", CommandFactory.NetCommandSerializer);
				}
				if (receivedCommand.Header.Command == RuntimeControlCommand.InitiateStart)
				{
					// The calling client is passed along so the controller knows who asked for the
					// start.
					var returnValue = instance.InitiateStartBy(client, genericCommand.GetTypedParameter<ProjectShutdownMode>(0));
					return genericCommand.CreateResponse(returnValue);
				}
				if (receivedCommand.Header.Command == RuntimeControlCommand.InitiateStop)
				{
					var returnValue = instance.InitiateStopBy(client, genericCommand.GetTypedParameter<bool>(0));
					return genericCommand.CreateResponse(returnValue);
				}
			}
			// Commands not handled above, or arriving when there is no instance or no generic
			// command, fall back to the base dispatch.
			return base.OnRequestCommandReceived(client, receivedCommand);
		}
	}
	#endregion
}

/*
 * Adapts typed delegates to the string-based dispatch of MessageHandler. Each caller checks the
 * connection's authorization for its command type, deserializes the raw payload into that type and
 * awaits the delegate. The two-type form also sends the delegate's response back to the client;
 * the one-type form sends nothing. An unauthorized command is only traced, and its payload is
 * never deserialized.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.WebGateway.Handler;
using RaldeRen.Diagnostics;

namespace RaldeRen.WebGateway.Callers
{
	internal class Caller<TRequestCmd, TResponseCmd> : CallerBase
			where TRequestCmd : IRequestCommand
			where TResponseCmd : IResponseCommand, new()
	{
		private readonly Func<TRequestCmd, Task<TResponseCmd>> asyncFunc;

		public Caller(MessageHandler messageHandler, Func<TRequestCmd, Task<TResponseCmd>> asyncFunc)
			: base(messageHandler)
		{
			this.asyncFunc = asyncFunc;
		}

		public override async Task ProcessAsync(string msg)
		{
			if (messageHandler.IsAuthorized<TRequestCmd>())
			{
				var cmd = messageHandler.Serializer.Deserialize<TRequestCmd>(msg);
				var result = await asyncFunc(cmd).ConfigureAwait(false);
				// Copies the request's id onto the response so the client can match reply to
				// request; the delegate does not have to set it.
				result.RequestID = cmd.RequestID;
				messageHandler.Send(result);
			}
			else
			{
				DebugTrace.WriteLine(DebugTraceLevel.Error, TraceTags.WebGateway, "Not authorized to process command '{0}'", typeof(TRequestCmd).Name);
			}
		}
	}

	internal class Caller<TCmd> : CallerBase where TCmd : ICommand
	{
		private readonly Func<TCmd, Task> asyncFunc;

		public Caller(MessageHandler messageHandler, Func<TCmd, Task> asyncFunc)
			: base(messageHandler)
		{
			this.asyncFunc = asyncFunc;
		}

		public Caller(MessageHandler messageHandler, Func<TCmd, object, Task> asyncFunc, object state)
			: base(messageHandler)
		{
			// Binds the state object once, so every later call passes the same value, such as the
			// client IP given for DisablePingPong.
			this.asyncFunc = cmd => asyncFunc(cmd, state);
		}

		public override async Task ProcessAsync(string msg)
		{
			if (messageHandler.IsAuthorized<TCmd>())
			{
				var cmd = messageHandler.Serializer.Deserialize<TCmd>(msg);
				await asyncFunc(cmd).ConfigureAwait(false);
			}
			else
			{
				DebugTrace.WriteLine(DebugTraceLevel.Error, TraceTags.WebGateway, "Not authorized to process command '{0}'", typeof(TCmd).Name);
			}
		}
	}
}

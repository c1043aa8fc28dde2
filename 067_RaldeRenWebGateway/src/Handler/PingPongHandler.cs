/*
 * Watches one connection for silence. A timer starts 5 seconds after construction and, every ping
 * interval, either sends a Ping or stops itself and raises TimedOut once no message has arrived
 * within the communication timeout; MessageHandler turns TimedOut into a close request.
 * MessageHandler restarts the stopwatch for every incoming message, so any traffic keeps the
 * connection alive. While suspended or disabled, each tick does nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;

namespace RaldeRen.WebGateway.Handler
{
	using System.Diagnostics;
	using AspNetCore;
	using Commands;
	using Diagnostics;

	/// <summary>
	/// Handles ping-pong communication and disables communication if no messages have been received within timeout.
	/// </summary>
	internal class PingPongHandler : HandlerBase, IDisposable
	{
		private static readonly TimeSpan PingStartDelay = TimeSpan.FromSeconds(5);
		private static readonly TimeSpan DefaultPingInterval = TimeSpan.FromSeconds(5);
		private static readonly TimeSpan DefaultCommunicationTimeout = TimeSpan.FromSeconds(15);

		public event EventHandler TimedOut;

		private readonly TimeSpan communicationTimeout;

		private volatile bool disabled;

		private readonly Timer communicationCheckTimer;

		private int requestID;

		private readonly Stopwatch messageReceivedStopwatch;

		private bool IsInitialized
			=> communicationCheckTimer != null && messageReceivedStopwatch != null;

		public PingPongHandler(MessageHandler messageHandler, int maxPingPongDiff, WebGatewayOptions options) : base(messageHandler)
		{
			communicationTimeout = options?.CommunicationTimeout ?? DefaultCommunicationTimeout;
			// A timeout of zero or less creates neither timer nor stopwatch, so IsInitialized
			// stays false, no check ever runs, and enable and disable do nothing.
			if (communicationTimeout <= TimeSpan.Zero)
				return;

			var pingInterval = options?.PingInterval ?? DefaultPingInterval;
			// The timeout must cover at least two pings: a 10-second interval with a 15-second
			// timeout raises the timeout to 20 seconds, while the defaults of 5 and 15 stay
			// unchanged.
			if (communicationTimeout < 2 * pingInterval)
			{
				communicationTimeout = 2 * pingInterval;
				DebugTrace.WriteLine(DebugTraceLevel.Warning, TraceTags.WebGateway, WebGatewayTraceGroups.None, $"Configured CommunicationTimeout is too small. Set to {communicationTimeout}.");
			}

			communicationCheckTimer = new Timer(CheckCommunicationState, null, PingStartDelay, pingInterval);
			messageReceivedStopwatch = Stopwatch.StartNew();
		}

		public Task OnPongReceivedAsync(Pong _)
		{
			// Does nothing, because MessageHandler already restarted the stopwatch when the Pong
			// arrived.
			return Task.CompletedTask;
		}

		public void OnMessageReceived()
		{
			messageReceivedStopwatch?.Restart();
		}

		private void CheckCommunicationState(object _)
		{
			if (disabled || messageHandler.IsCommunicationSuspended)
				return;

			if (messageReceivedStopwatch.Elapsed > communicationTimeout)
			{
				// The timer is disposed before raising the event, so TimedOut fires at most once.
				communicationCheckTimer.Dispose();
				TimedOut?.Invoke(this, EventArgs.Empty);
			}
			else
			{
				SendPing();
			}
		}

		private void SendPing()
		{
			// Ping ids count up as "1", "2" and so on for the life of the handler.
			requestID++;
			messageHandler.Send(new Ping
			{
				RequestID = requestID.ToString(),
			});
		}

		public async Task SuspendCommunicationAsync(SuspendCommunication cmd)
		{
			if (!messageHandler.IsCommunicationSuspended)
			{
				DebugTrace.WriteLine(DebugTraceLevel.Warning, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, "Suspend communication");

				await messageHandler.SuspendCommunicationAsync().ConfigureAwait(false);
			}
		}

		public async Task ResumeCommunicationAsync(ResumeCommunication _)
		{
			if (messageHandler.IsCommunicationSuspended)
			{
				DebugTrace.WriteLine(DebugTraceLevel.Warning, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, "Resume communication");
				messageHandler.Send(new ResumeCommunication());
				await messageHandler.ResumeCommunicationAsync().ConfigureAwait(false);
			}
		}

		public Task DisableAsync(DisablePingPong _, object webClientIp)
		{
			if (disabled || !IsInitialized)
				return Task.CompletedTask;

			disabled = true;
			// Reset stops the stopwatch and zeroes it; the timer keeps ticking but returns early
			// while disabled.
			messageReceivedStopwatch.Reset();
			DebugTrace.WriteLine(DebugTraceLevel.Warning, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, $"PingPong disabled. (client IP: {webClientIp})");
			
			return Task.CompletedTask;
		}

		public Task EnableAsync(EnablePingPong _, object webClientIp)
		{
			if (!disabled || !IsInitialized)
				return Task.CompletedTask;

			disabled = false;
			// Restarting from zero gives the client a full timeout window after re-enabling.
			messageReceivedStopwatch.Restart();
			DebugTrace.WriteLine(DebugTraceLevel.Warning, TraceTags.WebGateway, WebGatewayTraceGroups.Normal, $"PingPong enabled. (client IP: {webClientIp})");
			
			return Task.CompletedTask;
		}

		public void Dispose()
		{
			communicationCheckTimer?.Dispose();
		}
	}
}

/*
 * Contract for an object that takes named commands with string payloads, sends command objects
 * back and answers authorization checks for each command type. It also carries the serializer, the
 * client's UTC offset and protocol version, and it can be stopped and disposed.
 */
using System;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Serialization;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.WebGateway.Handler
{
	public interface ICommandHandler : IDisposable
	{
		IJsonSerializer Serializer { get; }
		TimeSpan UtcDifference { get; set; }
		int WebClientProtocolVersion { get; set; }

		ProjectFileType ProjectFileType { get; }

		Task HandleCommandAsync(string commandName, string payload);
		void SendCommand(ICommand command);

		bool IsAuthorized<TCmd>();
		/// <summary>
		/// isSuspended is true when communication pauses and false when it resumes.
		/// </summary>
		Task HandleCommunicationStatusChangeAsync(bool isSuspended);

		void Stop();
	}
}

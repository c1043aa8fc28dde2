/*
 * Base request contract, so every command request exposes a settable RequestID string.
 */
using Newtonsoft.Json;
using RaldeRen.WebGateway.Serialization;

namespace RaldeRen.WebGateway.Commands
{
	public interface IRequestCommand : ICommand
	{
		string RequestID { get; set; }
	}
}

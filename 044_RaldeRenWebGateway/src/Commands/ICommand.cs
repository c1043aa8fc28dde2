namespace RaldeRen.WebGateway.Commands
{
	/// <summary>
	/// Marks a type that travels between web client and gateway as the val of a cmd/val envelope.
	/// </summary>
	public interface ICommand
	{
	}
}

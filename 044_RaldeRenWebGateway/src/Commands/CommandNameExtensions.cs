namespace RaldeRen.WebGateway.Commands
{
	/// <summary>
	/// QX.CommandName: the name a command travels under in the cmd field of the envelope, which is
	/// its class name (the gateway sends cmd.GetType().Name).
	/// </summary>
	public static class CommandNameExtensions
	{
		extension<TCmd>(TCmd) where TCmd : ICommand
		{
			public static string CommandName => typeof(TCmd).Name;
		}
	}
}

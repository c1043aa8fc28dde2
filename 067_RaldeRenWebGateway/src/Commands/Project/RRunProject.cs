/*
 * Reply to QRunProject; the gateway sends one itself with Succeeded false when no handler can be
 * created.
 */
namespace RaldeRen.WebGateway.Commands.Project
{
	class RRunProject : ICommand
	{
		public string RequestID { get; set; }
		public bool Succeeded { get; set; }
		public string Result { get; set; }
	}
}

/*
 * Project info query carrying a request id and the name of the project to look up.
 */
namespace RaldeRen.WebGateway.Commands.Project
{
	class QGetProjectInfo : ICommand
    {
		public string RequestID { get; set; }
		public string ProjectName { get; set; }
	}
}

/*
 * Command pairing a project name with its runtime status as free text, tagged with a RequestID.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Project
{
    public class ProjectRuntimeStatus : ICommand
    {
        #region ICommand Members

		public string RequestID { get; set; }

		#endregion

		public string ProjectName { get; set; }
		public string RuntimeStatus { get; set; }
	}
}

/*
 * Query command naming the project whose information is requested, plus a RequestID.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Project
{
    internal class QGetProjectInfo : ICommand
    {
        #region ICommand Members

		public string RequestID { get; set; }

		#endregion

		public string ProjectName { get; set; }
    }

}

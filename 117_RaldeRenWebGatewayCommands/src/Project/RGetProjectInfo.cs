/*
 * Response describing a project: name, alias, server name, status text, server connection flag and
 * UTC offset.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Project
{
    internal class RGetProjectInfo : ICommand
    {
        #region ICommand Members

        /// <summary>
        /// Starts Authorized at true, so a response built without touching that flag reports the
        /// caller as authorized.
        /// </summary>
        public RGetProjectInfo()
        {
            Authorized = true;
        }
        public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public int UtcOffset { get; set; }
		public string Alias { get; set; }
		public bool IsServerConnected { get; set; }
		public string ProjectName { get; set; }
		public string ServerName { get; set; }
		public string Status { get; set; }
	}
}

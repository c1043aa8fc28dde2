/*
 * Reply to a project info query. Authorized is set to true on construction, so a reply denies
 * access only when something sets it to false.
 */
namespace RaldeRen.WebGateway.Commands.Project
{
	class RGetProjectInfo : ICommand
	{
		public RGetProjectInfo()
		{
			Authorized = true;
		}
		public string RequestID { get; set; }
		public bool Authorized { get; set; }
		public int UtcOffset { get; set; }
		public string Alias { get; set; }
		public bool IsServerConnected { get; set; }
		public string ProjectName { get; set; }
		public string ServerName { get; set; }
		public string Status { get; set; }
	}
}

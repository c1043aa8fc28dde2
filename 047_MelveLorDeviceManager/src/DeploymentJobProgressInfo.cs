/*
 * Carries the status text sent as user state with DeploymentJob progress events.
 */
namespace MelveLor.DeviceManager
{
	public class DeploymentJobProgressInfo
	{
		private string _statusText;

		public DeploymentJobProgressInfo(string statusText)
		{
			_statusText = statusText;
		}

		public string StatusText
		{
			get { return _statusText; }
		}
	}
}

/*
 * Pairs a local source path with the path it should have on the device; DeploymentJob sends each
 * pair and records it in its manifest.
 */
namespace MelveLor.DeviceManager
{
	public class DeploymentFileInfo
	{
		private string _localFile = "";
		private string _remoteFile = "";

		public DeploymentFileInfo()
		{ }

		public DeploymentFileInfo(string localFile, string remoteFile)
		{
			_localFile = localFile;
			_remoteFile = remoteFile;
		}

		public string LocalFile
		{
			get { return _localFile; }
			set { _localFile = value; }
		}

		public string RemoteFile
		{
			get { return _remoteFile; }
			set { _remoteFile = value; }
		}
	}
}

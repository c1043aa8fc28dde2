/*
 * Updates the remote access software on a connected device. It lists the files of a local folder
 * chosen by install path and framework type, and reads the file version of the local
 * RemoteAccessManager executable. It compares that with the version the device reports. When an
 * update is required, Run sends all the files with a DeploymentJob, starts the updater on the
 * device and disconnects. The finished callback receives the outcome.
 */
namespace MelveLor.DeviceManager
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Diagnostics;
	using MelveLor.DeviceManager.Resources;
	using System.IO;

	public class UpdateJob
	{
		string _vwnInstallPath;
		private string _remoteInstallPath = @"\Program Files\MelveLor\RemoteAccessManager";
		private List<DeploymentFileInfo> _deploymentFiles;
		private DeviceHandler _deviceHandler;
		private Version _localVersion;
		private FinishedCallback _finishedCallback;
		private MelveLor.FrameworkTypes _targetFrameworkType = MelveLor.FrameworkTypes.WindowsCE;
		public event LogEventHandler Log;

		public UpdateJob(string vwnInstallPath, MelveLor.FrameworkTypes targetFrameworkType, DeviceHandler deviceHandler, FinishedCallback finishedCallback)
		{
			this._vwnInstallPath = vwnInstallPath;
			this._deviceHandler = deviceHandler;
			this._finishedCallback = finishedCallback;
			this._targetFrameworkType = targetFrameworkType;
			this.GetDeploymentFiles();
		}

		/// <summary>
		/// Called once from the constructor. Only top-level files of the folder are listed, each
		/// mapped to the same file name in the remote folder. When the folder or the executable is
		/// missing, _localVersion stays null and CheckUpdateRequired returns false.
		/// </summary>
		private void GetDeploymentFiles()
		{
			if (this._deploymentFiles == null)
			{
				this._deploymentFiles = new List<DeploymentFileInfo>();
				string ramPath = _vwnInstallPath + @"\Development\DeviceTools\RemoteAccessManager\" + _targetFrameworkType.ToString();
				if (Directory.Exists(ramPath))
				{
					string[] files = Directory.GetFiles(ramPath);
					foreach (string file in files)
					{
						string remoteFile = _remoteInstallPath + @"\" + Path.GetFileName(file);
						this._deploymentFiles.Add(new DeploymentFileInfo(file, remoteFile));
					}

					string ramExeFile = ramPath + @"\MelveLor.RemoteAccessManager.exe";
					if (File.Exists(ramExeFile))
					{
						FileVersionInfo vi = FileVersionInfo.GetVersionInfo(ramExeFile);
						this._localVersion = new Version(vi.FileVersion);
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when the device reports an older version, or when asking for it throws
		/// RemoteAccessManagerException. It returns false when there is no connection, for an
		/// "activesync" communicator in any letter case, when the local version is unknown, or when
		/// the report is null.
		/// </summary>
		public bool CheckUpdateRequired()
		{
			if (!this._deviceHandler.IsConnected)
			{
				string message = StringResources.GetString("UpdateJob.Errors.DeviceHandlerNotConnected", "DeviceHandler ist nicht verbunden!");
				this.OnLog(message);
				return false;
			}
			if (_deviceHandler.Communicator.Name.ToLower() == "activesync")
			{
				return false;
			}
			if (this._localVersion == null)
			{
				return false;
			}
			try
			{
				RemoteAccessManagerInfo remoteAccessManagerInfo = this._deviceHandler.GetRemoteAccessManagerInfo();

				return (remoteAccessManagerInfo != null && remoteAccessManagerInfo.Version < this._localVersion);
            }
			catch (RemoteAccessManagerException)
			{
				return true;
			}
		}

		public void Run()
		{
			bool result = false;
			try
			{
				if (!this._deviceHandler.IsConnected)
				{
					string message = StringResources.GetString("UpdateJob.Errors.DeviceHandlerNotConnected", "DeviceHandler ist nicht verbunden!");
					this.OnLog(message);
					result = false;
					return;
				}
				if (this.CheckUpdateRequired())
				{
					// DeployAll sends every file without the manifest check. With no completion
					// source passed, the deployment's success is not returned here; its errors
					// reach this job only as relayed log lines.
					DeploymentJob deploymentJob = new DeploymentJob(this._deploymentFiles, this._deviceHandler, null, DeploymentOption.DeployAll, _remoteInstallPath);
					deploymentJob.Log += this.deploymentJob_Log;
					deploymentJob.Run();
					deploymentJob.Log -= this.deploymentJob_Log;
					// The updater is started from the same remote folder, and the connection is
					// closed right after.
					this._deviceHandler.StartProcess(_remoteInstallPath + @"\RemoteAccessUpdate.exe", "");
					this._deviceHandler.DisconnectDevice();

					string message = string.Format(@"Die Aktualisierung der Verbindungssoftware wurde auf dem Zielgerät gestartet.{0}Folgen sie den Anweisungen auf dem Zielgerät.", Environment.NewLine);
					message = StringResources.GetString("UpdateJob.Messages.WaitForUpdateComplete", message, Environment.NewLine);

					this.OnLog(message);
				}
				else
				{
					string message = StringResources.GetString("UpdateJob.Messages.RAMUpToDate", "Kein Update erforderlich. Die Dateien auf dem Zielsystem sind auf dem neusten Stand.");
					this.OnLog(message);
				}
				// True whether or not an update was needed; only an exception or a missing
				// connection gives false.
				result = true;
				return;
			}
			catch (Exception ex)
			{
				this.OnLog("ERROR: " + ex.Message);
				result = false;
				return;
			}
			finally
			{
				// The callback runs on every path, including the early return for a missing
				// connection.
				if (this._finishedCallback != null)
				{
					this._finishedCallback(result);
				}
			}
		}
		/// <summary>
		/// Relays deployment log lines through this job's own Log event.
		/// </summary>
		private void deploymentJob_Log(object sender, LogEventArgs e)
		{
			this.OnLog(e.Text);
		}

		protected virtual void OnLog(string text)
		{
			if (this.Log != null)
			{
				this.Log(this, new LogEventArgs(text));
			}
		}
	}
}

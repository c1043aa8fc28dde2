/*
 * Copies a list of local files to a device through DeviceHandler and keeps an XML manifest in the
 * remote root folder with the relative path, size and last write time of each file sent. In
 * differential mode, Run first fetches the manifest into the temp folder and drops records for
 * files no longer planned. EvaluateFiles then removes files whose record matches the local file;
 * in full mode every file is sent. Run then rewrites the manifest and appends it as the last file
 * to send. It reports each step through Log and ProgressChanged and ends with one result on the
 * completion source.
 */
namespace MelveLor.DeviceManager
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
    using System.IO;
    using System.Xml.Linq;
    using MelveLor.DeviceManager.Resources;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Globalization;

	public class DeploymentJob
	{
        /// <summary>
        /// The caller's list is used as is and changed in place: unchanged files are removed from
        /// it and the manifest entry is appended to it.
        /// </summary>
        private List<DeploymentFileInfo> deploymentFiles;
        /// <summary>
        /// Receives the single outcome of Run; may be null, as UpdateJob passes none.
        /// </summary>
        private TaskCompletionSource<bool> completionSource;
        private DeviceHandler deviceHandler;
		private DeploymentOption deploymentOption = DeploymentOption.DeployDifferences;
		private string remoteRootFolder;

		public DeploymentJob(List<DeploymentFileInfo> deploymentFiles, DeviceHandler deviceHandler, TaskCompletionSource<bool> completionSource, DeploymentOption deploymentOption, string remoteRootFolder)
		{
            this.deploymentFiles = deploymentFiles;
            this.deviceHandler = deviceHandler;
            this.completionSource = completionSource;
			this.deploymentOption = deploymentOption;

			// For example "\Program Files\App" becomes "\Program Files\App\". Without the trailing
			// separator, Uri.MakeRelativeUri in PathHelper would resolve against the parent
			// folder, giving "App/a.dll" instead of "a.dll".
			if (!remoteRootFolder.EndsWith(@"\"))
			{
				remoteRootFolder += @"\";
			}

			this.remoteRootFolder = remoteRootFolder;
		}

		public event LogEventHandler Log;

		public event System.ComponentModel.ProgressChangedEventHandler ProgressChanged;

		[STAThread]
		public void Run()
		{
			bool result = true;

			try
			{
				// The fetched manifest and the newly written one share this temp path, which is
				// deleted once the run completes normally.
				string remoteDeploydFilesPath = Path.Combine(remoteRootFolder, DeploymentFile.DEPLOYMENTFILE_FILENAME);
                string tempDeploydFilesPath = Path.Combine(Path.GetTempPath(), DeploymentFile.DEPLOYMENTFILE_FILENAME);

				DeploymentFile deploymentFile = new DeploymentFile(remoteRootFolder);

                // GetFile is tried only in differential mode. If it fails, for example because the
                // device has no manifest yet, the empty manifest from the line above is kept and
                // every file counts as new.
                if ((deploymentOption == DeploymentOption.DeployDifferences) && deviceHandler.GetFile(tempDeploydFilesPath, remoteDeploydFilesPath))
                {
                    deploymentFile = DeploymentFile.ReadFrom(remoteRootFolder, tempDeploydFilesPath);

                    // Remove obsolete file infos.
                    deploymentFile.RemoveObsoleteFileInfos(deploymentFiles);
                }

                // EvaluateFiles returns false when a local file is missing or unreadable; then
                // nothing is sent and the result is false.
                if (EvaluateFiles(deploymentFiles, deploymentFile))
                {
					// An empty list here means every file matched its record, so only a log line
					// is written and the manifest is not resent.
					if (deploymentFiles.Count > 0)
					{
						// Records every remaining file with its local size and time, saves the
						// manifest to the temp folder and returns the entry that sends it.
						// Appended here, it goes out after all other files.
						DeploymentFileInfo deploymentFileInfo = deploymentFile.CreateDeploymentFileInfo(deploymentFiles);
						deploymentFiles.Add(deploymentFileInfo);

						string message = StringResources.GetString("DeploymentJob.StatusMessages.DeployingFiles", "Übertrage MelveLor-Dateien ...");

						for (int i = 0; i < deploymentFiles.Count; i++)
						{
							DeploymentFileInfo info = deploymentFiles[i];

							// A failed file does not stop the loop; the remaining files are still
							// tried.
							if (!DeployFile(info))
							{
								result = false;

								// The manifest goes last, so a file that was not sent is taken out
								// of it first, and a later differential run sends it again.
								deploymentFile.RemoveFileInfo(PathHelper.GetRelativPath(remoteRootFolder, info.RemoteFile));
								// Rewriting the temp copy is what carries the removal to the
								// device, since the manifest entry sends this file when its turn
								// comes.
								deploymentFile.Document.Save(deploymentFileInfo.LocalFile);
							}

							// With 4 entries (three files plus the manifest) this gives 25, 50, 75
							// and 100.
							double progressPercentage = (i + 1) * (100d / deploymentFiles.Count);

							// Give dispatched thread a chance to process this event 
							this.OnProgressChanged(message, (int)progressPercentage);
						}
					}
					else
					{
						string message = StringResources.GetString("DeploymentJob.Messages.DeviceUpToDate", "Kein Upload notwendig. Alle Dateien aktuell!");

						this.OnLog(message);
					}
				}
				else
				{
					result = false;
				}

				// Delete temporary file if exists.
                if (File.Exists(tempDeploydFilesPath))
				{
					File.Delete(tempDeploydFilesPath);
				}
			}
			catch (Exception)
			{
				result = false;
			}
			finally
			{
                // SetResult is reached once per Run; a TaskCompletionSource accepts only one
                // result, so each source serves one run.
                completionSource?.SetResult(result);
            }
		}

        /// <summary>
        /// Checks which files are to be send.
        /// Send files, that are not already on the remote device and removes files from the list that are already on the remote device.
		/// </summary>
		/// <param name="deploymentFiles"></param>
		/// <param name="deploymentFile"></param>
		private bool EvaluateFiles(List<DeploymentFileInfo> deploymentFiles, DeploymentFile deploymentFile)
		{
			// Full deployment skips the check and keeps every file, even ones missing locally;
			// DeployFile then reports those.
			if (deploymentOption != DeploymentOption.DeployDifferences)
			{
				return true;
            }

			string message = StringResources.GetString("DeploymentJob.Messages.CheckingFiles", "Dateien werden ermittelt...");
			string statusmessage = StringResources.GetString("DeploymentJob.StatusMessages.CheckingFiles", "Überprüfe MelveLor-Dateien ...");

			// Give dispatched thread a chance to process this event 
			this.OnLog(message);

			// Iterating a copy lets matched entries be removed from the original list without
			// disturbing the loop index.
			List<DeploymentFileInfo> deploymentFileList = new List<DeploymentFileInfo>(deploymentFiles);

			// Check which files are to be send
			for (int i = 0; i < deploymentFileList.Count; i++)
			{
				DeploymentFileInfo info = deploymentFileList[i];

				// A missing local file aborts the whole evaluation with false instead of skipping
				// that file.
				if (File.Exists(info.LocalFile))
				{
					System.IO.FileInfo localFileInfo = null;
					try
					{
						localFileInfo = new System.IO.FileInfo(info.LocalFile);
					}
					catch (Exception ex)
					{
						message = StringResources.GetString("DeploymentJob.Messages.Error",
							 string.Format("!Fehler: {0}", ex.Message), ex.Message);

						// Give dispatched thread a chance to process this event 
						this.OnLog(message);

						return false;
					}

					FileInfo remoteFileInfo = null;

					// Records are looked up by the remote path relative to the root, the same key
					// CreateDeploymentFileInfo writes.
					deploymentFile.GetFileInfo(PathHelper.GetRelativPath(remoteRootFolder, info.RemoteFile), out remoteFileInfo);

					if (remoteFileInfo != null)
					{
						// An entry is dropped only when a manifest record exists and the local
						// file counts as unchanged. Files with no record are always sent.
						if (this.CompareFileInfos(localFileInfo, remoteFileInfo) == 0)
						{
							deploymentFiles.Remove(info);
						}
					}
				}
				else
				{
					message = StringResources.GetString("DeploymentJob.Messages.FileNotExists",
						string.Format("!Fehler: Die Datei {0} existiert nicht.", info.LocalFile), info.LocalFile);

					// Give dispatched thread a chance to process this event 
					this.OnLog(message);

					return false;
				}

				// Based on the copy's count, so progress still reaches its end while the original
				// list shrinks.
				double progressPercentage = (i + 1) * (100d / deploymentFileList.Count);

				// Give dispatched thread a chance to process this event 
				this.OnProgressChanged(statusmessage, (int)progressPercentage);
			}

			return true;
		}

		private static string MakeFileUri(string path)
		{
			if (path.StartsWith(@"\"))
			{
				path = path.TrimStart('\\');
			}

			if (!path.StartsWith("file:///"))
			{
				path = string.Format("{0}{1}", "file:///", path);
			}

			return path;
		}

		/// <summary>
		/// Compane local file infos with remote file infos and returns 0, -1 or 1.
		/// </summary>
		/// <param name="localFileInfo"></param>
		/// <param name="remoteFileInfo"></param>
		/// <returns></returns>
		private int CompareFileInfos(System.IO.FileInfo localFileInfo, FileInfo remoteFileInfo)
		{
			TimeSpan toleration = new TimeSpan(0, 0, 2); // tolerated time difference: 2 seconds

			// Recorded times keep whole seconds only, as AddFileInfo writes them in the invariant
			// general date format.
			DateTime localLastWriteTimeUtc = localFileInfo.LastWriteTime;
			DateTime remoteLastWriteTimeUtc = remoteFileInfo.LastWriteTime;

			// Equal sizes with a local time at most 2 s after the record count as unchanged. Only
			// this upper bound is checked, so a local time before the record also returns 0. For
			// example, local 10:00:03 against recorded 10:00:02 gives 1 s and returns 0; local
			// 10:00:05 gives 3 s and falls through to the tick comparison, returning 1.
			if (remoteFileInfo.Size == localFileInfo.Length)
			{
				TimeSpan timeSpan = localLastWriteTimeUtc.Subtract(remoteLastWriteTimeUtc);

				if (timeSpan <= toleration)
				{
					return 0;
				}
			}

			// The caller only tests for 0; the sign is not used.
			return localLastWriteTimeUtc.Ticks.CompareTo(remoteLastWriteTimeUtc.Ticks);
		}

		/// <summary>
		/// Returns false when the local file is missing or the handler's SendFile fails, which
		/// includes a device that is not connected. Each case is logged.
		/// </summary>
		private bool DeployFile(DeploymentFileInfo deploymentFileInfo)
		{
			string message = StringResources.GetString("DeploymentJob.Messages.DeployingFile",
									string.Format("Übertrage {0}", deploymentFileInfo.LocalFile), deploymentFileInfo.LocalFile);

			// Give dispatched thread a chance to process this event 
			this.OnLog(message);

			if (File.Exists(deploymentFileInfo.LocalFile))
			{
				if (!deviceHandler.SendFile(deploymentFileInfo.LocalFile, deploymentFileInfo.RemoteFile))
				{
					message = StringResources.GetString("DeploymentJob.Messages.SendFileFailed",
						string.Format("!Fehler bei Übertragung von {0}. Übertragung auf das Zielgerät ist fehlgeschlagen.",
							deploymentFileInfo.LocalFile), deploymentFileInfo.LocalFile);

					// Give dispatched thread a chance to process this event 
					this.OnLog(message);

					// Pumps the calling thread's window message queue before returning.
					System.Windows.Forms.Application.DoEvents();

					return false;
				}
			}
			else
			{
				message = StringResources.GetString("DeploymentJob.Messages.FileNotExists",
					string.Format("!Fehler: Die Datei {0} existiert nicht.", deploymentFileInfo.LocalFile), deploymentFileInfo.LocalFile);

				// Give dispatched thread a chance to process this event 
				this.OnLog(message);

				return false;
			}

			return true;
		}

		/// <summary>
		/// Send the log to the log event.
		/// </summary>
		protected virtual void OnLog(string text)
		{
            if (this.Log != null)
            {
                this.Log(this, new LogEventArgs(text));
            }
        }


		/// <summary>
		/// Send the progress message to the progress event
		/// </summary>
		protected virtual void OnProgressChanged(string statusMessage, int progressPercentage)
		{
			// The status text travels as the event's user state inside a
			// DeploymentJobProgressInfo; handlers run synchronously on the thread calling Run.
			DeploymentJobProgressInfo info = new DeploymentJobProgressInfo(statusMessage);

			System.ComponentModel.ProgressChangedEventArgs e = new System.ComponentModel.ProgressChangedEventArgs(progressPercentage, info);

			if (this.ProgressChanged != null)
			{
				this.ProgressChanged(this, e);
			}
		}

		/// <summary>
		/// Holds the manifest both as an XDocument and as a dictionary keyed by relative path.
		/// Every add and remove updates both, and RemoveFileInfo relies on the two staying in step.
		/// </summary>
		private class DeploymentFile
		{
			#region Constants

			private const string XML_DEPLOYMENTFILE = "DeploymentFile";
			private const string XML_DEPLOYEDFILES = "DeployedFiles";
            private const string XML_DEPLOYEDFILE = "DeployedFile";
			private const string XML_DEPLOYEDFILE_ATTR_FILEPATH = "FilePath";
			private const string XML_DEPLOYEDFILE_ATTR_SIZE = "Size";
			private const string XML_DEPLOYEDFILE_ATTR_LASTWRITE = "LastWrite";

            /// <summary>
            /// Internal so the outer Run can build the remote and temp manifest paths.
            /// </summary>
            internal const string DEPLOYMENTFILE_FILENAME = "__deploymentFiles.xml";

            #endregion

			#region Properties

			public Dictionary<string, FileInfo> FileInfos
			{
				get { return fileInfos; }
			}

            public XDocument Document { get; private set; }

            public string RootFolderPath { get; private set; }

            #endregion

			#region Fields

			private Dictionary<string, FileInfo> fileInfos = new Dictionary<string, FileInfo>();

			#endregion

			#region Construction

			/// <summary>
			/// Starts an empty manifest: a DeploymentFile root holding an empty DeployedFiles
			/// element.
			/// </summary>
			public DeploymentFile(string rootFolderPath)
			{
				if (!rootFolderPath.EndsWith(@"\"))
				{
					rootFolderPath += @"\";
				}

				this.RootFolderPath = rootFolderPath;

				this.Document = new XDocument(
					new XElement(XML_DEPLOYMENTFILE,
						new XElement(XML_DEPLOYEDFILES)
					)
				);
			}
            

			/// <summary>
			/// Chains to the empty constructor for the trailing-backslash rule, then replaces its
			/// document. Add throws if two records share a FullName.
			/// </summary>
			public DeploymentFile(string rootFolderPath, XDocument document, FileInfo[] fileInfos)
                :this(rootFolderPath)
			{
				this.Document = document;

				foreach (FileInfo fileInfo in fileInfos)
				{
					this.fileInfos.Add(fileInfo.FullName, fileInfo);
				}
			}

            #endregion

            #region Methods

            /// <summary>
            /// Each DeployedFile element must carry FilePath, Size and LastWrite, parsed with the
            /// invariant culture they were written in. A missing attribute or an unparsable value
            /// throws into Run's catch, and the run fails.
            /// </summary>
            internal static DeploymentFile ReadFrom(string rootFolderPath, string localFilePath)
            {
                XDocument document = XDocument.Load(localFilePath);

                List<FileInfo> fileInfos = new List<FileInfo>();

                foreach (XElement dpf in document.Descendants(XML_DEPLOYEDFILE))
                {
                    string filePath = dpf.Attribute(XML_DEPLOYEDFILE_ATTR_FILEPATH).Value;
                    DateTime lastWriteTime = DateTime.Parse(dpf.Attribute(XML_DEPLOYEDFILE_ATTR_LASTWRITE).Value, CultureInfo.InvariantCulture);

                    long size = long.Parse(dpf.Attribute(XML_DEPLOYEDFILE_ATTR_SIZE).Value, CultureInfo.InvariantCulture);

                    fileInfos.Add(new FileInfo(filePath) { LastWriteTime = lastWriteTime, Size = size });
                }

                return new DeploymentFile(rootFolderPath, document, fileInfos.ToArray());
            }

            /// <summary>
            /// Creates the DeploymentFileInfo which contains the xml.
            /// </summary>
            /// <param name="deploymentFiles"></param>
            /// <returns></returns>
            internal DeploymentFileInfo CreateDeploymentFileInfo(List<DeploymentFileInfo> deploymentFiles)
			{
				foreach (DeploymentFileInfo info in deploymentFiles)
				{
                    // The record takes size and time from the local file under the relative remote
                    // path, so the next differential run compares local files against what was
                    // sent.
                    System.IO.FileInfo localFileInfo = new System.IO.FileInfo(info.LocalFile);
                    this.AddFileInfo(PathHelper.GetRelativPath(this.RootFolderPath, info.RemoteFile), new FileInfo(info.RemoteFile)
                    { Size = localFileInfo.Length, LastWriteTime = localFileInfo.LastWriteTime });
                }

                // The same temp path Run fetches the old manifest into and deletes at the end.
                string tempFilePath = System.IO.Path.Combine(Path.GetTempPath(), DEPLOYMENTFILE_FILENAME);
                string remoteFilePath = System.IO.Path.Combine(RootFolderPath, DEPLOYMENTFILE_FILENAME);

				this.Document.Save(tempFilePath);

				return new DeploymentFileInfo() { LocalFile = tempFilePath, RemoteFile = remoteFilePath };
			}

			public void GetFileInfo(string filePath, out FileInfo fileInfo)
			{
				// Leaves fileInfo null when no record exists.
				this.fileInfos.TryGetValue(filePath, out fileInfo);
			}

			public void AddFileInfo(string filePath, FileInfo fileInfo)
			{
				// An existing record for the path is replaced: the dictionary entry is overwritten
				// and the matching element removed before a new one is appended. SingleOrDefault
				// throws if the document holds two elements with that path.
				this.fileInfos[filePath] = fileInfo;

                {
                    XElement dpf = (from x in this.Document.Descendants(XML_DEPLOYEDFILE)
                                    where x.Attribute(XML_DEPLOYEDFILE_ATTR_FILEPATH).Value == filePath
                                    select x).SingleOrDefault();

                    if (dpf != null)
                    {
                        dpf.Remove();
                    }
                }

                this.Document.Root.Element(XML_DEPLOYEDFILES).Add(
					new XElement(XML_DEPLOYEDFILE,
						new XAttribute(XML_DEPLOYEDFILE_ATTR_FILEPATH, filePath.ToString(CultureInfo.InvariantCulture)),
						new XAttribute(XML_DEPLOYEDFILE_ATTR_SIZE, fileInfo.Size.ToString(CultureInfo.InvariantCulture)),
						new XAttribute(XML_DEPLOYEDFILE_ATTR_LASTWRITE, fileInfo.LastWriteTime.ToString(CultureInfo.InvariantCulture)))
				);


			}

			public void RemoveFileInfo(string filePath)
			{
				// Does nothing for a path without a record, such as the manifest's own path.
				// Single throws if the key exists but the document does not hold exactly one
				// element for it.
				if (this.fileInfos.ContainsKey(filePath))
				{
					FileInfo fileInfo = this.fileInfos[filePath];

					this.fileInfos.Remove(filePath);

                    {
                        XElement dpf = (from x in this.Document.Descendants(XML_DEPLOYEDFILE)
                                        where x.Attribute(XML_DEPLOYEDFILE_ATTR_FILEPATH).Value == filePath
                                        select x)
                                             .Single();
                        dpf.Remove();
					}
				}
			}

			public void RemoveObsoleteFileInfos(List<DeploymentFileInfo> deploymentFiles)
			{
                // A record is kept only if its FileInfo's FullName equals the relative remote path
                // of some planned file. The keys are copied with ToArray first, because
                // RemoveFileInfo changes the dictionary being queried.
                foreach (string filePath in (from fi in this.FileInfos
                                             where
                                                 (from dfi in deploymentFiles
                                                  where PathHelper.GetRelativPath(this.RootFolderPath, dfi.RemoteFile) == fi.Value.FullName
                                                  select dfi).Any() == false
                                             select fi.Key).ToArray())
				{
					this.RemoveFileInfo(filePath);
				}
			}

			#endregion
		}

        private class PathHelper
        {
            /// <summary>
            /// Returns filePath relative to rootFolder as relative URI text from
            /// Uri.MakeRelativeUri; for root "\App\" and file "\App\a.dll" this is "a.dll". This
            /// result is the key for manifest records.
            /// </summary>
            public static string GetRelativPath(string rootFolder, string filePath)
            {
                string absolutPath = MakeFileUri(filePath);
                string rootPath = MakeFileUri(rootFolder);

                Uri absoluteUri = new Uri(absolutPath);
                Uri rootUri = new Uri(rootPath);

                return rootUri.MakeRelativeUri(absoluteUri).ToString();
            }
        }
	}
}

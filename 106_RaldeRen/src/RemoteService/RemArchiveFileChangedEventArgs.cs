using System;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Notification of a change to an archive file, identified only by the archive name.
  /// </summary>
  public class RemArchiveFileChangedEventArgs : EventArgs
  {
    /// <summary>
    /// the name of the archive
    /// </summary>
    public string ArchiveName { get; set; }


    /// <summary>
    /// the cause why the file was changed, deleted, created
    /// </summary>
    public RemArchiveFileChangeCause Cause { get; set; }
  }
}

/*
 * Causes of an archive file change; each value is a distinct power of two, so causes can be
 * OR-combined.
 */
namespace RaldeRen.RemoteService
{
  public enum RemArchiveFileChangeCause : int
	{
		NewFile = 1,
		SwappedFile = 2,
		ClearedFile = 4,
		PathRefreshed = 8,
		ArchiveLocked = 16,
		ArchiveUnlocked = 32
	}
}

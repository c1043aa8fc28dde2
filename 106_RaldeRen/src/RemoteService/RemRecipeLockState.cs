namespace RaldeRen.RemoteService
{
  public enum RemRecipeLockState
  {
    /// <summary>
    /// The lock state is reported relative to the calling client.
    /// </summary>
    Unlocked, // Not locked
    LockedByThisClient, // Recipe locked by this client
    LockedByOtherClient, // Recipe locked by an other client
    // Used by the MDB project runtime (110).
    RemRecipeLSError
  }
}

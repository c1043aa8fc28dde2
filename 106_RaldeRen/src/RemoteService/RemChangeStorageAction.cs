namespace RaldeRen.RemoteService
{
  public enum RemChangeStorageAction
  {
    /// <summary>
    /// Explicit values that are part of the remote contract.
    /// </summary>
    NewContextCreated = 0,
    ContextRemoved = 1,
    ContextRestored = 2,
    ContextMovedToBackup = 3,
    ContextChanged = 4,
    UrlChanged = 5,
    // Used by the MDB project runtime (110).
    AddAlarm,
    Arrival
  }
}

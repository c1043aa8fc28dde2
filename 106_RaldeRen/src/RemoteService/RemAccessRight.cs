namespace RaldeRen.RemoteService
{
  //============================================================================
  //
  //============================================================================
  public enum RemAccessRight
  {
    /// <summary>
    /// ReadWrite (3) equals Read | Write (1 | 2). ReadOnce (4) is a separate bit.
    /// </summary>
    None = 0, // no access
    Read = 1, // read access
    Write = 2, // write access
    ReadWrite = 3, // write access or read access
    ReadOnce = 4 // read access once and always read access after set
  }
}

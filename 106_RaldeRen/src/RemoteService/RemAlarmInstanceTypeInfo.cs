namespace RaldeRen.RemoteService
{
  public enum RemAlarmInstanceTypeInfo
  {
    /// <summary>
    /// Implicitly numbered 0 to 2.
    /// </summary>
    Bit,
    BitBlock,
    Numeric,
    // Used by the project runtime (109).
    Simple = 3,
  }
}

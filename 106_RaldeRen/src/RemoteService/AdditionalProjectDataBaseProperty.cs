namespace RaldeRen.RemoteService
{
  public enum AdditionalProjectDataBaseProperty
  {
    /// <summary>
    /// Only the first member is numbered explicitly, and the rest follow in order.
    /// </summary>
    DomainLicenseProvided = 0,
    DefaultFileFormat,
    SortMode,
    // Used by the MDB project runtime (110).
    LicenseIsUserMgtLicensed
  }
}

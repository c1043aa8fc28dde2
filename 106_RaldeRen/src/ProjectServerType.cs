namespace RaldeRen
{
  /// <summary>
  /// Mdb is 0 and Tortabex is 1, by implicit numbering.
  /// </summary>
  public enum ProjectServerType
  {
    Mdb,
    Tortabex
  };
}

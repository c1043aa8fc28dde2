namespace RaldeRen.Runtime.Database
{
  /// <summary>
  /// A PRAGMA setting with its accepted value.
  /// </summary>
  public class PropItem
  {
    public PropNames PropName { get; set; }

    public object Value { get; set; }
  }
}

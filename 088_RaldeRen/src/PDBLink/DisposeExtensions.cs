namespace RaldeRen.PDBLink
{
  using System;

  /// <summary>
  /// Extensions method for disposing references and check them whether they are not null
  /// </summary>
  public static class DisposeExtensions
  {
    /// <summary>
    ///  Checks if the parameter is not null and is a reference of IDisposable. Then
    ///  this methods cast the parameter to IDisposable and calls the method dispose  if
    ///  it was successfully casted. The purpose of this
    ///  method is to prevent usage of the nested style "if (ref != null) { ref.Dispose }"
    ///  of dispose checks.
    /// </summary>
    /// <typeparam name="T">Parameter object type.</typeparam>
    /// <param name="obj">Reference to check if its not null and is IDisposable type .</param>
    public static void TryDispose<T>(this T obj) where T : class
    {
      (obj as IDisposable)?.Dispose();
    }
  }
}

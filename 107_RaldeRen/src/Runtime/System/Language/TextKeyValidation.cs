namespace RaldeRen.Runtime.System.Language
{
  public enum TextKeyValidation
  {
    /// <summary>
    /// All fine.
    /// </summary>
    Valid = 0,
    /// <summary>
    /// Skeleton validation is always performed. This result occurs when the text string corresponding to the key
    /// does not contain valid keys.
    /// </summary>
    InvalidKey = 1,
    /// <summary>
    /// Scripts are not validated, thus no exception will be thrown when the string is null or empty and the user
    /// tries to get a scripts' parameter. We'll return this.
    /// </summary>
    NoText = 2,
  }
}

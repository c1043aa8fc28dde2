namespace RaldeRen.Runtime
{
  /// <summary>
  /// Bit checks on a raw ushort quality. Bits 6 and 7 carry the main quality, 0xC0 is Good and 0x40
  /// is Uncertain.
  /// </summary>
  public static class DataQualityExtensions
  {
    /// <summary>
    ///   Returns <code>true</code> if the <see cref="MainQuality"/> of the <see cref="DataQuality"/> bits has the value
    ///   <see cref="MainQuality.Good"/>.
    /// </summary>
    /// <param name="qualityValue">The <see cref="ushort"/> value which represents a <see cref="DataQuality"/></param>
    /// <returns></returns>
    public static bool IsGood(this ushort qualityValue)
    {
      // This is a masked comparison, like the checks below. A Good value with limit or
      // substatus bits, such as 193, returns true.
      return (qualityValue & 192) == 192;
    }
    /// <summary>
    /// Returns <code>true</code> if the <see cref="MainQuality"/> of the <see cref="DataQuality"/> bits has the value
    /// <see cref="MainQuality.Uncertain"/>.
    /// </summary>
    public static bool IsUncertain(this ushort qualityValue)
    {
      return (qualityValue & 192) == 64;
    }
    /// <summary>
    /// Returns <code>true</code> if the <see cref="MainQuality"/> of the <see cref="DataQuality"/> bits has the value
    /// <see cref="MainQuality.Bad"/>.
    /// </summary>
    public static bool IsBad(this ushort qualityValue)
    {
      // A mask result of 128 is neither Bad nor Uncertain here, and IsGood rejects it as well.
      return (qualityValue & 192) == 0;
    }
  }
}

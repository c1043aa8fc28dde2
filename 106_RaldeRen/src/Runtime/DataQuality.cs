using System;

namespace RaldeRen.Runtime
{
  /// <summary>
  /// Represents a data quality like a variable quality.
  /// </summary>
  public class DataQuality
  {
    /// <summary>
    ///   Creates a <see cref="DataQuality" /> with <see cref="Quality.Good" /> value.
    /// </summary>
    public static DataQuality Good => new DataQuality(Quality.Good);

    /// <summary>
    ///   Creates a <see cref="DataQuality" /> with <see cref="Quality.Uncertain" /> value.
    /// </summary>
    public static DataQuality Uncertain => new DataQuality(Quality.Uncertain);

    /// <summary>
    ///   Creates a <see cref="DataQuality" /> with <see cref="Quality.Bad" /> value.
    /// </summary>
    public static DataQuality Bad => new DataQuality(Quality.Bad);

    /// <summary>
    /// Gets <code>true</code> if the <see cref="Value" /> has the <see cref="MainQuality.Good" /> value.
    /// </summary>
    public bool IsGood => Main == MainQuality.Good;

    /// <summary>
    /// Gets <code>true</code> if the <see cref="Value" /> has the <see cref="MainQuality.Uncertain" /> value.
    /// </summary>
    public bool IsUncertain => Main == MainQuality.Uncertain;

    /// <summary>
    /// Gets <code>true</code> if the <see cref="Value" /> has the <see cref="MainQuality.Bad" /> value.
    /// </summary>
    public bool IsBad => Main == MainQuality.Bad;


    /// <summary>
    /// The default quality is Uncertain, not Good.
    /// </summary>
    internal DataQuality() : this(Quality.Uncertain)
    {
    }

    /// <summary>
    /// Creates a <see cref="DataQuality" /> based on the passed <see cref="ushort"/> value.
    /// The lower two bits are taken as the <see cref="LimitQuality"/>.
    /// </summary>
    /// <param name="qualityValue">A raw quality value</param>
    public DataQuality(ushort qualityValue)
      : this((Quality) (qualityValue & 252), (LimitQuality) (ushort) (qualityValue & 3))
    {
    }

    /// <summary>
    /// Creates a <see cref="DataQuality" /> based on the passed <see cref="Quality"/> value and the optional
    /// <see cref="LimitQuality"/> value.
    /// </summary>
    /// <param name="qualityValue">A quality value</param>
    /// <param name="limit">A limit bits value</param>
    public DataQuality(Quality qualityValue, LimitQuality limit = LimitQuality.Ok)
    {
      // Value may still hold the limit bits when a Quality that includes them is passed. The
      // ushort constructor strips them.
      Value = qualityValue;
      Limit = limit;
    }

    /// <summary>
    ///   The limit quality
    /// </summary>
    public LimitQuality Limit { get; }

    /// <summary>
    ///   The quality valuue
    /// </summary>
    public Quality Value { get; }

    /// <summary>
    ///   The main quality
    /// </summary>
    public MainQuality Main => (MainQuality) ((ushort) (((int) Value & 192) >> 6));

    /// <summary>
    /// Explicit conversion, because it splits the raw bits into Quality and Limit.
    /// </summary>
    public static explicit operator DataQuality(ushort value)
    {
      return new DataQuality(value);
    }

    public static implicit operator DataQuality(Quality value)
    {
      return new DataQuality(value);
    }

    /// <summary>
    /// Only Value is converted back. Limit bits kept separately are lost, for example raw 0xC1
    /// becomes 0xC0.
    /// </summary>
    public static implicit operator ushort(DataQuality dq)
    {
      // Convert.ToUInt16 throws OverflowException if the Quality value is above 65535.
      return Convert.ToUInt16(dq.Value);
    }

    public static implicit operator Quality(DataQuality dq)
    {
      return dq.Value;
    }

    /// <summary>
    /// Equality compares Value only, so qualities that differ only in Limit are equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      var dq = obj as DataQuality;
      if (dq != null)
      {
        return (dq.Value == Value);
      }

      return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      // Matches Equals by hashing Value only.
      return Value.GetHashCode();
    }

    public override string ToString()
    {
      // For example Bad (0) with Limit Ok, when Ok is 0, prints only the main quality.
      if ((ushort) Main << 6 == (ushort) Limit)
      {
        return $"DataQuality:{Main}";
      }

      return $"DataQuality:{Main}({Value}) Limit:{Limit}";
    }
  }
}

/*
 * Exception for package read failures; LPK throws it when an archive lacks exactly one .manifest
 * file.
 */
using System;
using System.Runtime.Serialization;

namespace DrameTro
{
  [Serializable]
  public class PackageReadException : Exception
  {
    public PackageReadException()
      : base()
    {
    }

    public PackageReadException(string message)
      : base(message)
    {
    }

    public PackageReadException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Together with [Serializable], this constructor lets the exception be serialized.
    /// </summary>
    protected PackageReadException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}

/*
 * Signals that a package or its manifest cannot be read; OpenPackage throws it when the archive
 * does not hold exactly one manifest.
 */
using System;
using System.Runtime.Serialization;

namespace Lanrovel.Implementations.Packages.Model
{
    /// <summary>
    /// A manifest or package file could not be read.
    /// </summary>
    [Serializable]
    public class PackageReadException : Exception
    {
        public PackageReadException()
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
        /// This constructor restores the exception from serialized data, as [Serializable]
        /// requires.
        /// </summary>
        protected PackageReadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// Exception used when a specific package repository exists already.
  /// </summary>
  [Serializable]
  public sealed class RepositoryExistsException : Exception
  {
    /// <summary>
    /// Initializes a new instance of the RepositoryExistsException class.
    /// </summary>
    public RepositoryExistsException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the RepositoryExistsException class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public RepositoryExistsException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the RepositoryExistsException class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public RepositoryExistsException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the RepositoryExistsException class with serialized data.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    RepositoryExistsException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// Gets or sets the repository folder.
    /// </summary>
    /// <value>The repository folder.</value>
    public DirectoryInfo RepositoryFolder
    {
      // Settable after construction because none of the constructors take the folder; throwers
      // assign it before raising.
      get;
      set;
    }

    /// <summary>
    /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with information about the exception.
    /// </summary>
    /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    /// <exception cref="T:System.ArgumentNullException">The <paramref name="info"/> parameter is a null reference (Nothing in Visual Basic). </exception>
    /// <PermissionSet>
    ///   <IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" PathDiscovery="*AllFiles*"/>
    ///   <IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="SerializationFormatter"/>
    /// </PermissionSet>
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Checked before calling the base method so the argument name in the exception refers to
      // this override.
      if (info == null)
        throw new ArgumentNullException("info");

      // Base data must be written first so message, inner exception and stack trace survive
      // serialization.
      base.GetObjectData(info, context);

      // Adds the folder under this key; the private serialization constructor does not read it
      // back, so after deserialization RepositoryFolder is null.
      info.AddValue("RepositoryFolder", this.RepositoryFolder);
    }
  }
}

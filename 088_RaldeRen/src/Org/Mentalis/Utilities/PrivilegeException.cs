namespace Org.Mentalis.Utilities
{
  using System;

  /// <summary>
  /// Exception that indicates a privilege problem.
  /// </summary>
  public class PrivilegeException : System.Exception
  {
    #region Constructors
    /// <summary>
    /// Creates a new <see cref="PrivilegeException"/> instance.
    /// </summary>
    public PrivilegeException() : base()
    {
    }

    /// <summary>
    /// Creates a new <see cref="PrivilegeException"/> instance.
    /// </summary>
    public PrivilegeException(string message) : base(message)
    {

    }
    #endregion
  }
}

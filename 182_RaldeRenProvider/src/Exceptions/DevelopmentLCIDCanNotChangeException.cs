using System;

namespace RaldeRen.Provider.Exceptions
{
    /// <summary>
    /// Thrown when a language change would change the project's development language.
    /// </summary>
    public class DevelopmentLCIDCanNotChangeException : Exception
    {
        public DevelopmentLCIDCanNotChangeException(string message) : base(message)
        {
        }
    }
}

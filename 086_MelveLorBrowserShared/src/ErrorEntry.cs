using System;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Serializable so errors can be passed out of a plug-in; the message is fixed once the entry
    /// is constructed.
    /// </summary>
    [Serializable]
    public class ErrorEntry
    {
        /// <summary>
        /// Error message.
        /// </summary>
        private string _sMessage;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sMessage">Error message.</param>
        public ErrorEntry(string sMessage)
        {
            // Null is accepted and is returned as-is by Message.
            _sMessage = sMessage;
        }

        /// <summary>
        /// The error message.
        /// Retrieve the textual representation of the object.
        /// </summary>
        public string Message
        {
            get
            {
                return _sMessage;
            }
        }
    }
}

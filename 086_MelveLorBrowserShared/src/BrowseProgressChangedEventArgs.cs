using System;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Serializable progress payload. Percent goes to the base class, and the base UserState is
    /// always null.
    /// </summary>
    [Serializable]
    public class BrowseProgressChangedEventArgs : System.ComponentModel.ProgressChangedEventArgs
    {

        /// <summary>
        /// User defined text displayed in progress bar.
        /// </summary>
        private string _sMessage;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="iPercent"></param>
        /// <param name="sMessage"></param>
        public BrowseProgressChangedEventArgs(int iPercent, string sMessage)
            : base(iPercent, null)
        {
            // Null is stored as given; readers should expect a null message.
            _sMessage = sMessage;
        }

        /// <summary>
        /// Message displayed in winbox icon.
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

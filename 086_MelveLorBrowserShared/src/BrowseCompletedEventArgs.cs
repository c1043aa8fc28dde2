/*
 * Carries an asynchronous browse's branch tree to completion handlers, beside the base class's
 * error, cancellation flag and caller state.
 */
using System;

namespace MelveLor.Browser.Shared
{
    [Serializable]
    public class BrowseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private IBranch _result;

        public BrowseCompletedEventArgs(IBranch result, Exception e, bool canceled, Object state)
            : base(e, canceled, state)
        {
            _result = result;
        }

        /// <summary>
        /// Returns the constructor's value, whatever the error or cancel state.
        /// </summary>
        public IBranch Result
        {
            get { return _result; }
        }
    }
}

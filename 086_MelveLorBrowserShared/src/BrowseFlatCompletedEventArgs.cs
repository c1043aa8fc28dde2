/*
 * Carries a flat browse's item list to completion handlers, beside the base class's error,
 * cancellation flag and caller state.
 */
using System;

namespace MelveLor.Browser.Shared
{
    [Serializable]
    public class BrowseFlatCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private ItemInfo[] _result;

        public BrowseFlatCompletedEventArgs(ItemInfo[] result, Exception e, bool canceled, Object state)
            : base(e, canceled, state)
        {
            _result = result;
        }

        /// <summary>
        /// Returns the constructor's array, whatever the error or cancel state.
        /// </summary>
        public ItemInfo[] Result
        {
            get { return _result; }
        }
    }
}

/*
 * An exception type whose constructors pass an optional message and inner exception straight to
 * System.Exception.
 */
using System;

namespace GarbeMex.Base.Exceptions
{
    public class DuplicateItemIdException : Exception
    {
        public DuplicateItemIdException()
        {

        }

        public DuplicateItemIdException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Keeps the wrapped exception as InnerException for later inspection.
        /// </summary>
        public DuplicateItemIdException(string message, Exception inner)
            : base(message, inner)
        {

        }
    }
}

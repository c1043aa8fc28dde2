/*
 * Adds no members of its own; its three constructors pass nothing, a message, or a message with
 * the causing exception on to Exception.
 */
using System;

namespace RaldeRen.OPCUA.Brw.Exceptions
{
    /// <summary>
    /// Signals that two items share one identifier.
    /// </summary>
    public class DuplicateItemIdException : Exception
    {
        public DuplicateItemIdException()
        {
        }

        public DuplicateItemIdException(string message)
            : base(message)
        {
        }

        public DuplicateItemIdException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}

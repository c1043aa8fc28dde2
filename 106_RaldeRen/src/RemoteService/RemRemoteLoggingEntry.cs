/*
 * Extends a logging entry with the names of the user and machine it came from, each with its own
 * Order attribute.
 */
using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    /// <summary>
    ///  Represents the remoting class RemRemoteLoggingEntry.
    /// </summary>
    public class RemRemoteLoggingEntry : RemLoggingEntry
    {
        [Order(0)]
        public string UserName
        {
            get;
            set;
        }

        [Order(1)]
        public string MachineName
        {
            get;
            set;
        }

    }
}

/*
 * A plain exception type that adds no fields of its own and provides the usual constructors for no
 * message, a message, or a message with an inner cause.
 */
namespace RaldeRen.Communication.NetCommand;

public class NetCommandsServerDisconnectException : Exception
{
    public NetCommandsServerDisconnectException()
    {
    }

    public NetCommandsServerDisconnectException(string message) : base(message)
    {
    }

    /// <summary>
    /// A null innerException is allowed and leaves InnerException null.
    /// </summary>
    public NetCommandsServerDisconnectException(string message, Exception? innerException) : 
        base(message, innerException)
    {
    }

    public NetCommandsServerDisconnectException(System.Runtime.Serialization.SerializationInfo info, 
        System.Runtime.Serialization.StreamingContext context)
    {
    }
}

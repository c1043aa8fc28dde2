/*
 * Core command contracts. An INetCommand carries a header, a serializer and data bytes, and can
 * build an error response. The async interfaces hold a request's id and command and accept its
 * response, progress or error. IAsyncNetCommandClient offers the Begin/End pattern for sending.
 */
using System;

namespace RaldeRen.Communication.NetCommand;

public interface ISystemCommand
{
    bool IsErrorResponse
    {
        get;
    }

    bool IsPing
    {
        get;
    }
}

public interface INetCommand
{
    Commands.INetCommandHeader Header { get; }

    Commands.NetCommandSerializer Serializer { get; }

    byte[] Serialize();

    byte[] DataBytes { get; }

    INetCommand CreateErrorResponse(uint version, uint errorCode, string errorMessage);
}

public interface IAsyncNetCommand<TCmd>
{
    uint RequestId { get; }
    TCmd Command { get; }
    void SetResponse(NetCommandBase<TCmd> responseCommand);
    void SetErrorResponse(Exception ex);
}

interface IAsyncNetCommandProgress<TCmd>
{
    void SetProgress(NetCommandBase<TCmd> responseCommand);
}

public interface IAsyncNetCommandClient
{
    IAsyncResult BeginSendNetCommand(ClientInfo recipient, INetCommand eventCommand, AsyncCallback callback, object? state);
    INetCommand EndSendNetCommand(IAsyncResult result);
}

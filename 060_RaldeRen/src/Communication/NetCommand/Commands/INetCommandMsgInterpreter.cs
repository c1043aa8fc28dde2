/*
 * Contracts for error responses that convert to exceptions, and for generic commands whose
 * parameters are read by index or type and which build their own responses.
 */
namespace RaldeRen.Communication.NetCommand.Commands;

public interface IErrorResponseCommand
{
    string ErrorMessage { get; }
    System.Exception ToException();
}

public interface INetCommandGeneric : INetCommand
{
    object[] Parameters { get; }
    System.Type[] ParameterTypes { get; }

    object GetParameter(int index);
    T GetTypedParameter<T>(int parameterIndex);
    T GetReturnValue<T>();

    INetCommandGeneric CreateResponse(params object[] returnValues);
    INetCommandGeneric CreateVoidResponse();
}

/*
 * A transport endpoint that is started and stopped by explicit calls.
 */
namespace RaldeRen.Communication;

public interface ITransportChannelEndpoint
{
    void Start();

    void Stop();
}

/*
 * The same start and stop requests as IRuntimeControl, with the requesting ClientInfo passed
 * explicitly.
 */
using RaldeRen.Communication;

namespace RaldeRen.RuntimeManagement;

public interface IRuntimeControlExecution
{
    bool InitiateStartBy(ClientInfo client, ProjectShutdownMode mode);

    bool InitiateStopBy(ClientInfo client, bool forceShutdown);
}

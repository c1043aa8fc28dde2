/*
 * Outcomes of unregistering a project: Succeeded is 0, NotRegistered 1 and IsLoadedError 2.
 */
namespace RaldeRen.RuntimeManagement;

public enum UnregisterProjectSuccess
{
    Succeeded = 0,

    NotRegistered,

    IsLoadedError
}

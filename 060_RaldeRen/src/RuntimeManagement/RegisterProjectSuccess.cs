/*
 * Registration outcomes in which only Succeeded is pinned to 0; the others follow in order, ending
 * with Unregistered at 10.
 */
namespace RaldeRen.RuntimeManagement;

public enum RegisterProjectSuccess
{
    Succeeded = 0,

    RegistrationChanged,

    AlreadyRegistered,

    IsLoadedError,

    ProjectDoesNotExist,

    NeedVersionToRegister,

    Failed,

    ProjectRestartRequired,

    Overwritten,
    Unchanged_PreferdValuesNotChanged,
    Unregistered,
}

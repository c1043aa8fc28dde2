/*
 * Callback contract that receives the project settings whenever a project registration is added,
 * changed or removed.
 */
namespace RaldeRen.RuntimeManagement
{
    #pragma warning disable CS0612 // Typ oder Element ist veraltet
    public interface IProjectRegistrationCallbacks
#pragma warning restore CS0612 // Typ oder Element ist veraltet
    {
        void OnRegistrationChanged(RegisteredProjectSettings projectSettings);
        void OnRegistrationAdded(RegisteredProjectSettings projectSettings);
        void OnRegistrationRemoved(RegisteredProjectSettings projectSettings);
    }
}

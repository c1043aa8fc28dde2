/*
 * Contract for one component of a load mapping file. It points to its parent process by PID and to
 * other parents through its relationship registrations.
 */
namespace FAST.UI.Interfaces
{
    //Class representing load mapping file components (structure inside *.LMH file)
    public interface ILMHComponent
    {
        byte Active { get; set; }
        /// <summary>
        /// Typed as object, so callers must check the runtime type before use.
        /// </summary>
        object CommunicationPath { get; set; }
        decimal ComponentType { get; set; }
        string InstanceID { get; set; }
        string InstancePath { get; set; }
        byte Layer { get; set; }
        string Name { get; set; }
        ushort ParentProcessPID { get; set; }
        string RegistrationTime { get; set; }
        LMH.LMHComponentRelationship[] RelationshipRegistrations { get; set; }
    }
}

namespace FAST.UI.Interfaces
{
    //Class representing load mapping file process (structure inside *.LMH file)
    public interface ILMHProcess
    {
        string Name { get; set; }
        /// <summary>
        /// ushort, matching ParentProcessPID on components.
        /// </summary>
        ushort PID { get; set; }
        string RegistrationTime { get; set; }
    }
}

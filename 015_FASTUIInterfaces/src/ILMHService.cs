namespace FAST.UI.Interfaces
{
    //Class representing load mapping file services (structure inside *.LMH file)
    public interface ILMHService
    {
        /// <summary>
        /// RegistrationTime is text, not a DateTime.
        /// </summary>
        string Name { get; set; }
        string RegistrationTime { get; set; }
        byte ServiceId { get; set; }
        byte Version { get; set; }
    }
}

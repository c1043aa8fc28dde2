namespace FAST.UI.Interfaces
{
    //Class representing load mapping services (structure inside *.LMH file)
    public interface ILMHComponentServiceRegistrationsService
    {
        /// <summary>
        /// ServiceId is a byte, so it lies in the range 0 to 255.
        /// </summary>
        string Name { get; set; }
        byte ServiceId { get; set; }
    }
}

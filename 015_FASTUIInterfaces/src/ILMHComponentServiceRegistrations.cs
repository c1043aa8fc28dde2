namespace FAST.UI.Interfaces
{
    //Class representing load mapping services (structure inside *.LMH file)
    public interface ILMHComponentServiceRegistrations
    {
        /// <summary>
        /// A single service entry, not a list.
        /// </summary>
        LMH.LMHComponentServiceRegistrationsService Service { get; set; }
    }
}

namespace FAST.UI.Interfaces
{
    //Class representing load mapping file communication view information (structure inside *.LMH file)
    public interface ILMHCommunicationView
    {
        /// <summary>
        /// Holds one root component, and its children nest below it.
        /// </summary>
        LMH.LMHCommunicationViewComponent Component { get; set; }
    }
}

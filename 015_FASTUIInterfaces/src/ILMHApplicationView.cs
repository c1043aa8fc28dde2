namespace FAST.UI.Interfaces
{
    //Class representing load mapping file application view information (structure inside *.LMH file)
    public interface ILMHApplicationView
    {
        /// <summary>
        /// Holds one root component, and its children nest below it.
        /// </summary>
        LMH.LMHApplicationViewComponent Component { get; set; }
    }
}

namespace FAST.UI.Interfaces
{
    //Class representing load mapping file communication view component (structure inside *.LMH file)
    public interface ILMHCommunicationViewComponent
    {
        /// <summary>
        /// Recursive like the application view component, so walking the tree needs recursion.
        /// </summary>
        LMH.LMHCommunicationViewComponent[] Component { get; set; }
        string InstanceID { get; set; }
        string Name { get; set; }
    }
}

namespace FAST.UI.Interfaces
{
    //Class representing load mapping file description information (structure inside *.LMH file)
    public interface ILMHDescriptionInformationModification
    {
        /// <summary>
        /// Modification time and its text.
        /// </summary>
        System.DateTime DateTime { get; set; }
        string Value { get; set; }
    }
}

namespace FAST.UI.Interfaces
{
    //Class representing load event file description information - modification (structure inside *.LEM file)
    public interface ILEMDescriptionInformationModification
    {
        /// <summary>
        /// Modification time and its text value.
        /// </summary>
        System.DateTime DateTime { get; set; }
        string Value { get; set; }
    }
}

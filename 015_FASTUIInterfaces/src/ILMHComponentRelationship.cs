namespace FAST.UI.Interfaces
{
    //Class representing load mapping file component relationship registrations (structure inside *.LMH file)
    public interface ILMHComponentRelationship
    {
        /// <summary>
        /// Relationship to a parent component, found by ParentID.
        /// </summary>
        string Name { get; set; }
        string ParentID { get; set; }
        byte RelationshipId { get; set; }
    }
}

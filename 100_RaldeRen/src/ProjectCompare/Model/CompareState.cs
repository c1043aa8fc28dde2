namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Enumerates the possible states that a compare object can have during comparison.
    /// </summary>
    public enum CompareState
	{
		/// <summary>
		/// Comparison has not yet been made
		/// </summary>
		None = 0,
		
		/// <summary>
		/// The compare objects are identical
		/// </summary>
		Identical = 1,

        /// <summary>
        /// The compare objects are different
        /// </summary>
        Different = 2,

		/// <summary>
		/// The compare object is contained in left, but not in right
		/// </summary>
		LeftOnly = 3,

		/// <summary>
		/// The compare object is contained in right, but not in left
		/// </summary>
		RightOnly = 4,

		/// <summary>
		/// The compare object has been deleted
		/// </summary>
		Deleted = 5
    }
}

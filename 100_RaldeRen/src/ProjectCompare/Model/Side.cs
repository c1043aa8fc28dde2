namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Side to denote left and right parts of an compare object or compare result.
    /// </summary>
    public enum Side
    {
        /// <summary>
        /// Left is 0 and Right is 1, so a Side left at its default value means Left.
        /// </summary>
        Left,
        Right
    }
}

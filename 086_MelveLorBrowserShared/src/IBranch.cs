namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// A node of the browsed server address space.
    /// </summary>
    public interface IBranch
    {
        /// <summary>
        /// Name of the branch.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Child branches of this branch.
        /// </summary>
        IBranch[] Branches { get; }

        /// <summary>
        /// Items contained in this branch.
        /// </summary>
        ItemInfo[] Items { get; }
    }
}

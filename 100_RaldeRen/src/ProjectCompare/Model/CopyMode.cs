namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Mode to copy or move a node including all its subtree with all children nodes.
    /// </summary>
    public enum CopyMode
	{
		/// <summary>
		/// The user will be asked if he wants to keep all collection indexes stay like they are now
		/// </summary>
		Ask,

		/// <summary>
		/// Collection indexes stay like they are now ("KeepPositions")
		/// </summary>
		Auto
	}
}

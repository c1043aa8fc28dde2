namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// How the recipe system sorts its recipes (column SortMode, values 0 to 2).
    /// </summary>
    public enum SortMode
    {
        None = 0,
        Ascending = 1,
        Descending = 2,
    }
}

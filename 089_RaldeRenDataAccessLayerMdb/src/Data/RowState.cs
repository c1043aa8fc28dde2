/*
 * Lists the four row edit states; Unchanged is the default.
 */
namespace RaldeRen.DataAccessLayerMdb.Data
{
    public enum RowState
    {
        Unchanged = 0,
        Added = 1,
        Modified = 2,
        Deleted = 3
    }
}

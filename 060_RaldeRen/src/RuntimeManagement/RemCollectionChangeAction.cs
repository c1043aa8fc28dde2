/*
 * Kinds of change to a collection: Added is 0, Removed 1 and Updated 2.
 */
namespace RaldeRen.RuntimeManagement;

public enum RemCollectionChangeAction
{
    Added = 0,

    Removed = 1,

    Updated = 2
}

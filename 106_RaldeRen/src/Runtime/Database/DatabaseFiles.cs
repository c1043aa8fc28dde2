/*
 * Numbers the seven database file kinds 0 to 6; explicit values keep them stable if members are
 * reordered.
 */
namespace RaldeRen.Runtime.Database
{
    public enum DatabaseFiles
    {
        IndexFile = 0,
        TrendIndexFile = 1,
        RecipeFile = 2,
        UserManagerFile = 3,
        AlarmFile = 4,
        LoggingFile = 5,
        TrendArchiveFile = 6
    }
}

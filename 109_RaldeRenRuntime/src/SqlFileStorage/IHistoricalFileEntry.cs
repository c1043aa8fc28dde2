/*
 * An entry for a historical file: an id and note text.
 */
namespace RaldeRen.Runtime.SqlFileStorage
{
    public interface IHistoricalFileEntry
    {
        int HistoricalId { get; }
        string NoteText { get; }
    }
}

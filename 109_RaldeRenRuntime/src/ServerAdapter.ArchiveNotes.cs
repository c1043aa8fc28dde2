/*
 * Turns a client's note request into a storable note and hands it to the storage handler of the
 * named archive in the trend data recording. The timestamp is normalised first, so the handler
 * only ever receives a DateTimeOffset.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.TrendServer;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    public sealed partial class ServerAdapter
    {
        /// <summary>
        /// Adds a note at the x position (a timestamp) of the archive's file, through the archive's
        /// storage handler; -1 when the archive's storage keeps no notes.
        /// </summary>
        public Task<int> AddArchiveNoteAsync(RemClientInformation clientInfo, string strArchive, string strFile, object xStamp, string strNote)
        {
            // A DateTime becomes a DateTimeOffset with the local offset unless its Kind is Utc.
            // Any other value, such as a string, is converted with the invariant culture and then
            // handled the same way.
            var timestamp = xStamp switch
            {
                DateTimeOffset dateTimeOffset => dateTimeOffset,
                DateTime dateTime => new DateTimeOffset(dateTime),
                _ => new DateTimeOffset(Convert.ToDateTime(xStamp, System.Globalization.CultureInfo.InvariantCulture))
            };
            // A missing current user is stored as an empty name.
            return CallStorageHandlerFunction<ITrendDataRecording, IStorageHandler, int>(trendDataRecording, strArchive, nameof(AddArchiveNoteAsync),
                storageHandler => storageHandler is IHistoricalNotesStorageHandler notesHandler
                    ? notesHandler.AddNoteAsync(strFile, new StorableNote
                    {
                        UserName = clientInfo.CurrentUser ?? string.Empty,
                        MachineName = clientInfo.MachineName,
                        Timestamp = timestamp,
                        Text = strNote
                    })
                    : Task.FromResult(-1));
        }
    }
}

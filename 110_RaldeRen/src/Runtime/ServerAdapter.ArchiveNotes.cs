using System;
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Archive notes of an MDB project can only be added and read: the native trend server has no
    /// call to change or remove one.
    /// </summary>
    public partial class ServerAdapter
    {
        public Task<bool> RemoveArchiveNoteAsync(RemClientInformation clientInfo, string strArchive, string strFile, int noteId)
        {
            throw new NotSupportedException($"RemoveArchiveNote on archive '{strArchive}' is not supported by an MDB project.");
        }

        public Task<bool> ChangeArchiveNoteAsync(RemClientInformation clientInfo, string strArchive, string strFile, int noteId, string strNote)
        {
            throw new NotSupportedException($"ChangeArchiveNote on archive '{strArchive}' is not supported by an MDB project.");
        }
    }
}

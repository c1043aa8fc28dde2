/*
 * Declares a read logbook: its records, a checksum and the file-format version.
 */
using System.Collections.Generic;

namespace FAST.UI.Logbook.Contracts
{
    public interface ILogbook
    {
        uint Checksum { get; set; }
        IEnumerable<ILogbookItem> Items { get; }
        uint LogbookFileVersion { get; }
    }
}

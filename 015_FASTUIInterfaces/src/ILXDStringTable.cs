using System.Collections.Generic;
using LXD;

namespace FAST.UI.Interfaces
{
    //Class representing load specification file string table (structure inside *.LXD file)
    public interface ILXDStringTable
    {
        /// <summary>
        /// Entry holds the string table texts.
        /// </summary>
        LXD.LXDStringTablePreviewStrings PreviewStrings { get; set; }
        List<LXDStringTableEntry> Entry { get; set; }
    }
}

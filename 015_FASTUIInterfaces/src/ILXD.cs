/*
 * Contract for a whole load specification file: the string table, application, description and
 * device sections, plus the language and schema version.
 */
using LXD;

namespace FAST.UI.Interfaces
{
    //Full class representing complete load specification file (*.lxd)
    public interface ILXD
    {
        LXD.LXDStringTable StringTable { get; set; }
        LXD.LXDApplication Application { get; set; }
        LXD.LXDDescriptionInformation DescriptionInformation { get; set; }
        LXD.LXDDevice Device { get; set; }
        string Lang { get; set; }
        decimal SchemaVersion { get; set; }
    }
}

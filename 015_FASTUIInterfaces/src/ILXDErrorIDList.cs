/*
 * Shared contract for error ID lists: a culture plus the communication path and LDP and LXD file
 * names that SlaveMappingSlaveDevice also carries.
 */
using System.Globalization;

namespace FAST.UI.Interfaces
{
    public interface ILXDErrorIDList
    {
        CultureInfo CultureInfo { get; set; }
        string CommunicationPath { get; set; }
        string LdpFile { get; set; }
        string LxdFile { get; set; }

    } // interface

} // namespace

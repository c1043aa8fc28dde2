/*
 * Contract for a whole load mapping file: description and device info, arrays of components,
 * services and processes, the application and communication views, and the schema version and
 * language.
 */
using LMH;

namespace FAST.UI.Interfaces
{
    // Full class representing complete load mapping file (*.lmh)
    public interface ILMH
    {
        LMH.LMHDescriptionInformation DescriptionInformation { get; set; }
		LMH.LMHDeviceInfo DeviceInfo { get; set; }
        /// <summary>
        /// Arrays, unlike the lists used by the LEM and LXD contracts, so their length is fixed
        /// once assigned.
        /// </summary>
        LMH.LMHComponent[] Components { get; set; }
        LMH.LMHService[] Services { get; set; }
        LMH.LMHProcess[] Processes { get; set; }
        LMH.LMHApplicationView ApplicationView { get; set; }
        LMH.LMHCommunicationView CommunicationView { get; set; }
        decimal SchemaVersion { get; set; }
        string Lang { get; set; }
    }
}

/*
 * Flat, logic-free holders of what the project configuration view shows; their fields mirror
 * attributes of the XML model, such as a server's TypeOfDevice and a client's DeviceWidth and
 * DeviceHeight.
 */
namespace EASY.UI.PreCompatibilityCheck.ProjectConfiguration
{
    // What ProjectConfigurationViewModel shows of a loaded project configuration.

    public class DeviceInfo
    {
        public string TypeOfDevice { get; set; }
        public string DescriptionFileName { get; set; }
        public string RestrictionFileName { get; set; }
        public bool IsVisible { get; set; }
    }

    public class ServerInfo
    {
        public string Name { get; set; }
        public string ProjectTemplate { get; set; }
        public string ProjectType { get; set; }
        public string TypeOfDevice { get; set; }
    }

    public class ClientInfo
    {
        public string Name { get; set; }
        public string ServerName { get; set; }
        public string DisplayType { get; set; }
        public string UIType { get; set; }
        /// <summary>
        /// These ints stay 0 until set, like ClientSettings in the XML model.
        /// </summary>
        public int DeviceWidth { get; set; }
        public int DeviceHeight { get; set; }
    }
}

/*
 * Device identity in a load mapping file, with the GUID kept as a string.
 */
namespace FAST.UI.Interfaces
{
    public interface ILMHDeviceInfo
    {
		string Name { get; set; }
		string Application { get; set; }
		string DeviceGuid { get; set; }
    }
}

/*
 * Mutable holder pairing a name and numeric key with a string value.
 */
namespace RaldeRen.Oem;

public class DeviceInfoEntry
{
    public string Name { get; set; }
    public uint Key { get; set; }
    public string Value { get; set; }
}

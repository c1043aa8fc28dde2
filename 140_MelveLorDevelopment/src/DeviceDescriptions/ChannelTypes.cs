namespace MelveLor.Development.DeviceDescriptions
{
    /// <summary>
    /// The kind of channel a device description serves.
    /// </summary>
    public enum ChannelTypes
    {
        Device
    }
}

namespace MelveLor.Development
{
    /// <summary>
    /// The channel (connection to a device) whose variables a browser shows; the studio hands it in.
    /// </summary>
    public interface IChannelInfo
    {
        string Name { get; }
    }
}

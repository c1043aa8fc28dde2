/*
 * Enumerates channel kinds; None, the zero value, is the default.
 */
namespace MelveLor.Runtime.Configurator
{
    enum ChannelTypes
    {
        None,
        Driver,
        NETDriver,
        OPC,
        OPCUA,
    }
}

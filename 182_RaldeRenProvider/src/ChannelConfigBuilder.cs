using System;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Builds a channel's configuration from the development part of its driver. The driver's
    /// development assemblies (the driver SDK's configuration parameters) are not in the tree, so
    /// this is not written yet: it is not supported.
    /// </summary>
    public static class ChannelConfigBuilder
    {
        public static RaldeRenDriverChannelConfig BuildRaldeRenDriverChannelConfig(string developmentPath)
        {
            throw new NotSupportedException("BuildRaldeRenDriverChannelConfig: the driver's development configuration of '" + developmentPath + "' is not read yet");
        }
    }
}

using System;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// Generic shortcuts over CreateServiceUri. Without an explicit version, the major and minor
    /// version of T's assembly are used.
    /// </summary>
    public static class ServiceUri
    {
        public static Uri Create<T>()
        {
            return typeof(T).CreateServiceUri();
        }

        public static Uri Create<T>(Version version)
        {
            return typeof(T).CreateServiceUri(version);
        }

        public static Uri Create<T>(Guid key)
        {
            return typeof(T).CreateServiceUri(key);
        }

        public static Uri Create<T>(string name)
        {
            // A null name falls back to the unnamed address instead of producing an empty host
            // segment.
            if (name is null)
                return Create<T>();
            return typeof(T).CreateServiceUri(name);
        }

        public static Uri Create<T>(Guid key, Version version)
        {
            return typeof(T).CreateServiceUri(key, version);
        }
    }
}

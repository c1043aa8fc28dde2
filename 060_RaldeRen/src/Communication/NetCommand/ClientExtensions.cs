/*
 * Builds service URIs from a type's simple name, an optional Guid key or name, and the major and
 * minor parts of a version, which defaults to the version of the type's own assembly. The channel
 * helpers get their URI through ServiceUri.Create, which calls back into these builders, and pass
 * it to ChannelClient.CreateChannel or GetChannel. Only major and minor go into a URI, so
 * assemblies that differ in build or revision produce the same address.
 */
using System;
using System.ComponentModel;


namespace RaldeRen.Communication.NetCommand
{
    public static class ClientExtensions
    {
        /// <summary>
        /// These formats are public and writable, so changing one changes every URI built after
        /// that; in this one {0} is the type name, {1} the major and {2} the minor version.
        /// </summary>
        public static string ServiceUriFormat = "service://{0}/{1}.{2}";
        public static string UniqueServiceUriFormat = "service://{0}/{1}/{2}.{3}";
        public static string UniqueNamedServiceUriFormat = "service://{0}/{1}/{2}/{3}.{4}";

        public static Uri CreateServiceUri(this Type serviceType)
        {
            return CreateServiceUri(serviceType, serviceType.Assembly.GetName().Version);
        }

        public static Uri CreateServiceUri(this Type serviceType, Version version)
        {
            return new Uri(string.Format(ServiceUriFormat, serviceType.Name, version.Major, version.Minor));
        }

        public static Uri CreateServiceUri(this Type serviceType, Guid key)
        {
            return CreateServiceUri(serviceType, key, serviceType.Assembly.GetName().Version);
        }

        public static Uri CreateServiceUri(this Type serviceType, string name)
        {
            var version = serviceType.Assembly.GetName().Version;
            return new Uri(string.Format(UniqueServiceUriFormat,
                                         name,
                                         serviceType.Name,
                                         version.Major,
                                         version.Minor));
        }

        public static Uri CreateServiceUri(this Type serviceType, Guid key, string name)
        {
            var version = serviceType.Assembly.GetName().Version;
            return new Uri(string.Format(UniqueNamedServiceUriFormat,
                                         key,
                                         name,
                                         serviceType.Name,
                                         version.Major,
                                         version.Minor));
        }

        public static Uri CreateServiceUri(this Type serviceType, Guid key, Version version)
        {
            return new Uri(string.Format(UniqueServiceUriFormat, key, serviceType.Name, version.Major, version.Minor));
        }

        public static OwnerChannelConnection CreateChannel<T>(this ChannelClient client)
        {
            return client.CreateChannel(ServiceUri.Create<T>());
        }

        public static OwnerChannelConnection CreateUniqueChannel<T>(this ChannelClient client)
        {
            // The key is the client's own Id, so each client addresses its own instance of service
            // T.
            return client.CreateChannel(ServiceUri.Create<T>(client.ClientInfo.Id));
        }

        public static OwnerChannelConnection CreateUniqueChannel<T>(this ChannelClient client, Guid guid)
        {
            return client.CreateChannel(ServiceUri.Create<T>(guid));
        }

        [Obsolete()]
        [Browsable(false)]
        public static OwnerChannelConnection CreateUnicChannel<T>(this ChannelClient client)
        {
            return CreateUniqueChannel<T>(client);
        }

        public static ChannelConnection GetUniqueChannel<T>(this ChannelClient client, Guid key)
        {
            // This looks up an existing channel with GetChannel instead of creating one, and
            // returns a plain ChannelConnection rather than an owner connection.
            return client.GetChannel(ServiceUri.Create<T>(key));
        }

        [Obsolete()]
        [Browsable(false)]
        public static ChannelConnection GetUnicChannel<T>(this ChannelClient client, Guid key)
        {
            return GetUniqueChannel<T>(client, key);
        }
    }
}

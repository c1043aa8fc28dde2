/*
 * Attribute for interfaces that keeps an address, a name, a binding type and a service name as
 * given.
 */
namespace Lanrovel.Engineering.ServiceHosting
{
    using System;

    /// <summary>
    /// Names the endpoint under which a service interface is hosted between processes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ServiceConnectionAttribute : Attribute
    {
        /// <summary>
        /// Arguments are stored without checks, so null or empty values reach the properties
        /// unchanged; the private setters keep them fixed after construction.
        /// </summary>
        public ServiceConnectionAttribute(string address, string name, Type bindingType, string serviceName)
        {
            Address = address;
            Name = name;
            BindingType = bindingType;
            ServiceName = serviceName;
        }

        public string Address { get; private set; }

        public string Name { get; private set; }

        public Type BindingType { get; private set; }

        public string ServiceName { get; private set; }
    }
}

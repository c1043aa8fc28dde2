/*
 * Builds proxies that reach a service's members by name. Both the sync and the async base types
 * resolve to the open StringBasedProxy generic. CreateProxy then instantiates the built base type
 * with the command map and the interface list.
 */
using System;
using RaldeRen.Communication.NetCommands.Builder;

namespace RaldeRen.NetCommands.Builder
{
    public class StringBasedProxyBuilder<TService> : StringBasedProxyBuilder
    {
        public StringBasedProxyBuilder()
            : base(typeof(TService))
        { }
    }

    public class StringBasedProxyBuilder : BuilderBase
    {
        protected override Type SyncUnconstructedBaseType
        {
            get { return typeof(StringBasedProxy<,,>); }
        }

        protected override Type AsyncUnconstructedBaseType
        {
            get { return typeof(StringBasedProxy<,,>); }
        }

        protected override Type StreamUnconstructedBaseType
        {
            get;
        }

        public StringBasedProxyBuilder(Type serviceType)
            : base(serviceType, false)
        { }

        public IStringBasedProxy CreateProxy()
        {
            // The two arguments match StringBasedProxy's constructor, which takes a CommandMap and
            // a sequence of interface types, so Activator selects that constructor.
            return (IStringBasedProxy)Activator.CreateInstance(this.BaseType, this.commandMap, this.Interfaces);
        }
    }
}

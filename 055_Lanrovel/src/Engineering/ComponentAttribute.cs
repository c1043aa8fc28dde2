using System;

namespace Lanrovel.Engineering
{
    /// <summary>
    /// An attribute for Components (classes that implements services ).
    /// Use this attribute to pass options to the SystemManager.
    /// The class that is marked with this attribute will be registerd as an service
    /// in the SystemManger.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ComponentAttribute : Attribute
    {
        /// <summary>
        /// The lifetime
        /// </summary>
        private readonly LifetimeType lifetime;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentAttribute" /> class.
        /// </summary>
        public ComponentAttribute()
        {
            // Without an explicit lifetime, a component is registered with LifetimeType.Static.
            lifetime = LifetimeType.Static;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentAttribute" /> class.
        /// </summary>
        /// <param name="lifetime">The lifetime</param>
        public ComponentAttribute(LifetimeType lifetime)
        {
            // Any LifetimeType passed here is stored as is and read back by the SystemManager
            // through Lifetime.
            this.lifetime = lifetime;
        }

        /// <summary>
        /// Gets the lifetime of the service.
        /// </summary>
        public LifetimeType Lifetime
        {
            get { return lifetime; }
        }
    }
}

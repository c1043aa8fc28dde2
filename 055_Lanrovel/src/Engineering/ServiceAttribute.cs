using System;

namespace Lanrovel.Engineering
{
    /// <summary>
    /// An attribute for Services (Interfaces that are marked as (micro) service).
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ServiceAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceAttribute" /> class.
        /// </summary>
        public ServiceAttribute()
        {
        }
    }
}

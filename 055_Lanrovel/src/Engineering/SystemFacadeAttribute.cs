using System;

namespace Lanrovel.Engineering
{
    /// <summary>
    /// An attribute for SystemFacade (Interfaces that are marked as a System facade).
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class SystemFacadeAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemFacadeAttribute" /> class.
        /// </summary>
        public SystemFacadeAttribute()
        {
        }
    }
}

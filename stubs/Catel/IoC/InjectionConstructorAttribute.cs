// Stand-in for Catel.IoC.InjectionConstructorAttribute (Catel.Core, not served here): marks the
// constructor Catel's type factory uses to build a view (002's splash window).
using System;

namespace Catel.IoC
{
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectionConstructorAttribute : Attribute
    {
    }
}

// Stand-in for Microsoft.Practices.Unity (Unity 2-4; the served Unity 5 package names its namespace
// "Unity", so it does not fit the tree's using directives). Only the attribute the tree uses: it marks
// properties that Lanrovel.SystemManagement.SystemManager.InjectServices fills.
namespace Microsoft.Practices.Unity
{
    using System;

    /// <summary>Marks a property to be filled with a registered service.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Field)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute()
        {
        }

        public DependencyAttribute(string name) => this.Name = name;

        public string Name { get; }
    }
}

// Stand-in for Microsoft.Windows.Design (ToolboxBrowsableAttribute) and
// Microsoft.Windows.Design.Features (FeatureAttribute) of the WPF designer extensibility API.
using System;

namespace Microsoft.Windows.Design
{
    /// <summary>Tells the designer whether a type is offered in the toolbox.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ToolboxBrowsableAttribute : Attribute
    {
        public ToolboxBrowsableAttribute(bool browsable) { Browsable = browsable; }
        public bool Browsable { get; }
    }
}

namespace Microsoft.Windows.Design.Features
{
    /// <summary>Attaches a feature provider (such as a DefaultInitializer) to a type.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class FeatureAttribute : Attribute
    {
        public FeatureAttribute(Type featureProviderType)
        {
            FeatureProviderType = featureProviderType ?? throw new ArgumentNullException(nameof(featureProviderType));
        }
        public Type FeatureProviderType { get; }
        // Several features may sit on one type, so each attribute is its own identity.
        public override object TypeId => this;
    }
}

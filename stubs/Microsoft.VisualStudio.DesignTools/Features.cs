// Stand-in for Microsoft.VisualStudio.DesignTools.Extensibility (ToolboxBrowsableAttribute) and
// .Features (FeatureAttribute) of the Visual Studio 2022 XAML designer extensibility API.
using System;

namespace Microsoft.VisualStudio.DesignTools.Extensibility
{
    /// <summary>Tells the designer whether a type is offered in the toolbox.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ToolboxBrowsableAttribute : Attribute
    {
        public ToolboxBrowsableAttribute(bool browsable) { Browsable = browsable; }
        public bool Browsable { get; }
    }
}

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Features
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

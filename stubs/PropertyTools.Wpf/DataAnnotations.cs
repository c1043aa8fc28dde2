// Stand-in for the PropertyTools.DataAnnotations attributes (PropertyTools.Wpf, not served here)
// that 073 puts on its settings: they only carry what the property grid reads.
using System;

namespace PropertyTools.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public class BrowsableAttribute : Attribute
    {
        public BrowsableAttribute(bool browsable) { Browsable = browsable; }

        public bool Browsable { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoUpdateTextAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ItemsSourcePropertyAttribute : Attribute
    {
        public ItemsSourcePropertyAttribute(string propertyName) { PropertyName = propertyName; }

        public string PropertyName { get; }
    }
}

/*
 * Declares a record of a hierarchical item, the properties changed on it and its storable state.
 * Each changed property carries its name, value and reflected PropertyInfo.
 */
using System.Collections.Generic;
using System.Reflection;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.Runtime.RuntimeFile
{
    public interface IChangedPropertiesInfo
    {
        IHierarchicalItem HierarchicalItem { get; }
        IEnumerable<IPropertyAttribute> ChangedProperties { get; }
        RuntimeStorableObjectState State { get; }
    }

    public interface IPropertyAttribute
    {
        string Name { get; }
        object Value { get; }
        PropertyInfo PropertyInfo { get; }
    }
}

/*
 * Declares a hierarchy member that exposes its parent, property name, name and parameters. The
 * generic variant adds a typed Parent, which hides the untyped one, and a typed SetParent.
 */
using System.Collections.Generic;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel.Internals
{
    public interface IHierarchicalItem
    {
        object Parent { get; }
        string PropertyName { get; }

        string GetName();
        IEnumerable<IParameter> GetParameters();
    }

    public interface IHierarchicalItem<TParent> : IHierarchicalItem
    {
        TParent Parent { get; }

        void SetParent(TParent parent, string propertyName);
    }
}

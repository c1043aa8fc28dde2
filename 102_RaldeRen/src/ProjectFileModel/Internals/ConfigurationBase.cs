/*
 * Abstract base for configuration nodes in a parent hierarchy. SetParent records the owning parent
 * and the property name it is held under, and Parent is exposed both typed and, through
 * IHierarchicalItem, as object. GetName defaults to the concrete type name and also feeds the
 * debugger display text.
 */
using System.Collections.Generic;
using System.Diagnostics;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel.Internals
{
    [DebuggerDisplay("{DebugDisplayText}")]
    public abstract class ConfigurationBase<TParent> : IHierarchicalItem<TParent>, IHierarchicalItem
        where TParent : IHierarchicalItem
    {
        #region IHierarchicalItem<TParent>
        public TParent Parent { get; private set; }
        object IHierarchicalItem.Parent => Parent;
        public string PropertyName { get; private set; }
        public void SetParent(TParent parent, string propertyName)
        {
            this.Parent = parent;
            this.PropertyName = propertyName;
        }
        #endregion

        public virtual string GetName() => this.GetType().Name;

        public IEnumerable<IParameter> GetParameters() => null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string DebugDisplayText => $"{this.GetType().Name}: {this.GetName()}";
    }
}

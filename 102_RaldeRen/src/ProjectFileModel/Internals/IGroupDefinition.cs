/*
 * Declares a group definition that exposes its parent group and owning system, and can be attached
 * through SetParent with a property name.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    public interface IGroupDefinition<TParentSystem, TElement>
        where TParentSystem : SystemBase
        where TElement : class
    {
        TElement ParentGroup { get; }
        TParentSystem ParentSystem { get; }

        void SetParent(object parent, string propertyName);
    }
}

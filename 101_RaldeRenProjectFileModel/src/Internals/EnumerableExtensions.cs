/*
 * Turns a flat sequence into a lazy tree by matching each item's parent id to another item's id,
 * then converts that tree depth-first into an array of result objects. AsHierarchy starts at the
 * roots, and each node's ChildNodes is a deferred query over the same sequence, so that sequence
 * is scanned again for every level and every enumeration. HierarchicalTransform builds each node's
 * children before the node's own result gets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.ProjectFileModel.Internals
{
    public static class PublicEnumerableExtensions
    {
        public static IEnumerable<RaldeRen.Runtime.IParameter> ToEnumerable(this ParameterCollection collection)
        {
            // Cast is deferred, so an element that is not an IParameter throws only when the
            // sequence is enumerated.
            return collection.Cast<RaldeRen.Runtime.IParameter>();
        }
    }

    public static class EnumerableExtensions
    {
        private static IEnumerable<HierarchyNode<TEntity>> CreateHierarchy<TEntity, TProperty>(IEnumerable<TEntity> allItems, TEntity parentItem, Func<TEntity, TProperty> idProperty, Func<TEntity, TProperty> parentIdProperty, int depth) where TEntity : class
        {
            // A null parentItem selects roots, meaning items whose parent id equals
            // default(TProperty), such as 0 for int. For items {1, parent 0} and {2, parent 1},
            // the root pass keeps item 1 and its child pass keeps item 2.
            var childItems = allItems.Where(i => parentItem == null ? parentIdProperty(i).Equals(default(TProperty)) : parentIdProperty(i).Equals(idProperty(parentItem))).ToArray();
            if (childItems.Length == 0)
            {
                yield break;
            }

            // Roots get depth 1 and their children get depth 2.
            var childDepth = depth + 1;
            foreach (var childItem in childItems)
            {
                yield return new HierarchyNode<TEntity>
                {
                    Entity = childItem,
                    ChildNodes = CreateHierarchy(allItems, childItem, idProperty, parentIdProperty, childDepth),
                    Depth = childDepth
                };
            }
        }

        internal static IEnumerable<HierarchyNode<TEntity>> AsHierarchy<TEntity, TProperty>(this IEnumerable<TEntity> allItems, Func<TEntity, TProperty> idProperty, Func<TEntity, TProperty> parentIdProperty) where TEntity : class
        {
            return CreateHierarchy(allItems, default(TEntity), idProperty, parentIdProperty, 0);
        }

        internal static TResult[] HierarchicalTransform<TResult, TEntity>(this IEnumerable<HierarchyNode<TEntity>> groupNodes, Func<TEntity, TResult> factoryMethod, Action<TResult, TResult[]> addChildsAction) where TEntity : class
        {
            Guard.ThrowIfArgumentNull(nameof(groupNodes), groupNodes);
            Guard.ThrowIfArgumentNull(nameof(factoryMethod), factoryMethod);
            Guard.ThrowIfArgumentNull(nameof(addChildsAction), addChildsAction);

            var result = new List<TResult>();

            foreach (var node in groupNodes)
            {
                var groupNode = factoryMethod(node.Entity);
                // Leaves yield an empty array, so addChildsAction always receives an array.
                var childs = node.ChildNodes.HierarchicalTransform(factoryMethod, addChildsAction);
                addChildsAction(groupNode, childs);
                result.Add(groupNode);
            }
            return result.ToArray();
        }
    }
}

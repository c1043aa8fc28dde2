/*
 * Holds one entity, its child nodes and its depth in a tree.
 */
using System.Collections.Generic;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel.Internals
{
    internal class HierarchyNode<T> where T : class
    {
        public T Entity { get; set; }

        public IEnumerable<HierarchyNode<T>> ChildNodes { get; set; }

        public int Depth { get; set; }
    }
}

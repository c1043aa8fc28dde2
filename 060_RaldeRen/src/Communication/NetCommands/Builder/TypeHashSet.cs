using System;
using System.Collections.Generic;
namespace RaldeRen.Communication.NetCommands.Builder
{
    using RaldeRen.Communication.NetCommands.Builder.Extensions;

    /// <summary>
    /// Hash set of types that stores element types for arrays and generic enumerables instead of
    /// the collection types themselves.
    /// </summary>
    class TypeHashSet : HashSet<Type>
    {
        public TypeHashSet() { }
        /// <summary>
        /// Goes through the overriding UnionWith so the initial types are reduced to element types
        /// as well.
        /// </summary>
        public TypeHashSet(IEnumerable<Type> types)
        {
            UnionWith(types);
        }

        /// <summary>
        /// Adds the element (or the element type if is array or generic enumerable) to the HashSet if it is not already present.
        /// </summary>
        public new bool Add(Type item)
        {
            // For example, int[] and a generic enumerable of int both store int, so adding either
            // after int returns false.
            var finalType = item.GetTypeOrElementType();
            return base.Add(finalType);
        }

        /// <summary>
        /// Adds the element (or the element type if is array or generic enumerable) of the enumerable to the HashSet if it is not already present.
        /// </summary>
        public new void UnionWith(IEnumerable<Type> enumerable)
        {
            base.UnionWith(enumerable.GetTypesOrElementTypes());
        }
    }
}

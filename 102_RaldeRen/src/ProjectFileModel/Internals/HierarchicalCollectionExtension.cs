/*
 * Looks up entries in hierarchical collections by key or by dotted full name.
 * FindHierarchicalItemByFullName splits off the last segment as the item name and resolves the
 * rest through FindHierarchicalGroupByFullName. That method descends one group level per segment
 * through the getGroupCollection delegate. The item is then read from the group's item collection,
 * with one retry without a Text or base-element suffix.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Runtime.Shared;

    public static class HierarchicalCollectionExtension
    {
        public static int IndexOfKey<TP, TC>(this HierarchicalCollection<TP, TC> collection, string keyName)
            where TC : IHierarchicalItem<TP>
        {
            // A null or empty key returns -1 before the collection is checked.
            if (string.IsNullOrEmpty(keyName))
            {
                return -1;
            }

            Guard.ThrowIfArgumentNull(nameof(collection), collection);

            if (!collection.Contains(keyName))
            {
                return -1;
            }

            var item = collection[keyName];
            return collection.IndexOf(item);
        }

        public static bool IsInRange<TP, TC>(this HierarchicalCollection<TP, TC> collection, int index) where TC : IHierarchicalItem<TP>
        {
            return index >= 0 && index < collection.Count;
        }

        /// <summary>
        /// Walks one segment per level: for "A.B" it finds A among the top groups, then B among A's
        /// children. Any missing segment returns default, and SingleOrDefault throws if one level
        /// holds two groups with the same name.
        /// </summary>
        public static TElement FindHierarchicalGroupByFullName<TParentSystem, TElement>(this HierarchicalGroupCollection<TParentSystem, TElement> groups, string fullName,
            Func<TElement, HierarchicalGroupCollection<TParentSystem, TElement>> getGroupCollection) where TParentSystem : SystemBase where TElement : GroupDefinitionBase<TParentSystem, TElement>, IHierarchicalItem
        {
            var tokens = fullName.Split('.');

            var groupElement = default(TElement);
            var currentCollection = groups;
            foreach (var token in tokens)
            {
                // find correct element inside currentCollection by token
                groupElement = currentCollection.SingleOrDefault(grp => grp.GetName() == token);
                if (groupElement == null)
                {
                    return default(TElement);
                }

                // go to child
                currentCollection = getGroupCollection(groupElement);
            }

            return groupElement;
        }

        public static TItem FindHierarchicalItemByFullName<TParentSystem, TElement, TItem>(this HierarchicalGroupCollection<TParentSystem, TElement> groups, string itemFullName,
            Func<TElement, HierarchicalGroupCollection<TParentSystem, TElement>> getGroupCollection, Func<TElement, HierarchicalCollection<TElement, TItem>> getItemCollection)
            where TParentSystem : SystemBase where TElement : GroupDefinitionBase<TParentSystem, TElement>, IHierarchicalItem where TItem : IHierarchicalItem<TElement>
        {
            // Empty names throw here, and a name without any dot throws below because it has no
            // group part.
            if (string.IsNullOrEmpty(itemFullName))
            {
                throw new ArgumentException("itemFullName is null or empty");
            }

            var tokens = itemFullName.Split('.');
            if (tokens.Length > 1)
            {
                // fullname format: <system>.<groupelement_1>....<groupelement_n>.<item>
                var itemName = tokens[tokens.Length - 1]; // key comes from itemfullname after last dot: <item>
                // Example: "@Alarms.Motor.Overheat" gives itemName "Overheat". The extra -1 drops
                // the dot before it, and TrimStart leaves groupFullname "Alarms.Motor". Only
                // leading @ characters are removed.
                var groupFullname = itemFullName.Substring(0, itemFullName.Length - itemName.Length - 1).TrimStart('@');

                // find the correct group
                var group = FindHierarchicalGroupByFullName(groups, groupFullname, getGroupCollection);
                if (group != null)
                {
                    // find the correct item within the collection key
                    var item = getItemCollection(group).GetValueOrDefault(itemName);
                    // Example: a missing "LabelText" is retried as "Label".
                    if (item == null)
                    {
                        // try to remove suffix of base property
                        return getItemCollection(group).GetValueOrDefault(TrimSuffix(itemName)); // no item found -> lookup the items again without suffix of base property
                    }

                    return item;
                }
            }
            else
            {
                throw new ArgumentException("itemFullName has no alarmgroup the fullname must be like <groupname>.<alarname>");
            }

            // Reached when the group path does not resolve.
            return default(TItem);
        }

        public static string TrimSuffix(this string itemName)
        {
            // Only one suffix is removed, and Text is tried first. A name equal to the suffix,
            // such as "Text", stays unchanged because it must be strictly longer than the suffix.
            if (itemName.Length > "Text".Length && itemName.EndsWith("Text"))
            {
                return itemName.Remove(itemName.Length - "Text".Length, "Text".Length);
            }
            else
            {
                // The base-element suffix is used only when it is non-empty.
                if (!string.IsNullOrEmpty(RaldeRen.Names.Item.BasicFieldElementBase) && itemName.Length > RaldeRen.Names.Item.BasicFieldElementBase.Length && itemName.EndsWith(RaldeRen.Names.Item.BasicFieldElementBase))
                {
                    return itemName.Remove(itemName.Length - RaldeRen.Names.Item.BasicFieldElementBase.Length, RaldeRen.Names.Item.BasicFieldElementBase.Length);
                }
            }

            return itemName;
        }
    }
}

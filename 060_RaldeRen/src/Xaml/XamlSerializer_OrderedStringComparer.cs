/*
 * Comparers that order names by registered priorities, putting registered names before all others
 * and falling back to a virtual string comparison for the rest. CollectionItemComparer adds a
 * switch between alphabetical ordering of unregistered IDs and never reporting them equal. It also
 * keeps a set of property names whose collections stay unsorted. The async serializer copies it
 * for each collection and sorts items in a SortedList.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RaldeRen.Xaml
{
    public static partial class XamlSerializer
    {
        public class OrderedStringComparer : IComparer<string>
        {
            /// <summary>
            /// The last priority handed out; AddOrderNext steps it by 10.
            /// </summary>
            int orderCounter;
            protected Dictionary<string, int> objectPriority = new Dictionary<string, int>();

            /// <summary>
            /// Converts a serializable name into a comparable id
            /// </summary>
            public string GetID(string name)
            {
                return name;
            }

            /// <summary>
            /// Converts a serializable name into a comparable id
            /// </summary>
            public string GetID(object obj)
            {
                return obj.GetName();
            }

            /// <summary>
            /// Resets the counter. AddOrderFirst of Name gives 0, then AddOrderNext of Id gives 10
            /// and of Size 20; calling AddOrderFirst again restarts at 0.
            /// </summary>
            public void AddOrderFirst(string p)
            {
                orderCounter = 0;
                AddOrder(p, orderCounter);
            }

            public void AddOrderNext(string p)
            {
                orderCounter = orderCounter + 10;
                AddOrder(p, orderCounter);
            }

            /// <summary>
            /// Detemines the order of a child element item.
            /// </summary>
            /// <param name="name">Name of the child element i.e. 'Point'.</param>
            /// <param name="order">Value controling order graph</param>
            /// <returns>The name which is associated to the order.</returns>
            public string AddOrder(string name, int order)
            {
                // Dictionary.Add throws when the name is already registered.
                this.objectPriority.Add(name, order);
                return name;
            }

            public int Compare(string id1, string id2)
            {
                if (objectPriority.ContainsKey(id1))
                {
                    if (objectPriority.ContainsKey(id2))
                    {
                        // Difference of priorities: with Id at 10 and Name at 0 the result is 10,
                        // so Name sorts first.
                        return objectPriority[id1] - objectPriority[id2];
                    }
                    else
                    {
                        // A registered name sorts before any unregistered one.
                        return -1;
                    }
                }
                else
                {
                    if (objectPriority.ContainsKey(id2))
                    {
                        return +1;
                    }
                    else
                    {
                        return OnCompareStrings(id1, id2);
                    }
                }
            }

            /// <summary>
            /// The copy shares objectPriority with this instance, so later AddOrder calls on either
            /// one affect both; subclasses copy further state in OnCopyData.
            /// </summary>
            internal T Copy<T>() where T : OrderedStringComparer, new()
            {
                T copy = new T(); 
                copy.objectPriority = this.objectPriority;
                OnCopyData(copy);
                return copy;
            }

            protected virtual int OnCompareStrings(string id1, string id2)
            {
                // Case-sensitive comparison using invariant culture rules.
                return string.Compare(id1, id2, false, CultureInfo.InvariantCulture);
            }
            protected virtual void OnCopyData<T>(T copy)
            {
            }
        }

        public class CollectionItemComparer : OrderedStringComparer, IComparer<string>
        {
            public CollectionItemComparer()
            {
                SortAllCollectionItems = false;
            }

            public bool SortAllCollectionItems { get; set; }

            HashSet<string> ignoredProperties = new HashSet<string>();

            /// <summary>
            /// Without SortAllCollectionItems, unregistered IDs are never reported equal, so
            /// SortedList accepts items with identical IDs.
            /// </summary>
            protected override int OnCompareStrings(string id1, string id2)
            {
                if (SortAllCollectionItems)
                {
                    return string.Compare(id1, id2, false, CultureInfo.InvariantCulture);
                }
                else
                {
                    return -1;
                }
            }

            protected override void OnCopyData<T>(T copy)
            {
                var cic = copy as CollectionItemComparer;
                if (cic != null)
                {
                    cic.SortAllCollectionItems = SortAllCollectionItems;
                    // The ignored names set is shared with the copy, not duplicated.
                    cic.ignoredProperties = ignoredProperties;
                }
            }

            public void AddIgnorePropertyName(string name)
            {
                ignoredProperties.Add(name);
            }

            /// <summary>
            /// False only for names passed to AddIgnorePropertyName.
            /// </summary>
            public bool IsSortable(string name)
            {
                return !(ignoredProperties?.Contains(name) ?? false);
            }
        }
    }
}

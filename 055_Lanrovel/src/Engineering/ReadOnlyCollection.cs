using System.Collections;
using System.Collections.Generic;

namespace Lanrovel.Engineering
{
    public class ReadOnlyCollection<TElement> : IReadOnlyCollection<TElement>
    {
        private readonly List<TElement> innerList;

        public ReadOnlyCollection(IEnumerable<TElement> collection)
        {
            if (collection == null)
                throw new System.ArgumentNullException("collection");

            // The elements are copied, so later changes to the source collection are not seen
            // here.
            innerList = new List<TElement>(collection);
        }

        public ReadOnlyCollection(params TElement[] elements)
        {
            if (elements == null)
                throw new System.ArgumentNullException("elements");

            innerList = new List<TElement>(elements.Length);

            foreach (var item in elements)
            {
                innerList.Add(item);
            }
        }

        #region IEnumerable
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return innerList.GetEnumerator();
        }

        public IEnumerator<TElement> GetEnumerator()
        {
            return innerList.GetEnumerator();
        }
        #endregion IEnumerable

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The destination array. </param>
        /// <param name="index">The zero-based index in the source <see cref="T:System.Collections.Generic.List`1"></see>, at which copying begins. </param>
        public void CopyTo(TElement[] array, int index)
        {
            // The index is where writing starts in the destination array, which must have room for
            // every element.
            innerList.CopyTo(array, index);
        }

        public int Count
        {
            get { return innerList.Count; }
        }

        /// <summary>
        /// Determines whether the specified element is in the read-only collection.
        /// </summary>
        /// <param name="item">The element which should be checked.</param>
        public bool Contains(TElement item)
        {
            // Uses the default equality comparer of TElement.
            return innerList.Contains(item);
        }

        public int IndexOf(TElement item)
        {
            return innerList.IndexOf(item);
        }

        public TElement this[int index]
        {
            // Out-of-range indexes throw, unlike StartArguments.GetArgument.
            get { return innerList[index]; }
        }

        public TElement[] ToArray()
        {
            // Returns a new array; changing it does not change this collection.
            return innerList.ToArray();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanrovel.Engineering
{
    /// <summary>
    /// Describes a readonly collection of <see cref="TElement"/> objects.
    /// </summary>
    /// <typeparam name="TElement">The type of the elements of the collection.</typeparam>
    public interface IReadOnlyCollection<TElement> : IEnumerable<TElement>
    {
        /// <summary>
        /// Copies the elements of the collection to an System.Array, starting at a particular System.Array index.
        /// </summary>
        /// <param name="array">
        /// The one-dimensional System.Array that is the destination of the elements copied from this instance.
        /// </param>
        /// <param name="index">The zero-based index in array at which copying begins. </param>
        /// <exception cref="ArgumentNullException">array is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="ArgumentOutOfRangeException">index is less than 0.</exception>
        /// <exception cref="InvalidOperationException">The source is multidimensional. </exception>
        /// <exception cref="ArgumentException">
        /// index is equal to or greater than the length of array<br />\U- or -<br/>
        /// The number of elements in the source collection is greater than the available space from index to
        /// the end of the destination array.<br />\U- or -<br />
        /// Type T cannot be cast automatically to the type of the destination array.
        /// </exception>
        void CopyTo(TElement[] array, int index);

        /// <summary>
        /// Gets the number of elements contained in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Determines whether the collection contains an element with the specified item.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>
        /// True if the collection contains any element with the specified name; else, <c>False</c>.
        /// </returns>
        bool Contains(TElement item);

        /// <summary>
        /// Searches the specified System.Array and returns the zero-based index of the first occurrence of a value.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire System.Array, if found; otherwise, –1.</returns>
        /// <exception cref="InvalidOperationException">The System.Array has more than one dimension. </exception>
        /// <exception cref="RankException">array is multidimensional.</exception>
        int IndexOf(TElement item);

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">Index of the element.</param>
        /// <exception cref="InvalidOperationException">The System.Array has more than one dimension. </exception>
        /// <exception cref="RankException">array is multidimensional.</exception>
        TElement this[int index] { get; }

        /// <summary>
        /// Create a <see cref="T:TElement[]" /> from collection.
        /// </summary>
        /// <returns>
        /// Array that contains all elements of the collection.
        /// </returns>
        TElement[] ToArray();
    }
}

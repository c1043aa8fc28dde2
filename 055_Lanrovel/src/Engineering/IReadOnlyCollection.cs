namespace Lanrovel.Engineering
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines methods to manipulate read-only generic collections.
    /// </summary>
    /// <typeparam name="TElement">The element type of the collection.</typeparam>
    public interface IReadOnlyCollection<TElement> : IEnumerable<TElement>
    {
        /// <summary>
        /// Copies the elements of the collection to an array.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="index">The index into the array where the copy should start.</param>
        void CopyTo(TElement[] array, int index);

        /// <summary>
        /// Gets the number of elements contained in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Determines whether the collection contains a specific element.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>True</c> if item is found in the collection; otherwise, <c>false</c>.
        /// </returns>
        bool Contains(TElement item);

        /// <summary>
        /// Gets the index of an item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// The index of the item.
        /// </returns>
        int IndexOf(TElement item);

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The element at the specified index.</returns>
        TElement this[int index] { get; }

        /// <summary>
        /// Gets the stored item into an array.
        /// </summary>
        /// <returns>An array filled with all stored elements.</returns>
        TElement[] ToArray();
    }
}

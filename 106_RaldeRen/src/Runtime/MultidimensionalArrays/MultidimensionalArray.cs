/*
 * Wraps a System.Array of any rank and lower bounds behind typed get and set methods, casting each
 * element to T. Operations over the whole array go through the ForLoop extension. It visits every
 * index with the last dimension changing fastest and hands each callback one shared index buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.MultidimensionalArrays
{
    public class MultidimensionalArray<T> : IEnumerable<T>, IEnumerable, IMultidimensionalArray
    {
        public Array Array
        {
            get;
        }

        public MultidimensionalArray(T[] array)
        {
            // Keeps the given array itself, so changes made through either reference are seen by
            // both; the wrapped array has rank 1.
            Array = array;
        }

        public MultidimensionalArray(int[] lengths, int[] lowerBounds)
        {
            // lengths and lowerBounds give one entry per dimension; lengths [2,3] with lowerBounds
            // [1,0] allow indices 1..2 by 0..2.
            Array = System.Array.CreateInstance(typeof(T), lengths, lowerBounds);
        }

        public void ForEach(Action<int[], T> loopAction)
        {
            Array.ForLoop(delegate (int[] idxs)
            {
                // idxs is the same array for every element and is overwritten on the next step, so
                // a callback that keeps it must copy it.
                loopAction(idxs, (T)Array.GetValue(idxs));
            });
        }

        public int GetDimension()
        {
            return Array.Rank;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ToEnumerable().GetEnumerator();
        }

        public int GetLength(int dimension)
        {
            return Array.GetLength(dimension);
        }

        public long GetLongLength(int dimension)
        {
            return Array.GetLongLength(dimension);
        }

        public int GetLowerBound(int dimension)
        {
            return Array.GetLowerBound(dimension);
        }

        public int GetUpperBound(int dimension)
        {
            return Array.GetUpperBound(dimension);
        }

        public T GetValue(params int[] indices)
        {
            return (T)Array.GetValue(indices);
        }

        public T GetValue(params long[] indices)
        {
            return (T)Array.GetValue(indices);
        }

        public void Initialize(T defaultValue)
        {
            Array.ForLoop(delegate (int[] idxs)
            {
                // Every element receives the same value. For a reference type T, all slots share
                // one object, whereas InitializeNewObjects calls the factory once per index.
                Array.SetValue(defaultValue, idxs);
            });
        }

        public void InitializeNewObjects(Func<int[], T> createElement)
        {
            Array.ForLoop(delegate (int[] idxs)
            {
                Array.SetValue(createElement(idxs), idxs);
            });
        }

        public bool IsValidIndex(int[] arrayIndex)
        {
            return Array.IsValidIndex(arrayIndex);
        }

        public void SetValue(T value, params int[] indices)
        {
            Array.SetValue(value, indices);
        }

        public void SetValue(T value, params long[] indices)
        {
            Array.SetValue(value, indices);
        }

        public IEnumerable<T> ToEnumerable()
        {
            // Array enumeration yields elements in row-major order, matching the order ForLoop
            // uses.
            return from item in Array.Cast<object>()
                select (T)item;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ToEnumerable().GetEnumerator();
        }

        public void ForLoop(Action<int[]> indexAction)
        {
            Array.ForLoop(indexAction);
        }

        object IMultidimensionalArray.GetValue(params long[] indices)
        {
            return GetValue(indices);
        }

        object IMultidimensionalArray.GetValue(params int[] indices)
        {
            return GetValue(indices);
        }

        void IMultidimensionalArray.SetValue(object value, params long[] indices)
        {
            // The object value is cast to T, so a value of another type fails with
            // InvalidCastException.
            SetValue((T)value, indices);
        }

        void IMultidimensionalArray.SetValue(object value, params int[] indices)
        {
            SetValue((T)value, indices);
        }
    }
}

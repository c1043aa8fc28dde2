/*
 * Wraps a System.Array of any rank and mirrors its bound, length and element accessors with both
 * int and long index overloads. It adds IsValidIndex for bounds checks and ForLoop, which passes
 * index arrays to an action.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RaldeRen.Runtime.MultidimensionalArrays
{
    public interface IMultidimensionalArray : IEnumerable
    {
        Array Array { get; }
        void ForLoop(Action<int[]> indexAction);
        int GetDimension();
        int GetLength(int dimension);
        long GetLongLength(int dimension);
        int GetLowerBound(int dimension);
        int GetUpperBound(int dimension);
        object GetValue(params long[] indices);
        object GetValue(params int[] indices);
        bool IsValidIndex(int[] arrayIndex);
        void SetValue(object value, params long[] indices);
        void SetValue(object value, params int[] indices);
    }
}

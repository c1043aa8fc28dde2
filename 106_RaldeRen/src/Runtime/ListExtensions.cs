/*
 * Helpers for lists and sequences: emptiness checks that accept null, splitting a sequence into
 * two lists, and cutting a sequence into fixed-size arrays. The Unzip overloads enumerate the
 * source once and eagerly, applying both selectors to each element in turn. Batch is lazy and
 * yields each array as soon as it fills.
 */
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime
{
    public static class ListExtensions
    {
        /// <summary>
        /// A null list counts as empty, so this returns false for null and IsNullOrEmpty returns
        /// true.
        /// </summary>
        public static bool IsNotNullOrEmpty<T>(this IList<T> arrayVal)
        {
            if (arrayVal != null)
            {
                return arrayVal.Count > 0;
            }

            return false;
        }

        public static bool IsNullOrEmpty<T>(this IList<T> arrayVal)
        {
            if (arrayVal != null)
            {
                return arrayVal.Count == 0;
            }

            return true;
        }

        public static (IEnumerable<T1>, IEnumerable<T2>) Unzip<T1, T2>(this IEnumerable<(T1, T2)> source)
        {
            return source.Unzip(tp => tp.Item1, tp => tp.Item2);
        }

        public static (IEnumerable<T1>, IEnumerable<T2>) Unzip<T1, T2>(this IEnumerable<(T1, T2)> source, System.Func<(T1, T2), T1> f1, System.Func<(T1, T2), T2> f2)
        {
            var l1 = new List<T1>();
            var l2 = new List<T2>();

            foreach (var element in source)
            {
                l1.Add(f1(element));
                l2.Add(f2(element));
            }

            return (l1, l2);
        }

        public static (IEnumerable<T1>, IEnumerable<T2>) Unzip<T1, T2, T3>(this IEnumerable<T3> source, System.Func<T3, T1> f1, System.Func<T3, T2> f2)
        {
            var l1 = new List<T1>();
            var l2 = new List<T2>();

            foreach (var element in source)
            {
                l1.Add(f1(element));
                l2.Add(f2(element));
            }

            return (l1, l2);
        }

        /// <summary>
        /// A fresh array is allocated after each yield, so callers may keep the returned arrays.
        /// With seven items and size 3, the results are two full arrays of 3 and a final trimmed
        /// array of 1. An empty source yields nothing.
        /// </summary>
        public static IEnumerable<TSource[]> Batch<TSource>(this IEnumerable<TSource> source, int size)
        {
            TSource[] bucket = null;
            int count = 0;

            foreach (TSource element in source)
            {
                if (bucket == null)
                {
                    bucket = new TSource[size];
                }

                bucket[count++] = element;
                if (count == size)
                {
                    yield return bucket;
                    bucket = null;
                    count = 0;
                }
            }

            if (bucket != null && count > 0)
            {
                yield return bucket.Take(count).ToArray();
            }
        }
    }
}

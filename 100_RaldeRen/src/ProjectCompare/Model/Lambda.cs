/*
 * Helpers for building a two-sided comparison tree and writing its results back. CreateChilds
 * pairs the items of a left and a right sequence by a key, and CreateChildContainer and
 * CreateChildObjects use it to create CompareContainer or CompareObject nodes under a parent.
 * CompareObjects and CompareArrays decide value equality, treating an empty string as equal to
 * null and recursing into arrays. The Paste and Save methods gather per-side objects or values
 * from the nodes and pass them to a setter on each non-null owner, returning the combined
 * CopyState flags. WriteObjToSystems then uses those flags to decide which side gets a delete,
 * insert or update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    internal static class Lambda
    {
        public static void AddAll<TCollection, TItem>(this TCollection collection, IEnumerable<TItem> list)
            where TCollection : ICollection<TItem>
        {
            foreach (TItem obj in list)
            {
                collection.Add(obj);
            }
        }

        /// <summary>
        /// An empty sequence gives true, because All holds for no elements.
        /// </summary>
        public static bool And(this IEnumerable<bool> boolValues)
        {
            return boolValues.All(b => b);
        }

        /// <summary>
        /// Lazy: the source is enumerated only when the result is enumerated, and elem comes out
        /// last.
        /// </summary>
        public static IEnumerable<T> Append<T>(this IEnumerable<T> @this, T elem)
        {
            foreach (T val in @this)
            {
                yield return val;
            }

            yield return elem;
        }

        /// <summary>
        /// Equality rules: two nulls are equal, null equals only an empty string, same-type
        /// IComparable values compare with CompareTo, same-type arrays compare element by element,
        /// and anything else needs the same runtime type and Equals. For example, (null, "") gives
        /// true, (null, 5) gives false, and boxed int 1 against long 1 gives false because the
        /// types differ.
        /// </summary>
        public static bool CompareObjects(object o1, object o2)
        {
            if (o1 == null && o2 == null)
            {
                return true;
            }

            if (o1 == null)
            {
                // Swapping puts the null into o2, so the single check below covers both argument
                // orders.
                return CompareObjects(o2, o1);
            }

            if (o2 == null)
            {
                // Only an empty string matches null; a whitespace string or any other value does
                // not.
                return o1 is string s && string.IsNullOrEmpty(s);
            }

            if (o1 is IComparable o1Comparable && o2 is IComparable o2Comparable)
            {
                // The runtime types must match because CompareTo(object) on types such as Int32
                // throws ArgumentException for an argument of another type. For strings this is
                // String.CompareTo, a current-culture comparison.
                if (o1Comparable.GetType() == o2Comparable.GetType())
                {
                    return o1Comparable.CompareTo(o2Comparable) == 0;
                }
            }

            if (o1 is Array o1Array && o2 is Array o2Array)
            {
                // Both must be the same array type, for example both int[]; an int[] against an
                // object[] falls through to the final check and gives false.
                if (o1Array.GetType() == o2Array.GetType())
                {
                    return CompareArrays(o1Array, o2Array);
                }
            }

            return o1.GetType() == o2.GetType() && o1.Equals(o2);
        }

        /// <summary>
        /// Checks lengths first, then compares each pair of elements with CompareObjects. Null and
        /// "" elements therefore match, and nested arrays recurse.
        /// </summary>
        public static bool CompareArrays(Array a1, Array a2)
        {
            if (a1.Length != a2.Length)
            {
                return false;
            }

            for (int i = 0; i < a1.Length; i++)
            {
                if (!CompareObjects(a1.GetValue(i), a2.GetValue(i)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Pairs both sequences by a string key and creates one CompareContainer per key, with the
        /// fixed objectType and propsToIgnore.
        /// </summary>
        public static IEnumerable<CompareContainer> CreateChildContainer<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, string> selector, CompareBase parent, CompareObjectType objectType, ISet<string> propsToIgnore = null)
        {
            return first.CreateChilds(second, selector, (sl, sr, ol, or, n, p) => new CompareContainer(sl, sr, ol, or, n, p, objectType, propsToIgnore), parent);
        }

        public static IEnumerable<CompareObject> CreateChildObjects<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, string> selector, CompareBase parent, CompareObjectType objectType, ISet<string> propsToIgnore = null)
        {
            return first.CreateChilds(second, selector, (sl, sr, ol, or, n, p) => new CompareObject(sl, sr, ol, or, n, p, objectType, propsToIgnore), parent);
        }

        /// <summary>
        /// Lazy iterator: nothing runs until the result is enumerated, and each enumeration builds
        /// new nodes. A null side counts as empty. Keys are gathered in order of first appearance,
        /// sorted, and one result is produced per key. For example, left keys {B, A} and right keys
        /// {A, C} give [B, A, C], sorted to [A, B, C]: A gets both items, B is left-only and C is
        /// right-only. A key that repeats within one side makes Dictionary.Add throw.
        /// </summary>
        public static IEnumerable<TR> CreateChilds<T, TP, TR>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, TP> selector, Func<ISystem, ISystem, T, T, TP, CompareBase, TR> resultFunc, CompareBase parent)
            where TR : CompareBase
        {
            first = first.ThisOrEmpty();
            second = second.ThisOrEmpty();

            // Count enumerates each sequence once more, on top of the loops below.
            List<TP> processedKeys = new List<TP>(Math.Max(first.Count(), second.Count()));

            Dictionary<TP, T> objectsLeft = new Dictionary<TP, T>();
            foreach (T t in first)
            {
                TP key = selector(t);
                objectsLeft.Add(key, t);
                processedKeys.Add(key);
            }

            Dictionary<TP, T> objectsRight = new Dictionary<TP, T>();
            foreach (T t in second)
            {
                TP key = selector(t);
                objectsRight.Add(key, t);

                // Keys already taken from the left are not added twice, so a key present on both
                // sides yields one result.
                if (!processedKeys.Contains(key))
                {
                    processedKeys.Add(key);
                }
            }

            // Uses the default comparer of TP, so the children come out in key order and not in
            // source order.
            processedKeys.Sort();
            foreach (TP key in processedKeys)
            {
                // A key missing on one side leaves that side as default(T), which is null for
                // reference types, and the factory receives it like that.
                objectsLeft.TryGetValue(key, out T left);
                objectsRight.TryGetValue(key, out T right);

                // Every child shares the parent's left and right systems.
                yield return resultFunc(parent.SystemLeft, parent.SystemRight, left, right, key, parent);
            }
        }

        /// <summary>
        /// Joins the parent path and the name with a dot: a parent "Dialogs" and the name "Main"
        /// give "Dialogs.Main", while an empty or whitespace parent path gives just "Main".
        /// </summary>
        public static string DetermineFullGroupPath(this CompareContainer container)
        {
            return string.IsNullOrWhiteSpace(container.Parent.FullPath) ? container.Name : container.Parent.FullPath + "." + container.Name;
        }

        public static T Idn<T>(T obj) => obj;

        /// <summary>
        /// An empty sequence gives false.
        /// </summary>
        public static bool Or(this IEnumerable<bool> boolValues)
        {
            return boolValues.Any(b => b);
        }

        /// <summary>
        /// Collects the non-null left and right objects of every node, in list order, and replaces
        /// the owner's list through setter on each non-null owner. CompareObject nodes first paste
        /// their property changes, and their flags are ORed into the result. Other node kinds add
        /// no flags.
        /// </summary>
        public static CopyState PasteObjectListAsProperty<TSystem, TObject>(this IEnumerable<CompareBase> objectList, TSystem objectLeft, TSystem objectRight, Action<TSystem, IEnumerable<TObject>> setter)
        {
            // With neither owner object there is nothing to write.
            if (objectLeft == null && objectRight == null)
            {
                return CopyState.NotCopied;
            }

            CopyState copyState = CopyState.NotCopied;
            List<TObject> copyObjectsLeft = new List<TObject>();
            List<TObject> copyObjectsRight = new List<TObject>();

            foreach (CompareBase compare in objectList)
            {
                // Each node's objects must be TObject or null, or the cast throws
                // InvalidCastException.
                TObject left = (TObject)compare.ObjectLeft;
                TObject right = (TObject)compare.ObjectRight;

                if (compare is CompareObject co)
                {
                    copyState |= co.PastePropertiesToObjects();
                }

                if (left != null)
                {
                    copyObjectsLeft.Add(left);
                }

                if (right != null)
                {
                    copyObjectsRight.Add(right);
                }
            }

            if (objectLeft != null)
            {
                setter(objectLeft, copyObjectsLeft);
            }

            if (objectRight != null)
            {
                setter(objectRight, copyObjectsRight);
            }

            return copyState;
        }

        /// <summary>
        /// A null list yields only item.
        /// </summary>
        public static IEnumerable<T> Prepend<T>(this IEnumerable<T> list, T item)
        {
            yield return item;
            foreach (T t in list.ThisOrEmpty())
            {
                yield return t;
            }
        }

        /// <summary>
        /// The returned setter ignores the node and the side and writes v to the property of o by
        /// reflection. A null target is skipped.
        /// </summary>
        public static Action<CompareBase, object, Side, object> PropertySetterCreator(System.Reflection.PropertyInfo propertyInfo) => (c, o, s, v) =>
        {
            if (o != null)
            {
                propertyInfo.SetValue(o, v);
            }
        };

        /// <summary>
        /// Each child must be a CompareObject whose first property holds a string. Null values are
        /// skipped, so a string present on only one side ends up only in that side's list. The
        /// result ORs the children's existing CopyState values; nothing is pasted here.
        /// </summary>
        public static CopyState SaveStringListProperty<TObject>(this CompareContainer container, TObject objectLeft, TObject objectRight, Action<TObject, IEnumerable<string>> setter)
        {
            CopyState state = CopyState.NotCopied;
            List<string> newLeft = new List<string>();
            List<string> newRight = new List<string>();
            foreach (CompareBase compareObject in container.Objects)
            {
                state |= compareObject.CopyState;
                CompareProperty prop = ((CompareObject)compareObject).Properties[0] as CompareProperty;
                if (prop.ValueLeft != null)
                {
                    newLeft.Add((string)prop.ValueLeft);
                }

                if (prop.ValueRight != null)
                {
                    newRight.Add((string)prop.ValueRight);
                }
            }

            if (objectLeft != null)
            {
                setter.Invoke(objectLeft, newLeft);
            }

            if (objectRight != null)
            {
                setter.Invoke(objectRight, newRight);
            }

            return state;
        }

        public static IEnumerable<T> Single<T>(T obj)
        {
            yield return obj;
        }

        /// <summary>
        /// Has the same shape as the setters from PropertySetterCreator, but it ignores o and
        /// instead replaces the node's own ObjectLeft or ObjectRight with v. Any side other than
        /// Left goes to the right.
        /// </summary>
        public static void SpecialStringPropSetter(CompareBase c, object o, Side s, object v)
        {
            if (s == Side.Left)
            {
                c.ObjectLeft = v;
            }
            else
            {
                c.ObjectRight = v;
            }
        }

        public static IEnumerable<T> ThisOrEmpty<T>(this IEnumerable<T> @this) => @this ?? Enumerable.Empty<T>();

        public static IEnumerable ThisOrEmpty(this IEnumerable @this) => @this ?? Enumerable.Empty<object>();

        /// <summary>
        /// Writes each side whose flag is set: both flags write both sides, and NotCopied writes
        /// neither.
        /// </summary>
        public static void WriteObjToSystems<TSystem, TObject>(TSystem systemLeft, TSystem systemRight, TObject objLeft, TObject objRight, CopyState copyState, Func<TSystem, TObject> getter, Action<TSystem> delete, Action<TSystem, TObject> insert, Action<TSystem, TObject> update)
            where TSystem : ISystem
        {
            if (copyState.HasFlag(CopyState.CopiedToLeft))
            {
                WriteObjToSystem(systemLeft, objLeft, getter, delete, insert, update);
            }

            if (copyState.HasFlag(CopyState.CopiedToRight))
            {
                WriteObjToSystem(systemRight, objRight, getter, delete, insert, update);
            }
        }

        /// <summary>
        /// For objects that can only be updated, delete and insert throw InvalidOperationException.
        /// A null obj, or a getter that returns null, therefore throws.
        /// </summary>
        public static void WriteObjToSystems<TSystem, TObject>(TSystem systemLeft, TSystem systemRight, TObject objLeft, TObject objRight, CopyState copyState, Func<TSystem, TObject> getter, Action<TSystem, TObject> update)
            where TSystem : ISystem
        {
            WriteObjToSystems(systemLeft, systemRight, objLeft, objRight, copyState, getter, s => throw new InvalidOperationException("Tried to delete TObject"), (s, o) => throw new InvalidOperationException("Tried to insert TObject"), update);
        }

        /// <summary>
        /// A null container gives NotCopied. Pasting runs before the values are read, so the lists
        /// are built from the values as they stand after pasting. Each property adds one TextInfo
        /// per side, with null turned into "", so both lists hold the same LCIDs in the same order.
        /// </summary>
        internal static CopyState SaveTextInfos<TObject>(this CompareTextInfos textInfoCon, TObject objectLeft, TObject objectRight, Action<TObject, IEnumerable<TextInfo>> setter)
        {
            if (textInfoCon == null)
            {
                return CopyState.NotCopied;
            }

            CopyState bState = textInfoCon.PastePropertiesToObjects();
            IList<TextInfo> newTextInfosLeft = new List<TextInfo>();
            IList<TextInfo> newTextInfosRight = new List<TextInfo>();
            foreach (CompareBase prop in textInfoCon.Properties)
            {
                var textInfoProp = prop as CompareTextProperty;
                newTextInfosLeft.Add(new TextInfo(textInfoProp.Lcid, (string)textInfoProp.ValueLeft ?? ""));
                newTextInfosRight.Add(new TextInfo(textInfoProp.Lcid, (string)textInfoProp.ValueRight ?? ""));
            }

            if (objectLeft != null)
            {
                setter.Invoke(objectLeft, newTextInfosLeft);
            }

            if (objectRight != null)
            {
                setter.Invoke(objectRight, newTextInfosRight);
            }

            return bState;
        }

        /// <summary>
        /// Reads the current object first. A null obj deletes, even when nothing is stored.
        /// Otherwise a null current inserts, and anything else updates. For example, obj non-null
        /// with getter null inserts, while obj null with getter non-null deletes.
        /// </summary>
        private static void WriteObjToSystem<TSystem, TObject>(TSystem system, TObject obj, Func<TSystem, TObject> getter, Action<TSystem> delete, Action<TSystem, TObject> insert, Action<TSystem, TObject> update)
            where TSystem : ISystem
        {
            TObject current = getter(system);
            if (obj == null)
            {
                delete(system);
            }
            else if (current == null)
            {
                insert(system, obj);
            }
            else
            {
                update(system, obj);
            }
        }
    }
}

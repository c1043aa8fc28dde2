/*
 * Converts plain objects into ObjectValueEntry rows and compares, reads and prints those entries.
 * ToObjectValue is where parameter values become entries. IsEqualTo gives null-aware equality for
 * entries and byte arrays. GetString and GetValue<T> turn a stored entry back into text or into a
 * typed value.
 */
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using System;
using System.IO;

namespace RaldeRen.Runtime.SqlFileStorage.Extensions
{
    public static class ObjectValueEntryExtensions
    {
        public static ObjectValueEntry ToObjectValue(this object objValue)
        {
            if (objValue == null)
            {
                return null;
            }

            // The entry's hash code is stored as its Checksum once conversion has filled in the
            // entry's fields.
            ObjectValueEntry result = objValue.ToDBObject<ObjectValueEntry>();
            result.Checksum = result.GetHashCode();
            return result;
        }

        /// <summary>
        /// Two nulls are equal and one null against a non-null is not; otherwise lengths must match
        /// and then each byte. For example, {1,2} against {1,3} returns false at index 1.
        /// </summary>
        public static bool IsEqualTo(this byte[] theArray, byte[] theOtherArray)
        {
            if (theArray == null)
            {
                if (theOtherArray == null)
                    return true;

                return false;
            }

            if (theOtherArray == null || theArray.Length != theOtherArray.Length)
            {
                return false;
            }

            int length = theArray.Length;
            for (int i = 0; i < length; i++)
            {
                if (theArray[i] != theOtherArray[i])
                    return false;
            }
            return true;
        }

        public static bool IsEqualTo(this ObjectValueEntry theEntry, ObjectValueEntry theOtherEntry)
        {
            // A null entry equals only another null entry; otherwise the entry's own Equals
            // decides.
            if (theEntry == null)
            {
                if (theOtherEntry == null)
                    return true;
                return false;
            }

            return theEntry.Equals(theOtherEntry);
        }

        public static string GetString(this ObjectValueEntry valueEntry)
        {
            if (valueEntry == null)
            {
                return string.Empty;
            }

            // Order of choice: the bitfield value, then a non-empty string value, then the hash of
            // the Data array, and the value type name if none of these is set.
            string result = valueEntry.ValueTypeName;
            if (valueEntry.BitfieldValue.HasValue)
            {
                result = valueEntry.BitfieldValue.ToString();
            }
            else if (!string.IsNullOrEmpty(valueEntry.StringValue))
            {
                result = valueEntry.StringValue;
            }
            else if (valueEntry.Data != null)
            {
                result = valueEntry.Data.GetHashCode().ToString();
            }
            return result;
        }

        public static T GetValue<T>(this ObjectValueEntry theEntry)
        {
            if (theEntry == null)
            {
                return default(T);
            }
            else if (!typeof(T).IsAssignableFrom(theEntry.DataType))
            {
                throw new InvalidDataException(string.Format("ObjectValueEntry({2}): {0} is not assignable from {1}", typeof(T).Name, theEntry.ValueTypeName, theEntry.Id));
            }
            else
            {
                var value = theEntry.Value;
                // A stored null comes back as default(T), which is 0 for a value type such as int.
                if (value == null)
                {
                    return default(T);
                }
                return (T)value;
            }
        }
    }
}

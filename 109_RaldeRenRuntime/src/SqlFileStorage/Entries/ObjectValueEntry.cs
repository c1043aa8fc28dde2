/*
 * Stores one typed value as a row, holding it as a bitfield number, a string, or raw bytes,
 * together with the value's type name and a checksum. Value and DataType are derived on each read,
 * and equality needs the same type name and checksum plus one matching payload.
 */
using System;
using RaldeRen.Runtime.SqlFileStorage.Extensions;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class ObjectValueEntry : IDBObject
    {
        public const string TableName = "ObjectValueEntries";

        public int? Id { get; set; }
        public string ValueTypeName { get; set; }
        public long? BitfieldValue { get; set; }
        public string StringValue { get; set; }
        public int Checksum { get; set; }
        public byte[] Data { get; set; }

        /// <summary>
        /// Type.GetType returns null when the name cannot be resolved.
        /// </summary>
        public Type DataType => Type.GetType(ValueTypeName);
        public Object Value => this.GetValue();

        #region Implementation of IDBObject

        public int GetId()
        {
            // A missing id is reported as -1.
            return Id == null ? -1 : (int)Id;
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            var entry = obj as ObjectValueEntry;
            if (entry == null)
            {
                return false;
            }

            if (Checksum == entry.Checksum &&
                ValueTypeName == entry.ValueTypeName)
            {
                // One matching payload is enough: two entries with the same type and checksum and
                // BitfieldValue 5 are equal even if their StringValue differs. An empty
                // StringValue cannot satisfy the string test.
                if ((BitfieldValue != null && entry.BitfieldValue != null && BitfieldValue == entry.BitfieldValue) ||
                    (!string.IsNullOrEmpty(StringValue) && StringValue == entry.StringValue) ||
                    (Data != null && Data.IsEqualTo(entry.Data)))
                {
                    return true;
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            string key = ValueTypeName;
            if (BitfieldValue != null)
            {
                key += BitfieldValue.ToString();
            }
            else if (!string.IsNullOrEmpty(StringValue))
            {
                key += StringValue;
            }
            else if (Data != null)
            {
                return ValueTypeName.GetHashCode() + Data.GetHashCode();
            }

            return key?.GetHashCode() ?? 0;
        }

        #endregion
    }
}

/*
 * Returns a boxed integer value with one bit set or cleared, keeping its original type; SetBit
 * chooses the operation from the value's runtime type code and hands back anything non-integral
 * unchanged.
 */
using System;

namespace SampleDriver
{
    public class BitHelper
    {
        public static object SetBit(object sourceValue, int bitNumber, bool bitValue)
        {
            // A null value has no type to switch on, so it is rejected before GetType is called.
            if (sourceValue == null)
            {
                throw new ArgumentNullException("sourceValue");
            }

            switch (Type.GetTypeCode(sourceValue.GetType()))
            {
                // The narrow types are combined as int and cast back, so a byte 5 with bit 1 set
                // gives 7, and clearing bit 0 of 5 gives 4.
                case TypeCode.Byte:
                    if (bitValue) return (byte)((byte)sourceValue | (1 << bitNumber));
                    else return (byte)((byte)sourceValue & ~(1 << bitNumber));
                case TypeCode.Char:
                    if (bitValue) return (char)((char)sourceValue | (1 << bitNumber));
                    else return (char)((char)sourceValue & ~(1 << bitNumber));
                case TypeCode.Int16:
                    if (bitValue) return (Int16)((Int16)sourceValue | (1 << bitNumber));
                    else return (Int16)((Int16)sourceValue & ~(1 << bitNumber));
                case TypeCode.Int32:
                    if (bitValue) return (Int32)sourceValue | (1 << bitNumber);
                    else return (Int32)sourceValue & ~(1 << bitNumber);
                // The long literal 1L keeps the mask 64 bits wide; an int mask would stop at bit
                // 31.
                case TypeCode.Int64:
                    if (bitValue) return (Int64)sourceValue | (1L << bitNumber);
                    else return (Int64)sourceValue & ~(1L << bitNumber);
                case TypeCode.SByte:
                    if (bitValue) return (sbyte)((sbyte)sourceValue | (1 << bitNumber));
                    else return (sbyte)((sbyte)sourceValue & ~(1 << bitNumber));
                case TypeCode.UInt16:
                    if (bitValue) return (UInt16)((UInt16)sourceValue | (1 << bitNumber));
                    else return (UInt16)((UInt16)sourceValue & ~(1 << bitNumber));
                case TypeCode.UInt32:
                    if (bitValue) return (UInt32)sourceValue | (1u << bitNumber);
                    else return (UInt32)sourceValue & ~(1u << bitNumber);
                case TypeCode.UInt64:
                    if (bitValue) return (UInt64)sourceValue | (1ul << bitNumber);
                    else return (UInt64)sourceValue & ~(1ul << bitNumber);
                // Types such as Boolean, Double or String fall here and the same object is
                // returned.
                default:
                    return sourceValue;
            }
        }
    }
}

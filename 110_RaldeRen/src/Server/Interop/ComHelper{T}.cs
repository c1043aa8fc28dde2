/*
 * Converts between managed arrays and contiguous blocks from the COM task allocator, with one
 * branch per element kind: DateTime as 8-byte OLE Automation dates, bool as 16-bit integers,
 * string as BSTR pointers, object as VARIANT slots 16 bytes apart, and any other T as marshaled
 * structures. PtrToArray only reads a block. PtrToArrayFree reads it and then releases each
 * element and the block. ArrayToPtr builds a block that the caller owns and later releases with
 * FreeArray, passing the same element count. Every branch walks its block with a running address
 * advanced by a fixed stride.
 */
using System;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// All members are static. T only selects which branch each method takes, so the same four
    /// branches repeat in every method and must be kept in step when a new element kind is added.
    /// </summary>
    internal class ComHelper<T>
    {
        /// <summary>
        /// Copies count elements out of the block at ptr without releasing anything, so the native
        /// side keeps ownership. A count of zero returns an empty array without reading ptr, and a
        /// negative count makes the array allocation throw.
        /// </summary>
        public static T[] PtrToArray(IntPtr ptr, int count)
        {
            T[] array = new T[count];

            if (typeof(T) == typeof(DateTime))
            {
                // Dates travel as OLE Automation doubles; for example, 1.5 reads back as noon on
                // the day after the OLE epoch.
                int sizeOf = Marshal.SizeOf(typeof(double));

                long currentPointer = ptr.ToInt64();
                for (int index = 0; index < count; index++)
                {
                    // Convert.ChangeType only re-boxes the DateTime as T, because a DateTime
                    // cannot be cast straight to an open type parameter.
                    array[index] = (T) Convert.ChangeType(
                        DateTime.FromOADate((double) Marshal.PtrToStructure((IntPtr) currentPointer,
                            typeof(double))), typeof(T));
                    currentPointer += sizeOf;
                }
            }
            else if (typeof(T) == typeof(bool))
            {
                // Each boolean occupies two bytes, so a block of three booleans spans six bytes.
                int sizeOf = Marshal.SizeOf(typeof(UInt16));

                long currentPointer = ptr.ToInt64();
                for (int index = 0; index < count; index++)
                {
                    // ChangeType turns any nonzero 16-bit value into true, so both 1 and 0xFFFF
                    // read back as true.
                    array[index] = (T) Convert.ChangeType(
                        Marshal.PtrToStructure((IntPtr) currentPointer, typeof(UInt16)), typeof(T));
                    currentPointer += sizeOf;
                }
            }
            else if (typeof(T) == typeof(string))
            {
                // The block holds count BSTR pointers, and they are copied out in one call before
                // each string is converted.
                IntPtr[] sourceArray = new IntPtr[count];
                unsafe
                {
                    Marshal.Copy(ptr, sourceArray, 0, count);
                    for (int index = 0; index < count; index++)
                    {
                        // A zero BSTR pointer becomes a null string, not an empty one.
                        if (sourceArray[index] == IntPtr.Zero)
                        {
                            array[index] = (T)(object)null;
                        }
                        else
                        {
                            array[index] = (T)(object)Marshal.PtrToStringBSTR(sourceArray[index]);
                        }
                    }
                }
            }
            else if (typeof(T) == typeof(object))
            {
                // VARIANT slots are stepped at a fixed 16 bytes, so element 2 starts 32 bytes
                // after ptr.
                int sizeOf = 16;
                long currentPointer = ptr.ToInt64();

                for (int index = 0; index < count; index++)
                {
                    // A zero address yields null for that slot and is not read.
                    if (currentPointer == 0)
                    {
                        array[index] = (T)(object)null;
                    }
                    else
                    {
                        array[index] = (T)Marshal.GetObjectForNativeVariant((IntPtr)currentPointer);
                    }
                    currentPointer += sizeOf;
                }
            }
            else
            {
                // Other types are stepped by their marshaled size, which can differ from their
                // managed size.
                int sizeOf = Marshal.SizeOf(typeof(T));
                long currentPointer = ptr.ToInt64();

                unsafe
                {
                    for (int index = 0; index < count; index++)
                    {
                        if (currentPointer == 0)
                        {
                            array[index] = (T)(object)null;
                        }
                        else
                        {
                            array[index] = (T)Marshal.PtrToStructure((IntPtr)currentPointer, typeof(T));
                        }
                        currentPointer += sizeOf;
                    }
                }
            }

            return array;
        }

        /// <summary>
        /// Reads the same way as PtrToArray but takes ownership of the block. After reading each
        /// element it releases what that element holds, and at the end it frees the whole block
        /// with FreeCoTaskMem. The caller must not use or free ptr afterwards, and the block must
        /// come from the COM task allocator.
        /// </summary>
        public static T[] PtrToArrayFree(IntPtr ptr, int count)
        {
            T[] array = new T[count];
            if (typeof(T) == typeof(DateTime))
            {
                int sizeOf = Marshal.SizeOf(typeof (double));

                long currentPointer = ptr.ToInt64();
                for (int index = 0; index < count; index++)
                {
                    array[index] = (T)Convert.ChangeType(DateTime.FromOADate((double)Marshal.PtrToStructure((IntPtr)currentPointer, typeof(double))), typeof(T));
                    Marshal.DestroyStructure((IntPtr)currentPointer, typeof(double));
                    currentPointer += sizeOf;
                }
            }
            else if (typeof(T) == typeof(bool))
            {
                int sizeOf = Marshal.SizeOf(typeof (UInt16));

                long currentPointer = ptr.ToInt64();
                for (int index = 0; index < count; index++)
                {
                    array[index] = (T)Convert.ChangeType(Marshal.PtrToStructure((IntPtr)currentPointer, typeof(UInt16)), typeof(T));
                    Marshal.DestroyStructure((IntPtr)currentPointer, typeof(UInt16));
                    currentPointer += sizeOf;
                }
            }
            else if (typeof(T) == typeof(string))
            {
                IntPtr[] sourceArray = new IntPtr[count];
                Marshal.Copy(ptr, sourceArray, 0, count);
                for (int index = 0; index < count; index++)
                {
                    if (sourceArray[index] == IntPtr.Zero) {
                        array[index] = (T)(object)null;
                    } 
                    else {
                        array[index] = (T)(object)Marshal.PtrToStringBSTR(sourceArray[index]);
                        // Each BSTR is freed right after its text is copied into a managed string,
                        // so the returned array keeps no native references.
                        Marshal.FreeBSTR(sourceArray[index]); 
                    }
                }
            }
            else if (typeof(T) == typeof(object))
            {
                int sizeOf = 16;
                long currentPointer = ptr.ToInt64();

                for (int index = 0; index < count; index++)
                {
                    if (currentPointer == 0)
                    {
                        array[index] = (T)(object)null;
                    }
                    else
                    {
                        array[index] = (T)Marshal.GetObjectForNativeVariant((IntPtr) currentPointer);
                        // VariantClear releases whatever the slot held, such as strings or
                        // interface references, once GetObjectForNativeVariant has made the
                        // managed copy.
                        ComHelperVariant.VariantClear((IntPtr) currentPointer);
                    }
                    currentPointer += sizeOf;
                }
            }
            else
            {
                int sizeOf = Marshal.SizeOf(typeof(T));
                long currentPointer = ptr.ToInt64();

                for (int index = 0; index < count; index++)
                {
                    if (currentPointer == 0)
                    {
                        array[index] = (T) (object) null;
                    }
                    else
                    {
                        array[index] = (T) Marshal.PtrToStructure((IntPtr) currentPointer, typeof (T));
                        Marshal.DestroyStructure((IntPtr) currentPointer, typeof (T));
                    }
                    currentPointer += sizeOf;
                }
            }

            // The block is freed even when count is zero, because it still belongs to this call.
            Marshal.FreeCoTaskMem(ptr);
            return array;
        }

        /// <summary>
        /// Builds a block with AllocCoTaskMem for the native side and treats a null array like an
        /// empty one. The caller owns the result and must release it with FreeArray, passing the
        /// same length, so that the contained BSTRs and VARIANTs are released too.
        /// </summary>
        public static IntPtr ArrayToPtr(T[] array)
        {
            IntPtr IntPtr;
            int arrayLength = array == null ? 0 : array.Length;

            if (typeof(T) == typeof(DateTime))
            {
                int sizeOf = Marshal.SizeOf(typeof (double));

                // An empty array still gets one zeroed element so that the native side receives a
                // nonzero pointer; here that element is a single 8-byte double of 0.0.
                if (arrayLength == 0)
                {
                    IntPtr = Marshal.AllocCoTaskMem(sizeOf);
                    Marshal.WriteInt64(IntPtr, 0);
                }
                else
                {
                    IntPtr = Marshal.AllocCoTaskMem(sizeOf*arrayLength);

                    long currentPointer = IntPtr.ToInt64();
                    for (int index = 0; index < arrayLength; index++, currentPointer += sizeOf)
                    {
                        // Each DateTime is stored as its OLE Automation double. The false argument
                        // skips releasing old contents, because the fresh block holds nothing yet.
                        Marshal.StructureToPtr(((DateTime) (object) array[index]).ToOADate(), (IntPtr) currentPointer,
                            false);
                    }
                }
            }
            else if (typeof(T) == typeof(bool))
            {
                int sizeOf = Marshal.SizeOf(typeof (UInt16));

                if (arrayLength == 0)
                {
                    IntPtr = Marshal.AllocCoTaskMem(sizeOf);

                    long currentPointer = IntPtr.ToInt64();
                    // Both bytes of the placeholder are zeroed, so it reads as false.
                    for (int i = 0; i < sizeOf; i++, currentPointer++)
                    {
                        Marshal.WriteByte((IntPtr) currentPointer, 0);
                    }
                }
                else
                {
                    IntPtr = Marshal.AllocCoTaskMem(sizeOf*arrayLength);
                    long currentPointer = IntPtr.ToInt64();
                    for (int index = 0; index < arrayLength; index++, currentPointer += sizeOf)
                    {
                        // Convert.ToUInt16 writes true as 1 and false as 0.
                        Marshal.StructureToPtr(Convert.ToUInt16(array[index]), (IntPtr) currentPointer, false);
                    }
                }
            }
            else if (typeof(T) == typeof(string))
            {
                if (arrayLength == 0)
                {
                    IntPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(IntPtr)));
                    // A single null pointer stands in for an empty string array.
                    Marshal.WriteIntPtr(IntPtr, (IntPtr)0);
                }
                else
                {
                    IntPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof (IntPtr))*arrayLength);
                    IntPtr[] destArray = new IntPtr[arrayLength];
                    for (int index = 0; index < arrayLength; index++)
                    {
                        // Each string gets its own BSTR, which the block now owns until FreeArray
                        // releases it.
                        destArray[index] = Marshal.StringToBSTR(array[index] as string);
                    }
                    Marshal.Copy(destArray, 0, IntPtr, arrayLength);
                }
            }
            else if (typeof(T) == typeof(object))
            {
                int sizeOf = 16;

                if (arrayLength == 0)
                {
                    IntPtr = Marshal.AllocCoTaskMem(sizeOf);
                    // Only the first 8 bytes are zeroed, which sets the slot's VARIANT type tag to
                    // empty.
                    Marshal.WriteInt64(IntPtr, 0);
                }
                else
                {
                    IntPtr = Marshal.AllocCoTaskMem(sizeOf * arrayLength);

                    long currentPointer = IntPtr.ToInt64();
                    for (int index = 0; index < arrayLength; index++, currentPointer += sizeOf)
                    {
                        // GetNativeVariantForObject can allocate strings or add interface
                        // references inside the slot, and FreeArray later clears these.
                        Marshal.GetNativeVariantForObject(array[index], (IntPtr)currentPointer);
                    }
                }
            }
            else
            {
                int sizeOf = Marshal.SizeOf(typeof(T));

                if (arrayLength == 0)
                {
                    IntPtr = Marshal.AllocCoTaskMem(sizeOf);
                    long currentPointer = IntPtr.ToInt64();
                    for (int i = 0; i < sizeOf; i++, currentPointer++)
                    {
                        Marshal.WriteByte((IntPtr)currentPointer, 0);
                    }
                }
                else
                {
                    IntPtr = Marshal.AllocCoTaskMem(sizeOf * arrayLength);

                    long currentPointer = IntPtr.ToInt64();
                    for (int index = 0; index < arrayLength; index++, currentPointer += sizeOf)
                    {
                        // The false argument skips releasing old contents, because the newly
                        // allocated memory holds no valid structure yet.
                        Marshal.StructureToPtr(array[index], (IntPtr)currentPointer, false);
                    }
                }
            }

            return IntPtr;
        }

        /// <summary>
        /// Frees an array of values and the memory block that holds it.
        /// </summary>
        /// <param name="ptr">The pointer to the array.</param>
        /// <param name="count">The number of elements.</param>
        public static unsafe void FreeArray(IntPtr ptr, int count)
        {
            // With a count of zero no element is released, which matches the single placeholder
            // that ArrayToPtr writes for an empty array. The block itself is still freed below.
            if (count > 0)
            {
                if (typeof(T) == typeof(DateTime))
                {
                    int sizeOf = Marshal.SizeOf(typeof(double));

                    long currentPointer = ptr.ToInt64();
                    for (int index = 0; index < count; index++)
                    {
                        Marshal.DestroyStructure((IntPtr)currentPointer, typeof(double));
                        currentPointer += sizeOf;
                    }
                }
                else if (typeof(T) == typeof(bool))
                {
                    int sizeOf = Marshal.SizeOf(typeof(UInt16));

                    long currentPointer = ptr.ToInt64();
                    for (int index = 0; index < count; index++)
                    {
                        Marshal.DestroyStructure((IntPtr)currentPointer, typeof(UInt16));
                        currentPointer += sizeOf;
                    }
                }
                else if (typeof(T) == typeof(string))
                {
                    IntPtr[] sourceArray = new IntPtr[count];
                    Marshal.Copy(ptr, sourceArray, 0, count);
                    for (int index = 0; index < count; index++)
                    {
                        if (sourceArray[index] != IntPtr.Zero)
                        {
                            // Zero pointers are skipped because no BSTR was allocated for them.
                            Marshal.FreeBSTR(sourceArray[index]);
                        }
                    }
                }
                else if (typeof(T) == typeof(object))
                {
                    int sizeOf = 16;
                    long currentPointer = ptr.ToInt64();

                    for (int index = 0; index < count; index++)
                    {
                        if (currentPointer != 0)
                        {
                            // VariantClear releases the strings or interface references that
                            // GetNativeVariantForObject put into the slot.
                            ComHelperVariant.VariantClear((IntPtr)currentPointer);
                        }
                        currentPointer += sizeOf;
                    }
                }
                else
                {
                    int sizeOf = Marshal.SizeOf(typeof(T));
                    long currentPointer = ptr.ToInt64();

                    for (int index = 0; index < count; index++)
                    {
                        if (currentPointer != 0)
                        {
                            // DestroyStructure releases reference fields, such as strings, that
                            // StructureToPtr allocated for the element.
                            Marshal.DestroyStructure((IntPtr)currentPointer, typeof(T));
                        }
                        currentPointer += sizeOf;
                    }
                }
            }

            // The block is released last, after every element, because the elements are read from
            // inside it.
            Marshal.FreeCoTaskMem(ptr);
        }
    }
}

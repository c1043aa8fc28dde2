/*
 * Collects asynchronous IO results for the driver, merges newly read values into results that are
 * still waiting, and hands all collected results out in one batch. Add appends a result,
 * CheckResultList scans the list from the newest entry and either removes matching read results or
 * writes the incoming value into them, and GetAndClearResults takes a snapshot and empties the
 * list. All three share the results list and lock on it, so values can arrive while results are
 * collected. Exceptions inside these methods are logged through the logger and not passed on, and
 * GetAndClearResults then returns null.
 */
using System;
using System.Collections.Generic;
using RaldeRen.Driver;
using RaldeRen.Driver.Internal;
namespace RaldeRen.Driver.Internal
{
    /// <summary>
    /// List of Asynchronous IO results
    /// </summary>
    internal class ResultList
    {
        // Instanz-Variablen
        private Logger logger;
        /// <summary>
        /// Shared by Add, CheckResultList and GetAndClearResults, each of which locks on this list.
        /// CheckResult, FillValueInArray and FillBitInValue are only called from inside
        /// CheckResultList's lock.
        /// </summary>
        private List<IDriverResult> results = new List<IDriverResult>();

        // -------------- Constructor ------------------
        public ResultList(Logger logger)
        {
            // The logger is used in every catch block and to report bit writes on types that have
            // no bits.
            this.logger = logger;
        }

        /// <summary>
        /// Check for coresponding entries in the result list and fill values there
        /// </summary>
        /// <param name="serverHandle"></param>
        /// <param name="timestamp"></param>
        /// <param name="itemValue"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="bitNumber"></param>
        /// <param name="deleteEntry"></param>
        internal void CheckResultList(int serverHandle, DateTime timestamp, object itemValue, int arrayIndex, int bitNumber, bool deleteEntry)
        {
            // The try is around the lock so that a failed cast or a failed conversion while
            // merging a value is logged and the caller continues; changes already made to earlier
            // entries stay in place.
            try
            {
                // Search all entries independent if have been sent to client or not
                lock (results)
                {
                    // The loop runs backwards because CheckResult may call RemoveAt(i); removing
                    // the entry at i leaves the indexes of the entries still to visit (0 to i-1)
                    // unchanged.
                    for (int i = results.Count - 1; i >= 0; i--)
                    {
                        IDriverResult driverResult = results[i];
                        // if result is requested from client all entries after this result will be ignored
                        if (driverResult.Result != ResultType.Pending && driverResult.Result != ResultType.NoError)
                        {
                            // The scan stops at the first entry, counted from the newest, whose
                            // Result is neither Pending nor NoError, so every older entry keeps
                            // its values even if its handle matches.
                            break;
                        }

                        // if Multiresult parse all elements in result
                        if (driverResult.Type == CommandType.MultiResult)
                        {
                            // Comparing the count after each inner check tells whether CheckResult
                            // removed the entry at i. Every inner result is checked with the outer
                            // index i, so a delete removes the whole multi result and not just one
                            // inner value.
                            int countBefore = results.Count;
                            foreach (IDriverResult result in ((IMultiResult)driverResult).Values)
                            {
                                CheckResult(serverHandle, deleteEntry, result, i, itemValue, arrayIndex, bitNumber, timestamp);
                                // Once the multi result has been removed, its remaining inner results are not checked.
                                if (results.Count < countBefore)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Plain results are checked directly; the index i is what CheckResult
                            // removes on delete.
                            CheckResult(serverHandle, deleteEntry, driverResult, i, itemValue, arrayIndex, bitNumber, timestamp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message only carries the exception text; the list may be left partly
                // updated.
                logger.LogMessage(EventCategory.InternalException, "Driver.Global.CheckResultList", ex.Message);
            }
        }

        /// <summary>
        /// Add a result to the result list
        /// </summary>
        /// <param name="driverResult"></param>
        internal void Add(IDriverResult driverResult)
        {
            // Results are appended at the end, which is why CheckResultList treats the highest
            // index as the newest entry.
            try
            {
                lock (results)
                {
                    results.Add(driverResult);
                }
            }
            catch (Exception ex)
            {
                // A failed add is only logged, so the result is not in the list and will not be
                // returned by GetAndClearResults.
                logger.LogMessage(EventCategory.DriverError, "Driver.Global.AddResultEX", ex.Message);
            }
        }

        /// <summary>
        /// Write new value in destination array
        /// </summary>
        /// <param name="destArray"></param>
        /// <param name="newValue"></param>
        /// <param name="index"></param>
        /// <param name="bitNumber"></param>
        /// <returns></returns>
        private Object FillValueInArray(Object destArray, Object newValue, int index, int bitNumber)
        {
            // The element type of destArray picks the branch. The array is changed in place and
            // also returned, so the caller's assignment keeps the same instance.
            switch (Type.GetTypeCode(destArray.GetType().GetElementType()))
            {
                case TypeCode.Boolean:
                    bool[] arr_bool = (bool[])destArray;
                    // With a bit number the current element is read first, one bit is merged into
                    // it, and the merged value is stored. Example: byte element 0x05, bitNumber 1,
                    // newValue true gives 0x07 at index.
                    if (bitNumber >= 0)
                    {
                        // A bool element goes to the default case of FillBitInValue, which logs
                        // and returns the current element, so the stored element stays unchanged.
                        newValue = FillBitInValue(((bool[])destArray)[index], newValue, bitNumber);
                    }
                    arr_bool.SetValue(newValue, index);
                    return (Object)arr_bool;
                case TypeCode.Byte:
                    byte[] arr_byte = (byte[])destArray;
                    if (bitNumber >= 0)
                    {
                        newValue = FillBitInValue(((byte[])destArray)[index], newValue, bitNumber);
                    }
                    arr_byte.SetValue(newValue, index);
                    return (Object)arr_byte;
                case TypeCode.Char:
                    char[] arr_char = (char[])destArray;
                    if (bitNumber >= 0)
                    {
                        newValue = FillBitInValue(((char[])destArray)[index], newValue, bitNumber);
                    }
                    arr_char.SetValue(newValue, index);
                    return (Object)arr_char;
                case TypeCode.DateTime:
                    DateTime[] arr_dateTime = (DateTime[])destArray;
                    // For DateTime, Double, Single and String arrays a bit number is only logged
                    // as not supported, and the whole newValue is still written at index.
                    if (bitNumber >= 0)
                    {
                        logger.LogMessage(EventCategory.NotSupported, "Driver.Global.NoBitWriting", TypeCode.DateTime);
                    }
                    arr_dateTime.SetValue(newValue, index);
                    return (Object)arr_dateTime;
                case TypeCode.Double:
                    double[] arr_double = (double[])destArray;
                    if (bitNumber >= 0)
                    {
                        logger.LogMessage(EventCategory.NotSupported, "Driver.Global.NoBitWriting", TypeCode.Double);
                    }
                    arr_double.SetValue(newValue, index);
                    return (Object)arr_double;
                case TypeCode.Int16:
                    short[] arr_shortInt = (short[])destArray;
                    if (bitNumber >= 0)
                    {
                        newValue = FillBitInValue(((short[])destArray)[index], newValue, bitNumber);
                    }
                    arr_shortInt.SetValue(newValue, index);
                    return (Object)arr_shortInt;
                case TypeCode.Int32:
                    Int32[] arr_longInt = (Int32[])destArray;
                    if (bitNumber >= 0)
                    {
                        newValue = FillBitInValue(((Int32[])destArray)[index], newValue, bitNumber);
                    }
                    arr_longInt.SetValue(newValue, index);
                    return (Object)arr_longInt;
                case TypeCode.Int64:
                    Int64[] arr_int64 = (Int64[])destArray;
                    if (bitNumber >= 0)
                    {
                        newValue = FillBitInValue(((Int64[])destArray)[index], newValue, bitNumber);
                    }
                    arr_int64.SetValue(newValue, index);
                    return (Object)arr_int64;
                case TypeCode.SByte:
                    sbyte[] arr_sbyte = (sbyte[])destArray;
                    if (bitNumber >= 0)
                    {
                        newValue = FillBitInValue(((sbyte[])destArray)[index], newValue, bitNumber);
                    }
                    arr_sbyte.SetValue(newValue, index);
                    return (Object)arr_sbyte;
                case TypeCode.Single:
                    float[] arr_float = (float[])destArray;
                    if (bitNumber >= 0)
                    {
                        logger.LogMessage(EventCategory.NotSupported, "Driver.Global.NoBitWriting", TypeCode.Single);
                    }
                    arr_float.SetValue(newValue, index);
                    return (Object)arr_float;
                case TypeCode.String:
                    string[] arr_string = (string[])destArray;
                    if (bitNumber >= 0)
                    {
                        logger.LogMessage(EventCategory.NotSupported, "Driver.Global.NoBitWriting", TypeCode.String);
                    }
                    arr_string.SetValue(newValue, index);
                    return (Object)arr_string;
                case TypeCode.UInt16:
                    ushort[] arr_sword = (ushort[])destArray;
                    if (bitNumber >= 0)
                    {
                        newValue = FillBitInValue(((ushort[])destArray)[index], newValue, bitNumber);
                    }
                    arr_sword.SetValue(newValue, index);
                    return (Object)arr_sword;
                case TypeCode.UInt32:
                    uint[] arr_silongint = (uint[])destArray;
                    if (bitNumber >= 0)
                    {
                        newValue = FillBitInValue(((uint[])destArray)[index], newValue, bitNumber);
                    }
                    arr_silongint.SetValue(newValue, index);
                    return (Object)arr_silongint;
                case TypeCode.UInt64:
                    UInt64[] arr_uint64 = (UInt64[])destArray;
                    if (bitNumber >= 0)
                    {
                        newValue = FillBitInValue(((UInt64[])destArray)[index], newValue, bitNumber);
                    }
                    arr_uint64.SetValue(newValue, index);
                    return (Object)arr_uint64;
                default:
                    // Every other element type is cast to a float array.
                    float[] arr_default = (float[])destArray;
                    arr_default.SetValue(newValue, index);
                    return (Object)arr_default;
            }
        }

        /// <summary>
        /// Fill bit in value
        /// </summary>
        /// <param name="readValueFromList"></param>
        /// <param name="writtenValue"></param>
        /// <param name="bitNumber"></param>
        /// <returns></returns>
        private Object FillBitInValue(Object readValueFromList, Object writtenValue, int bitNumber)
        {
            // The type code of the current value picks the integer width. writtenValue must be a
            // boxed bool: true sets the bit, false clears it. Example: short 0x00F0, bitNumber 4,
            // false gives 0x00E0.
            TypeCode readType = Type.GetTypeCode(readValueFromList.GetType());
            switch (readType)
            {
                case TypeCode.Byte:
                    byte readByteValue = (byte)readValueFromList;
                    if ((bool)writtenValue)
                    {
                        // For Byte, Char, Int16, UInt16 and UInt32 the mask is built as an int,
                        // whose shift uses only the low five bits of bitNumber, so a bit number
                        // should stay below the width of the value.
                        readByteValue = (byte)(readByteValue | (1 << bitNumber));
                    }
                    else
                    {
                        readByteValue = (byte)(readByteValue & ~(1 << bitNumber));
                    }
                    return (Object)readByteValue;
                case TypeCode.Char:
                    char readCharValue = (char)readValueFromList;
                    if ((bool)writtenValue)
                    {
                        readCharValue = (char)(readCharValue | (1 << bitNumber));
                    }
                    else
                    {
                        readCharValue = (char)(readCharValue & ~(1 << bitNumber));
                    }
                    return (Object)readCharValue;
                case TypeCode.Int16:
                    short readInt16Value = (short)readValueFromList;
                    if ((bool)writtenValue)
                    {
                        readInt16Value = (short)(readInt16Value | (1 << bitNumber));
                    }
                    else
                    {
                        readInt16Value = (short)(readInt16Value & ~(1 << bitNumber));
                    }
                    return (Object)readInt16Value;
                case TypeCode.Int32:
                    int readInt32Value = (Int32)readValueFromList;
                    if ((bool)writtenValue)
                    {
                        readInt32Value = (Int32)(readInt32Value | (1 << bitNumber));
                    }
                    else
                    {
                        readInt32Value = (Int32)(readInt32Value & ~(1 << bitNumber));
                    }
                    return (Object)readInt32Value;
                case TypeCode.Int64:
                    Int64 readInt64Value = (Int64)readValueFromList;
                    if ((bool)writtenValue)
                    {
                        // The long literal makes the shift 64 bits wide, so bits 32 to 63 can be
                        // reached; UInt64 does the same with 1UL.
                        readInt64Value = (Int64)(readInt64Value | (1L << bitNumber));
                    }
                    else
                    {
                        readInt64Value = (Int64)(readInt64Value & ~(1L << bitNumber));
                    }
                    return (Object)readInt64Value;
                case TypeCode.UInt16:
                    ushort readUInt16Value = (ushort)readValueFromList;
                    if ((bool)writtenValue)
                    {
                        readUInt16Value = (ushort)(readUInt16Value | (1 << bitNumber));
                    }
                    else
                    {
                        readUInt16Value = (ushort)(readUInt16Value & ~(1 << bitNumber));
                    }
                    return (Object)readUInt16Value;
                case TypeCode.UInt32:
                    uint readUInt32Value = (uint)readValueFromList;
                    if ((bool)writtenValue)
                    {
                        readUInt32Value = (uint)(readUInt32Value | (1 << bitNumber));
                    }
                    else
                    {
                        readUInt32Value = (uint)(readUInt32Value & ~(1 << bitNumber));
                    }
                    return (Object)readUInt32Value;
                case TypeCode.UInt64:
                    UInt64 readUInt64Value = (UInt64)readValueFromList;
                    if ((bool)writtenValue)
                    {
                        readUInt64Value = (UInt64)(readUInt64Value | (1UL << bitNumber));
                    }
                    else
                    {
                        readUInt64Value = (UInt64)(readUInt64Value & ~(1UL << bitNumber));
                    }
                    return (Object)readUInt64Value;
                default:
                    // Boolean, floating point, DateTime and string values have no bits here; the
                    // value is returned unchanged after logging.
                    logger.LogMessage(EventCategory.NotSupported, "Driver.Global.NoBitWriting", readType);
                    return readValueFromList;
            }

        }

        /// <summary>
        /// Check one result
        /// </summary>
        /// <param name="serverHandle"></param>
        /// <param name="deleteEntry"></param>
        /// <param name="driverResult"></param>
        /// <param name="index"></param>
        /// <param name="itemValue"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="bitNumber"></param>
        /// <param name="timestamp"></param>
        private void CheckResult(int serverHandle, bool deleteEntry, IDriverResult driverResult, int index, object itemValue, int arrayIndex, int bitNumber, DateTime timestamp)
        {
            // Only ReadSingle and ReadStruct results take values or are deleted; results of any
            // other type are passed over.
            switch (driverResult.Type)
            {
                case CommandType.ReadSingle:
                    IReadDataSingle readSingle = driverResult as IReadDataSingle;
                    // A single read matches on the Item of its ServerHandle.
                    if (readSingle.ServerHandle.Item == serverHandle)
                    {
                        if (deleteEntry)
                        {
                            // index is the position of the outer entry in results, which is also
                            // the outer multi result when called from inside a multi result.
                            results.RemoveAt(index);
                        }
                        else
                        {
                            // Array index wins over bit number: with arrayIndex 2 and bitNumber 3,
                            // element 2 gets bit 3 set or cleared; with no array index only the
                            // bit of a scalar is changed; otherwise the whole value is replaced.
                            if (arrayIndex >= 0)
                            {
                                readSingle.Value = FillValueInArray(readSingle.Value, itemValue, arrayIndex, bitNumber);
                            }
                            else if (bitNumber >= 0)
                            {
                                readSingle.Value = FillBitInValue(readSingle.Value, itemValue, bitNumber);
                            }
                            else
                            {
                                readSingle.Value = itemValue;
                            }
                            // The timestamp is set for every matching single read that is not
                            // deleted.
                            readSingle.TimeStamp = timestamp;
                        }
                    }
                    break;
                case CommandType.ReadStruct:
                    IReadDataStruct readStruct = driverResult as IReadDataStruct;
                    // For struct results deleteEntry has no effect: members are never removed and
                    // the struct result stays in the list.
                    foreach (IReadMember member in readStruct.MemberValues)
                    {
                        if (!deleteEntry)
                        {
                            // The != compares object references, so a matching member is skipped
                            // only when it already holds the very same object as itemValue; equal
                            // values in different boxes are still written.
                            if ((member.ServerMemberHandle == serverHandle) && (member.Value != itemValue))
                            {
                                if (arrayIndex >= 0)
                                {
                                    // The bit number is passed as -1, so for struct members a
                                    // bitNumber argument is never merged into an array element.
                                    member.Value = FillValueInArray(member.Value, itemValue, arrayIndex, -1);
                                }
                                else
                                {
                                    // Without an array index the member value is replaced as a
                                    // whole, even when a bit number was given.
                                    member.Value = itemValue;
                                }
                                member.TimeStamp = timestamp;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Get all not sended results for item
        /// </summary>
        /// <returns></returns>
        internal IDriverResult[] GetAndClearResults()
        {
            try
            {
                lock (results)
                {
                    // ToArray and Clear run under the same lock, so each result is returned
                    // exactly once and results added later go into the next batch. An empty list
                    // gives an empty array.
                    IDriverResult[] returnResults = results.ToArray();
                    results.Clear();
                    return returnResults;
                }
            }
            catch (Exception ex)
            {
                logger.LogMessage(EventCategory.DriverError, "Driver.Global.GetResults", ex.Message);
            }
            // Only reached when an exception was caught; the list may then still hold its results.
            return null;
        }
    }

}

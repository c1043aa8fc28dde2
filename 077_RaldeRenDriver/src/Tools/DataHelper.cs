/*
 * Static helpers that split integers into their low and high bytes or words, and compute how many
 * bytes a value of a given OPC data type occupies, with or without an array length.
 */
using System;

namespace RaldeRen.Driver.Tools
{
    /// <summary>
    /// Static methods to help with data types
    /// </summary>
    public static class DataHelper
    {
        #region public methods

        /// <summary>
        /// Example: 0x1234 gives a low byte of 0x34, and HIBYTE gives 0x12.
        /// </summary>
        public static byte LOBYTE(UInt16 Word)
        {
            return (byte)(Word & 0xff);
        }

        public static byte HIBYTE(UInt16 Word)
        {
            UInt16 temp = (UInt16) (Word >> 8);
            return (byte)temp;
        }

        /// <summary>
        /// Example: 0x12345678 gives 0x5678, and HIWORD gives 0x1234.
        /// </summary>
        public static UInt16 LOWORD(UInt32 DWord)
        {
            return (UInt16)(DWord & 0xffff);
        }

        public static UInt16 HIWORD(UInt32 DWord)
        {
            UInt32 temp = DWord >> 16;
            return (ushort)temp;
        }

        static public int GetOPCDataByteCount(OPCDataTypes type)
        {
            // Any type at or above DTBYREF has that value subtracted, so a by-reference type
            // counts like its base type. Types without a case, such as STRING or DATE, give 0.
            if (type >= OPCDataTypes.DTBYREF)
            {
                type -= OPCDataTypes.DTBYREF;
            }

            switch (type)
            {
                case OPCDataTypes.BOOL:
                case OPCDataTypes.I1S:
                case OPCDataTypes.UI1:
                    return 1;
                case OPCDataTypes.I2:
                case OPCDataTypes.UI2:
                    return 2;
                case OPCDataTypes.I4:
                case OPCDataTypes.UI4:
                case OPCDataTypes.DINT:
                case OPCDataTypes.UDINT:
                    return 4;
                case OPCDataTypes.R4:
                    return 4;
                case OPCDataTypes.R8:
                    return 8;
            }
            return 0;
        }

        /// <summary>
        /// Gets the OPC data byte count for a given type and arraysize.
        /// </summary>
        /// <param name="type">The OPC data type.</param>
        /// <param name="arrayLen">Length of the array.</param>
        /// <returns></returns>
        static public int GetOPCDataByteCount(OPCDataTypes type, Int32 arrayLen)
        {
            if (type >= OPCDataTypes.DTBYREF)
            {
                type -= OPCDataTypes.DTBYREF;
            }

            // at least length 1
            if (arrayLen < 1)
            {
                arrayLen = 1;
            }

            // Unlisted types give 0 whatever the length.
            switch (type)
            {
                case OPCDataTypes.BOOL:
                case OPCDataTypes.I1S:
                case OPCDataTypes.UI1:
                    return arrayLen;
                case OPCDataTypes.I2:
                case OPCDataTypes.UI2:
                    return arrayLen * 2;
                case OPCDataTypes.I4:
                case OPCDataTypes.UI4: 
                case OPCDataTypes.DINT:
                case OPCDataTypes.UDINT: 
                    return arrayLen * 4;
                case OPCDataTypes.R4:
                    return arrayLen * 4;
                case OPCDataTypes.R8:  
                    return arrayLen * 8;
            }
            return 0;
        }
        #endregion public methods
    }
}

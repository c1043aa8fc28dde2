namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Internal data types.
    /// </summary>
    /// <remarks>the values are equal to the COM constants including the EVBEVIO extension (compare OPC spec)</remarks>
    public enum EvbevioDataTypes
    {
        /// <summary>
        /// The numbers match COM VARTYPE codes, so casting to and from those codes keeps the same
        /// value; for example VT_BSTR is 8, which here is VT_STR.
        /// </summary>
        VT_EMPTY = 0,
        VT_I2 = 2,
        VT_I4 = 3,
        VT_R4 = 4,
        VT_R8 = 5,
        VT_DATE = 7,
        VT_STR = 8,
        VT_BOOL = 11,
        VT_STRUCT = 12,
        VT_I1 = 16,
        VT_UI1 = 17,
        VT_UI2 = 18,
        VT_UI4 = 19,

        /// <summary>
        /// 256 is outside the COM VARTYPE range used by the other values, so it never collides with
        /// one of them.
        /// </summary>
        VT_BIT = 256,

        // The names the browser plug-ins use. A name for the same kind of value carries the same
        // code, so a type set by one plug-in's parser is recognised by another's helpers.

        // OPC DA browser: the COM codes with the EVBEVIO prefix.
        EVBEVIO_VT_EMPTY = VT_EMPTY,
        EVBEVIO_VT_I1 = VT_I1,
        EVBEVIO_VT_I2 = VT_I2,
        EVBEVIO_VT_I4 = VT_I4,
        EVBEVIO_VT_UI1 = VT_UI1,
        EVBEVIO_VT_UI2 = VT_UI2,
        EVBEVIO_VT_UI4 = VT_UI4,
        EVBEVIO_VT_R4 = VT_R4,
        EVBEVIO_VT_R8 = VT_R8,
        EVBEVIO_VT_BOOL = VT_BOOL,
        EVBEVIO_VT_BSTR = VT_STR,
        EVBEVIO_VT_DATE = VT_DATE,

        // IEC 61131-3 names (controller symbol files).
        NONE = VT_EMPTY,
        None = VT_EMPTY,
        IT_UNKNOWN = VT_EMPTY,
        BOOL = VT_BOOL,
        SINT = VT_I1,
        SInt = VT_I1,
        USINT = VT_UI1,
        USInt = VT_UI1,
        INT = VT_I2,
        Int = VT_I2,
        UINT = VT_UI2,
        UInt = VT_UI2,
        DINT = VT_I4,
        DInt = VT_I4,
        UDINT = VT_UI4,
        UDInt = VT_UI4,
        REAL = VT_R4,
        LREAL = VT_R8,
        STRING = VT_STR,
        String = VT_STR,
        IT_S7_STRING = VT_STR,
        TOD = VT_DATE,
        DateAndTimeOfDay = VT_DATE,
        STRUCT = VT_STRUCT,
        Structure = VT_STRUCT,
        IT_STRUCTURE = VT_STRUCT,
        KOID = VT_STRUCT,
        Bit = VT_BIT,
        BLOCK = VT_BIT,
        SINT2 = VT_I2,
        XINT2 = VT_UI2,
        SINT4 = VT_I4,
        XINT4 = VT_UI4,
        /// <summary>
        /// COM VT_I8.
        /// </summary>
        LInt = 20,

        // Codes above VT_BIT: controller types that need their own code beside the COM-coded
        // names they share a switch with (element offsets of arrays in a data block).
        Reserved = 257,
        HARDWARE = Reserved,
        DWord = 258,
        AXWBYTE = 259,
        AXWSINT = 260,
        AXWINT = 261,
        AXWWORD = 262,
        AXWDINT = 263,
        AXWDWORD = 264,
        AXWTIME = 265,
        AXWLREAL = 266,
        AXWSTRING = 267,
        AXWDATE = 268
    }

}

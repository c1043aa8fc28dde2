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
        VT_BIT = 256
    }

}

/*
 * Display formats for values, from Number (0) to LowerFullHex (9) in declaration order.
 */
using System;

namespace RaldeRen.Runtime.FormatingText
{
    public enum NumberFormat
    {
        Number,
        Binary,
        FullBinary,
        Hex,
        FullHex,
        AutoFloat,
        Scientific,
        String,
        LowerHex,
        LowerFullHex
    }

}

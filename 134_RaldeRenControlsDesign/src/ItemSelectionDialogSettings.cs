using System;

namespace RaldeRen.Controls.Design
{
    /// <summary>
    /// Data types the item selection dialog offers for a property. Flags: a property accepts every
    /// type whose flag is set; no flag set means no data-type restriction.
    /// </summary>
    [Flags]
    public enum ItemDataTypeFilter : long
    {
        None = 0,
        Byte = 1L << 0,
        SByte = 1L << 1,
        Int16 = 1L << 2,
        UInt16 = 1L << 3,
        Int32 = 1L << 4,
        UInt32 = 1L << 5,
        Int64 = 1L << 6,
        UInt64 = 1L << 7,
        Sint = 1L << 8,
        Usint = 1L << 9,
        Int = 1L << 10,
        Uint = 1L << 11,
        Dint = 1L << 12,
        Udint = 1L << 13,
        Ulint = 1L << 14,
        Real = 1L << 15,
        Double = 1L << 16,
        Timmer = 1L << 17,
        DateTime = 1L << 18,
        TimeSpan = 1L << 19,
        DateTimeArray = 1L << 20,
        UnlimitedString = 1L << 21,
        UnlimitedNumeric = 1L << 22,
        Integer = Byte | SByte | Int16 | UInt16 | Int32 | UInt32 | Int64 | UInt64 | Sint | Usint | Int | Uint | Dint | Udint | Ulint,
        Numeric = Integer | Real | Double | UnlimitedNumeric,
        Text = UnlimitedString,
        BitVariables = 1L << 23,
        IntegerVariables = Integer,
        ConstantsOrDimNoBitNumberArrays = 1L << 24,
        // The names the studio's property pages use for these types.
        All = Numeric | Text | Timmer | DateTime | TimeSpan | DateTimeArray | BitVariables | ConstantsOrDimNoBitNumberArrays,
        Analog = Numeric,
        SInt = Sint,
        USInt = Usint,
        UInt = Uint,
        LongBit = Dint | Udint,
        BYTE = Byte,
        WORD = UInt16,
        DWORD = UInt32,
        INT = Int,
        UINT = Uint,
        AllTypes = All,
        AllFilter = All,
        DefaultUserFilter = All,
        Reference = 1L << 25,
        Bool = BitVariables,
        String = UnlimitedString,
        ExpandString = UnlimitedString,
        Float = Real,
        BoolArray = 1L << 26,
        StringArray = 1L << 27,
        ByteArray = 1L << 28,
        SByteArray = 1L << 29,
        Int16Array = 1L << 30,
        UInt16Array = 1L << 31,
        Int32Array = 1L << 32,
        UInt32Array = 1L << 33,
        Int64Array = 1L << 34,
        UInt64Array = 1L << 35,
        FloatArray = 1L << 36,
        DoubleArray = 1L << 37,
    }

    /// <summary>Whether the dialog offers single values, arrays, or both (None).</summary>
    [Flags]
    public enum ItemComplexFilter
    {
        None = 0,
        Scalar = 1,
        Array = 2,
        SubItemsNotAllowed = 4,
        // The names the studio's property pages use.
        All = Scalar | Array,
        NoComplexItem = Scalar | SubItemsNotAllowed,
        Variable = Scalar,
        NonComplexVariableTypes = Scalar | SubItemsNotAllowed,
    }

    /// <summary>What the item selection dialog of a property offers.</summary>
    public class ItemSelectionDialogSettings
    {
        public ItemDataTypeFilter ItemDataTypeFilter { get; set; }
        public ItemComplexFilter ItemComplexFilter { get; set; }
    }

    /// <summary>Carries the item selection dialog settings of a control property in the designer metadata.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ItemSelectionDialogSettingsAttribute : Attribute
    {
        public ItemSelectionDialogSettingsAttribute(ItemSelectionDialogSettings settings)
        {
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public ItemSelectionDialogSettings Settings { get; }
    }
}

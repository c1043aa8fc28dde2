namespace RaldeRen.MWin.BaseType
{
    /// <summary>
    /// The data type of a variable or structure member; Structure means it is of a structure type.
    /// </summary>
    public enum VariableDataType
    {
        Bit,
        Binary,
        Unsigned8,
        Unsigned16,
        Unsigned32,
        Signed32,
        Int32,
        String,
        DateTime,
        ArrayMask,
        Structure,
        StructureItem,
        IntItem,
        DintItem,
        WordItem,
        DwordItem,
        StringItem,
        DateAndTimeItem,
    }
}

namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// Data type of a parameter of a logbook record; it decides how the parameter's bytes are
    /// decoded into the placeholders of the error text.
    /// </summary>
    public enum ParameterDataType : byte
    {
        UNKNOWN = 0,
        BOOL = 1,
        SINT = 2,
        INT = 3,
        DINT = 4,
        LINT = 5,
        USINT = 6,
        UINT = 7,
        UDINT = 8,
        ULINT = 9,
        STRING = 10,
        ASTRING = 11,
        ERR_1_PARAM = 12,
        ERR_2_PARAMS = 13
    }
}

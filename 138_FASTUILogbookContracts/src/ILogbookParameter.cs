namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// One parameter of a logbook record: its type and its raw bytes (little endian).
    /// </summary>
    public interface ILogbookParameter
    {
        ParameterDataType DataType { get; }
        byte[] Value { get; }
    }
}

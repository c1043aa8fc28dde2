/*
 * A named process value whose type is given as a string; every property is settable.
 */
namespace FAST.UI.Communication.OPCUA.Contracts
{
    public interface IProcessItem
    {
        string DataType { get; set; }
        string Name { get; set; }
        object Value { get; set; }
    }
}

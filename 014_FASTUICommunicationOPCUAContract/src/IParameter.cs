/*
 * A read-only parameter record with four unsigned numeric fields, a data type named by a string,
 * and an untyped value.
 */
using System;

namespace FAST.UI.Communication.OPCUA.Contracts
{
    public interface IParameter
    {
        uint Index { get; }
        uint SubIndex { get; }
        uint ID { get; }
        string DataType { get; }
        uint Node { get; }
        object Value { get;}
    }
}

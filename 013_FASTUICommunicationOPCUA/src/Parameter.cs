/*
 * Plain data holder for one parameter: index, sub-index, ID, a data type name, a node number and
 * an untyped value, all freely settable.
 */
using System;
using FAST.UI.Communication.OPCUA.Contracts;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
    public class Parameter: IParameter
    {
        public uint Index { get; set; }

        public uint SubIndex { get; set; }

        public uint ID { get; set; }

        public string DataType { get; set; }

        public uint Node { get; set; }

        public object Value { get; set; }

        public Parameter()
        {

        }
    }
}

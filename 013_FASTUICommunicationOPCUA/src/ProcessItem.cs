/*
 * Plain data holder pairing a process item's name with its untyped value and a data type name.
 */
using FAST.UI.Communication.OPCUA.Contracts;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
    public class ProcessItem: IProcessItem
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public string DataType { get; set; }

        public ProcessItem()
        {

        }
    }
}

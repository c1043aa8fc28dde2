/*
 * One key-value item of device information, with the key stored as a string name.
 */
using System;
using RaldeRen.NetCommands;

namespace RaldeRen.ProjectDeployment
{
    public class RemDeviceInformationEntry
    {
        public RemDeviceInformationEntry()
        {
            
        }
        
        public RemDeviceInformationEntry(RemDeviceInformationKey key, object value)
        {
            Value = value;
            KeyName = key.ToString();
        }


        public RemDeviceInformationKey Key
        {
            get
            {
                // Parses case-insensitively, and any name that is not a valid key, including null,
                // gives Unknown.
                return Enum.TryParse(this.KeyName, true, out RemDeviceInformationKey mappedKey) ? mappedKey : RemDeviceInformationKey.Unknown;
            }
        }

        [Order(21)]
        public string KeyName { get; set; }

        [Order(27)]
        public object Value { get; set;}
    }
}

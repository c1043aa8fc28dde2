/*
 * Describes one item by name, result, time stamp text, quality, and display and process unit
 * classes, with further values in a string-keyed Properties dictionary.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class ItemInfo
    {
        public string Name { get; set; }
        public string Result { get; set; }
        public string TimeStamp { get; set; }
        public Quality Quality { get; set; }
        public UnitClass DisplayUnitClass { get; set; }
        public UnitClass ProcessUnitClass { get; set; }

        /// <summary>
        /// Contains Properties like Type, Value depending on Type 
        /// </summary>
        public Dictionary<string, object> Properties { get; set; } = new Dictionary<string, object>();

        public ItemInfo()
        {

        }

        /// <summary>
        /// Sets only the name and result; Properties stays the empty dictionary from its
        /// initializer, so entries can be added at once.
        /// </summary>
        public ItemInfo(string name, string result)
        {
            Name = name;
            Result = result;
        }
    }
}

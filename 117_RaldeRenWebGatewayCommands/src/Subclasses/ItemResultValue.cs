/*
 * Carries an item's name, result and untyped value, with a long time stamp and quality and type
 * code strings.
 */
using System;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class ItemResultValue
    {
        public string Name { get; set; }
        public string Result { get; set; }
        public object Value { get; set; }
        public long TimeStamp { get; set; }
        public string Quality { get; set; }
        public string TypeCode { get; set; }

        public ItemResultValue()
        {
        }

        /// <summary>
        /// Sets the name, result and value; TimeStamp stays 0, and Quality and TypeCode stay null.
        /// </summary>
        public ItemResultValue(string name, string result, object value)
        {
            Name = name;
            Result = result;
            Value = value;
        }
    }
}

/*
 * Converts project-file and driver objects into remote-service types: unit switch kinds, channels
 * and their channel types, array dimensions and dynamic values. It also reads typed properties
 * from a driver. Every method is a stateless extension; ToRemChannelDefinition builds on
 * ToRemChannelType, and ToRemArrayDimensions builds on ToRemArrayDimension. A dynamic value comes
 * either from an existing DynamicValue or from text, which is parsed into a literal or kept as a
 * variable name.
 */
using System;
using System.Linq;
using RaldeRen.Driver;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.Runtime.VariableServer
{
    public static class DataAccessSystemExtensions
    {
        /// <summary>
        /// Only BulbStart and BulbEnd carry over; any other switch kind becomes Nothing instead of
        /// throwing.
        /// </summary>
        public static RemUnitClassSwitchType ToRemUnitClassSwitchType(this UnitSwitchType switchType)
        {
            switch (switchType)
            {
                case UnitSwitchType.BulbStart:
                    return RemUnitClassSwitchType.BulbStart;

                case UnitSwitchType.BulbEnd:
                    return RemUnitClassSwitchType.BulbEnd;

                default:
                    return RemUnitClassSwitchType.Nothing;
            }
        }

        /// <summary>
        /// Reads a driver property as a flag: a null property or anything that is not a boxed bool
        /// counts as false.
        /// </summary>
        internal static bool GetDriverInfoFlag(this IRaldeRenDriver driver, string propertyName)
        {
            object driverInfo = driver.GetDriverProperty(propertyName); 
            return (driverInfo != null) && (driverInfo is bool) && (bool)driverInfo;
        }

        /// <summary>
        /// A null or non-string property value yields an empty string rather than null, so callers
        /// need no null check.
        /// </summary>
        internal static string GetDriverInfoString(this IRaldeRenDriver driver, string propertyName)
        {
            object driverInfo = driver.GetDriverProperty(propertyName);
            return ((driverInfo is string) ? (driverInfo as string) : String.Empty);
        }

        /// <summary>
        /// Joins the channel name and the device id with a dot, e.g. Name "PLC1" and DeviceId "Drv"
        /// give "PLC1.Drv".
        /// </summary>
        internal static string GetDriverFullName(this Channel channel)
        {
            return channel.Name + "." + channel.DeviceId;
        }

        /// <summary>
        /// IntraProcess maps to Extern and Tcp maps to Remote; Custom and any value not listed fall
        /// back to Custom rather than throwing.
        /// </summary>
        internal static RemChannelType ToRemChannelType(this Channel channel)
        {
            switch (channel.ChannelType)
            {
                case ChannelType.Intern:
                    return RemChannelType.Intern;
                case ChannelType.IntraProcess:
                    return RemChannelType.Extern;
                case ChannelType.Tcp:
                    return RemChannelType.Remote;
                case ChannelType.RaldeRenDriver:
                    return RemChannelType.RaldeRenDriver;
                case ChannelType.Custom:
                default:
                    return RemChannelType.Custom;
            }
        }

        /// <summary>
        /// Fields are renamed on the way: DeviceUrl fills ComputerName and DeviceId fills ProgId,
        /// while the channel type goes through ToRemChannelType.
        /// </summary>
        internal static RemChannelDefinition ToRemChannelDefinition(this Channel channel)
        {
            return new RemChannelDefinition
            {
                Name = channel.Name,
                ChannelType = channel.ToRemChannelType(),
                Comment = channel.Comment,
                Description = channel.Description,
                ComputerName = channel.DeviceUrl,
                Enabled = channel.Enabled,
                ProgId = channel.DeviceId
            };
        }

        public static RemArrayDimension[] ToRemArrayDimensions(this ArrayDimensionCollection arrayDimensions)
        {
            // Keeps the collection's order, giving one RemArrayDimension per entry.
            return arrayDimensions.Select(ad => ad.ToRemArrayDimension()).ToArray();
        }

        public static RemArrayDimension ToRemArrayDimension(this ArrayDimension arrayDimension)
        {
            return new RemArrayDimension
            {
                Length = arrayDimension.Length,
                Offset = arrayDimension.Offset
            };
        }

        /// <summary>
        /// A null input and a DynamicValue without a value both return null, so callers handle
        /// "nothing set" as a single case.
        /// </summary>
        public static RemDynamicValue ToRemDataDynamicValue(this DynamicValue value)
        {
            if (value == null || value.HasValue == false)
            {
                return null;
            }

            return new RemDynamicValue
            {
                VariableName = value.VariableName,
                Value = value.Value
            };
        }

        /// <summary>
        /// Turns project text into a dynamic value. Empty text or the Object type gives null,
        /// numeric text for a DateTime gives a date, and text that parses as the type gives a
        /// literal; any other text becomes a variable reference.
        /// </summary>
        public static RemDynamicValue ToRemDataDynamicValue(this TypeCode variableDataType, string value)
        {
            if (string.IsNullOrEmpty(value) || (variableDataType == TypeCode.Object))
            {
                return null;
            }

            // String variables are parsed as Int32, so text such as "42" becomes the literal 42,
            // and any other text is taken as a variable name rather than a string literal.
            var valueType = (variableDataType == TypeCode.String) ? TypeCode.Int32 : variableDataType;

            double valueErrAsNumber;
            object literalValue;
            // A number given for a DateTime is read as an OLE Automation date, with the whole part
            // as days and the fraction as time of day, so "0.5" means noon on the base day. This
            // check runs before TryParseValue, so the numeric form wins.
            if ((valueType == TypeCode.DateTime) && double.TryParse(value,out valueErrAsNumber))
            {
                return new RemDynamicValue
                {
                    VariableName = null,
                    Value = DateTime.FromOADate(valueErrAsNumber)
                };
            }

            // When parsing fails, the raw text becomes VariableName with a null Value, so a
            // mistyped literal turns into a symbol lookup.
            if (valueType.TryParseValue(value, out literalValue))
            {
                // It's a literal.
                return new RemDynamicValue
                {
                    VariableName = null,
                    Value = literalValue
                };
            }
            else
            {
                // Not a literal, so assume it's a symbol name.
                return new RemDynamicValue
                {
                    VariableName = value,
                    Value = null
                };
            }
        }
    }
}

/*
 * Helpers for runtime diagnostics: they read a remote dynamic value as a number and decide whether
 * a variable passes a diagnostic filter. They also map OPC and project data types to TypeCode and
 * build array and structure info for a variable. All methods are stateless extensions. The two
 * ToTypeCode overloads throw for kinds they do not list, while the other helpers return neutral
 * results for missing input: 0.0, true, null or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using RaldeRen.Driver;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.VariableServer.VariableObjects;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.VariableServer
{
    public static class DiangosticExtensions
    {
        /// <summary>
        /// Returns 0.0 both for a null value and for one that TryChangeType cannot turn into a
        /// double, so a result of zero does not tell these cases apart from a real zero.
        /// </summary>
        public static double AsDouble(this RemDynamicValue dynamicValue)
        {
            object newValue;
            if (dynamicValue != null && TypeCode.Double.TryChangeType(dynamicValue.Value, out newValue, null))
            {
                return (double)newValue;
            }
            return 0.0;
        }

        /// <summary>
        /// Each criterion applies only when it is set: a non-null list, Active with a value,
        /// Internal true or a non-null regex. Every set criterion must hold. Once test is false the
        /// later checks are skipped, so a channel mismatch never evaluates the regex.
        /// </summary>
        public static bool Fits(this DiagnosticVariablesFilter filter, IVariableValueObject variable, Regex regex)
        {
            bool test = true;
            // A null filter accepts every variable.
            if (filter == null)
            {
                return true;
            }
            if (filter.ChannelNames != null)
            {
                test &= filter.ChannelNames.Contains(variable.VariableInstance.Channel.Name);
            }
            if (test)
            {
                if (filter.Active.HasValue)
                {
                    test &= filter.Active.Value == variable.MustBeActive;
                }
            }
            if (test && filter.GroupNames != null)
            {
                test &= filter.GroupNames.Contains(variable.VariableInstance.Group.Name);
            }
            // Internal can only narrow the result: when it is false, internal variables are not
            // excluded and this check is simply skipped.
            if (test && filter.Internal)
            {
                test &= variable.VariableInstance.WorksInternal;
            }
            if (test && filter.StructNames != null)
            {
                test &= filter.StructNames.Contains(variable.Struct);
            }
            if (test && filter.Types != null)
            {
                test &= filter.Types.Contains(variable.DataType);
            }
            if (test && regex != null)
            {
                test &= regex.IsMatch(variable.FullName);
            }
            return test;
        }

        /// <summary>
        /// Masking out the Array flag maps an array type to its element's TypeCode, e.g. Array
        /// combined with I4 gives Int32, the same as I4 alone.
        /// </summary>
        public static TypeCode ToTypeCode(this OPCDataTypes dataType)
        {
            switch (dataType & ~OPCDataTypes.Array)
            {
                // The empty and null variants both map to TypeCode.Empty.
                case OPCDataTypes.VT_EMPTY:
                case OPCDataTypes.VT_NULL:
                    return TypeCode.Empty;
                case OPCDataTypes.I2:
                    return TypeCode.Int16;
                case OPCDataTypes.I4:
                    return TypeCode.Int32;
                case OPCDataTypes.VT_I8:
                    return TypeCode.Int64;
                case OPCDataTypes.R4:
                    return TypeCode.Single;
                case OPCDataTypes.R8:
                    return TypeCode.Double;
                case OPCDataTypes.Date:
                    return TypeCode.DateTime;
                case OPCDataTypes.BString:
                    return TypeCode.String;
                case OPCDataTypes.VT_BOOL:
                    return TypeCode.Boolean;
                case OPCDataTypes.VT_I1:
                    return TypeCode.SByte;
                case OPCDataTypes.UI1:
                    return TypeCode.Byte;
                case OPCDataTypes.UI2:
                    return TypeCode.UInt16;
                case OPCDataTypes.UI4:
                    return TypeCode.UInt32;
                case OPCDataTypes.VT_UI8:
                    return TypeCode.UInt64;
                case OPCDataTypes.VT_STRUCT:
                    return TypeCode.Object;
                // Any kind not listed above throws instead of guessing a TypeCode.
                default:
                    throw new ArgumentOutOfRangeException("dataType");
            }
        }

        /// <summary>
        /// There is no array flag to strip here. Bit and Boolean share TypeCode.Boolean, so for
        /// those two the mapping cannot be reversed.
        /// </summary>
        public static TypeCode ToTypeCode(this VariableDataType dataType)
        {
            switch (dataType)
            {
                case VariableDataType.None:
                    return TypeCode.Empty;
                case VariableDataType.Int16:
                    return TypeCode.Int16;
                case VariableDataType.Int32:
                    return TypeCode.Int32;
                case VariableDataType.Int64:
                    return TypeCode.Int64;
                case VariableDataType.Single:
                    return TypeCode.Single;
                case VariableDataType.Double:
                    return TypeCode.Double;
                case VariableDataType.DateTime:
                    return TypeCode.DateTime;
                case VariableDataType.String:
                    return TypeCode.String;
                case VariableDataType.SByte:
                    return TypeCode.SByte;
                case VariableDataType.Byte:
                    return TypeCode.Byte;
                case VariableDataType.UInt16:
                    return TypeCode.UInt16;
                case VariableDataType.UInt32:
                    return TypeCode.UInt32;
                case VariableDataType.UInt64:
                    return TypeCode.UInt64;
                case VariableDataType.Bit:
                case VariableDataType.Boolean:
                    return TypeCode.Boolean;
                case VariableDataType.Struct:
                    return TypeCode.Object; // Variant is type object
                default:
                    throw new ArgumentOutOfRangeException("dataType");
            }
        }

        /// <summary>
        /// A null sequence gives null, but an empty sequence gives an info with an empty dimension
        /// array, so the two cases stay distinguishable.
        /// </summary>
        public static DiagnosticArrayInfo GetArrayInfo(this IEnumerable<ArrayDimension> arrayDimensions)
        {
            if (arrayDimensions == null)
            {
                return null;
            }

            return new DiagnosticArrayInfo
            {
                ArrayDimensions = arrayDimensions.Select(ad => new DiagnosticArrayDimension
                {
                    Length = ad.Length,
                    Offset = ad.Offset
                }).ToArray()
            };
        }

        /// <summary>
        /// Objects that are not structures, and a null argument (the as cast yields null), give an
        /// empty string.
        /// </summary>
        public static string GetStructureName(this IVariableValueObject variableObject)
        {
            var structureObject = variableObject as IStructureObject;
            if (structureObject == null)
            {
                return string.Empty;
            }
            return structureObject.StructureDefinitionName;
        }
    }
}

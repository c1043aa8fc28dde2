/*
 * Maps a ParameterType value to a new project file parameter of the matching class, named after
 * name and always marked storable.
 */
using System;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;

namespace RaldeRen.SystemLogging
{
    internal static class ParameterTypeExtensions
    {
        /// <summary>
        /// valueOrSource is stored in the field each parameter class uses for its source: ValueKey,
        /// Value, VariableName or LocalizableText. The enumeration, system time and object text
        /// cases ignore it. EnsureEventIsCreated passes no value, so those fields stay null, while
        /// AddChannelVariable passes the channel name. Any enum value without a case throws
        /// ArgumentOutOfRangeException, so each new ParameterType member needs a case here.
        /// </summary>
        public static ProjectFileModel.ParameterBase CreateNewParameter(this ParameterType type, string name, string valueOrSource = null)
        {
            switch (type)
            {
                case ParameterType.ILocalizableValueParameter:
                    return new ProjectFileModel.LocalizableValueParameter
                    {
                        Name = name,
                        Storable = true,
                        ValueKey = valueOrSource
                    };
                case ParameterType.IFixedValueParameter:
                    return new ProjectFileModel.FixedValueParameter
                    {
                        Name = name,
                        Storable = true,
                        Value = valueOrSource
                    };
                // Both variable kinds take valueOrSource as the name of the variable they read.
                case ParameterType.IVariableParameter:
                    return new ProjectFileModel.VariableParameter
                    {
                        Name = name,
                        Storable = true,
                        VariableName = valueOrSource
                    };
                case ParameterType.IVariableTextParameter:
                    return new ProjectFileModel.VariableTextParameter
                    {
                        Name = name,
                        Storable = true,
                        VariableName = valueOrSource
                    };
                case ParameterType.ILocalizableEnumerationParameter:
                    return new ProjectFileModel.LocalizableEnumerationParameter
                    {
                        Name = name,
                        Storable = true
                    };
                case ParameterType.ISystemTimeParameter:
                    return new ProjectFileModel.SystemTimeParameter
                    {
                        Name = name,
                        Storable = true
                    };
                case ParameterType.ILocalizableTextParameter:
                    return new ProjectFileModel.LocalizableTextParameter
                    {
                        Name = name,
                        Storable = true,
                        LocalizableText = valueOrSource
                    };
                case ParameterType.IObjectTextParameter:
                    return new ProjectFileModel.ObjectTextParameter
                    {
                        Name = name,
                        Storable = true
                    };
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

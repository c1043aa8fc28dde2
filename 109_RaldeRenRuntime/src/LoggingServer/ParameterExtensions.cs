/*
 * Rebuilds project-model parameter objects from their remote-service counterparts. The input's
 * Type tag picks which concrete parameter to create. Every branch copies the same four shared
 * fields, Name, Index, Comment and Storable, and then the fields specific to that kind, read
 * through a cast to the matching remote class.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.LoggingServer
{
    internal static class ParameterExtensions
    {
        /// <summary>
        /// The cast in each branch relies on Type agreeing with the object's actual class; a
        /// mismatched tag throws InvalidCastException rather than falling through to another case.
        /// </summary>
        public static ParameterBase ToParameterBase(this RemParameter remParameter)
        {
            switch (remParameter.Type)
            {
                // Copies the value together with its type name.
                case ParameterType.IFixedValueParameter:
                    return new FixedValueParameter
                    {
                        Name = remParameter.Name,
                        Index = remParameter.Index,
                        Comment = remParameter.Comment,
                        Storable = remParameter.Storable,
                        Value = ((RemFixedValueParameter)remParameter).Value,
                        TypeName = ((RemFixedValueParameter)remParameter).TypeName
                    };

                // Besides the variable name and text group name, this kind carries the same
                // caching and unit-conversion flags as variable parameters.
                case ParameterType.ILocalizableEnumerationParameter:
                    return new LocalizableEnumerationParameter
                    {
                        Name = remParameter.Name,
                        Index = remParameter.Index,
                        Comment = remParameter.Comment,
                        Storable = remParameter.Storable,
                        VariableName = ((RemLocalizableEnumerationParameter)remParameter).VariableName,
                        TextGroupFullName = ((RemLocalizableEnumerationParameter)remParameter).TextGroupFullName,
                        AvoidCache = ((RemLocalizableEnumerationParameter)remParameter).AvoidCache,
                        UseUnitConversion = ((RemLocalizableEnumerationParameter)remParameter).UseUnitConversion
                    };

                // Only a localizable text reference is specific to this kind.
                case ParameterType.ILocalizableTextParameter:
                    return new LocalizableTextParameter
                    {
                        Name = remParameter.Name,
                        Index = remParameter.Index,
                        Comment = remParameter.Comment,
                        Storable = remParameter.Storable,
                        LocalizableText = ((RemLocalizableTextParameter)remParameter).LocalizableText
                    };

                // Carries just a value key beyond the shared fields.
                case ParameterType.ILocalizableValueParameter:
                    return new LocalizableValueParameter
                    {
                        Name = remParameter.Name,
                        Index = remParameter.Index,
                        Comment = remParameter.Comment,
                        Storable = remParameter.Storable,
                        ValueKey = ((RemLocalizableValueParameter)remParameter).ValueKey,
                    };

                // The only extra setting is the UTC flag.
                case ParameterType.ISystemTimeParameter:
                    return new SystemTimeParameter
                    {
                        Name = remParameter.Name,
                        Index = remParameter.Index,
                        Comment = remParameter.Comment,
                        Storable = remParameter.Storable,
                        UTC = ((RemSystemTimeParameter)remParameter).UTC
                    };

                // Keeps the caching and unit-conversion flags alongside the variable name.
                case ParameterType.IVariableParameter:
                    return new VariableParameter
                    {
                        Name = remParameter.Name,
                        Index = remParameter.Index,
                        Comment = remParameter.Comment,
                        Storable = remParameter.Storable,
                        VariableName = ((RemVariableParameter)remParameter).VariableName,
                        AvoidCache = ((RemVariableParameter)remParameter).AvoidCache,
                        UseUnitConversion = ((RemVariableParameter)remParameter).UseUnitConversion
                    };

                // Unlike the variable case, only the variable name is copied here, with no cache
                // or unit-conversion flags.
                case ParameterType.IVariableTextParameter:
                    return new VariableTextParameter
                    {
                        Name = remParameter.Name,
                        Index = remParameter.Index,
                        Comment = remParameter.Comment,
                        Storable = remParameter.Storable,
                        VariableName = ((RemVariableTextParameter)remParameter).VariableName
                    };
            }
            // Reached when Type matches none of the listed kinds, so callers receive null rather
            // than an exception.
            return null;
        }
    }
}

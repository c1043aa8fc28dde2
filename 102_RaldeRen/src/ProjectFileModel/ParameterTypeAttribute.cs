/*
 * Attribute marking a method parameter with the ParameterType it carries.
 */
using System;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public class ParameterTypeAttribute : Attribute
    {
        public ParameterType ParameterType { get; }

        public ParameterTypeAttribute(ParameterType parameterType)
        {
            ParameterType = parameterType;
        }
    }
}

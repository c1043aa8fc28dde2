/*
 * Attribute declaring a text parameter by type and name on a method or class. It can be repeated
 * for several parameters.
 */
using System;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
    public class TextParameterAttribute : Attribute
    {
        public ParameterType ParameterType { get; }

        public string Name { get; }

        public string Comment { get; }

        /// <summary>
        /// This constructor leaves Comment null.
        /// </summary>
        public TextParameterAttribute(ParameterType parameterType, string parameterName)
        {
            ParameterType = parameterType;
            Name = parameterName;
        }

        public TextParameterAttribute(ParameterType parameterType, string parameterName, string comment)
        {
            ParameterType = parameterType;
            Name = parameterName;
            Comment = comment;
        }
    }
}

/*
 * Internal attribute attaching a variable name suffix string to a class.
 */
using System;

namespace RaldeRen.ProjectFileModel
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class VariableNameSuffixAttribute : Attribute
    {
        public string NameSuffix { get; }

        public VariableNameSuffixAttribute(string nameSuffix)
        {
            NameSuffix = nameSuffix;
        }
    }
}

/*
 * Attribute naming a class's logging category, optionally under a parent category. The
 * one-argument constructor leaves Parent null.
 */
using System;

namespace RaldeRen.ProjectFileModel
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LoggingCategoryAttribute : Attribute
    {
        public string Name { get; }

        public string Parent { get; }

        public LoggingCategoryAttribute(string name)
        {
            Name = name;
            Parent = null;
        }

        public LoggingCategoryAttribute(string parent, string name)
        {
            Parent = parent;
            Name = name;
        }
    }
}

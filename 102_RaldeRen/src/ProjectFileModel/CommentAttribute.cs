/*
 * Attribute carrying a free comment string for a class, property, method or parameter, exposed
 * unchanged through Comment.
 */
using System;

namespace RaldeRen.ProjectFileModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter)]
    public class CommentAttribute : Attribute
    {
        public string Comment { get; }

        public CommentAttribute(string comment)
        {
            Comment = comment;
        }
    }
}

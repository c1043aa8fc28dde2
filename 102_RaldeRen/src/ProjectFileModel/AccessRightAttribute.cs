/*
 * Attribute that tags a class or property with an AccessRight value, which is read back through
 * Access.
 */
using System;

namespace RaldeRen.ProjectFileModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    internal class AccessRightAttribute : Attribute
    {
        public AccessRight Access { get; }

        public AccessRightAttribute(AccessRight accessRight)
        {
            this.Access = accessRight;
        }
    }
}

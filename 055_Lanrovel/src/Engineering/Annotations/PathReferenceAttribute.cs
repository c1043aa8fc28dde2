namespace Lanrovel.Engineering.Annotations
{
    using System;

    /// <summary>
    /// Indicates that a parameter or member is a path to a file or folder.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
    public class PathReferenceAttribute : Attribute
    {
    }
}

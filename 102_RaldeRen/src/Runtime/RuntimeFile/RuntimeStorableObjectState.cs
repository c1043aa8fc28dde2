/*
 * Defines five states that a storable runtime object can be in.
 */
namespace RaldeRen.Runtime.RuntimeFile
{
    public enum RuntimeStorableObjectState
    {
        /// <summary>
        /// As the first member it has value 0, so it is the default.
        /// </summary>
        Detached,
        Added,
        Removed,
        Modified,
        Unchanged
    };
}

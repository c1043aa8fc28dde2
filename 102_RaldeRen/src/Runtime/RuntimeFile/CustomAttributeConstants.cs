/*
 * Holds the custom attribute name for a runtime storable object's state.
 */
namespace RaldeRen.Runtime.RuntimeFile
{
    public static class CustomAttributeConstants
    {
        public const string RUNTIME_STORABLEOBJECT_STATE_ATTRIBUTENAME = "RuntimeStorableObject.State";
    }
}

/*
 * Holds one RecipeMemberErrorDefaultMode setting for each of three member error kinds: missing
 * value, type conversion and communication.
 */
namespace RaldeRen.Runtime.RecipeServer
{
    public class RecipeMemberErrorConfig
    {
        public RecipeMemberErrorDefaultMode NoValueForMember { get; set; }

        public RecipeMemberErrorDefaultMode DataTypeConversionError { get; set; }

        public RecipeMemberErrorDefaultMode CommunicationError { get; set; }
    }
}

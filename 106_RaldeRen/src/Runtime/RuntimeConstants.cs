/*
 * Nesting limits of 100 levels for structures and for recipes.
 */
namespace RaldeRen.Runtime
{
    public static class RuntimeConstants
    {
        public const int MaxStructureDepth = 100;
        public const int MaxRecipeDepth = 100;
    }
}

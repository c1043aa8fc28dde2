/*
 * Columns of recipe records, implicitly numbered 0 (Timestamp) to 4 (ClassName).
 */
namespace RaldeRen.Runtime.Filter
{
    public enum RecipeColumns
    {
        Timestamp,
        User,
        Machine,
        VariableName,
        ClassName
    }
}

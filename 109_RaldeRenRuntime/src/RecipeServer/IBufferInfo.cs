/*
 * Adds two change flags to recipe info, one for the PLC and one for the file.
 */
namespace RaldeRen.Runtime.RecipeServer
{
    public interface IBufferInfo:IRecipeInfo
    {
        bool HasChangesForPLC { get; }
        bool HasChangesForFile { get; }
    }
}

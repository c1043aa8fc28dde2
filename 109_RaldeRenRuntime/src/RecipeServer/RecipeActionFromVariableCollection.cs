/*
 * Ordered list of IRecipeActionFromVariable items, adding nothing to Collection<T>.
 */
using System.Collections.ObjectModel;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.RecipeServer
{
    internal class RecipeActionFromVariableCollection : Collection<IRecipeActionFromVariable>
    {
    }
}

/*
 * Declares a recipe file as a disposable storage file. Recipe info is added with values, notes and
 * changes, then saved with optional data validation, and stored data, info, values, changes or
 * notes are read back per class name. Reads return a data/RemRecipeActionSuccess tuple.
 * ValidateChecksum returns a nullable bool, so it has a third outcome beside true and false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.SqlFileStorage;

namespace RaldeRen.Runtime.StorageHandler
{
    public interface IRecipeFile : IFileStorage, IDisposable
    {
        Task<RemRecipeActionSuccess> SaveAsync(bool enableDataValidation);
        Task AddAsync(IRecipeInfo recipeInfo, IEnumerable<IRecipeValue> values, IEnumerable<IRecipeNote> notes, IEnumerable<IRecipeChange> changes);
        Task<bool> ValidateClass(string className);
        bool? ValidateChecksum();

        Task<(IStoredRecipeData data, RemRecipeActionSuccess result)> GetStoredDataAsync(string className);


        Task<(RemRecipeFileInfo info, RemRecipeActionSuccess result)> GetRecipeInfoAsync(string className);
        Task<(IEnumerable<IRecipeValue> values, RemRecipeActionSuccess result)> GetRecipeValuesAsync(string className);
        Task<(IEnumerable<IRecipeChange> changes, RemRecipeActionSuccess result)> GetRecipeChangesAsync(string className, IEnumerable<IClause> filter);
        Task<(IEnumerable<IRecipeNote> notes, RemRecipeActionSuccess result)> GetRecipeNotesAsync(string className, IEnumerable<IClause> filter);
    }
}

/*
 * Joins the storage-handler and historical-handler contracts with recipe persistence inside a
 * named context. Each read returns a tuple that pairs the data with a RemRecipeActionSuccess, so a
 * caller checks that value before using the data. The second LoadAsync overload loads a class
 * together with listed subclasses. It returns one data/result pair per subclass beside the main
 * pair.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.RecipeServer
{
    public interface IRecipeStorageHandler: IStorageHandler, IHistoricalStorageHandler
    {
        Task<RemRecipeActionSuccess> SaveAsync(ExecutingUserInfo userInfo, string contextName, IEnumerable<IStoredRecipeData> storedRecipeData, bool overwriteExisting);
        Task<(IStoredRecipeData data, RemRecipeActionSuccess result)> LoadAsync(ExecutingUserInfo userInfo, string contextName, string className);
        Task<(IStoredRecipeData data, RemRecipeActionSuccess dataResult, (IStoredRecipeData subClassData, RemRecipeActionSuccess subClassResult)[] subClassesResults)> LoadAsync(ExecutingUserInfo userInfo, string contextName, string className, IEnumerable<string> subClasses);

        Task<(RemRecipeFileInfo info, RemRecipeActionSuccess result)> GetRecipeInfoAsync(string contextName, string className);
        Task<(IEnumerable<IRecipeValue> values, RemRecipeActionSuccess result)> GetRecipeValuesAsync(string contextName, string className, string[] variableNames);
        Task<(IEnumerable<IRecipeChange> changes, RemRecipeActionSuccess result)> GetRecipeChangesAsync(string contextName, string className, IEnumerable<IClause> filter);
        Task<(IEnumerable<IRecipeNote> notes, RemRecipeActionSuccess result)> GetRecipeNotesAsync(string contextName, string className, IEnumerable<IClause> getFilter);
    }
}

/*
 * Batches localized-text-object lookups keyed by text key and LCID, answering from the language
 * manager's cache when it can and otherwise queuing the request with the base batch deferrer. The
 * batch logic splits pending requests by LCID, since each server adapter call takes one LCID with
 * many keys, and writes results back in request order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.System.Language
{
    internal class GetLocalizedTextObjectsDeferrer : AsyncBatchDeferrer<Tuple<string, int>, RemoteService.RemLocalizedTextObject>
    {
        readonly IServerRuntimeClient runtimeClient;

        public GetLocalizedTextObjectsDeferrer(IServerRuntimeClient runtimeClient)
            : base(input => runtimeClient.ExecuteServerAdapterFunction((adapter, ci) => ((ILanguageAdapter)adapter).GetLocalizedTextObjectsAsync(ci, input.FirstOrDefault().Item2, input.Select(x => x.Item1).ToArray())), 20, 120, int.MaxValue)
        {
            this.runtimeClient = runtimeClient;
        }

        public Task<RemoteService.RemLocalizedTextObject> GetLocalizedTextObjectAsync(string textKey, int lcid)
        {
            var languageManager = runtimeClient.LanguageManager as LanguageManager;
            // The cache is checked only when the manager is the concrete LanguageManager;
            // otherwise every request goes to the batch.
            if (languageManager != null && languageManager.TryGetCachedLocalizedTextObject(lcid, textKey, out var localizedTextObject))
                return Task.FromResult(localizedTextObject);

            return GetResultAsync(Tuple.Create(textKey, lcid));
        }

        protected override async Task<RemoteService.RemLocalizedTextObject[]> CustomBatchExecutionLogic(Tuple<string, int>[] inputValues)
        {
            var outputValues = new RemoteService.RemLocalizedTextObject[inputValues.Length];

            if (inputValues.Any())
            {
                // Indices keep each request's slot: for (a,1033),(b,1031),(c,1033) the 1033 group
                // holds a at 0 and c at 2, and b lands at 1.
                var inputValuesByLcid = inputValues.GroupByKeepIndex(tuple => tuple.Item2);

                foreach (var batchForLcid in inputValuesByLcid)
                {
                    var inputValuesWithLcid = batchForLcid.Select(x => x.Item1).ToArray();
                    var result = await (batchFunc(inputValuesWithLcid) ?? Task.FromResult((RemoteService.RemLocalizedTextObject[])null));

                    if (result == null)
                        return outputValues;

                    foreach (var (index, output) in batchForLcid.Select(tuple => tuple.Item2).Zip(result, Tuple.Create))
                        outputValues[index] = output;
                }
            }

            return outputValues;
        }
    }

    internal static class EnumerableExtensions
    {
        public static IEnumerable<IGrouping<TKey, Tuple<T, int>>> GroupByKeepIndex<T, TKey>(this IEnumerable<T> enumerable, Func<T, TKey> keySelector)
        {
            //a method just like GroupBy, BUT keeps track, and thus returns, the element original index, with the given enumerable
            return enumerable
                .Select((x, index) => Tuple.Create(x, index))
                .GroupBy(outerTuple => keySelector(outerTuple.Item1));
        }
    }
}

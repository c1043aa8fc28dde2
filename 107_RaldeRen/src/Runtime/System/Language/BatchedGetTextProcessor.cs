/*
 * Queues text-key requests with their parameters and optional callbacks, then resolves them all in
 * one language-manager call. Callers Add entries and later await ProcessBatchAsync, which sends
 * every queued key and parameter set together and feeds each returned text back to its callback by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.System.Language
{
    public class BatchedGetTextProcessor
    {
        readonly IServerRuntimeClient runtimeClient;
        TextType textType;
        readonly ConcurrentQueue<Tuple<string, IEnumerable<RemoteService.RemParameterValue>, Action<string>>> inputValues = new ConcurrentQueue<Tuple<string, IEnumerable<RemoteService.RemParameterValue>, Action<string>>>();

        internal BatchedGetTextProcessor(IServerRuntimeClient runtimeClient)
        {
            this.runtimeClient = runtimeClient;
        }

        public void Add(TextType textType, string localizableTextKey, IEnumerable<RemoteService.RemParameterValue> textParams, Action<string> resultCallback = null)
        {
            // Only one text type is held, so the type from the latest Add applies to the whole
            // batch.
            this.textType = textType;

            inputValues.Enqueue(Tuple.Create(localizableTextKey, textParams, resultCallback));
        }

        public async Task<IEnumerable<string>> ProcessBatchAsync()
        {
            var texts = await runtimeClient.LanguageManager.GetTextsAsync(textType, inputValues.Select(x => x.Item1), inputValues.Select(x => x.Item2)).ConfigureAwait(false);
            // Callbacks pair with texts by queue position; Zip stops at the shorter sequence, and
            // null callbacks are skipped below.
            var actionsAndTexts = inputValues.Select(x => x.Item3).Zip(texts, Tuple.Create);

            await Task.Run(() =>
            {
                foreach (var actionAndText in actionsAndTexts)
                    actionAndText.Item1?.Invoke(actionAndText.Item2);
            }).ConfigureAwait(false);

            return texts;
        }
    }
}

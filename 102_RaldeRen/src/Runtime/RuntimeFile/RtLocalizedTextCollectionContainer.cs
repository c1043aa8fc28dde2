/*
 * Keeps localized texts changed at runtime in a collection that is loaded lazily from a separate
 * file in DataDirectory, and answers lookups from it before falling back to the base container.
 * Add, remove and clear share one async lock, so edits and the rewrite of that file cannot
 * interleave. Lookups do not take the lock. The file is rewritten only when the caller asks and at
 * least one key actually changed.
 */
using System;
using System.Linq;
using System.IO;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using System.Threading.Tasks;
using System.Threading;
using RaldeRen.Async;
using RaldeRen.Xaml;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.PowerFail;

namespace RaldeRen.Runtime.RuntimeFile
{
    public class RtLocalizedTextCollectionContainer : LoadableLocalizedTextCollectionContainer
    {
        public RtLocalizedTextCollectionContainer() : base(null)
        {
            // The load runs on the first await of the collection, not here, so RtFilePath and
            // Parent are read at that moment; DataDirectory must be set before any method touches
            // the collection.
            collection = new AsyncLazy<LocalizedTextCollection>(() =>
                LoadableCollectionContainer<ProjectFileModel.Language, LocalizedTextCollection>.InternalLoadAsync(RtFilePath, Parent, null, CancellationToken.None));
        }

        readonly AsyncLazy<LocalizedTextCollection> collection;
        readonly AsyncLock rtlock = new AsyncLock();

        public string DataDirectory { get; set; }

        /// <summary>
        /// The suffix is appended without a separator: a FileName of "texts.xml" gives
        /// "texts.xmlrt" inside DataDirectory.
        /// </summary>
        public string RtFilePath => Path.Combine(DataDirectory, FileName + "rt");

        public async Task<bool[]> AddOrModifyTextAsync((string key, string text)[] tuples, bool saveChanges, Action<DebugTraceLevel, string> debugTraceAction,
                                                       CancellationToken cancellation)
        {
            using (await rtlock.LockAsync().ConfigureAwait(false))
            {
                var runtimeCollection = await collection.ConfigureAwait(false);
                // ToArray runs every update while the lock is still held, and element i of the
                // result belongs to tuples[i].
                var result = tuples.Select(valueTuple =>
                    {
                        if (runtimeCollection.AddOrUpdateLocalizedText(valueTuple.key, valueTuple.text))
                            return true;

                        debugTraceAction?.Invoke(DebugTraceLevel.Verbose, "Cannot change format of '"+valueTuple.key+"'! TextKey is not defined!");
                        return false;
                    }).ToArray();

                // No write happens when every key was unknown (for example two tuples giving
                // [false, false]) or when saveChanges is false.
                if (!result.Any(r => r) || saveChanges == false)
                    return result;

                await SaveToRtFileAsync(cancellation).ConfigureAwait(false);
                return result;
            }
        }

        public async Task<bool> ClearAsync(CancellationToken cancellation)
        {
            using (await rtlock.LockAsync().ConfigureAwait(false))
            {
                var runtimeCollection = await collection.ConfigureAwait(false);
                runtimeCollection.Clear();

                // The file is deleted rather than saved empty, so the next load starts from an
                // empty collection.
                if (File.Exists(RtFilePath))
                    File.Delete(RtFilePath);

                return true;
            }
        }

        public async Task<bool[]> RemoveTextsAsync(string[] keys, bool saveChanges, Action<DebugTraceLevel, string> debugTraceAction, CancellationToken cancellation)
        {
            using (await rtlock.LockAsync().ConfigureAwait(false))
            {
                var runtimeCollection = await collection.ConfigureAwait(false);
                var result = runtimeCollection.RemoveLocalizedTexts(keys);
                var saveChangesCalled = false;

                // The result is matched to keys by position, so each trace names the key whose
                // removal failed or succeeded.
                for (var i = 0; i < result.Length; i++)
                {
                    if(result[i] == false)
                        debugTraceAction?.Invoke(DebugTraceLevel.Verbose, "Failed to remove runtime text of key " + keys[i] + "! Key does not exist!");
                    else
                    {
                        saveChangesCalled = true;
                        debugTraceAction?.Invoke(DebugTraceLevel.Info, "Removed runtime text of key '" + keys[i] + "'.");
                    }
                }

                if(saveChanges && saveChangesCalled)
                    await SaveToRtFileAsync(cancellation).ConfigureAwait(false);

                return result;
            }
        }

        public override async Task<(LocalizedText value, bool found)> TryGetValueAsync(string key, CancellationToken cancellation)
        {
            // A runtime entry whose text is null or empty counts as absent, so the base
            // container's value is used.
            if ((await collection.ConfigureAwait(false)).TryGetLocalizedText(key, out LocalizedText localizedText) && !string.IsNullOrEmpty(localizedText.Text))
                return (localizedText, true);

            return await base.TryGetValueAsync(key, cancellation).ConfigureAwait(false);
        }

        private async Task SaveToRtFileAsync(CancellationToken cancellation)
        {
            // End is called only after serialization has finished.
            using (var stream = SafeStreamWriter.Create(RtFilePath))
            {
                await XamlSerializer.CreateAsyncSerializer().SerializeAsync(stream, await collection.ConfigureAwait(false), cancellation).ConfigureAwait(false);
                stream.End();
            }
        }
    }
}

/*
 * Keeps CancellationTokenSource instances findable both by a token Guid and by the request id that
 * uses them. It does this with two concurrent maps: request id to token id, and token id to
 * source. Entries can be removed from either side, and removal from one side also clears the
 * matching entries on the other.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace RaldeRen.Communication.NetCommand
{
    internal class CancellationTokenSourceCollection
    {
        private readonly ConcurrentDictionary<Guid, CancellationTokenSource> cancellationTokenSourcesById = new ConcurrentDictionary<Guid, CancellationTokenSource>();

        private readonly ConcurrentDictionary<uint, Guid> cancellationTokenIdsByRequestId = new ConcurrentDictionary<uint, Guid>();

        public void Add(Guid tokenId, uint requestId, CancellationTokenSource cts)
        {
            // TryAdd ignores a duplicate key, so an existing token id or request id keeps its
            // first mapping.
            this.cancellationTokenSourcesById.TryAdd(tokenId, cts);
            this.cancellationTokenIdsByRequestId.TryAdd(requestId, tokenId);
        }

        public bool TryRemove(Guid tokenId, out CancellationTokenSource cts)
        {
            var result = this.cancellationTokenSourcesById.TryRemove(tokenId, out cts);
            // Several request ids may share one token id, so every request id mapped to it is
            // removed. The result reports only whether the source itself was present.
            var keysToRemove = this.cancellationTokenIdsByRequestId.Where(kvp => kvp.Value == tokenId).Select(kvp => kvp.Key);
            foreach (var key in keysToRemove)
            {
                this.cancellationTokenIdsByRequestId.TryRemove(key, out _);
            }

            return result;
        }

        /// <summary>
        /// When the request id is unknown, nothing is removed.
        /// </summary>
        public void Remove(uint requestId)
        {
            if (this.cancellationTokenIdsByRequestId.TryRemove(requestId, out Guid tokenId))
            {
                this.cancellationTokenSourcesById.TryRemove(tokenId, out CancellationTokenSource cts);
            }
        }
    }
}

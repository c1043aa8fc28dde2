/*
 * Writes debug trace lines for variable value traffic. DebugTrackInfo describes one event: whether
 * the value changed, was read or was written, and by which source. Its array form also carries a
 * mask of changed elements. VariableTrackingHandler keeps one filter for the whole variable and
 * writes a line when the event's direction matches that filter. ArrayTrackingHandler adds a filter
 * per array element, so one event can produce a line for the whole variable plus one for each
 * tracked element the mask marks. GetTracking supplies the (filter, address) pairs, and TrackThis
 * decides for each pair whether to write a line.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Diagnostics;
    using Internals;
    using Internals.Extensions;
    using MultidimensionalArrays;
    using ProjectFileModel;
    using RemoteService;
    using Runtime.Internals.Extensions;

    public class DebugTrackInfo
    {
        /// <summary>
        /// Each access builds a new instance, so callers never share a track info object.
        /// </summary>
        public static DebugTrackInfo ProcessChange =>
            new DebugTrackInfo() { CommunicationDirection = VariableCommunicationDirection.Changed, Source = RemChangeSources.Process };

        public static DebugTrackInfo UnitChange =>
            new DebugTrackInfo() { CommunicationDirection = VariableCommunicationDirection.Changed, Source = RemChangeSources.PcsUnit };

        public static DebugTrackInfo FromWrite(RemChangeSources source) =>
            new DebugTrackInfo() { CommunicationDirection = VariableCommunicationDirection.Written, Source = source };

        /// <summary>
        /// Read events leave Source at its default value.
        /// </summary>
        public static DebugTrackInfo FromRead() =>
            new DebugTrackInfo() { CommunicationDirection = VariableCommunicationDirection.Read };

        /// <summary>
        /// Copies direction and source into the array subtype. ArrayTrackingHandler looks up
        /// ChangedElements at each element's indices and expects a bool there.
        /// </summary>
        public static DebugTrackInfo AsArray(DebugTrackInfo trackInfo, Array changedElements) =>
            new DebugTrackArrayInfo()
            {
                CommunicationDirection = trackInfo.CommunicationDirection,
                Source = trackInfo.Source,
                ChangedElements = changedElements
            };

        public VariableCommunicationDirection CommunicationDirection { get; private set; }

        public RemChangeSources Source { get; private set; }
    }
    internal class DebugTrackArrayInfo : DebugTrackInfo
    {
        public Array ChangedElements { get; set; }
    }
    internal class VariableTrackingHandler : ITrackingHandler
    {
        /// <summary>
        /// Volatile, so a filter replaced by AddTrackType on one thread is seen by tracing on other
        /// threads without a lock.
        /// </summary>
        private volatile VariableValueTrackingFilters trackFilter;
        private readonly string debugTraceModuleName;
        private readonly string variableName;

        public VariableTrackingHandler(string debugTraceModuleName, string variableName)
        {
            this.debugTraceModuleName = debugTraceModuleName;
            this.variableName = variableName;
        }

        protected virtual IEnumerable<(VariableValueTrackingFilters filter, VariableAddressInfo address)> GetTracking(
            DebugTrackInfo trackInfo, VariableAddressInfo addressInfo)
        {
            // The base yields a single pair with a null address, which means the whole variable.
            // The trace then uses the variable name and the raw values.
            yield return (trackFilter, null);
        }

        public virtual void AddTrackType(VariableValueTrackingFilters t, VariableAddressInfo addressInfo)
        {
            // Replaces the previous filter instead of adding to it, and ignores the address.
            this.trackFilter = t;
        }

        public void Tracky(VariableAddressInfo addressInfo, DebugTrackInfo trackInfo, object objOld, object objNew)
        {
            foreach (var tracking in GetTracking(trackInfo, addressInfo))
            {
                TrackThis(tracking.filter, tracking.address, trackInfo, objOld, objNew);
            }
        }

        private void TrackThis(VariableValueTrackingFilters filter, VariableAddressInfo addressInfo, DebugTrackInfo trackInfo, object objOld, object objNew)
        {
            if (filter == VariableValueTrackingFilters.None)
            {
                return;
            }

            var trackThis = false;
            switch (trackInfo.CommunicationDirection)
            {
                case VariableCommunicationDirection.Changed:
                    // Any change event counts as a process change for filtering, whatever its
                    // source.
                    trackThis = filter.HasFlag(VariableValueTrackingFilters.ChangeFromPocess);
                    break;
                case VariableCommunicationDirection.Read:
                    trackThis = filter.HasFlag(VariableValueTrackingFilters.Read);
                    break;
                case VariableCommunicationDirection.Written:
                    // Writes from Pdu or PcsSetValue need the Write flag, and all other sources
                    // need WrittenBySystem. For example, a filter with only Write does not trace a
                    // write whose source is Process.
                    if (trackInfo.Source == RemChangeSources.Pdu || trackInfo.Source == RemChangeSources.PcsSetValue)
                    {
                        trackThis = filter.HasFlag(VariableValueTrackingFilters.Write);
                    }
                    else
                    {
                        trackThis = filter.HasFlag(VariableValueTrackingFilters.WrittenBySystem);
                    }
                    break;
            }

            if (trackThis)
            {
                // Without an address, the line uses the variable name and the whole old and new
                // values. When GetValue returns null, the raw object is printed instead.
                DebugTrace.WriteLine(DebugTraceLevel.Info, this.debugTraceModuleName,
                    $"{addressInfo?.FormattedName ?? this.variableName} {trackInfo.CommunicationDirection} by {trackInfo.Source} from {addressInfo?.GetValue(objOld) ?? objOld} to {addressInfo?.GetValue(objNew) ?? objNew}.");
            }
        }

        public void TrackActivation(bool activated)
        {
            // Only the whole-variable filter is checked here, never the per-element filters.
            if (!this.trackFilter.HasFlag(VariableValueTrackingFilters.Activation))
            {
                return;
            }

            DebugTrace.WriteLine(DebugTraceLevel.Info, this.debugTraceModuleName,
                $"{this.variableName} is set to {(activated ? "active" : "inactive")}.");
        }

        /// <summary>
        /// Read and WrittenBySystem together give "RW". A filter with only Activation gives an
        /// empty string.
        /// </summary>
        public string ToTrackType()
        {
            var sb = string.Empty;
            if (this.trackFilter.HasFlag(VariableValueTrackingFilters.Read))
            {
                sb += "R";
            }
            if ((this.trackFilter & (VariableValueTrackingFilters.Write | VariableValueTrackingFilters.WrittenBySystem)) != VariableValueTrackingFilters.None)
            {
                sb += "W";
            }
            if (this.trackFilter.HasFlag(VariableValueTrackingFilters.ChangeFromPocess))
            {
                sb += "C";
            }
            return sb;
        }
    }

    internal class ArrayTrackingHandler : VariableTrackingHandler
    {
        /// <summary>
        /// One (filter, address) pair for each element, laid out with the lengths and offsets of
        /// the declared dimensions.
        /// </summary>
        private readonly MultidimensionalArray<(VariableValueTrackingFilters filter, VariableAddressInfo address)> arrayTracking;

        public ArrayTrackingHandler(string channelName, string variableName, IEnumerable<ArrayDimension> arrayDimensions) : base(channelName, variableName)
        {
            var lengthOffsets = arrayDimensions.GetLengthAndOffsets();
            this.arrayTracking = new MultidimensionalArray<(VariableValueTrackingFilters filter, VariableAddressInfo address)>(lengthOffsets.Lengths, lengthOffsets.Offsets);
            this.arrayTracking.ForEach((idxs, tuple) =>
            {
                tuple.filter = VariableValueTrackingFilters.None;
                tuple.address = new VariableAddressInfo(variableName);
                tuple.address.SetArray(idxs);
            });
        }

        public override void AddTrackType(VariableValueTrackingFilters t, VariableAddressInfo addressInfo)
        {
            // A null address sets the whole-variable filter through the base class.
            if (addressInfo == null)
            {
                base.AddTrackType(t, null);
                return;
            }

            // Activation is traced only from the base filter, so it is forwarded there on its own.
            // This replaces whatever whole-variable filter was set before. For example, a base
            // filter of Read becomes just Activation.
            if (t.HasFlag(VariableValueTrackingFilters.Activation))
            {
                base.AddTrackType(VariableValueTrackingFilters.Activation, null);
            }
            // The element's entry stores a copy of the address marked as an array element, under
            // the address's own indices.
            arrayTracking.SetValue((t, addressInfo.CopyAsArrayElement()), addressInfo.ArrayIndex);
        }

        protected override IEnumerable<(VariableValueTrackingFilters filter, VariableAddressInfo address)> GetTracking(
            DebugTrackInfo trackInfo, VariableAddressInfo addressInfo)
        {
            // This is null unless the event was built with AsArray.
            var arrayTrackInfo = trackInfo as DebugTrackArrayInfo;
            if (addressInfo == null)
            { // get the whole-variable tracking and all tracked array elements
                foreach (var whole in base.GetTracking(trackInfo, null))
                {
                    yield return whole;
                }
                foreach (var (filter, address) in this.arrayTracking)
                {
                    if (address == null)
                    {
                        continue;
                    }
                    // An element is yielded only when the mask holds true at its indices. A plain
                    // DebugTrackInfo without a mask yields no elements, and only the
                    // whole-variable pair is traced.
                    if ((arrayTrackInfo?.ChangedElements?.GetValue(address.ArrayIndex) as bool?) ?? false)
                    {
                        yield return (filter, address);
                    }
                }
            }
            else
            {
                // An event for one specific element returns only that element's pair. The
                // whole-variable filter is not checked.
                yield return this.arrayTracking.GetValue(addressInfo.ArrayIndex);
            }
        }
    }
}

/*
 * Adapts trend server types to the remote-service types. Each sample is converted on its own: its
 * state is copied flag by flag and its timestamp moves to local time. A trend's samples are
 * converted eagerly into an array. Archive names become RemStorage entries that point at the trend
 * server, and curve modes map by name.
 */
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime
{
    using System;
    using System.Linq;

    public static class TrendAdapterExtensions
    {
        /// <summary>
        /// Only ServerName and StorageHandlerName are set, and Name is left unset. ServerName is
        /// the member name of RemRaldeRenServers.TrendServer, produced by ToString.
        /// </summary>
        public static RemStorage ToTrendStorageHandler(this string archiveName)
        {
            return new RemStorage
            {
                ServerName = RemRaldeRenServers.TrendServer.ToString(),
                StorageHandlerName = archiveName
            };
        }

        public static RemTrendSample ToRemTrendSample(this TrendServer.RemSample sample)
        {
            return new RemTrendSample()
            {
                Timestamp = FastDateTime.FastToLocalTime(sample.Timestamp),
                State = sample.State.ToRemSampleStates(),
                X = null,
                YValue = sample.Value
            };
        }

        public static RemSampleStates ToRemSampleStates(this TrendServer.RemSampleStates state)
        {
            // Starts from Standard and ORs in each listed source flag, so flags combine. For
            // example, MaxValue with BadQuality gives Standard | MaxValue | BadQuality. Any source
            // flag not listed below is dropped.
            RemSampleStates remState = RemSampleStates.Standard;
            if (state.HasFlag(TrendServer.RemSampleStates.MaxValue))
            {
                remState |= RemSampleStates.MaxValue;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.MinValue))
            {
                remState |= RemSampleStates.MinValue;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.SubstitutedMaxValue))
            {
                remState |= RemSampleStates.SubstitutedMaxValue;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.SubstitutedMinValue))
            {
                remState |= RemSampleStates.SubstitutedMinValue;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.ErrorValue))
            {
                remState |= RemSampleStates.ErrorValue;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.HysteresisValue))
            {
                remState |= RemSampleStates.HysteresisValue;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.BadQuality))
            {
                remState |= RemSampleStates.BadQuality;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.StartedRecording))
            {
                remState |= RemSampleStates.StartedRecording;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.ArchiveCleared))
            {
                remState |= RemSampleStates.ArchiveCleared;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.FirstValueInNewFile))
            {
                remState |= RemSampleStates.FirstValueinNewFile;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.OutsideInterval))
            {
                remState |= RemSampleStates.OutsideInterval;
            }
            if (state.HasFlag(TrendServer.RemSampleStates.SameYNewX))
            {
                remState |= RemSampleStates.SameYNewX;
            }
            return remState;
        }

        public static RemTrendData ToRemTrendData(this TrendServer.RemTrendData trendData)
        {
            return new RemTrendData()
            {
                Trend = trendData.Name,
                Samples = trendData.Samples.Select(s => s.ToRemTrendSample()).ToArray(),
            };
        }

        public static RemCurveModes ToRemCurveModes(this TrendServer.RemCurveModes modes)
        {
            switch (modes)
            {
                case TrendServer.RemCurveModes.Interpolated:
                    return RemCurveModes.Interpolated;
                case TrendServer.RemCurveModes.StepCurve:
                    return RemCurveModes.StepCurve;
                // Any mode without a case throws ArgumentOutOfRangeException carrying the
                // offending value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(modes), modes, null);
            }
        }
    }
}

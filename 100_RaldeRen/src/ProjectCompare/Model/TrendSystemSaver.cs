/*
 * Writes the outcome of a trend-system comparison back to the trend systems of both projects.
 * SaveSystem takes the container built by the loader and recovers both ITrendSystem instances from
 * it. It then saves each first-level archive followed by that archive's trends, and saves the
 * trend configuration last. For each item, the stored CopyState is combined with the result of
 * PastePropertiesToObjects and passed to Lambda.WriteObjToSystems, together with delegates that
 * read, delete, insert and update that item. Progress is reported as complete even when the
 * container is null.
 */
using System.Collections.Generic;
using RaldeRen.Provider;
using RaldeRen.ProjectCompare.Extensions;

namespace RaldeRen.ProjectCompare.Model
{
    internal class TrendSystemSaver
    {
        private const string SavingArchives = "SavingArchives";

        private readonly ITrendSystem systemLeft;
        private readonly ITrendSystem systemRight;

        public static void SaveSystem(CompareContainer trendSystemCon, NestableProgress nestableProgress)
        {
            if (trendSystemCon != null)
            {
                var left = trendSystemCon.SystemLeft as ITrendSystem;
                var right = trendSystemCon.SystemRight as ITrendSystem;

                new TrendSystemSaver(left, right).SaveTrendSystem(trendSystemCon, nestableProgress);
            }

            nestableProgress.Report(1.0);
        }

        private TrendSystemSaver(ITrendSystem systemLeft, ITrendSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        private void SaveTrendSystem(CompareContainer trendSystemCon, NestableProgress nestableProgress)
        {
            nestableProgress.Report(current: 0, message: SavingArchives);

            // Each archive is written before its trends, and the trends are then addressed by that
            // archive's name.
            SaveArchives(trendSystemCon.FindAllOfFirstLevelChilds(CompareObjectType.Archive));

            SaveTrendConfiguration((CompareObject)trendSystemCon.FindFirstOf(CompareObjectType.TrendSystemConfiguration));
        }

        private void SaveArchives(IEnumerable<CompareBase> archives)
        {
            if (archives == null)
            {
                return;
            }

            // The foreach casts each child to CompareContainer, so archive children are expected
            // to be containers.
            foreach (CompareContainer archiveCon in archives)
            {
                SaveArchive(archiveCon);
            }
        }

        private void SaveArchive(CompareContainer archiveCon)
        {
            if (archiveCon == null)
            {
                return;
            }

            var archiveLeft = archiveCon.ObjectLeft as Archive;
            var archiveRight = archiveCon.ObjectRight as Archive;

            // The state recorded on the container is combined by bitwise OR with the value
            // returned from pasting its properties onto the objects.
            var copyState = archiveCon.CopyState | archiveCon.PastePropertiesToObjects();
            var textInfos = archiveCon.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;

            // Text infos are saved only when both databases support the TextInfos property, and
            // their result is OR-ed into the same copy state.
            if (typeof(Archive).GetProperty(nameof(Archive.TextInfos)).IsSupportedByBoth(archiveCon.DbInfo))
            {
                copyState |= textInfos.SaveTextInfos(archiveLeft, archiveRight, (o, v) => o.TextInfos = v);
            }

            // The getter, delete and update delegates all address the archive by the container's
            // Name.
            Lambda.WriteObjToSystems(systemLeft, systemRight, archiveLeft, archiveRight, copyState, s => s.GetArchive(archiveCon.Name), s => s.DeleteArchive(archiveCon.Name), (s, o) => s.InsertArchive(o), (s, o) => s.UpdateArchive(archiveCon.Name, o));

            SaveTrends(archiveCon.FindAllOfFirstLevelChilds(CompareObjectType.Trend), archiveCon.Name);
        }

        private void SaveTrends(IEnumerable<CompareBase> trends, string archiveName)
        {
            if (trends == null)
            {
                return;
            }

            // Unlike archives, trend children are cast to CompareObject, which matches how the
            // loader adds trends as objects.
            foreach (CompareObject trendCon in trends)
            {
                SaveTrend(trendCon, archiveName);
            }
        }

        private void SaveTrend(CompareObject trendCon, string archiveName)
        {
            if (trendCon == null)
            {
                return;
            }

            var trendLeft = (Trend)trendCon.ObjectLeft;
            var trendRight = (Trend)trendCon.ObjectRight;

            var copyState = trendCon.CopyState | trendCon.PastePropertiesToObjects();
            var textInfos = trendCon.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;

            if (typeof(Trend).GetProperty(nameof(Trend.TextInfos)).IsSupportedByBoth(trendCon.DbInfo))
            {
                copyState |= textInfos.SaveTextInfos(trendLeft, trendRight, (o, v) => o.TextInfos = v);
            }

            // The trend delegates take both the archive name and the trend name, because the
            // system API addresses trends within an archive.
            Lambda.WriteObjToSystems(systemLeft, systemRight, trendLeft, trendRight, copyState, s => s.GetTrend(archiveName, trendCon.Name), s => s.DeleteTrend(archiveName, trendCon.Name), (s, o) => s.InsertTrend(archiveName, o), (s, o) => s.UpdateTrend(archiveName, trendCon.Name, o));
        }

        private void SaveTrendConfiguration(CompareObject compareObject)
        {
            if (compareObject == null)
            {
                return;
            }

            var left = compareObject.ObjectLeft as TrendConfiguration;
            var right = compareObject.ObjectRight as TrendConfiguration;

            var copyState = compareObject.CopyState | compareObject.PastePropertiesToObjects();

            // The configuration has no name, so only a getter and an updater are passed and it is
            // never inserted or deleted here.
            Lambda.WriteObjToSystems(systemLeft, systemRight, left, right, copyState, s => s.GetTrendConfiguration(), (s, o) => s.UpdateTrendConfiguration(o));
        }
    }
}

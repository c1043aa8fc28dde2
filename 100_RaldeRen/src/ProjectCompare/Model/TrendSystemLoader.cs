/*
 * Builds the comparison tree for the trend systems of two projects. The root TrendSystem container
 * holds the trend configuration as one object and one container per archive, and each archive
 * container holds its trends as objects. The static CompareSystem entry point fetches both
 * ITrendSystem instances and builds the tree. A level is skipped when IsSupportedByBoth rejects
 * its type for the parent's DbInfo. Left and right lists pass through ThisOrEmpty before they are
 * paired by name.
 */
using System.Collections.Generic;
using System.Windows;
using RaldeRen.Provider;
using RaldeRen.ProjectCompare.Extensions;

namespace RaldeRen.ProjectCompare.Model
{
    internal class TrendSystemLoader
    {
        /// <summary>
        /// Progress message reported before the archives are compared.
        /// </summary>
        private const string ComparingArchives = "ComparingArchives";

        private readonly ITrendSystem systemLeft;
        private readonly ITrendSystem systemRight;

        public static CompareContainer CompareSystem(IProject projectLeft, IProject projectRight, CompareBase parent, NestableProgress nestableProgress)
        {
            var left = projectLeft.GetSystem<ITrendSystem>();
            var right = projectRight.GetSystem<ITrendSystem>();

            var loader = new TrendSystemLoader(left, right);

            return loader.LoadProjects(parent, nestableProgress);
        }

        private TrendSystemLoader(ITrendSystem systemLeft, ITrendSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        private CompareContainer LoadProjects(CompareBase parent, NestableProgress nestableProgress)
        {
            // The root container carries both systems, with Dummy.Default on each side as its
            // compared objects.
            var trendSystem = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.TrendSystem);
            trendSystem.AddObject(CompareConfiguration(trendSystem));

            nestableProgress.Report(current: 0, message: ComparingArchives);
            // CompareArchives is an iterator, so archive and trend loading runs only while
            // AddContainers enumerates it, which is after the progress report above.
            trendSystem.AddContainers(CompareArchives(trendSystem));

            return trendSystem;
        }

        private IEnumerable<CompareContainer> CompareArchives(CompareContainer parent)
        {
            if (!typeof(Archive).IsSupportedByBoth(parent.DbInfo))
            {
                yield break;
            }

            var archivesLeft = systemLeft.GetArchives().ThisOrEmpty();
            var archivesRight = systemRight.GetArchives().ThisOrEmpty();

            // Archives from both sides are paired by Name into child containers of the root.
            var archives = archivesLeft.CreateChildContainer(archivesRight, a => a.Name, parent, CompareObjectType.Archive);
            foreach (var archive in archives)
            {
                // Trends are attached to each archive before it is yielded, and the archive's Name
                // is used to query both systems.
                CompareTrends(archive);
                yield return archive;
            }
        }

        private void CompareTrends(CompareContainer parent)
        {
            if (!typeof(Trend).IsSupportedByBoth(parent.DbInfo))
            {
                return;
            }

            var trendsLeft = systemLeft.GetTrends(parent.Name).ThisOrEmpty();
            var trendsRight = systemRight.GetTrends(parent.Name).ThisOrEmpty();

            var trends = trendsLeft.CreateChildObjects(trendsRight, t => t.Name, parent, CompareObjectType.Trend);

            parent.AddObjects(trends);
        }

        private CompareObject CompareConfiguration(CompareContainer parent)
        {
            if (!typeof(TrendConfiguration).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var configLeft = systemLeft.GetTrendConfiguration();
            var configRight = systemRight.GetTrendConfiguration();

            return new CompareObject(systemLeft, systemRight, configLeft, configRight, null, parent, CompareObjectType.TrendSystemConfiguration);
        }
    }
}

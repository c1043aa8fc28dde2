using System.Collections.Generic;
using RaldeRen.Provider;
using RaldeRen.ProjectCompare.Extensions;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Loader of the logging system
    /// </summary>
    internal class LoggingSystemLoader
    {
        #region Constants

        /// <summary>
        /// Key passed to the progress reporter as the step label while categories are compared.
        /// </summary>
        private const string ComparingCategories = "ComparingCategories";

        #endregion

        #region Fields

        /// <summary>
        /// The left logging system
        /// </summary>
        private readonly ILoggingSystem systemLeft;

        /// <summary>
        /// The right logging system
        /// </summary>
        private readonly ILoggingSystem systemRight;

        #endregion

        #region Constructors

        private LoggingSystemLoader(ILoggingSystem systemLeft, ILoggingSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Builds the compare tree of the logging system for both projects. Each project must
        /// expose an ILoggingSystem through GetSystem.
        /// </summary>
        public static CompareContainer CompareProject(IProject projectLeft, IProject projectRight,
            CompareBase parent, NestableProgress nestableProgress)
        {
            var systemLeft = projectLeft.GetSystem<ILoggingSystem>();
            var systemRight = projectRight.GetSystem<ILoggingSystem>();
            return new LoggingSystemLoader(systemLeft, systemRight).LoadProjects(parent, nestableProgress);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the logging systems of both projects
        /// and compares them with CompareContainer
        /// </summary>
        /// <param name="parent">Parent</param>
        /// <returns>CompareContainer</returns>
        private CompareContainer LoadProjects(CompareBase parent, NestableProgress nestableProgress)
        {
            // Container for logging system
            var container = new CompareContainer(systemLeft, systemRight,
                Dummy.Default, Dummy.Default,
                null, parent, CompareObjectType.LoggingSystem);

            // Add configuration
            container.AddObject(CompareConfiguration(container));

            // Add categories
            nestableProgress.Report(0, ComparingCategories);
            // CompareCategories is an iterator, so categories and their events are only read from
            // the projects when AddContainers enumerates the sequence. The progress label set
            // above therefore applies to that work.
            container.AddContainers(CompareCategories(container));

            return container;
        }

        /// <summary>
        /// Gets a list of categories for the project
        /// </summary>
        /// <param name="parent">Parent</param>
        /// <returns>List with project categories</returns>
        private IEnumerable<CompareContainer> CompareCategories(CompareContainer parent)
        {
            // When either database lacks categories, the sequence is empty and no events are read
            // either.
            if (!typeof(Category).IsSupportedByBoth(parent.DbInfo))
                yield break;

            // A null category list from either side is treated as empty, so categories that exist
            // on one side only still produce containers.
            var catLeftList = systemLeft.GetCategories().ThisOrEmpty();
            var catRightList = systemRight.GetCategories().ThisOrEmpty();

            // Categories from the two sides are paired by Name.
            var categories = catLeftList.CreateChildContainer(catRightList, c => c.Name, parent,
                CompareObjectType.Category);

            foreach (var categorie in categories)
            {
                // Events are attached before the category is yielded, so the consumer receives
                // fully populated containers.
                CompareEvents(categorie);
                yield return categorie;
            }

        }

        /// <summary>
        /// Compares the events of a category and adds them to it
        /// </summary>
        /// <param name="parent">Parent</param>
        private void CompareEvents(CompareContainer parent)
        {
            if (!typeof(Event).IsSupportedByBoth(parent.DbInfo))
                return;

            // Events are looked up by category name on each side. This relies on a category name
            // being the same in both projects, as the pairing above does.
            var evnLeftList = systemLeft.GetEvents(parent.Name).ThisOrEmpty();
            var evnRightList = systemRight.GetEvents(parent.Name).ThisOrEmpty();

            // Events are paired by Name within their category.
            var events = evnLeftList.CreateChildObjects(evnRightList, e => e.Name, parent, CompareObjectType.Event);
            parent.AddObjects(events);
        }

        /// <summary>
        /// Creates CompareObject for the logging configuration
        /// </summary>
        /// <param name="parent">Parent</param>
        /// <returns>Configuration</returns>
        private CompareObject CompareConfiguration(CompareContainer parent)
        {
            // Returns null when either database lacks a logging configuration; the null result is
            // still passed to AddObject.
            if (!typeof(LoggingConfiguration).IsSupportedByBoth(parent.DbInfo))
                return null;

            var configLeft = systemLeft.GetLoggingConfiguartion();
            var configRight = systemRight.GetLoggingConfiguartion();

            var config = new CompareObject(systemLeft, systemRight, configLeft, configRight, null,
                parent, CompareObjectType.LoggingConfiguration);
            return config;
        }

        #endregion
    }
}

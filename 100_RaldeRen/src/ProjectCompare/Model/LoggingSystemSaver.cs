/*
 * Writes the results of a logging-system comparison back to the left and right logging systems.
 * SaveSystem builds an instance from the container's two systems, saves the logging configuration,
 * then saves each category followed by that category's events. Every item goes to
 * Lambda.WriteObjToSystems with its merged copy state and its get, delete, insert and update
 * delegates; categories and events merge their text infos first. Progress reports 1 at the end,
 * even for a null container.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RaldeRen.Localization.Properties;
using RaldeRen.Localization.Shared;
using RaldeRen.Provider;
using RaldeRen.ProjectCompare.Extensions;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Saver for the logging system
    /// </summary>
    internal class LoggingSystemSaver
    {
        #region Constants

        /// <summary>
        /// Progress text reported with value 0 just before the categories are saved.
        /// </summary>
        private const string SavingCategories = "SavingCategories";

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

        private LoggingSystemSaver(ILoggingSystem systemLeft, ILoggingSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// A null container skips all writes but still reports progress 1.
        /// </summary>
        public static void SaveSystem(CompareContainer loggingSystemCon, NestableProgress nestableProgress)
        {
            if (loggingSystemCon != null)
            {
                // A system that is not an ILoggingSystem becomes null here instead of throwing.
                var systemLeft = loggingSystemCon.SystemLeft as ILoggingSystem;
                var systemRight = loggingSystemCon.SystemRight as ILoggingSystem;

                new LoggingSystemSaver(systemLeft, systemRight)
                    .SaveLoggingSystem(loggingSystemCon, nestableProgress);
            }
            nestableProgress.Report(1);
        }

        private void SaveLoggingSystem(CompareContainer loggingSystemCon, NestableProgress nestableProgress)
        {
            // The direct cast throws if the found item is not a CompareObject. A null result
            // passes through and is ignored by SaveLoggingConfiguration.
            SaveLoggingConfiguration((CompareObject)loggingSystemCon.FindFirstOf(CompareObjectType.LoggingConfiguration));

            nestableProgress.Report(0, SavingCategories);
            SaveCategories(loggingSystemCon.FindAllOfFirstLevelChilds(CompareObjectType.Category));
        }

        #endregion

        #region Private Methods

        private void SaveCategories(IEnumerable<CompareBase> categories)
        {
            if (categories == null)
                return;

            // The typed foreach casts each element, so a child that is not a container throws
            // InvalidCastException. A null element reaches SaveCategorie and is skipped.
            foreach (CompareContainer catCon in categories)
            {
                SaveCategorie(catCon);
            }
        }

        private void SaveCategorie(CompareContainer catCon)
        {
            if (catCon == null)
                return;
            // These are direct casts, so an object of another type throws instead of becoming
            // null.
            var catLeft = (Category)catCon.ObjectLeft;
            var catRight = (Category)catCon.ObjectRight;

            // The container's CopyState is OR-ed with the flags from pasting edited properties, so
            // a flag from either source is kept.
            var copyState = catCon.CopyState | catCon.PastePropertiesToObjects();

            var textInfos = catCon.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;

            // Text infos are merged only when both databases support Category.TextInfos. Their
            // flags are OR-ed into copyState.
            if (typeof(Category).GetProperty("TextInfos").IsSupportedByBoth(catCon.DbInfo))
                copyState |= textInfos.SaveTextInfos(catLeft, catRight, (o, v) => o.TextInfos = v);

            Lambda.WriteObjToSystems(systemLeft, systemRight, catLeft, catRight,
                copyState,
                s => s.GetCategory(catCon.Name),
                s => s.DeleteCategory(catCon.Name),
                (s, o) => s.InsertCategory(o),
                (s, o) => s.UpdateCategory(catCon.Name, o));

            // Events are saved after their category is written. Each is keyed by the category name
            // plus its own name.
            SaveEvents(catCon.FindAllOfFirstLevelChilds(CompareObjectType.Event), catCon.Name);
        }

        private void SaveEvents(IEnumerable<CompareBase> events, string categoryName)
        {
            if (events == null)
                return;

            foreach (CompareObject eventCon in events)
            {
                SaveEvent(eventCon, categoryName);
            }
        }

        private void SaveEvent(CompareObject eventCon, string categoryName)
        {
            if (eventCon == null)
                return;
            var evtLeft = (Event)eventCon.ObjectLeft;
            var evtRight = (Event)eventCon.ObjectRight;

            var copyState = eventCon.CopyState | eventCon.PastePropertiesToObjects();

            var textInfos = eventCon.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;

            // The same TextInfos rule as for categories, checked against the Event type.
            if (typeof(Event).GetProperty("TextInfos").IsSupportedByBoth(eventCon.DbInfo))
                copyState |= textInfos.SaveTextInfos(evtLeft, evtRight, (o, v) => o.TextInfos = v);

            Lambda.WriteObjToSystems(systemLeft, systemRight, evtLeft, evtRight,
                copyState,
                s => s.GetEvent(categoryName, eventCon.Name),
                s => s.DeleteEvent(categoryName, eventCon.Name),
                (s, o) => s.InsertEvent(categoryName, o),
                (s, o) => s.UpdateEvent(categoryName, eventCon.Name, o));
        }

        /// <summary>
        /// The configuration is fetched without a key, so only get and update apply. The delete and
        /// insert delegates throw InvalidOperationException if WriteObjToSystems ever picks them.
        /// </summary>
        private void SaveLoggingConfiguration(CompareObject compareObject)
        {
            if (compareObject == null)
                return;

            var configLeft = (LoggingConfiguration)compareObject.ObjectLeft;
            var configRight = (LoggingConfiguration)compareObject.ObjectRight;

            var copyState = compareObject.CopyState | compareObject.PastePropertiesToObjects();

            Lambda.WriteObjToSystems(systemLeft, systemRight, configLeft, configRight,
                copyState,
                s => s.GetLoggingConfiguartion(),
                s => { throw new InvalidOperationException("Attempted to delete the logging configuration"); },
                (s, o) => { throw new InvalidOperationException("Attempted to insert a logging configuration"); },
                (s, o) => s.UpdateLoggingConfiguartion(o));
        }

        #endregion
    }
}

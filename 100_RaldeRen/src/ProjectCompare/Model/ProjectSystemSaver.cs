/*
 * Writes the edited results of a project-system comparison back to the left and right project
 * systems. SaveSystem takes the comparison tree and pulls both IProjectSystem instances from its
 * root. It then runs SaveProjectSystem, which looks up each known section by CompareObjectType and
 * hands it to a per-section method. Each section method merges the node's CopyState with what
 * PastePropertiesToObjects returns, then passes both objects, that state and get/update delegates
 * (plus delete/insert for named items) to WriteObjToSystems. The two systems are the only state;
 * they are fixed at construction and shared by every section.
 */
namespace RaldeRen.ProjectCompare.Model
{
    using System;
    using RaldeRen;
    using RaldeRen.Provider;
    using static RaldeRen.ProjectCompare.Model.Lambda;

    class ProjectSystemSaver
    {
        /// <summary>
        /// Progress key reported when saving starts; nameof makes its text equal to the constant's
        /// own name.
        /// </summary>
        private const string SavingProjectSystem = nameof(SavingProjectSystem);
        private readonly IProjectSystem systemLeft;
        private readonly IProjectSystem systemRight;

        /// <summary>
        /// A null container skips all saving, but progress is still set to 1, so the caller's
        /// nested progress completes either way.
        /// </summary>
        public static void SaveSystem(CompareContainer projectSystemCon, NestableProgress nestableProgress)
        {
            if (projectSystemCon is not null)
            {
                // The as casts yield null when the container's systems are not IProjectSystem
                // instances.
                var systemLeft = projectSystemCon.SystemLeft as IProjectSystem;
                var systemRight = projectSystemCon.SystemRight as IProjectSystem;
                new ProjectSystemSaver(systemLeft, systemRight).SaveProjectSystem(projectSystemCon, nestableProgress);
            }
            nestableProgress.Report(1d);
        }

        private ProjectSystemSaver(IProjectSystem systemLeft, IProjectSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        private void SaveProjectSystem(CompareContainer projectSystemCon, NestableProgress nestableProgress)
        {
            // Sections are saved in this fixed order. A section absent from the tree, or whose
            // node is not of the type the cast expects, arrives as null, and its method returns
            // without writing.
            nestableProgress.Report(0d, SavingProjectSystem);
            SaveGlobalConfiguration(projectSystemCon.FindFirstOf(CompareObjectType.GlobalConfiguration) as CompareObject);
            SaveApplicationConfiguration(projectSystemCon.FindFirstOf(CompareObjectType.ApplicationConfiguration) as CompareContainer);
            SaveRuntimeConfiguration(projectSystemCon.FindFirstOf(CompareObjectType.RuntimeConfiguration) as CompareObject);
            SaveServerComponentsConfiguration(projectSystemCon.FindFirstOf(CompareObjectType.ServerComponentsConfiguration) as CompareObject);
            SaveServerConfiguration(projectSystemCon.FindFirstOf(CompareObjectType.ServerConfiguration) as CompareObject);
            SaveServerProjects(projectSystemCon.FindFirstOf(CompareObjectType.ServerProjects) as CompareContainer);
            SavePlugInDependencies(projectSystemCon.FindFirstOf(CompareObjectType.PlugInDependencies) as CompareContainer);
            SavePlugInPlaceholders(projectSystemCon.FindFirstOf(CompareObjectType.PlugInPlaceholders) as CompareContainer);
            SavePluginSystemConfiguration(projectSystemCon.FindFirstOf(CompareObjectType.PluginSystemConfiguration) as CompareObject);
        }

        /// <summary>
        /// The configuration getter takes no key, so only get and update delegates are passed,
        /// unlike the named lists below, which also supply delete and insert.
        /// </summary>
        private void SavePluginSystemConfiguration(CompareObject compareObject) => SaveConfiguration<PlugInSystemConfiguration>(compareObject,
            s => s.GetPlugInSystemConfiguration(),
            (s, o) => s.UpdatePlugInSystemConfiguration(o),
            o => o as PlugInSystemConfiguration);

        /// <summary>
        /// Only first-level children of type PlugInPlaceholder are visited, and each one is written
        /// separately.
        /// </summary>
        private void SavePlugInPlaceholders(CompareContainer compareContainer)
        {
            if (compareContainer is null)
            {
                return;
            }
            foreach (CompareObject placeholderCon in compareContainer.FindAllOfFirstLevelChilds(CompareObjectType.PlugInPlaceholder))
            {
                // Left is treated as the original and right as the edited object; either may be
                // null, since both come from as casts.
                var originalPlaceholder = placeholderCon.ObjectLeft as PlugInPlaceHolder;
                var editedPlaceholder = placeholderCon.ObjectRight as PlugInPlaceHolder;
                // The returned paste state is OR-ed with the node's own CopyState, so a change
                // reported by either is kept for the write below.
                CopyState copyState = placeholderCon.CopyState | placeholderCon.PastePropertiesToObjects();

                // Possible values are held in a child container and are written through the
                // PossibleValues setter, and the state that returns is added to copyState; without
                // that child, the list is not touched here.
                if (placeholderCon.FindFirstOf(CompareObjectType.PossiblePluginPlaceholderValue) is CompareContainer possibleValuesCon)
                {
                    copyState |= Lambda.SaveStringListProperty(possibleValuesCon, originalPlaceholder, editedPlaceholder, (c, v) => c.PossibleValues = v);
                }
                // Get, delete and update look the placeholder up by the comparison node's Name,
                // while insert takes only the object; for a node named "A", every keyed call
                // receives "A".
                WriteObjToSystems(systemLeft, systemRight, originalPlaceholder, editedPlaceholder, copyState,
                    s => s.GetPlugInPlaceHolder(placeholderCon.Name),
                    s => s.DeletePlugInPlaceHolder(placeholderCon.Name),
                    (s, o) => s.InsertPlugInPlaceHolder(o),
                    (s, o) => s.UpdatePlugInPlaceHolder(placeholderCon.Name, o));
            }
        }

        private void SavePlugInDependencies(CompareContainer compareContainer)
        {
            if (compareContainer is null)
            {
                return;
            }
            foreach (CompareObject dependencyObj in compareContainer.FindAllOfFirstLevelChilds(CompareObjectType.PlugInDependency))
            {
                var originalDependency = dependencyObj.ObjectLeft as PlugInDependency;
                var editedDependency = dependencyObj.ObjectRight as PlugInDependency;
                // Dependencies follow the placeholder pattern without a nested list: merged state,
                // then name-keyed delegates.
                CopyState copyState = dependencyObj.CopyState | dependencyObj.PastePropertiesToObjects();

                WriteObjToSystems(systemLeft, systemRight, originalDependency, editedDependency, copyState,
                    s => s.GetPlugInDependency(dependencyObj.Name),
                    s => s.DeletePlugInDependency(dependencyObj.Name),
                    (s, o) => s.InsertPlugInDependency(o),
                    (s, o) => s.UpdatePlugInDependency(dependencyObj.Name, o));
            }
        }

        private void SaveServerProjects(CompareContainer compareContainer)
        {
            if (compareContainer is null)
            {
                return;
            }
            foreach (CompareObject serverProjectObj in compareContainer.FindAllOfFirstLevelChilds(CompareObjectType.ServerProject))
            {
                var originalServerProject = serverProjectObj.ObjectLeft as ServerProject;
                var editedServerProject = serverProjectObj.ObjectRight as ServerProject;
                // Server projects have the same shape, keyed by the node's Name.
                CopyState copyState = serverProjectObj.CopyState | serverProjectObj.PastePropertiesToObjects();

                WriteObjToSystems(systemLeft, systemRight, originalServerProject, editedServerProject, copyState,
                    s => s.GetServerProject(serverProjectObj.Name),
                    s => s.DeleteServerProject(serverProjectObj.Name),
                    (s, o) => s.InsertServerProject(o),
                    (s, o) => s.UpdateServerProject(serverProjectObj.Name, o));
            }
        }

        private void SaveServerConfiguration(CompareObject compareObject) => SaveConfiguration<ServerConfiguration>(compareObject,
            s => s.GetServerConfiguration(),
            (s, o) => s.UpdateServerConfiguration(o),
            o => o as ServerConfiguration);

        private void SaveServerComponentsConfiguration(CompareObject compareObject) => SaveConfiguration<ServerComponents>(compareObject,
            s => s.GetServerComponents(),
            (s, o) => s.UpdateServerComponents(o),
            o => o as ServerComponents);

        private void SaveRuntimeConfiguration(CompareObject compareObject) => SaveConfiguration<RuntimeConfiguration>(compareObject,
            s => s.GetRuntimeConfiguration(),
            (s, o) => s.UpdateRuntimeConfiguration(o),
            o => o as RuntimeConfiguration);

        private void SaveApplicationConfiguration(CompareContainer compareContainer)
        {
            if (compareContainer is null)
            {
                return;
            }
            // This section is handled apart from SaveConfiguration because it is a container whose
            // server connection is a child node.
            var originalConfiguration = compareContainer.ObjectLeft as ApplicationConfiguration;
            var editedConfiguration = compareContainer.ObjectRight as ApplicationConfiguration;
            if (originalConfiguration is null && editedConfiguration is null)
            {
                return;
            }
            CopyState copyState = compareContainer.CopyState | compareContainer.PastePropertiesToObjects();

            // Special Case: Serverconnection as compare object with children
            if (compareContainer.FindFirstOf(CompareObjectType.ServerConnection) is CompareObject serverCon)
            {
                // The connection node's state and paste result join the configuration's, so a
                // change only in the connection is still carried in copyState into the write
                // below.
                copyState |= serverCon.CopyState | serverCon.PastePropertiesToObjects();
                // The guard above only excludes the case where both are null, so each side is
                // checked before its connection is set.
                if (originalConfiguration is not null) originalConfiguration.ServerConnection = serverCon.ObjectLeft as ServerConnection;
                if (editedConfiguration is not null) editedConfiguration.ServerConnection = serverCon.ObjectRight as ServerConnection;
            }
            // The connection is saved as part of the application configuration object; no separate
            // connection write is made.
            WriteObjToSystems(systemLeft, systemRight, originalConfiguration, editedConfiguration, copyState,
                s => s.GetApplicationConfiguration(), (s, o) => s.UpdateApplicationConfiguration(o));
        }

        private void SaveGlobalConfiguration(CompareObject compareObject) => SaveConfiguration<GlobalConfiguration>(compareObject,
            s => s.GetGlobalConfiguration(),
            (s, o) => s.UpdateGlobalConfiguration(o),
            o => o as GlobalConfiguration);

        /// <summary>
        /// Shared path for sections without a key: caster turns each side's object into T, and the
        /// merged state goes to WriteObjToSystems with only the getter and updater.
        /// </summary>
        private void SaveConfiguration<T>(CompareObject compareObject, Func<IProjectSystem, T> getter, Action<IProjectSystem, T> updater, Func<object, T> caster)
        {
            if (compareObject is null)
            {
                return;
            }
            T originalConfiguration = caster(compareObject.ObjectLeft);
            T editedConfiguration = caster(compareObject.ObjectRight);
            // When neither side has an object, the method returns before PastePropertiesToObjects
            // is called and nothing is written.
            if (originalConfiguration is null && editedConfiguration is null)
            {
                return;
            }
            CopyState copyState = compareObject.CopyState | compareObject.PastePropertiesToObjects();
            WriteObjToSystems(systemLeft, systemRight, originalConfiguration, editedConfiguration, copyState, getter, updater);
        }
    }
}

/*
 * Builds a comparison tree for two project systems, one left and one right. The static
 * CompareSystem takes the IProjectSystem from each project and passes the pair to a private
 * instance, whose LoadProjects creates a root container and adds one child per configuration area.
 * Each area method first checks, using the container's DbInfo, whether its type is supported by
 * both sides. It then reads a side's data only when that side's project type reports the area, and
 * uses null otherwise. The root container is attached to the caller's parent only after every area
 * step has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.ProjectCompare.Extensions;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
	/// <summary>
	/// Loads the data of a project system and initializes a model for project system comparison.
	/// </summary>
	internal class ProjectSystemLoader
	{
		/// <summary>
		/// Loads the data of a project system and compares it with the data from another project system for changes.
		/// </summary>
		/// <param name="projectLeft">The parent project (or the newer project)</param>
		/// <param name="projectRight">The subproject (or the older project)</param>
		/// <param name="parent">The parent of the newly create comparison</param>
		/// <returns>Object that contains all comparisons for the project systems</returns>
		public static CompareContainer CompareSystem(IProject projectLeft, IProject projectRight, CompareContainer parent)
		{
			// Both projects must provide a project system, because every later step reads from
			// these two objects.
			var systemLeft = projectLeft.GetSystem<IProjectSystem>();
			var systemRight = projectRight.GetSystem<IProjectSystem>();
			return new ProjectSystemLoader(systemLeft, systemRight).LoadProjects(parent);
		}

		/// <summary>
		/// The left and right systems stay fixed for the loader's lifetime, and every comparison
		/// node gets both of them.
		/// </summary>
		private readonly IProjectSystem systemLeft;
		private readonly IProjectSystem systemRight;

		private ProjectSystemLoader(IProjectSystem systemLeft, IProjectSystem systemRight)
		{
			this.systemLeft = systemLeft;
			this.systemRight = systemRight;
		}

		private CompareContainer LoadProjects(CompareContainer parent)
		{
			// The root has no object of its own, so both sides get Dummy.Default; the area methods
			// read this container's DbInfo for their support checks.
			var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.ProjectSystem);

			Extensions.Enumerable.Try<CompareContainer>(c => CompareGlobalConfiguration(c), container);

			// Each area after the global one runs in its own empty catch, so an exception drops
			// only that area and earlier children stay in the tree; an area whose container was
			// built but not yet added to the root is lost entirely.
			try { CompareApplicationConfiguration(container); } catch { }
			try { CompareRuntimeConfiguration(container); } catch { }
			try { CompareServerComponentsConfiguration(container); } catch { }
			try { CompareServerConfiguration(container); } catch { }
			try { CompareServerProjects(container); } catch { }
			// The three plug-in steps share one catch, so if the dependencies step throws, the
			// placeholders and plug-in system configuration are skipped too.
			try
			{
				ComparePlugInDependencies(container);
				ComparePlugInPlaceholders(container);
				ComparePluginSystemConfiguration(container);
			}
			catch { }

			// The root is attached only after all steps have run; a null parent throws here, after
			// all the loading work is done.
			parent.AddContainer(container);
			return container;
		}

		private void CompareGlobalConfiguration(CompareContainer parent)
		{
			// If either side does not support the type, no node is added at all, rather than a
			// node compared against null.
			if (typeof(GlobalConfiguration).IsSupportedByBoth(parent.DbInfo) == false)
				return;

			var globalConfigLeft = systemLeft.GetGlobalConfiguration();
			var globalConfigRight = systemRight.GetGlobalConfiguration();

			// Properties named here are left out, so a different ProjectName or ProjectPath
			// between the two projects shows no difference.
			var propsToIgnore = new SortedSet<string>() { // include everything that should not be part of a comparison for the global system configuration.
				"ProjectName", "DateLastModified", "RaldeRenVersion", "ProgrammingLanguage", "PlugInSupportOption", "UIType", "ProductType", "ProjectType", "ProjectPath", "VisualStudioSolution", "ProjectGUID",
			};
			// The global configuration is read from both sides with no project-type check, unlike
			// the areas below.
			parent.AddObject(new CompareObject(systemLeft, systemRight, globalConfigLeft, globalConfigRight, null, parent, CompareObjectType.GlobalConfiguration, propsToIgnore));
		}

		private void CompareApplicationConfiguration(CompareContainer parent)
		{
			if (typeof(ApplicationConfiguration).IsSupportedByBoth(parent.DbInfo) == false)
				return;

			// Client projects can only have a valid GUI configuration to compare, but a server project will compare the GUI againts apsolutely nothing.
			var typeLeft = systemLeft.Project.ProjectInfo.ProjectType;
			var typeRight = systemRight.Project.ProjectInfo.ProjectType;

			// A side whose project type has no GUI gets null, so its configuration is compared
			// against nothing.
			var appConfigLeft = typeLeft.HasGui() ? systemLeft.GetApplicationConfiguration() : null;
			var appConfigRight = typeRight.HasGui() ? systemRight.GetApplicationConfiguration() : null;

			var propsToIgnore = new SortedSet<string>() { "ServerConnection" }; // Ignore ServerConnection in this comparison because we compare them at the ApplicationConfiguration level and not its final property level.
			// The container holds the application configuration's own properties, with
			// ServerConnection excluded; the connection can only appear as a child object.
			var container = new CompareContainer(systemLeft, systemRight, appConfigLeft, appConfigRight, null, parent, CompareObjectType.ApplicationConfiguration, propsToIgnore);

			if (appConfigLeft != null && appConfigRight != null) // If both projects have a GUI then compare their server connection seperately.
				container.AddObject(new CompareObject(systemLeft, systemRight, appConfigLeft.ServerConnection, appConfigRight.ServerConnection, null, container, CompareObjectType.ServerConnection));

			parent.AddContainer(container);
		}
		private void CompareRuntimeConfiguration(CompareContainer parent)
		{
			if (typeof(RuntimeConfiguration).IsSupportedByBoth(parent.DbInfo) == false)
				return;

			var typeLeft = systemLeft.Project.ProjectInfo.ProjectType;
			var typeRight = systemRight.Project.ProjectInfo.ProjectType;

			// The same pattern applies: a side without a runtime gets null and is compared against
			// the other side's configuration.
			var runtimeConfigLeft = typeLeft.HasRuntime() ? systemLeft.GetRuntimeConfiguration() : null;
			var runtimeConfigRight = typeRight.HasRuntime() ? systemRight.GetRuntimeConfiguration() : null;

			var runtimeComparison = new CompareObject(systemLeft, systemRight, runtimeConfigLeft, runtimeConfigRight, null, parent, CompareObjectType.RuntimeConfiguration);
			parent.AddObject(runtimeComparison);
		}
		private void CompareServerComponentsConfiguration(CompareContainer parent)
		{
			if (typeof(ServerComponents).IsSupportedByBoth(parent.DbInfo) == false)
				return;

			var typeLeft = systemLeft.Project.ProjectInfo.ProjectType;
			var typeRight = systemRight.Project.ProjectInfo.ProjectType;

			// A project type without server components contributes null, not an empty object.
			var serverComponentsLeft = typeLeft.HasServerComponents() ? systemLeft.GetServerComponents() : null;
			var serverComponentsRight = typeRight.HasServerComponents() ? systemRight.GetServerComponents() : null;

			var serverComponents = new CompareObject(systemLeft, systemRight, serverComponentsLeft, serverComponentsRight, null, parent, CompareObjectType.ServerComponentsConfiguration);
			parent.AddObject(serverComponents);
		}
		private void CompareServerConfiguration(CompareContainer parent)
		{
			if (typeof(ServerConfiguration).IsSupportedByBoth(parent.DbInfo) == false)
				return;

			var typeLeft = systemLeft.Project.ProjectInfo.ProjectType;
			var typeRight = systemRight.Project.ProjectInfo.ProjectType;

			// The server configuration is read only for project types that report it.
			var serverConfigLeft = typeLeft.HasServerConfiguration() ? systemLeft.GetServerConfiguration() : null;
			var serverConfigRight = typeRight.HasServerConfiguration() ? systemRight.GetServerConfiguration() : null;

			var serverConfig = new CompareObject(systemLeft, systemRight, serverConfigLeft, serverConfigRight, null, parent, CompareObjectType.ServerConfiguration);
			parent.AddObject(serverConfig);
		}
		private void CompareServerProjects(CompareContainer parent)
		{
			if (typeof(ServerProject).IsSupportedByBoth(parent.DbInfo) == false)
				return;

			var typeLeft = systemLeft.Project.ProjectInfo.ProjectType;
			var typeRight = systemRight.Project.ProjectInfo.ProjectType;

			// A side without server projects gets null, which ThisOrEmpty below turns into an
			// empty sequence before matching.
			var projectLeft = typeLeft.HasServerProjects() ? systemLeft.GetServerProjects() : null;
			var projectRight = typeRight.HasServerProjects() ? systemRight.GetServerProjects() : null;

			var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.ServerProjects);
			// t.Name is passed as the key that pairs left and right server projects, and each
			// resulting object becomes a child of the ServerProjects container.
			var objects = projectLeft.ThisOrEmpty().CreateChildObjects(projectRight.ThisOrEmpty(), t => t.Name, container, CompareObjectType.ServerProject);
			container.AddObjects(objects);
			parent.AddContainer(container);
		}
		private void ComparePlugInDependencies(CompareContainer parent)
		{
			if (typeof(PlugInDependency).IsSupportedByBoth(parent.DbInfo) == false)
				return;

			var typeLeft = systemLeft.Project.ProjectInfo.ProjectType;
			var typeRight = systemRight.Project.ProjectInfo.ProjectType;

			var pluginDependenceiesLeft = typeLeft.HasPluginDependencies() ? systemLeft.GetPlugInDependencies() : null;
			var pluginDependenceiesRight = typeRight.HasPluginDependencies() ? systemRight.GetPlugInDependencies() : null;

			var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.PlugInDependencies);
			// Plug-in dependencies are keyed by ProjectName rather than by Name.
			var objects = pluginDependenceiesLeft.CreateChildObjects(pluginDependenceiesRight, t => t.ProjectName, container, CompareObjectType.PlugInDependency);
			container.AddObjects(objects);
			parent.AddContainer(container);
		}
		private void ComparePlugInPlaceholders(CompareContainer parent)
		{
			if (typeof(PlugInPlaceHolder).IsSupportedByBoth(parent.DbInfo) == false)
				return;

			var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.PlugInPlaceholders);
			// ComparePluginPlaceholder is an iterator, so its body, including the possible-values
			// containers, runs only while AddContainers enumerates it.
			container.AddContainers(ComparePluginPlaceholder(container));
			parent.AddContainer(container);
		}

		/// <summary>
		/// PossibleValues is excluded from the placeholder's own properties because it gets a
		/// separate child container of value comparisons.
		/// </summary>
		private static readonly SortedSet<string> propsToIgnore_placeholder = new SortedSet<string>() { "PossibleValues" };
		/// <summary>
		/// Holds the names of every property that GetPropertyInfos returns for string; passing this
		/// set as ignored keeps a string's own properties out of a possible-value comparison, so
		/// only the explicit Value property added below is compared.
		/// </summary>
		private static readonly ISet<string> propsToIgnore_placeholderPossibleValues = new System.Collections.Generic.HashSet<string>(typeof(string).GetPropertyInfos(true).Select(p => p.Name));

		private IEnumerable<CompareContainer> ComparePluginPlaceholder(CompareContainer parent)
		{
			var typeLeft = systemLeft.Project.ProjectInfo.ProjectType;
			var typeRight = systemRight.Project.ProjectInfo.ProjectType;

			var placeholdersLeft = typeLeft.HasPluginPlaceholders() ? systemLeft.GetPlugInPlaceHolders() : null;
			var placeholdersRight = typeRight.HasPluginPlaceholders() ? systemRight.GetPlugInPlaceHolders() : null;

			// Creates one container per placeholder pair, matched by Name, with PossibleValues
			// ignored.
			var containers = placeholdersLeft.CreateChildContainer(placeholdersRight, t => t.Name, parent, CompareObjectType.PlugInPlaceholder, propsToIgnore_placeholder);
			foreach (var c in containers)
			{
				// Each placeholder gets its possible-values child before it is yielded; the
				// argument is null when the PossibleValues property is not supported by both
				// sides.
				c.AddContainer(ComparePluginPlaceholderPossibleValues(c));
				yield return c;
			}
		}
		private CompareContainer ComparePluginPlaceholderPossibleValues(CompareContainer parent)
		{
			// The support check is made for the single PossibleValues property rather than for the
			// whole type.
			if (typeof(PlugInPlaceHolder).GetProperty("PossibleValues").IsSupportedByBoth(parent.DbInfo) == false)
				return null;

			// The as casts give null for a side that has no matching placeholder, and the ?. on
			// the next lines then avoids dereferencing it.
			var placeholderLeft = parent.ObjectLeft as PlugInPlaceHolder;
			var placeholderRight = parent.ObjectRight as PlugInPlaceHolder;


			var possibleValuesLeft = (placeholderLeft?.PossibleValues).ThisOrEmpty();
			var possibleValuesRight = placeholderRight?.PossibleValues.ThisOrEmpty();

			var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.PossiblePluginPlaceholderValue);
			// Each string is its own key, so possible values are paired by equal text.
			var objects = possibleValuesLeft.CreateChildObjects(possibleValuesRight, s => s, container, CompareObjectType.PossiblePluginPlaceholderValue, propsToIgnore_placeholderPossibleValues);
			foreach (var compareObject in objects)
			{
				// Adds a property named Value whose getter is the identity function, so the string
				// itself is compared.
				compareObject.Properties.Add(new CompareProperty(systemLeft, systemRight, compareObject.ObjectLeft, compareObject.ObjectRight, Lambda.Idn<object>, Lambda.SpecialStringPropSetter, "Value", compareObject));
				container.AddObject(compareObject);
			}
			return container;
		}

		private void ComparePluginSystemConfiguration(CompareContainer parent)
		{
			if (typeof(PlugInSystemConfiguration).IsSupportedByBoth(parent.DbInfo) == false)
				return;

			var typeLeft = systemLeft.Project.ProjectInfo.ProjectType;
			var typeRight = systemRight.Project.ProjectInfo.ProjectType;

			// A side whose project type has no plug-in system configuration gets null here.
			var pluginSystemConfigLeft = typeLeft.HasPluginSystemConfiguration() ? systemLeft.GetPlugInSystemConfiguration() : null;
			var pluginSystemConfigRight = typeRight.HasPluginSystemConfiguration() ? systemRight.GetPlugInSystemConfiguration() : null;

			var pluginSystemConfig = new CompareObject(systemLeft, systemRight, pluginSystemConfigLeft, pluginSystemConfigRight, null, parent, CompareObjectType.PluginSystemConfiguration);
			parent.AddObject(pluginSystemConfig);
		}
	}
}

/*
 * Maps each ProjectTypes value to the features a project of that type has, mostly through switches
 * in which any value not listed as true, unknown values included, returns false.
 * HasServerComponents is the gate that the subsystem checks in IProjectSystemExtension use.
 */
using MelveLor;

namespace RaldeRen.ProjectCompare.Extensions
{
    static class ProjectTypesExtensions
    {
        /// <summary>
        /// True only for ClientRuntime, ClientDevelopment, ClientPreview and ClientPlugin; the
        /// listed server cases share the default's false.
        /// </summary>
        public static bool HasGui(this ProjectTypes projectType)
        {
            switch (projectType)
            {
                case ProjectTypes.ClientRuntime:
                case ProjectTypes.ClientDevelopment:
                case ProjectTypes.ClientPreview:
                case ProjectTypes.ClientPlugin:
                    return true;
                case ProjectTypes.ServerRuntime:
                case ProjectTypes.ServerApplicationServer:
                case ProjectTypes.ServerDevelopment:
                case ProjectTypes.ServerPlugin:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Unlike HasGui, ClientPreview has no runtime here, while ServerRuntime does.
        /// </summary>
        public static bool HasRuntime(this ProjectTypes projectType)
        {
            switch (projectType)
            {
                case ProjectTypes.ServerRuntime:
                case ProjectTypes.ClientRuntime:
                case ProjectTypes.ClientPlugin:
                case ProjectTypes.ClientDevelopment:
                    return true;
                case ProjectTypes.ServerPlugin:
                case ProjectTypes.ClientPreview:
                case ProjectTypes.ServerApplicationServer:
                case ProjectTypes.ServerDevelopment:
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for ClientRuntime, ServerRuntime, ClientDevelopment, ClientPlugin and ServerPlugin;
        /// ClientPreview, ServerDevelopment and ServerApplicationServer fall to false.
        /// </summary>
        public static bool HasServerComponents(this ProjectTypes projectType)
        {
            switch (projectType)
            {
                case ProjectTypes.ClientRuntime:
                case ProjectTypes.ServerRuntime:
                case ProjectTypes.ClientDevelopment:
                case ProjectTypes.ClientPlugin:
                case ProjectTypes.ServerPlugin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only ClientPreview returns true, the one GUI type for which HasServerComponents is
        /// false.
        /// </summary>
        public static bool HasServerConfiguration(this ProjectTypes projectType)
        {
            switch (projectType)
            {
                case ProjectTypes.ClientPreview:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Has the same single true case as HasServerConfiguration.
        /// </summary>
        public static bool HasServerProjects(this ProjectTypes projectType)
        {
            switch (projectType)
            {
                case ProjectTypes.ClientPreview:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for ServerPlugin, ClientDevelopment and ClientPlugin, the same three types that
        /// HasMainTextGroupApplicationServer tests by bit mask.
        /// </summary>
        public static bool HasPluginDependencies(this ProjectTypes projectType)
        {
            switch (projectType)
            {
                case ProjectTypes.ServerPlugin:
                case ProjectTypes.ClientDevelopment:
                case ProjectTypes.ClientPlugin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only ServerPlugin and ClientPlugin return true.
        /// </summary>
        public static bool HasPluginPlaceholders(this ProjectTypes projectType)
        {
            switch (projectType)
            {
                case ProjectTypes.ServerPlugin:
                case ProjectTypes.ClientPlugin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only ClientPlugin returns true; ServerPlugin returns false here.
        /// </summary>
        public static bool HasPluginSystemConfiguration(this ProjectTypes projectType)
        {
            switch (projectType)
            {
                case ProjectTypes.ClientPlugin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for every GUI type plus ServerPlugin; ServerRuntime and the remaining server types
        /// return false.
        /// </summary>
        public static bool HasMultiplexers(this ProjectTypes projectType)
        {
            switch(projectType)
            {
                case ProjectTypes.ClientRuntime:
                case ProjectTypes.ClientDevelopment:
                case ProjectTypes.ClientPlugin:
                case ProjectTypes.ServerPlugin:
                case ProjectTypes.ClientPreview:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for ClientPlugin, ServerPlugin, ClientDevelopment and ServerDevelopment; both
        /// runtimes and ClientPreview fall outside.
        /// </summary>
        public static bool BelongsToPluginSystem(this ProjectTypes projectType)
        {
            switch(projectType)
            {
                case ProjectTypes.ClientPlugin:
                case ProjectTypes.ServerPlugin:
                case ProjectTypes.ClientDevelopment:
                case ProjectTypes.ServerDevelopment:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true if the folder of a group can contain application server directories.
        /// </summary>
        /// <param name="projectTyp"></param>
        /// <returns></returns>
        public static bool HasMainTextGroupApplicationServer(this ProjectTypes projectTyp)
        {
            // Unlike the switches above, this treats ProjectTypes as bit flags and tests for any
            // shared bit. A combined value that contains one of the three types therefore also
            // returns true, and a zero value returns false.
            const ProjectTypes siblings =
                ProjectTypes.ServerPlugin
                | ProjectTypes.ClientPlugin
                | ProjectTypes.ClientDevelopment;

            return (siblings & projectTyp) != 0;
        }
    }
}

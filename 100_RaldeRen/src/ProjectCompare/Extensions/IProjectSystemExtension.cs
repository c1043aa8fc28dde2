/*
 * Reports which subsystems a project system has. The answer comes from the project type and, for
 * server-side subsystems, from the active flags of its server components.
 */
using RaldeRen.Provider;
using MelveLor;

namespace RaldeRen.ProjectCompare.Extensions
{
    static class IProjectSystemExtension
    {

        public static bool HasVariableSystem(this IProjectSystem projectSystem)
        {
            // Every project type except ServerDevelopment has a variable system.
            return (ProjectTypes)projectSystem.Project.ProjectInfo.ProjectType != ProjectTypes.ServerDevelopment;
        }

        public static bool HasLanguageSystem(this IProjectSystem projectSystem)
        {
            // A language system is reported whatever the project type.
            return true;
        }

        public static bool HasAlarmSystem(this IProjectSystem projectSystem)
        {
            // Types without server components return false before GetServerComponents is called;
            // otherwise the matching flag decides. The logging, recipe, trend and user checks
            // follow the same gate-then-flag pattern, so a ServerDevelopment project, for
            // instance, reports none of them.
            if (projectSystem.Project.ProjectInfo.ProjectType.HasServerComponents() == false)
                return false;

            return projectSystem.GetServerComponents().AlarmSystemActive;
        }

        public static bool HasLoggingSystem(this IProjectSystem projectSystem)
        {
            if (projectSystem.Project.ProjectInfo.ProjectType.HasServerComponents() == false)
                return false;

            return projectSystem.GetServerComponents().LoggingSystemActive;
        }

        public static bool HasRecipeSystem(this IProjectSystem projectSystem)
        {
            if (projectSystem.Project.ProjectInfo.ProjectType.HasServerComponents() == false)
                return false;

            return projectSystem.GetServerComponents().RecipeSystemActive;
        }

        public static bool HasTrendSystem(this IProjectSystem projectSystem)
        {
            if (projectSystem.Project.ProjectInfo.ProjectType.HasServerComponents() == false)
                return false;

            return projectSystem.GetServerComponents().TrendSystemActive;
        }

        public static bool HasUserSystem(this IProjectSystem projectSystem)
        {
            if (projectSystem.Project.ProjectInfo.ProjectType.HasServerComponents() == false)
                return false;

            return projectSystem.GetServerComponents().UserSystemActive;
        }
    }
}

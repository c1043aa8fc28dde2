/*
 * Static helpers that seed a project file with logging categories and system variables, chosen by
 * type through generic ProjectFile methods. The system helper adds variables, user administration
 * with its three nested categories, and project categories. The alarm and recipe helpers each add
 * a parent category type first, then a category for the given class name.
 */
using RaldeRen.SystemLogging;

namespace RaldeRen.ProjectFileModel
{
    public static class SystemObjectFactory
    {
        public static void CreateSystemLoggingEvents(ProjectFile projectFile)
        {
            projectFile.AddCategory<VariablesLoggingEventManager>();

            projectFile.AddCategory<UserAdministrationLoggingEventManager>();
            // The nested manager types are added after their enclosing UserAdministration
            // category.
            projectFile.AddCategory<UserAdministrationLoggingEventManager.RightChangedLoggingEventManager>();
            projectFile.AddCategory<UserAdministrationLoggingEventManager.UserChangedLoggingEventManager>();
            projectFile.AddCategory<UserAdministrationLoggingEventManager.UserGroupChangedLoggingEventManager>();

            projectFile.AddCategory<ProjectLoggingEventManager>();
        }

        public static void CreateAlarmClassLoggingEvents(ProjectFile projectFile, string name)
        {
            projectFile.AddCategory<AlarmsLoggingEventManager>();
            projectFile.AddCategory<AlarmClassLoggingEventManager>(name);
        }

        public static void CreateRecipeClassLoggingEvents(ProjectFile projectFile, string name)
        {
            projectFile.AddCategory<RecipesLoggingEventManager>();
            projectFile.AddCategory<RecipeLoggingEventManager>(name);
        }

        public static void CreateSystemVariables(ProjectFile projectFile)
        {
            // Adds the variables that SystemVariables defines.
            projectFile.AddVariables<SystemVariables>();
        }

        public static void CreateChannelStateVariables(ProjectFile projectFile, string channelName)
        { }

        public static void RemoveChannelStateVariables(ProjectFile projectFile, string channelName)
        { }
    }
}

/*
 * Holds nine column-name constants, each equal to its own name. The same texts appear as literal
 * setting keys in ServerProjectsHelper, covering the central user server, the per-system default
 * servers and the alarm and logging server-name filters.
 */
namespace MelveLor.PDB.Access.Systems.Project.Helper.ServerProject
{
    class ServerProjectsConsts
    {
        internal class Columns
        {
            internal const string UserServerName = "UserServerName";
            internal const string DefaultServerVariables = "DefaultServerVariables";
            internal const string DefaultServerTexts = "DefaultServerTexts";
            internal const string DefaultServerAlarms = "DefaultServerAlarms";
            internal const string DefaultServerTrends = "DefaultServerTrends";
            internal const string DefaultServerRecipes = "DefaultServerRecipes";
            internal const string DefaultServerLogging = "DefaultServerLogging";
            internal const string FilterServerNamesLogging = "FilterServerNamesLogging";
            internal const string FilterServerNamesAlarms = "FilterServerNamesAlarms";
        }
    }
}

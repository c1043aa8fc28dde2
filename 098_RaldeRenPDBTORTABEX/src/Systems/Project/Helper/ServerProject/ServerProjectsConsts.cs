/*
 * Column-name constants for the server-projects parameter table. There is a central user
 * management server name, a default server for each subsystem (variables, texts, alarms, trends,
 * recipes, logging), and server-name filter lists for alarms and logging. ServerProjectsHelper
 * uses them both to build the table and to write it back.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerProject
{
    class ServerProjectsConsts
    {
        /// <summary>
        /// Columnnames in the Editortables.
        /// </summary>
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

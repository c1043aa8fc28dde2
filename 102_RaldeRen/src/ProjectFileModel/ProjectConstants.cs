/*
 * Collects fixed strings: a name prefix for free parameters and the names of the seven standard
 * server components.
 */
namespace RaldeRen.ProjectFileModel
{
    public class ProjectConstants
    {
        /// <summary>
        /// Used as a prefix, a name such as Speed becomes FreeParameter.Speed.
        /// </summary>
        public const string PraefixFreeParameterName = "FreeParameter.";

        public const string VariableServerComponentName = "VariableServer";
        public const string AlarmServerComponentName = "AlarmServer";
        public const string LanguageServerComponentName = "LanguageServer";
        public const string LoggingServerComponentName = "LoggingServer";
        public const string RecipeServerComponentName = "RecipeServer";
        public const string TrendServerComponentName = "TrendServer";
        public const string UserManagerServerComponentName = "UserManagerServer";
    }
}

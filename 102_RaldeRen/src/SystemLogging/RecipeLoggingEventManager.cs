/*
 * Logs recipe operations for one named recipe category; RecipesLoggingEventManager creates one
 * instance per category name. Every method passes logUserName and logMachineName separately and
 * puts its remaining arguments, in declaration order, into the value array, because the base class
 * pairs that array by position with the reflected parameter list once the log* names are removed.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;

namespace RaldeRen.SystemLogging
{
    [LoggingCategory("Recipes")]
    public class RecipeLoggingEventManager : NamedLoggingEventManager
    {
        /// <summary>
        /// Each method name must stay unique in this type, since the base looks it up with
        /// GetMethod by name and an overload would make that lookup ambiguous.
        /// </summary>
        [LocalizableName(1033, "Recipe value changed")]
        [LocalizableName(1031, "Rezeptwert geändert")]
        [LocalizableText(1033, "Recipe variable \"@recipeMemberName@\", recipe class \"@recipeClass@\" changed: @previousValue@ -> @currentValue@")]
        [LocalizableText(1031, "Rezeptvariable \"@recipeMemberName@\", Rezeptklasse: \"@recipeClass@\" geändert: @previousValue@ -> @currentValue@")]
        public void RecipeValueChanged(string logMachineName, string logUserName, string recipeClass, string recipeMemberName, object previousValue, object currentValue)
        {
            // User comes first here because LogMethod takes userName before machineName. The four
            // values match attached parameters with Index 1 to 4 or the names recipeClass,
            // recipeMemberName, previousValue and currentValue.
            this.LogMethod(logUserName, logMachineName, new object[] { recipeClass, recipeMemberName, previousValue, currentValue });
        }

        /// <summary>
        /// The @...@ placeholders in the text attributes use the parameter names, which are also
        /// the names the base sends for matching attached parameters.
        /// </summary>
        [LocalizableName(1033, "Recipe read from PLC")]
        [LocalizableName(1031, "Rezept aus SPS gelesen")]
        [LocalizableText(1033, "Recipe order ready(client: @client@, recipe class: \"@recipeClass@\" (@localizableClassName@)), result: @result@")]
        [LocalizableText(1031, "Rezeptleseauftrag abgearbeitet(Client: @client@, Rezeptklasse: \"@recipeClass@\" (@localizableClassName@)), Ergebnis: @result@")]
        public void RecipeReadFromPLC(string logMachineName, string logUserName, string client, string recipeClass, [ParameterType(ParameterType.ILocalizableValueParameter)]string localizableClassName, string result)
        {
            // Counted after the two log names are dropped: client at Index 1, recipeClass at 2,
            // localizableClassName at 3, result at 4.
            this.LogMethod(logUserName, logMachineName, new object[] { client, recipeClass, localizableClassName, result });
        }

        [LocalizableName(1033, "Recipe sent to PLC")]
        [LocalizableName(1031, "Rezept an SPS gesendet")]
        [LocalizableText(1033, "Recipe write order ready(client: @client@, recipe class: \"@recipeClass@\" (@localizableClassName@)), result: @result@")]
        [LocalizableText(1031, "Recipe write order ready(client: @client@, recipe class: \"@recipeClass@\" (@localizableClassName@)), result: @result@")]
        public void RecipeSentToPLC(string logMachineName, string logUserName, string client, string recipeClass, [ParameterType(ParameterType.ILocalizableValueParameter)]string localizableClassName, string result)
        {
            // Same layout as RecipeReadFromPLC; only the method name, and so the event, differs.
            this.LogMethod(logUserName, logMachineName, new object[] { client, recipeClass, localizableClassName, result });
        }

        [LocalizableName(1033, "Recipe loaded")]
        [LocalizableName(1031, "Rezept geladen")]
        [LocalizableText(1033, "Recipe load order ready(client: @client@, recipe class: \"@recipeClass@\" (@localizableClassName@), path: @path@, filename: @contextName@), result: @result@")]
        [LocalizableText(1031, "Recipe load order ready(client: @client@, recipe class: \"@recipeClass@\" (@localizableClassName@), path: @path@, filename: @contextName@), result: @result@")]
        public void RecipeLoaded(string logMachineName, string logUserName, string client, string recipeClass, [ParameterType(ParameterType.ILocalizableValueParameter)]string localizableClassName, string path, string contextName, string result)
        {
            // Six values at indexes 1 to 6: client, recipeClass, localizableClassName, path,
            // contextName, result.
            this.LogMethod(logUserName, logMachineName, new object[] { client, recipeClass, localizableClassName, path, contextName, result });
        }

        [LocalizableName(1033, "Recipe saved")]
        [LocalizableName(1031, "Rezept gespeichert")]
        [LocalizableText(1033, "Recipe save order ready(client: @client@, recipe class: \"@recipeClass@\" (@localizableClassName@), path: @path@, filename: @contextName@, description: @description@), result: @result@")]
        [LocalizableText(1031, "Recipe save order ready(client: @client@, recipe class: \"@recipeClass@\" (@localizableClassName@), path: @path@, filename: @contextName@, description: @description@), result: @result@")]
        public void RecipeSaved(string logMachineName, string logUserName, string client, string recipeClass, [ParameterType(ParameterType.ILocalizableValueParameter)]string localizableClassName, string path, string contextName, string description, string result)
        {
            // Seven values; description sits before result, so a new parameter needs its value
            // inserted at the same position in the array.
            this.LogMethod(logUserName, logMachineName, new object[] { client, recipeClass, localizableClassName, path, contextName, description, result });
        }

        [LocalizableName(1033, "Recipe deleted")]
        [LocalizableName(1031, "Rezept gelöscht")]
        [LocalizableText(1033, "Recipe file deleted (path: @path@, file name: @contextName@), result: @result@")]
        [LocalizableText(1031, "Recipe file deleted (path: @path@, file name: @contextName@), result: @result@")]
        public void RecipeDeleted(string logMachineName, string logUserName, string path, string contextName, string result)
        {
            // No client or class here: path, contextName and result take indexes 1 to 3.
            this.LogMethod(logUserName, logMachineName, new object[] { path, contextName, result });
        }

        [LocalizableName(1033, "Recipe sent")]
        [LocalizableName(1031, "Rezept gesendet")]
        [LocalizableText(1033, "Recipe sent order ready(client: @client@, recipe class: \"@recipeClass@\" (@localizableClassName@), path: @path@, filename: @contextName@), result: @result@")]
        [LocalizableText(1031, "Recipe sent order ready(client: @client@, recipe class: \"@recipeClass@\" (@localizableClassName@), path: @path@, filename: @contextName@), result: @result@")]
        public void RecipeSent(string logMachineName, string logUserName, string client, string recipeClass, [ParameterType(ParameterType.ILocalizableValueParameter)]string localizableClassName, string path, string filename, string result)
        {
            // The fifth value comes from the filename parameter, so it matches an attached
            // parameter named filename or one with Index 5.
            this.LogMethod(logUserName, logMachineName, new object[] { client, recipeClass, localizableClassName, path, filename, result });
        }
    }
}

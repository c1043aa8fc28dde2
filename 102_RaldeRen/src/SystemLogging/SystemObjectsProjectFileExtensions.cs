using System;
using System.Linq;
using System.Reflection;
using System.Text;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;

// ReSharper disable once CheckNamespace
namespace RaldeRen.SystemLogging
{
    /// <summary>
    /// Provides extension methods for the project file for loggers.
    /// </summary>
    public static class SystemObjectsProjectFileExtensions
    {
        /// <summary>
        /// Adds a new category for the specified event manager type in the project.
        /// </summary>
        /// <param name="projectFile">The project to add the category to.</param>
        /// <typeparam name="T">The type of the event manager.</typeparam>
        /// <returns>The category that was added or null.</returns>
        public static ProjectFileModel.Category AddCategory<T>( this ProjectFileModel.ProjectFile projectFile) where T : LoggingEventManager
        {
            // Forwards to the non-generic overload with the default category name taken from the
            // LoggingCategoryAttribute of T.
            return projectFile.AddCategory(typeof(T));
        }

        /// <summary>
        /// Adds a new category for the specified event manager type in the project.
        /// </summary>
        /// <param name="projectFile">The project to add the category to.</param>
        /// <typeparam name="T">The type of the event manager.</typeparam>
        /// <param name="name">Overwrites the default name of the category.</param>
        /// <returns>The category that was added or null.</returns>
        public static ProjectFileModel.Category AddCategory<T>(this ProjectFileModel.ProjectFile projectFile, string name) where T : LoggingEventManager
        {
            return projectFile.AddCategory(typeof(T), name);
        }

        /// <summary>
        /// Adds a new category for the specified event manager type in the project.
        /// </summary>
        /// <param name="projectFile">The project to add the category to.</param>
        /// <param name="eventManagerType">The type of the event manager.</param>
        /// <param name="name">Overwrites the default name of the category.</param>
        /// <returns>The category that was added or null.</returns>
        public static ProjectFileModel.Category AddCategory(this ProjectFileModel.ProjectFile projectFile, Type eventManagerType, string name = null)
        {
            // The event manager type must carry a LoggingCategoryAttribute; without it attribute1
            // is null and the next access to Parent throws.
            var attribute1 = (ProjectFileModel.LoggingCategoryAttribute)Attribute.GetCustomAttribute(eventManagerType,
                typeof(ProjectFileModel.LoggingCategoryAttribute));

            var loggingSystem = projectFile.GetSystem<ProjectFileModel.LoggingSystem>();
            var languageSystem = projectFile.GetSystem<ProjectFileModel.LanguageSystem>();
            var categories = loggingSystem.Categories;
            // A category with a parent is nested under that parent; if the parent is not in the
            // project yet, there is nowhere to put it and the method returns null.
            if (attribute1.Parent != null)
            {
                categories = loggingSystem.GetCategory(attribute1.Parent)?.Categories;
            }

            if (categories == null)
            {
                return null;
            }

            // An explicit name wins over the attribute name, so one event manager type can back
            // several categories with different names.
            name = name ?? attribute1.Name;

            ProjectFileModel.Category category;
            // An existing category is reused even when CreateSystemLoggingEntries is off, so
            // categories a user already set up keep working.
            if (categories.Contains(name))
            {
                category = categories[name];
            }
            else if (loggingSystem.Config.CreateSystemLoggingEntries)
            {
                category = categories.CreateCategory(eventManagerType, name, languageSystem);
            }
            else
            {
                return null;
            }

            // With entry creation turned off, an existing category is returned untouched and no
            // events or parameters are added to it.
            if (!loggingSystem.Config.CreateSystemLoggingEntries)
            {
                return category;
            }

            // Only public instance methods declared on this type become events; inherited
            // base-class methods are skipped. Each call only adds what is missing, so running it
            // again on the same project adds no duplicates.
            foreach (var method in eventManagerType.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
            {
                category.Events.EnsureEventIsCreated(method, languageSystem);
            }

            return category;
        }

        /// <summary>
        /// Adds a new variable for the specified logging event manager type or system variables helper type in the project.
        /// </summary>
        /// <typeparam name="T">The type of the event manager or system variables helper type.</typeparam>
        /// <param name="projectFile">The project to add the variable to.</param>
        public static void AddVariables<T>(this ProjectFileModel.ProjectFile projectFile)
        {
            var variableSystem = projectFile.GetSystem<ProjectFileModel.VariableSystem>();
            var languageSystem = projectFile.GetSystem<ProjectFileModel.LanguageSystem>();
            // The project must have a channel named "Internal"; if it is missing, internalChannel
            // is null and adding the first variable throws.
            var internalChannel = variableSystem.Channels.GetValueOrDefault("Internal");

            typeof(T).WithVariableProperties((propertyInfo, variableFullName) =>
            {
                // Variables that already exist are left as they are, so user edits to access
                // right, type or comment survive repeated runs.
                if (internalChannel.Variables.ContainsKey(variableFullName))
                {
                    return;
                }

                var variable = new ProjectFileModel.Variable
                {
                    AccessRight = propertyInfo.GetCustomAttributes<ProjectFileModel.AccessRightAttribute>().FirstOrDefault()?.Access ?? ProjectFileModel.AccessRight.Read,
                    DataType = Type.GetTypeCode(
                            propertyInfo.PropertyType.GetGenericArguments().FirstOrDefault() ?? typeof(int))
                        .ToVariableDataType(),
                    Comment = propertyInfo.GetCustomAttributes<ProjectFileModel.CommentAttribute>().FirstOrDefault()?.Comment
                };
                internalChannel.Variables.Add(variableFullName, variable);
                languageSystem.AddLocalizabelNameAttributes(
                    propertyInfo.GetCustomAttributes<ProjectFileModel.LocalizableNameAttribute>(), variable.LocalizableName);
            });
        }

        /// <summary>
        /// Adds variable for each channel that track the states of the channel.
        /// </summary>
        /// <param name="projectFile">The project to add the variables to.</param>
        public static void AddChannelVariables(this ProjectFileModel.ProjectFile projectFile)
        {
            var variableSystem = projectFile.GetSystem<ProjectFileModel.VariableSystem>();
            var languageSystem = projectFile.GetSystem<ProjectFileModel.LanguageSystem>();
            // As in AddVariables, an "Internal" channel has to exist, because every channel state
            // variable is stored in it.
            var internalChannel = variableSystem.Channels.GetValueOrDefault("Internal");

            foreach (var channel in variableSystem.Channels)
            {
                // The internal channel gets no state variable for itself.
                if (channel != internalChannel)
                {
                    internalChannel.Variables.AddChannelVariable(channel, languageSystem);
                }
            }
        }

        /// <summary>
        /// Adds a variable for the channel state.
        /// </summary>
        /// <param name="variables">The variable collection to add the variables to.</param>
        /// <param name="channel">The channel to add a variable for.</param>
        /// <param name="languageSystem">The language system for storing the localizable name.</param>
        public static void AddChannelVariable(this ProjectFileModel.VariableCollection variables, ProjectFileModel.Channel channel, ProjectFileModel.LanguageSystem languageSystem)
        {
            var channelStateType = typeof(ProjectFileModel.ChannelStateSystemVariable);
            // The variable name is the suffix from ChannelStateSystemVariable plus the channel
            // name in upper case, for example "PlcMain" becomes the suffix followed by "PLC_MAIN".
            var variableFullName = channelStateType.GetFullVariableName(channel.Name);

            if (variables.ContainsKey(variableFullName))
            {
                return;
            }

            var variable = new ProjectFileModel.Variable
            {
                AccessRight = channelStateType.GetCustomAttributes<ProjectFileModel.AccessRightAttribute>().FirstOrDefault()?.Access ?? ProjectFileModel.AccessRight.Read,
                DataType = Type.GetTypeCode(
                        channelStateType.GetGenericArguments().FirstOrDefault() ?? typeof(int))
                    .ToVariableDataType(),
                Comment = channelStateType.GetCustomAttributes<ProjectFileModel.CommentAttribute>().FirstOrDefault()?.Comment
            };

            var textParameters = (ProjectFileModel.TextParameterAttribute[])
                    Attribute.GetCustomAttributes(channelStateType,
                        typeof(ProjectFileModel.TextParameterAttribute));

            // Each TextParameterAttribute on the channel state type becomes a parameter whose
            // value or source is the channel name, so the parameter text refers to that channel.
            variable.AttachedParameters.AddRange(textParameters.Select(lp =>
                lp.ParameterType.CreateNewParameter(lp.Name, channel.Name)));

            variables.Add(variableFullName, variable);
            languageSystem.AddLocalizabelNameAttributes(
                channelStateType.GetCustomAttributes<ProjectFileModel.LocalizableNameAttribute>(), variable.LocalizableName);
        }

        /// <summary>
        /// Gets the full variable name for a variable type and a specific name.
        /// </summary>
        /// <param name="type">The type that a variable is generated for.</param>
        /// <param name="name">The name of the variable.</param>
        /// <returns>The <paramref name="name"/> parameter or the full path for the variable.</returns>
        public static string GetFullVariableName(this Type type, string name)
        {
            var typeName =
                type.GetCustomAttributes<ProjectFileModel.VariableNameSuffixAttribute>().FirstOrDefault()?.NameSuffix;

            // Without a suffix attribute, or with an empty suffix, the upper-case name alone is
            // used.
            return string.IsNullOrEmpty(typeName) ? ToUpperCaseName(name) : typeName + ToUpperCaseName(name);
        }

        /// <summary>
        /// Converts a given name to upper case format with '_'.
        /// </summary>
        /// <param name="name">The name to convert.</param>
        /// <returns>The converted name.</returns>
        public static string ToUpperCaseName(this string name)
        {
            var variableName = new StringBuilder();
            var getInitial = true;

            // An upper-case letter after the first character starts a new word and gets a '_' in
            // front: "ConnectionState" becomes "CONNECTION_STATE". Runs of capitals are split
            // letter by letter, so "IOState" becomes "I_O_STATE". Digits and '_' are kept as they
            // are.
            foreach (var c in name)
            {
                if (Char.IsUpper(c) && !getInitial)
                {
                    variableName.Append('_');
                    variableName.Append(c);
                }
                else
                {
                    variableName.Append(Char.ToUpperInvariant(c));
                }

                getInitial = false;
            }
            return variableName.ToString();
        }

        /// <summary>
        /// Iterates over all properties of the type and yields the property info and the resolved full variable name.
        /// </summary>
        /// <param name="type">The type to iterate.</param>
        /// <param name="action">The action to perform on each variable property.</param>
        public static void WithVariableProperties(this Type type, Action<PropertyInfo, string> action)
        {
            // GetProperties returns only public properties, static and instance, including
            // inherited ones.
            var properties = type.GetProperties();
            foreach (var propertyInfo in properties)
            {
                // The variable name is built from the property's type and name, so the type's
                // suffix attribute controls the prefix.
                action.Invoke(propertyInfo, propertyInfo.PropertyType.GetFullVariableName(propertyInfo.Name));
            }
        }
    }    
}

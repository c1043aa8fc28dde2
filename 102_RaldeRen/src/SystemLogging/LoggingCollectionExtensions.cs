/*
 * Fills the project file model from event manager types by reflection. CreateCategory adds a new
 * enabled category and registers its localized names. EnsureEventIsCreated finds or creates the
 * event for one method, then adds any attached parameters it lacks. AddCategory calls both after
 * checking whether the category already exists, so CreateCategory never looks for a duplicate name
 * itself. Categories and events created here carry a fixed comment that marks them as generated.
 */
using System;
using System.Linq;
using System.Reflection;
using RaldeRen.ProjectFileModel.Internals;

// ReSharper disable once CheckNamespace
namespace RaldeRen.SystemLogging
{
    /// <summary>
    /// Provides extension methods for the category and event collections of the logging system.
    /// </summary>
    internal static class LoggingCollectionExtensions
    {
        /// <summary>
        /// The category is added to the collection first; its LocalizableName key then receives the
        /// LocalizableName attributes declared on type.
        /// </summary>
        public static ProjectFileModel.Category CreateCategory(this ProjectFileModel.CategoryCollection categories,
            Type type, string categoryName, ProjectFileModel.LanguageSystem languageSystem)
        {
            var category = new ProjectFileModel.Category
            {
                Enabled = true,
                Name = categoryName,
                Comment = AutoCreateEventComment,
            };

            categories.Add(category);

            languageSystem.AddLocalizabelNameAttributes(
                type.GetCustomAttributes<ProjectFileModel.LocalizableNameAttribute>(), category.LocalizableName);

            return category;
        }

        /// <summary>
        /// Adds category event parameters or creates events, if they do not exist.
        /// </summary>
        /// <param name="eventItems">The collection of event items of a category to add the event parameters and create events to.</param>
        /// <param name="methodInfo">The method info of a method of a class derived from <see cref="LoggingEventManager"/>.</param>
        /// <param name="languageSystem">The language system to add localization entries to.</param>
        public static void EnsureEventIsCreated(this ProjectFileModel.EventItemCollection eventItems, MethodInfo methodInfo, ProjectFileModel.LanguageSystem languageSystem)
        {
            ProjectFileModel.EventItem eventItem;
            // Events are matched by method name only, so overloads of one method share one event
            // item.
            if (eventItems.Contains(methodInfo.Name))
            {
                eventItem = eventItems[methodInfo.Name];
            }
            else
            {
                var eventAttributes = (ProjectFileModel.LocalizableTextAttribute[])Attribute.GetCustomAttributes(
                    methodInfo, typeof(ProjectFileModel.LocalizableTextAttribute));

                // A new event is created only for a method with at least one LocalizableText
                // attribute. Other methods are skipped entirely, parameters included. An existing
                // event is not subject to this check.
                if (eventAttributes.Length == 0)
                {
                    return;
                }

                eventItem = new ProjectFileModel.EventItem()
                {
                    Comment = AutoCreateEventComment,
                    Name = methodInfo.Name,
                };

                eventItems.Add(eventItem);

                foreach (var eventAttribute in eventAttributes)
                {
                    ProjectFileModel.Language language;
                    // One text per attribute, stored under the event's LocalizableText key.
                    // Attributes whose LCID is not one of the project's languages are ignored, and
                    // a text already present for that key is kept rather than overwritten.
                    if (languageSystem.Languages.TryGetValue(eventAttribute.Lcid, out language) &&
                        !language.LocalizedTexts.ContainsKey(eventItem.LocalizableText))
                    {
                        language.LocalizedTexts.Add(eventItem.LocalizableText, new ProjectFileModel.LocalizedText()
                        {
                            Text = eventAttribute.TextFormat
                        });
                    }
                }

                languageSystem.AddLocalizabelNameAttributes(methodInfo.GetCustomAttributes<ProjectFileModel.LocalizableNameAttribute>(),
                    eventItem.LocalizableName);
            }
            
            // Runs for new and existing events alike: TextParameter attributes on the method add
            // parameters by name when missing. They are added before the method's own parameters,
            // so if both share a name the attribute's parameter type is the one kept.
            var parameterAttributes = (ProjectFileModel.TextParameterAttribute[])
                    Attribute.GetCustomAttributes(methodInfo, typeof(ProjectFileModel.TextParameterAttribute));
            foreach (var textParameterAttribute in parameterAttributes)
            {
                if (!eventItem.AttachedParameters.Contains(textParameterAttribute.Name))
                {
                    eventItem.AttachedParameters.Add(textParameterAttribute.ParameterType.CreateNewParameter(textParameterAttribute.Name));
                }
            }

            // Skips names in IgnoredMethodParameterNames and names already attached, so running
            // again on an existing event only adds new parameters, and existing ones keep their
            // type. The query is lazy and checks AttachedParameters while the loop below adds to
            // it.
            var newParameterInfos = methodInfo.GetParameters().ToArray()
                .Where(pi => !LoggingEventManager.IgnoredMethodParameterNames.Contains(pi.Name) &&
                             !eventItem.AttachedParameters.Contains(pi.Name));

            foreach (var paramInfo in newParameterInfos)
            {
                var parameterTypeAttribute =
                    (ProjectFileModel.ParameterTypeAttribute) Attribute.GetCustomAttribute(paramInfo,
                        typeof(ProjectFileModel.ParameterTypeAttribute));

                ProjectFileModel.ParameterBase newParameter;

                // Choosing the parameter type for AlarmActivated: activationTime carries
                // ParameterType ISystemTimeParameter and becomes a SystemTimeParameter. text is a
                // TextParameter and becomes a LocalizableTextParameter. priority, an int with no
                // attribute, becomes a FixedValueParameter.
                if (parameterTypeAttribute != null)
                {
                    newParameter = parameterTypeAttribute.ParameterType.CreateNewParameter(paramInfo.Name);
                }
                else if (paramInfo.ParameterType == typeof(TextParameter))
                {
                    newParameter = new ProjectFileModel.LocalizableTextParameter()
                    {
                        Name = paramInfo.Name,
                        Storable = true
                    };
                }
                else
                {
                    newParameter = new ProjectFileModel.FixedValueParameter()
                    {
                        Name = paramInfo.Name,
                        Storable = true
                    };
                }

                eventItem.AttachedParameters.Add(newParameter);
            }
        }

        /// <summary>
        /// The auto created comment for events and parameters.
        /// </summary>
        private static string AutoCreateEventComment = "Created from system logging event manager.";
    }
}

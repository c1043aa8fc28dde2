/*
 * Converts project-model logging categories and events into remote-service and storable forms, and
 * resolves handler names that fall back along the parent chain. The category and storable
 * conversions recurse: one goes down through child categories and the other up through parent
 * groups.
 */
using System.Linq;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.Internals;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.Runtime.LoggingServer
{
    internal static class Extensions
    {
        /// <summary>
        /// Copies the whole subtree by calling itself on each child category, and snapshots each
        /// collection into an array. A null category yields null.
        /// </summary>
        public static RemLoggingCategory ToRemLoggingCategory(this Category category)
        {
            if (category == null) return null;

            return new RemLoggingCategory
            {
                Name = category.Name,
                Enabled = category.Enabled,
                StorageHandlerNames = category.StorageHandlerNames.ToArray(),
                AttachedParameters = category.AttachedParameters.Select(p => p.ToRemParameter()).ToArray(),
                LocalizableName = category.NameTextId,
                Categories = category.Categories.Select(c => c.ToRemLoggingCategory()).ToArray()
            };
        }

        /// <summary>
        /// Flat counterpart of ToRemLoggingCategory: it carries the full name instead of the short
        /// name and leaves out child categories.
        /// </summary>
        public static RemLoggingCategoryDefinition ToRemLoggingCategoryDefinition(this Category category)
        {
            return new RemLoggingCategoryDefinition
            {
                FullName = category.GetFullName(),
                Enabled = category.Enabled,
                StorageHandlerNames = category.StorageHandlerNames.ToArray(),
                AttachedParameters = category.AttachedParameters.Select(p => p.ToRemParameter()).ToArray(),
                LocalizableName = category.NameTextId,
            };
        }

        /// <summary>
        /// Has the same shape as the category conversion, plus the item's text identifier as
        /// LocalizableText.
        /// </summary>
        public static RemLoggingEvent ToRemLoggingEvent(this EventItem eventItem)
        {
            return new RemLoggingEvent
            {
                Name = eventItem.Name,
                Enabled = eventItem.Enabled,
                StorageHandlerNames = eventItem.StorageHandlerNames.ToArray(),
                AttachedParameters = eventItem.AttachedParameters.Select(p => p.ToRemParameter()).ToArray(),
                LocalizableName = eventItem.NameTextId,
                LocalizableText = eventItem.TextId
            };
        }

        /// <summary>
        /// Returns the first non-empty handler list found by walking up ParentGroup links. For
        /// example, a child with no handlers under a parent listing one handler returns that one
        /// handler. The result is an empty array when no ancestor lists any.
        /// </summary>
        public static string[] GetStorageHandlerNames(this Category categoryDefinition)
        {
            if (categoryDefinition.StorageHandlerNames.Any())
            {
                return categoryDefinition.StorageHandlerNames.ToArray();
            }
            if (categoryDefinition.ParentGroup != null)
            {
                return GetStorageHandlerNames(categoryDefinition.ParentGroup);
            }
            return new string[] { };
        }

        /// <summary>
        /// An event with its own handlers uses them; otherwise it inherits through its parent
        /// category's lookup.
        /// </summary>
        public static string[] GetStorageHandlerNames(this EventItem eventDefinition)
        {
            if (eventDefinition.StorageHandlerNames.Any())
            {
                return eventDefinition.StorageHandlerNames.ToArray();
            }

            return GetStorageHandlerNames(eventDefinition.Parent);
        }

        /// <summary>
        /// Builds an upward chain in which each result links to its parent group's storable form,
        /// ending at null above the root. A null language server leaves LocalizedName null.
        /// </summary>
        public static StorableLoggingCategoryDefinition ToStorable(this Category categoryDef, ILanguageServer languageServer)
        {
            if (categoryDef == null)
            {
                return null;
            }

            return new StorableLoggingCategoryDefinition
            {
                FullName = categoryDef.GetFullName(),
                LocalizedName = languageServer?.GetLocalizedSystemFormat(categoryDef.LocalizableName),
                ParentCategoryDefinition = ToStorable(categoryDef.ParentGroup, languageServer)
            };
        }
    }
}

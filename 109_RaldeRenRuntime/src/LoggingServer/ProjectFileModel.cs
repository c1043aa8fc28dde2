/*
 * Decides whether a logging category or event is effectively enabled. Its own flag and every
 * ancestor's flag must all be true, checked from the bottom up, so a single disabled ancestor
 * disables everything beneath it.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.LoggingServer
{
    internal static class ProjectFileModel
    {
        public static bool GetIsEnabled(this Category category)
        {
            if (category.Enabled == false)
            {
                return false;
            }

            var parentCat = category.ParentGroup;
            if (parentCat == null)
            {
                return true;
            }

            return GetIsEnabled(parentCat);
        }

        /// <summary>
        /// An event checks its own flag first, then defers to its parent category's chain.
        /// </summary>
        public static bool GetIsEnabled(this EventItem eventItem)
        {
            if (eventItem.Enabled == false)
            {
                return false;
            }

            var parentCat = eventItem.Parent;
            if (parentCat == null)
            {
                return true;
            }

            return GetIsEnabled(parentCat);
        }
    }
}

/*
 * Supports changes to user-group rights. One method runs a caller-supplied edit on each group's
 * rights list and reports success or an unknown group, and the other converts that outcome into
 * the right-change result type.
 */
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime
{
    using System.Collections.Generic;

    internal static class UserManagerServerExtensions
    {
        public static RemChangeGroupRightSuccess ToChangeGroupRightSuccess(this RemChangeGroupSuccess result)
        {
            switch (result)
            {
                case RemChangeGroupSuccess.Succeeded:
                    return RemChangeGroupRightSuccess.Succeeded;
                case RemChangeGroupSuccess.MethodCallFailed:
                    return RemChangeGroupRightSuccess.MethodCallFailed;
                case RemChangeGroupSuccess.UnknownGroup:
                    return RemChangeGroupRightSuccess.UnknownGroup;
                case RemChangeGroupSuccess.UnknownRight:
                    return RemChangeGroupRightSuccess.UnknownRight;
                // Any value without a case is reported as MethodCallFailed instead of throwing.
                default:
                    return RemChangeGroupRightSuccess.MethodCallFailed;
            }
        }

        internal static RemChangeGroupSuccess ModifyGroupsRights(this IEnumerable<RemUserGroup> groups, System.Action<List<string>> rightsAction)
        {
            foreach (var group in groups)
            {
                // A null group stops the loop at once, and the groups before it keep their changed
                // rights.
                if (group == null)
                    return RemChangeGroupSuccess.UnknownGroup;

                // The action edits a copy of the rights, and the group's Rights array is replaced
                // only after the action returns.
                List<string> rightsList = new List<string>(group.Rights);
                rightsAction(rightsList);
                group.Rights = rightsList.ToArray();
            }

            return RemChangeGroupSuccess.Succeeded;
        }
    }
}

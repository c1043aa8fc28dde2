using System.Linq;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.UserManagerServer
{
    public partial class UserManagerServer
    {
        /// <summary>
        /// Brings a group's rights in line: with <paramref name="rights"/> the group gets exactly those, without them the
        /// rights the user system no longer defines are dropped. A change is logged; true when the rights changed.
        /// </summary>
        private bool UserGroupRightsSynchronization(string executingClientMachine, string executingUserName, UserGroup userGroup, string[] rights)
        {
            var previousRights = userGroup.RightNames.Select(right => right.Value).ToArray();
            var newRights = rights != null
                ? rights.Distinct().ToArray()
                : previousRights.Where(right => this.System.Rights.Contains(right)).ToArray();

            if (previousRights.Length == newRights.Length && !previousRights.Except(newRights).Any())
            {
                return false;
            }

            userGroup.RightNames.RemoveRange(previousRights.Except(newRights).ToArray());
            userGroup.RightNames.AddRange(newRights.Except(previousRights));
            Log.UserGroupChanged.RightsChanged(executingClientMachine, executingUserName, userGroup.Name, previousRights, newRights);
            return true;
        }
    }
}

/*
 * Keeps an in-memory list of machine, user and group triples, filled by the two Set methods and
 * read back filtered by machine or by user. The Set methods only add entries and never clear
 * earlier ones for the same machine or user, so repeated calls merge rather than replace. An exact
 * duplicate triple is skipped, so each triple is stored at most once. The Delete methods remove
 * every triple that matches a machine, a user, a group, or a user on one machine.
 */
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime.Shared;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.UserManagerServer
{
    internal class MachineUserGroupsMapping : IMachineGroups
    {
        private class MachineUserItem
        {
            internal string MachineName { get; set; }
            internal string UserName { get; set; }
            internal string GroupName { get; set; }
        }

        /// <summary>
        /// Insertion order is kept, and the Get methods return matches in that order.
        /// </summary>
        private List<MachineUserItem> machineUserGroupsList = new List<MachineUserItem>();

        private void AddMachineUser(string machineName, string userName, string groupName)
        {
            // All three strings are compared with ==, which is ordinal and case-sensitive, so
            // "PC1" and "pc1" become separate entries; the check scans the whole list each time.
            if (machineUserGroupsList.Exists((MachineUserItem item) => item.MachineName == machineName && item.GroupName == groupName && item.UserName == userName))
            {
                return;
            }

            machineUserGroupsList.Add(new MachineUserItem()
            {
                MachineName = machineName,
                UserName = userName,
                GroupName = groupName
            });
        }

        /// <summary>
        /// Existing entries for this machine are kept, so calling this twice with different users
        /// leaves both sets of users mapped; an empty array adds nothing.
        /// </summary>
        public void SetUserGroupsForMachine(string machineName, RemMGUserGroup[] userAndGroupNames)
        {
            Guard.ThrowIfArgumentNull(nameof(userAndGroupNames), userAndGroupNames);

            foreach (var item in userAndGroupNames)
            {
                AddMachineUser(machineName, item.UserName, item.UserGroupName);
            }
        }

        public void SetMachineGroupsForUser(string userName, RemMGMachineGroup[] machineGroups)
        {
            Guard.ThrowIfArgumentNull(nameof(machineGroups), machineGroups);

            foreach (var item in machineGroups)
            {
                AddMachineUser(item.MachineName, userName, item.UserGroupName);
            }
        }

        /// <summary>
        /// An unknown machine yields an empty array, never null; each result is a new object, so
        /// editing it does not change the stored list.
        /// </summary>
        public RemMGUserGroup[] GetUserGroupsForMachine(string machineName)
        {
            return machineUserGroupsList.Where((MachineUserItem item) => item.MachineName == machineName).Select((MachineUserItem item) => new RemMGUserGroup()
            {
                UserGroupName = item.GroupName,
                UserName = item.UserName,
            }).ToArray();
        }

        /// <summary>
        /// Like GetUserGroupsForMachine, this builds new result objects and returns an empty array
        /// when nothing matches.
        /// </summary>
        public RemMGMachineGroup[] GetMachineGroupsForUser(string userName)
        {
            return machineUserGroupsList.Where((MachineUserItem item) => item.UserName == userName).Select((item) => new RemMGMachineGroup()
            {
                UserGroupName = item.GroupName,
                MachineName = item.MachineName,
            }).ToArray();
        }

        public void DeleteUserFromMachine(string userName, string machineName)
        {
            // ToArray takes a snapshot first, because removing from the list while the lazy Where
            // is still enumerating it would throw InvalidOperationException.
            foreach (MachineUserItem item in machineUserGroupsList.Where((MachineUserItem item) => item.MachineName == machineName && item.UserName == userName).ToArray())
            {
                machineUserGroupsList.Remove(item);
            }
        }

        public void DeleteMachine(string machineName)
        {
            foreach (MachineUserItem item in machineUserGroupsList.Where((MachineUserItem item) => item.MachineName == machineName).ToArray())
            {
                machineUserGroupsList.Remove(item);
            }
        }

        public void DeleteUserGroup(string groupName)
        {
            foreach (MachineUserItem item in machineUserGroupsList.Where((MachineUserItem item) => item.GroupName == groupName).ToArray())
            {
                machineUserGroupsList.Remove(item);
            }
        }

        public void DeleteUser(string userName)
        {
            foreach (MachineUserItem item in machineUserGroupsList.Where((MachineUserItem item) => item.UserName == userName).ToArray())
            {
                machineUserGroupsList.Remove(item);
            }
        }
    }
}

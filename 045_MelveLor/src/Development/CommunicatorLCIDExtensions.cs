/*
 * Reads and writes per-project language IDs (design, development and fallback) that are stored as
 * columns of the ProjectProperties data page. Each kind is cached per communicator in its own
 * static dictionary. Get methods fill the cache lazily from the project, and -1 marks an entry
 * that must be reread. Set methods mark the entry -1, write the column through SetLCIDToProject,
 * and clear the cache entry when the write changed the stored value. Design resolution falls back
 * to the development column, so setting the development ID also clears the design cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using MelveLor.PDB;

namespace MelveLor.Development
{
    public static class CommunicatorLCIDExtensions
    {
        /// <summary>
        /// Cache of resolved design LCIDs per communicator. A value of -1 means the entry exists
        /// but must be reloaded from the project on the next get. Entries are removed only by
        /// ClearDesignLCID.
        /// </summary>
        private static ConcurrentDictionary<ICommunicator, int> communicatorDesignLCIDS = new ConcurrentDictionary<ICommunicator, int>();
        /// <summary>
        /// Development LCID cache, using the same -1 sentinel and removal rule as the design cache.
        /// </summary>
        private static ConcurrentDictionary<ICommunicator, int> communicatorDevelopmentLCIDS = new ConcurrentDictionary<ICommunicator, int>();
        /// <summary>
        /// Fallback LCID cache, read from the DefaultLCID column, using the same -1 sentinel and
        /// removal rule.
        /// </summary>
        private static ConcurrentDictionary<ICommunicator, int> communicatorFallbackLCIDS = new ConcurrentDictionary<ICommunicator, int>();

        /// <summary>
        /// Not cached: each call walks the Settings system again. A null communicator throws here,
        /// unlike the other public methods, which return early.
        /// </summary>
        public static List<int> GetLCIDs(this ICommunicator communicator)
        {
            return GetLCIDsFromProject(communicator);
        }

        public static void SetDesignLCID(this ICommunicator communicator, int lcid)
        {
            if (communicator != null)
            {
                // Marking the entry -1 first means any later get rereads the project, even if
                // neither write below reports a change.
                if (communicatorDesignLCIDS.ContainsKey(communicator))
                {
                    communicatorDesignLCIDS[communicator] = -1;
                }
                else
                {
                    communicatorDesignLCIDS.TryAdd(communicator, -1);
                }

                // SetLCIDToProject returns false both when the DesignLCID column is missing and
                // when it already holds lcid. In either case the value is then written to the LCID
                // column, and only the cache whose column actually changed is cleared.
                if (SetLCIDToProject(communicator, "DesignLCID", lcid))
                {
                    communicator.ClearDesignLCID();
                }
                else
                {
                    if (SetLCIDToProject(communicator, "LCID", lcid))
                    {
                        communicator.ClearDevelopmentLCID();
                    }
                }
            }
        }

        /// <summary>
        /// Resolution order is the cached value, then the DesignLCID column, then the LCID column,
        /// then defaultLCID. A null communicator gets defaultLCID, and nothing is cached.
        /// </summary>
        public static int GetDesignLCID(this ICommunicator communicator, int defaultLCID = 1031, bool forceToReadNew = false)
        {
            if (communicator != null)
            {
                if (forceToReadNew)
                {
                    // Removing the entry sends the lookup below to the else branch, which reloads
                    // from the project.
                    communicator.ClearDesignLCID();
                }

                if (communicatorDesignLCIDS.ContainsKey(communicator))
                {
                    // -1 is the sentinel left by SetDesignLCID.
                    if (communicatorDesignLCIDS[communicator] == -1)
                    {
                        communicatorDesignLCIDS[communicator] = GetDesignLCIDFromProject(communicator, defaultLCID);
                    }
                }
                else
                {
                    communicatorDesignLCIDS.TryAdd(communicator, GetDesignLCIDFromProject(communicator, defaultLCID));
                }

                return communicatorDesignLCIDS[communicator];
            }

            return defaultLCID;
        }


        /// <summary>
        /// Removing the entry forces the next GetDesignLCID to read the project. Without an entry
        /// this does nothing.
        /// </summary>
        public static void ClearDesignLCID(this ICommunicator communicator)
        {
            if (communicator != null && communicatorDesignLCIDS.ContainsKey(communicator))
            {
                int returnValue;
                communicatorDesignLCIDS.TryRemove(communicator, out returnValue);
            }
        }

        /// <summary>
        /// Writes only the LCID column. The design cache is cleared as well, because a project
        /// without a DesignLCID value reports its LCID as the design LCID.
        /// </summary>
        public static void SetDevelopmentLCID(this ICommunicator communicator, int LCID)
        {
            if (communicator != null)
            {
                if (communicatorDevelopmentLCIDS.ContainsKey(communicator))
                {
                    communicatorDevelopmentLCIDS[communicator] = -1;
                }
                else
                {
                    communicatorDevelopmentLCIDS.TryAdd(communicator, -1);
                }

                SetDevelopmentLCIDToProject(communicator, LCID);
                communicator.ClearDesignLCID();
            }
        }


        /// <summary>
        /// Same caching scheme as GetDesignLCID, but reads only the LCID column. defaultLCID
        /// applies when there is no ProjectProperties node, no LCID column, or a null value.
        /// </summary>
        public static int GetDevelopmentLCID(this ICommunicator communicator, int defaultLCID = 1031, bool forceToReadNew = false)
        {
            if (communicator != null)
            {
                if (forceToReadNew)
                {
                    communicator.ClearDevelopmentLCID();
                }

                if (communicatorDevelopmentLCIDS.ContainsKey(communicator))
                {
                    if (communicatorDevelopmentLCIDS[communicator] == -1)
                    {
                        communicatorDevelopmentLCIDS[communicator] = GetDevelopmentLCIDFromProject(communicator, defaultLCID);
                    }
                }
                else
                {
                    communicatorDevelopmentLCIDS.TryAdd(communicator, GetDevelopmentLCIDFromProject(communicator, defaultLCID));
                }
                return communicatorDevelopmentLCIDS[communicator];
            }

            return defaultLCID;
        }

        /// <summary>
        /// Forces the next GetDevelopmentLCID to reread the project. It is called after a
        /// successful LCID write.
        /// </summary>
        public static void ClearDevelopmentLCID(this ICommunicator communicator)
        {
            if (communicator != null && communicatorDevelopmentLCIDS.ContainsKey(communicator))
            {
                int returnValue;
                communicatorDevelopmentLCIDS.TryRemove(communicator, out returnValue);
            }
        }

        /// <summary>
        /// No other cache is cleared, since only the fallback read uses the DefaultLCID column.
        /// </summary>
        public static void SetFallbackLCID(this ICommunicator communicator, int LCID)
        {
            if (communicator != null)
            {
                if (communicatorFallbackLCIDS.ContainsKey(communicator))
                {
                    communicatorFallbackLCIDS[communicator] = -1;
                }
                else
                {
                    communicatorFallbackLCIDS.TryAdd(communicator, -1);
                }

                SetFallbackLCIDToProject(communicator, LCID);
            }
        }

        /// <summary>
        /// Reads the DefaultLCID column with the same -1 sentinel caching as the other getters.
        /// </summary>
        public static int GetFallbackLCID(this ICommunicator communicator, int defaultLCID = 1031, bool forceToReadNew = false)
        {
            if (communicator != null)
            {
                if (forceToReadNew)
                {
                    communicator.ClearFallbackLCID();
                }

                if (communicatorFallbackLCIDS.ContainsKey(communicator))
                {
                    if (communicatorFallbackLCIDS[communicator] == -1)
                    {
                        communicatorFallbackLCIDS[communicator] = GetFallbackLCIDFromProject(communicator, defaultLCID);
                    }
                }
                else
                {
                    communicatorFallbackLCIDS.TryAdd(communicator, GetFallbackLCIDFromProject(communicator, defaultLCID));
                }
                return communicatorFallbackLCIDS[communicator];
            }

            return defaultLCID;
        }

        public static void ClearFallbackLCID(this ICommunicator communicator)
        {
            if (communicator != null && communicatorFallbackLCIDS.ContainsKey(communicator))
            {
                int returnValue;
                communicatorFallbackLCIDS.TryRemove(communicator, out returnValue);
            }
        }

        private static int GetFallbackLCIDFromProject(ICommunicator communicator, int defaultLCID)
        {
            return GetLCIDFromProject(communicator, "DefaultLCID", defaultLCID);
        }

        /// <summary>
        /// The cache is cleared only when the stored value changed. Otherwise the -1 set by
        /// SetFallbackLCID stays, and the next get rereads.
        /// </summary>
        private static void SetFallbackLCIDToProject(ICommunicator communicator, int lcid)
        {
            if (SetLCIDToProject(communicator, "DefaultLCID", lcid))
            {
                communicator.ClearFallbackLCID();
            }
        }


        /// <summary>
        /// A DesignLCID of 0, a null value or a missing column counts as unset. Examples: LCID 1033
        /// with DesignLCID null gives 1033; DesignLCID 1036 gives 1036; neither column with
        /// defaultLCID 1031 gives 1031.
        /// </summary>
        private static int GetDesignLCIDFromProject(ICommunicator communicator, int defaultLCID)
        {
            var developmentLCID = GetLCIDFromProject(communicator, "LCID", defaultLCID);
            var designLCID = GetLCIDFromProject(communicator, "DesignLCID", 0);
            if (designLCID != 0)
                return designLCID;
            return developmentLCID;
        }

        private static int GetDevelopmentLCIDFromProject(ICommunicator communicator, int defaultLCID)
        {
            return GetLCIDFromProject(communicator, "LCID", defaultLCID);
        }

        private static void SetDevelopmentLCIDToProject(ICommunicator communicator, int lcid)
        {
            if (SetLCIDToProject(communicator, "LCID", lcid))
            {
                communicator.ClearDevelopmentLCID();
            }
        }

        /// <summary>
        /// Returns defaultLCID when there is no ProjectProperties node, the column is missing, or
        /// the value is DBNull.
        /// </summary>
        private static int GetLCIDFromProject(ICommunicator communicator, string columnNameLCID, int defaultLCID)
        {
            var result = defaultLCID;

            var nodeWithLNG = GetNodeInRootNode(communicator, SystemTypes.Database, NodeTypes.ProjectProperties);

            if (nodeWithLNG != null)
            {
                using (var dp = communicator.GetDataPage(nodeWithLNG.SystemType, nodeWithLNG.Key, Guid.Empty))
                {
                    // Assumes the Parameter table holds at least one row, since Rows[0] throws
                    // otherwise. The cast requires Parameter to be a DataTable at run time.
                    var dataRow = ((System.Data.DataTable)dp.Parameter).Rows[0];
                    if (dataRow.Table.Columns.Contains(columnNameLCID))
                    {
                        if (dataRow[columnNameLCID] != DBNull.Value)
                        {
                            // Convert.ToInt32 accepts any convertible stored value, unlike the
                            // unboxing cast in SetLCIDToProject.
                            result = Convert.ToInt32(dataRow[columnNameLCID]);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the column exists and its value was null or different; the page
        /// is then saved back. An equal value, or a missing node or column, writes nothing and
        /// returns false.
        /// </summary>
        private static bool SetLCIDToProject(ICommunicator communicator, string columnNameLCID, int lcid)
        {
            var nodeProjectProperty = GetNodeInRootNode(communicator, SystemTypes.Database, NodeTypes.ProjectProperties);

            if (nodeProjectProperty != null)
            {
                using (var dp = communicator.GetDataPage(nodeProjectProperty.SystemType, nodeProjectProperty.Key, Guid.Empty))
                {
                    var dataRow = ((System.Data.DataTable)dp.Parameter).Rows[0];
                    if (dataRow.Table.Columns.Contains(columnNameLCID))
                    {
                        // The (int) unboxing cast throws if the column stores a type other than
                        // int.
                        if (dataRow[columnNameLCID] == DBNull.Value || (int)dataRow[columnNameLCID] != lcid)
                        {
                            dataRow[columnNameLCID] = lcid;
                            // Changes to the row reach the project only through this call.
                            communicator.SetDataPage(dp, Guid.Empty);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first SettingsSystemGroup under the Settings root and, within it, the first
        /// ProjectTextsLNGNode. Each Items row of that node's Groups page adds its LCID, in row
        /// order. Returns an empty list when any step finds nothing.
        /// </summary>
        private static List<int> GetLCIDsFromProject(ICommunicator communicator)
        {
            var result = new List<int>();
            communicator.InitializeSystem(SystemTypes.Settings);
            var rootNodeWithSettings = communicator.GetSystemRoot(SystemTypes.Settings);
            Node nodeWithLNG = null;

            if (rootNodeWithSettings != null)
            {
                foreach (var childNode in rootNodeWithSettings.Children)
                {
                    if (childNode.NodeType == NodeTypes.SettingsSystemGroup)
                    {
                        foreach (var childNode2 in childNode.Children)
                        {
                            if (childNode2.NodeType == NodeTypes.ProjectTextsLNGNode)
                            {
                                nodeWithLNG = childNode2;
                                break;
                            }
                        }

                        // Only the first SettingsSystemGroup is searched, whether or not it
                        // contained the LNG node.
                        break;
                    }
                }
            }

            if (nodeWithLNG != null)
            {
                using (var dp = communicator.GetDataPage(SystemTypes.Settings, nodeWithLNG.Key, EditorTableTypes.Groups, Guid.Empty))
                {
                    if (dp != null && dp.Items != null)
                    {
                        foreach (System.Data.DataRow dataRow in ((System.Data.DataTable)dp.Items).Rows)
                        {
                            // Each row's LCID must be a non-null int, or this unboxing cast
                            // throws.
                            result.Add((int)dataRow["LCID"]);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// InitializeSystem is called before GetSystemRoot on every lookup. Only direct children of
        /// the root are checked, and the first match wins.
        /// </summary>
        private static Node GetNodeInRootNode(ICommunicator communicator, SystemTypes systemType, NodeTypes nodeType)
        {
            if (communicator != null)
            {
                communicator.InitializeSystem(systemType);

                var rootNode = communicator.GetSystemRoot(systemType);
                if (rootNode != null)
                {
                    foreach (var node in rootNode.Children)
                    {
                        if (node.NodeType == nodeType)
                        {
                            return node;
                        }
                    }
                }
            }

            return null;
        }
    }
}

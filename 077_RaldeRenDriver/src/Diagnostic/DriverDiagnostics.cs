/*
 * Gives read-only diagnostic views of a DriverBase: group names and settings, per-item read/write
 * counters and last values, the items a read cycle covers, and item listings with a nesting depth.
 * Each query walks the driver's Groups, ServerItems or CommunicationLines at the moment it runs.
 * The enumerating methods are lazy iterators, so that walk happens only when the caller enumerates
 * the result. The driver pushes events back through OnDriverDataChanged and UpdateGetResultsInfo,
 * which translate them and invoke whatever callbacks a consumer has assigned.
 * LogDiagnosticSnapshot writes the same kinds of data to the driver's logger instead of returning
 * them.
 */
namespace RaldeRen.Driver.Diagnostic
{
    using System;
    using System.Collections.Generic;
    using RaldeRen.Driver;
    using RaldeRen.Driver.Internal;
    using RaldeRen.Runtime;

    /// <summary>
    /// Manage the diagnostics of the driver
    /// </summary>
    public class DriverDiagnostics : IDriverDiagnostics
    {

        /// <summary>
        /// Time of the previous UpdateGetResultsInfo call, used to measure the interval between
        /// calls. It starts at DateTime.MinValue, so the first interval reported spans from that
        /// value to now.
        /// </summary>
        private DateTime getLastResultList = DateTime.MinValue;
        internal DriverBase Driver
        {
            get;
            set;
        }

        /// <summary>
        /// Internal constructor, so only driver-side code creates the instance bound to one driver;
        /// every query reads through this reference.
        /// </summary>
        internal DriverDiagnostics(DriverBase driver)
        {
            this.Driver = driver;
        }


        /// <summary>
        /// Invoked from UpdateGetResultsInfo; while it is null, that method does nothing, not even
        /// update the timestamp.
        /// </summary>
        public Action<GetResultsInfoChanged> CallbackGetResultsInfoChanged { get; set; }

        /// <summary>
        /// Invoked from OnDriverDataChanged with the kind of change; while it is null, driver
        /// events are dropped.
        /// </summary>
        public Action<ItemStateChangeSource> CallbackItemStateChanged { get; set; }


        /// <summary>
        /// Lazily yields one name per entry in Driver.Groups, in the dictionary's enumeration
        /// order.
        /// </summary>
        public IEnumerable<string> GetGroupNames()
        {
            foreach (ItemGroup itemGroup in this.Driver.Groups.Values)
            {
                yield return itemGroup.GroupName;
            }
        }


        /// <summary>
        /// Linear search by exact, case-sensitive name; with duplicate names the first group found
        /// wins.
        /// </summary>
        public DiagnosticGroupInfo GetGroupInfo(string groupName)
        {
            foreach (ItemGroup itemGroup in this.Driver.Groups.Values)
            {
                if (itemGroup.GroupName == groupName)
                {
                    return new DiagnosticGroupInfo()
                    {
                        Active = itemGroup.Active,
                        UpdateRate = itemGroup.UpdateRate
                    };
                }
            }

            // Unknown name gives null rather than an exception, so callers must check the result.
            return null;
        }


        /// <summary>
        /// Indexes ServerItems directly by handle, so an unknown handle fails in the indexer
        /// instead of returning null.
        /// </summary>
        public DiagnosticAccessInfo GetAccessInfo(int serverHandle)
        {
            Item serverItem = this.Driver.ServerItems[serverHandle];
            DiagnosticAccessInfo ret = new DiagnosticAccessInfo();
            // An item with a parent belongs to a structure, and its read counters are taken from
            // the structure's root item. Write counters and last values still come from the item
            // itself.
            if (serverItem.ParentItem != null)
            {
                AccessDiagnostics rootAccessDiagnostics = this.Driver.ServerItems[serverItem.StructureRootItem.ServerHandle].AccessDiagnostics;
                ret.CountRead = rootAccessDiagnostics.CountRead;
                ret.ReadNegative = rootAccessDiagnostics.ReadNegative;
                ret.ReadPositive = rootAccessDiagnostics.ReadPositive;
            }
            else
            {
                ret.CountRead = serverItem.AccessDiagnostics.CountRead;
                ret.ReadNegative = serverItem.AccessDiagnostics.ReadNegative;
                ret.ReadPositive = serverItem.AccessDiagnostics.ReadPositive;
            }

            // Values are rendered through GetStringFromValue, so null shows as "-" and arrays show
            // as a length prefix plus a shortened element list.
            ret.LastValueRead = this.GetStringFromValue(serverItem.AccessDiagnostics.LastActValueRead);
            ret.LastValueWritten = this.GetStringFromValue(serverItem.AccessDiagnostics.LastActValueWritten);
            ret.CountWrite = serverItem.AccessDiagnostics.WriteCounter;
            ret.WriteNegative = serverItem.AccessDiagnostics.WriteNegative;
            ret.WritePositive = serverItem.AccessDiagnostics.WritePositive;
            ret.ElementType = serverItem.OPCType.ToString();
            // An item counts as active only when both it and its group are active.
            ret.IsActiveItem = serverItem.IsGroupActive && serverItem.IsItemActive;
            ret.IsTrackRead = serverItem.ItemTrackType == ItemTrackType.Read;
            ret.IsTrackWrite = serverItem.ItemTrackType == ItemTrackType.Write;
            // Depends on the driver as a whole, not on the item, so it is the same for every
            // handle.
            ret.IsBlockProtocol = this.Driver.SupportBlockProtocol;
            return ret;
        }


        public int SystemLcid
        {
            get
            {
                return this.Driver.Logger.SystemLCID;
            }
        }


        /// <summary>
        /// Passes straight through to the driver's logger; the second argument is a text key such
        /// as "Driver.Global.BlancText".
        /// </summary>
        public void LogMessage(EventCategory informational, string driverGlobalBlanctext, string text)
        {
            this.Driver.Logger.LogMessage(informational, driverGlobalBlanctext, text);
        }


        /// <summary>
        /// Builds a short display string for a value. Null becomes "-", a non-array uses ToString,
        /// and an array becomes "[length]" followed by elements. For example, int[] {1, 2, 3} gives
        /// "[3] 1 2 3".
        /// </summary>
        private string GetStringFromValue(object value)
        {
            if (value == null)
            {
                return "-";
            }

            Array arr = value as Array;
            if (arr == null)
            {
                return value.ToString();
            }

            int i;
            int lengthArr = arr.Length;
            string retVal = "[" + lengthArr.ToString() + "]";
            // At most 20 elements are considered, and the loop also stops once the text passes 40
            // characters. For 25 single-digit ints, "[25]" has 4 characters and each element adds
            // 2, so the loop breaks after the 19th element at 42 characters.
            int maxElements = lengthArr > 20 ? 20 : lengthArr;
            for (i = 0; i < maxElements; i++)
            {
                // Elements that are null add only the separating space, thanks to the
                // null-conditional call.
                retVal += " " + arr.GetValue(i)?.ToString();
                if (retVal.Length > 40)
                {
                    break;
                }
            }

            // When the loop ends early, by either the 20-element cap or the length break, i stays
            // below the array length, so " ..." marks the output as shortened.
            if (i < lengthArr)
            {
                retVal += " ...";
            }

            return retVal;
        }


        /// <summary>
        /// Maps the flag set of a driver event to a single ItemStateChangeSource for the consumer
        /// callback.
        /// </summary>
        internal void OnDriverDataChanged(DiagEventTypes eventType)
        {
            // The callback is copied to a local first, so a concurrent reset to null between the
            // check and the call cannot cause a null invocation.
            var cb = this.CallbackItemStateChanged;
            if (cb != null)
            {
                // Write is the default when none of the tested flags is set.
                ItemStateChangeSource source = ItemStateChangeSource.Write;
                // The tests run in priority order: group change, then new data, then read
                // tracking, then write tracking. With several flags set, only the first match is
                // reported, so GrpChange together with NewData reports GroupStateChange.
                if ((eventType & DiagEventTypes.GrpChange) == DiagEventTypes.GrpChange)
                {
                    source = ItemStateChangeSource.GroupStateChange;
                }
                else if ((eventType & DiagEventTypes.NewData) == DiagEventTypes.NewData)
                {
                    source = ItemStateChangeSource.Read;
                }
                else if ((eventType & DiagEventTypes.RdChange) == DiagEventTypes.RdChange)
                {
                    source = ItemStateChangeSource.ReadTrackingChange;
                }
                else if ((eventType & DiagEventTypes.VarChange) == DiagEventTypes.VarChange)
                {
                    source = ItemStateChangeSource.WriteTrackingChange;
                }

                cb(source);
            }
        }


        /// <summary>
        /// Writes a view to the logger as one header line plus one line per entry. readItems holds
        /// server handles and is used by the ActiveItems and LastValues views; groupName only
        /// appears in the LastValues header. Trace logs nothing.
        /// </summary>
        public void LogDiagnosticSnapshot(DiagnosticView diagnosticView, int[] readItems, string groupName)
        {
            string text;
            switch (diagnosticView)
            {
                case DiagnosticView.ActiveItems:
                    // readItems must not be null in this case, since its Length is read before the
                    // loop.
                    text = "Active Items in driver: " + readItems.Length;
                    this.LogMessage(EventCategory.HighLevelInformation, "Driver.Global.BlancText", text);

                    // One argument array is reused for each item, since string.Format consumes it
                    // before the next iteration overwrites it.
                    object[] activeItemFormatArgs = new object[7];
                    foreach (int item in readItems)
                    {
                        Item serverItem = this.Driver.ServerItems[item];
                        activeItemFormatArgs[0] = serverItem.VarNameFullStruct;
                        activeItemFormatArgs[1] = serverItem.AccessDiagnostics.CountRead;
                        activeItemFormatArgs[2] = serverItem.AccessDiagnostics.ReadPositive;
                        activeItemFormatArgs[3] = serverItem.AccessDiagnostics.ReadNegative;
                        activeItemFormatArgs[4] = serverItem.AccessDiagnostics.WriteCounter;
                        activeItemFormatArgs[5] = serverItem.AccessDiagnostics.WritePositive;
                        activeItemFormatArgs[6] = serverItem.AccessDiagnostics.WriteNegative;
                        text = string.Format("{0} Read: {1} Pos: {2} Neg: {3} Write: {4} Pos: {5} Neg: {6}", activeItemFormatArgs);
                        this.LogMessage(EventCategory.HighLevelInformation, "Driver.Global.BlancText", text);
                    }

                    break;

                case DiagnosticView.Groups:
                    text = "Groups in driver: " + this.Driver.Groups.Count;
                    // This case logs through Driver.Logger directly; its output matches what
                    // LogMessage would produce.
                    this.Driver.Logger.LogMessage(EventCategory.HighLevelInformation, "Driver.Global.BlancText", text);
                    foreach (ItemGroup itemGroup in this.Driver.Groups.Values)
                    {
                        // The update rate is printed with an "ms" unit.
                        text = "Name: " + itemGroup.GroupName + " UpDateRate: " + itemGroup.UpdateRate + "ms  active: " + itemGroup.Active;
                        this.LogMessage(EventCategory.HighLevelInformation, "Driver.Global.BlancText", text);
                    }

                    break;

                // Each item line here carries the same read and write counters as in the
                // ActiveItems view.
                case DiagnosticView.LastValues:
                    text = "Items listed: " + readItems.Length + " from group: " + groupName;
                    this.LogMessage(EventCategory.HighLevelInformation, "Driver.Global.BlancText", text);

                    object[] lastValueFormatArgs = new object[7];
                    foreach (int item in readItems)
                    {
                        Item serverItem = this.Driver.ServerItems[item];
                        lastValueFormatArgs[0] = serverItem.VarNameFullStruct;
                        lastValueFormatArgs[1] = serverItem.AccessDiagnostics.CountRead;
                        lastValueFormatArgs[2] = serverItem.AccessDiagnostics.ReadPositive;
                        lastValueFormatArgs[3] = serverItem.AccessDiagnostics.ReadNegative;
                        lastValueFormatArgs[4] = serverItem.AccessDiagnostics.WriteCounter;
                        lastValueFormatArgs[5] = serverItem.AccessDiagnostics.WritePositive;
                        lastValueFormatArgs[6] = serverItem.AccessDiagnostics.WriteNegative;
                        text = string.Format("{0} Read: {1} Pos: {2} Neg: {3} Write: {4} Pos: {5} Neg: {6}", lastValueFormatArgs);
                        this.LogMessage(EventCategory.HighLevelInformation, "Driver.Global.BlancText", text);
                    }

                    break;

                case DiagnosticView.Trace:
                    break;
            }
        }



        /// <summary>
        /// Return all item infos which will read by current protocol
        /// </summary>
        public IEnumerable<ReadDataItemInfo> GetReadDataInfos()
        {
            // The result depends on the protocol. Without block support, there is one entry per
            // active item in every group. With it, there is one entry per communication block,
            // because a block is read as a whole.
            if (!this.Driver.SupportBlockProtocol)
            {
                foreach (ItemGroup itemGroup in this.Driver.Groups.Values)
                {
                    foreach (Item item in itemGroup.ServerItemIds)
                    {
                        if (item.IsGroupActive && item.IsItemActive)
                        {
                            yield return new ReadDataItemInfo()
                            {
                                VarNameFullStruct = string.IsNullOrEmpty(item.VarNameFullStruct) ? item.Address : item.VarNameFullStruct,
                                ServerHandle = item.ServerHandle
                            };
                        }
                    }
                }
            }
            else
            {
                // Only communication lines that implement IBlockProtocol take part; other lines
                // are skipped.
                foreach (object comLine in this.Driver.CommunicationLines.Values)
                {
                    IBlockProtocol blockProt = comLine as IBlockProtocol;
                    if (blockProt != null)
                    {
                        foreach (ICommunicationGroup communicationGroup in blockProt.CommunicationGroups)
                        {
                            foreach (ICommunicationBlock block in communicationGroup.CommunicationElements)
                            {
                                // A block's active state is judged by its first item alone, so
                                // every block is expected to hold at least one item. The entry
                                // reports that item's handle under the block's AccessInfo.
                                if (block.Items[0].IsGroupActive && block.Items[0].IsItemActive)
                                {
                                    yield return new ReadDataItemInfo()
                                    {
                                        VarNameFullStruct =  block.AccessInfo,
                                        ServerHandle = block.Items[0].ServerHandle
                                    };
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Yields the items of every block whose AccessInfo equals the given text, across all lines
        /// and groups. If several blocks match, all of their items are returned.
        /// </summary>
        public IEnumerable<HierarchicalItemInfo> GetCommunicationElementItems(string selectedCommunicationElement)
        {
            foreach (object comLine in this.Driver.CommunicationLines.Values)
            {
                IBlockProtocol blockProt = comLine as IBlockProtocol;
                if (blockProt != null)
                {
                    foreach (ICommunicationGroup communicationGroup in blockProt.CommunicationGroups)
                    {
                        foreach (ICommunicationBlock block in communicationGroup.CommunicationElements)
                        {
                            // Null entries in a group's element list are skipped instead of being
                            // dereferenced.
                            if (block != null)
                            {
                                if (block.AccessInfo == selectedCommunicationElement)
                                {
                                    foreach (Item item in block.Items)
                                    {
                                        yield return item.ToHierarchicalItemInfo();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Yields the items of every group with this exact name; an unknown name yields nothing.
        /// </summary>
        public IEnumerable<HierarchicalItemInfo> GetGroupItems(string groupName)
        {
            foreach (ItemGroup itemGroup in this.Driver.Groups.Values)
            {
                if (itemGroup.GroupName == groupName)
                {
                    foreach (Item item in itemGroup.ServerItemIds)
                    {
                        yield return item.ToHierarchicalItemInfo();
                    }
                }
            }
        }


        /// <summary>
        /// Return all stored items in driver
        /// </summary>
        /// <returns>Item infos as enumerable</returns>
        public IEnumerable<HierarchicalItemInfo> GetAllItems()
        {
            // Goes through ServerItems directly, so it covers every stored item whether or not it
            // is in a group or active.
            foreach (Item item in this.Driver.ServerItems)
            {
                yield return item.ToHierarchicalItemInfo();
            }
        }


        /// <summary>
        /// Reports the size of the latest result list and the time since the previous report.
        /// </summary>
        public void UpdateGetResultsInfo(int getResultListSize)
        {
            var cb = this.CallbackGetResultsInfoChanged;
            if (cb != null)
            {
                TimeSpan diff;
                // The lock makes the read and update of getLastResultList one step, so two
                // concurrent callers each measure against a distinct previous timestamp. The
                // callback itself runs outside the lock.
                lock (this)
                {
                    var now = FastDateTime.Now;
                    diff = now - getLastResultList;
                    getLastResultList = now;
                }

                cb(new GetResultsInfoChanged()
                {
                    GetResultUpdate = diff,
                    ResultListSize = getResultListSize
                });
            }
        }
    }
}

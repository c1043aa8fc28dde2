/*
 * Reads items cyclically, in groups keyed by each item's group update rate, on the update thread
 * of ProtocolBaseV2. OnAddItemList fills the groups, so nothing is read until the item list has
 * been added. OnCyclicUpdate runs once per thread cycle with the tick count at the cycle's start,
 * picks the groups that are due and hands their items to ReadItems. ReadItems reads each active
 * item through OnReadItemAsync while holding the shared read/write lock, then records statistics
 * and raises a cyclic read result for each successful read.
 */
using System;
using System.Collections.Generic;

namespace RaldeRen.Driver.Protocol
{
    public abstract class SimpleProtocolV2 : ProtocolBaseV2
    {
        //Managing groups for cyclic (non overlapped) reads
        private readonly Dictionary<int, SimpleGroup> simpleGroups = new Dictionary<int, SimpleGroup>();

        public SimpleProtocolV2(Logger logger) : base(logger)
        {
        }

        protected override void OnAddItemList(Item[] serverItems)
        {
            foreach (var item in serverItems)
            {
                // Items with equal GroupUpdateRate share one group; an item listed twice in
                // serverItems is added to its group twice.
                if (!simpleGroups.ContainsKey(item.GroupUpdateRate))
                {
                    var newGroup = new SimpleGroup();
                    newGroup.Items = new List<Item>();
                    simpleGroups.Add(item.GroupUpdateRate, newGroup);
                }
                simpleGroups[item.GroupUpdateRate].Items.Add(item);
            }
        }

        protected override void OnCyclicUpdate(int cycleStartTime)
        {
            try
            {
                foreach (var groupRate in simpleGroups.Keys)
                {
                    if (!ThreadAlive)
                        return;

                    // The rate only ever goes down: base 1000 with groups of 250 and 500 becomes
                    // 250, so the thread wakes about every 250 ms.
                    if (groupRate < BaseUpdateRate)
                        BaseUpdateRate = groupRate;

                    // Example: LastUpdate 10000 and rate 500 give nextUpdate 10500, so a cycle
                    // starting at 10400 skips the group and one at 10520 reads it. The second test
                    // forces a read when TickCount has wrapped below LastUpdate.
                    var nextUpdate = simpleGroups[groupRate].LastUpdate + groupRate;

                    //Time to read...
                    if (cycleStartTime >= nextUpdate || cycleStartTime < simpleGroups[groupRate].LastUpdate)
                    {
                        //Preselected items in group
                        var items = simpleGroups[groupRate].Items;
                        if (items != null)
                        {
                            // Stamped with the cycle start rather than the end of the read, so a
                            // slow read does not push the group's schedule back.
                            simpleGroups[groupRate].LastUpdate = cycleStartTime;

                            try
                            {
                                // A copied array is passed, so items added to the group during
                                // this read are not part of this pass.
                                ReadItems(items.ToArray());
                            }
                            catch (Exception exc)
                            {
                                logger.LogMessage(EventCategory.Exception,
                                    "Driver.Global.OnCyclicUpdateSimpleProtocolReadEX", exc.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception exc2)
            {
                logger.LogMessage(EventCategory.Exception, "Driver.Global.OnCyclicUpdateSimpleProtocolEX",
                    exc2.Message);
            }
        }

        protected virtual void ReadItems(Item[] items)
        {
            // One result object serves every item of this call, and each item's values are taken
            // from it right after that item's own read.
            var itemResult = new ItemResultQ();

            // The flag is cleared before each item's read, so a throw leaves it false
            // and no result is reported for that item.
            var currentReadValueSuceeded = false;
            try
            {
                foreach (var item in items)
                {
                    // If these checks throw, the exception is logged and the item is still read.
                    try
                    {
                        if (!ThreadAlive)
                            return;

                        if (!item.IsItemActive)
                            continue;

                        if (!item.NoSkipping && SkipCyclicSingleReadJobs)
                            continue;
                    }
                    catch (Exception exc)
                    {
                        logger.LogMessage(EventCategory.Exception,
                            "Driver.Global.SimpleProtocolReadItemsBeforeReadEX", exc.Message, item.Address);
                    }
                    try
                    {
                        try
                        {
                            currentReadValueSuceeded = false;
                            // The stopwatch starts before the lock is taken, so the reported
                            // duration includes time spent waiting on synchronous reads, writes or
                            // async jobs holding the lock.
                            durationTracker.Start();
                            ReadWriteLockEnter();
                            currentReadValueSuceeded = OnReadItemAsync(item, -1, itemResult);
                        }
                        catch (Exception exc2)
                        {
                            logger.LogMessage(EventCategory.Exception,
                                "Driver.Global.SimpleProtocolReadItemsOnReadEX", exc2.Message, item.Address);
                        }
                    }
                    finally
                    {
                        // Released in finally so a throwing read does not block ReadItem,
                        // WriteItem or the async job loop.
                        ReadWriteLockExit();
                    }

                    //2.4 Send Read result for statistic values 082015
                    try
                    {
                        if (currentReadValueSuceeded)
                        {
                            item.UpdateStatistics(ReadWriteType.Read, itemResult.Quality.Data, itemResult.ItemValue,
                                durationTracker.ElapsedMilliseconds);
                            durationTracker.Reset();

                            var changeDataArgs = new ChangeDataResultEventArgs();
                            changeDataArgs.Quality = itemResult.Quality;
                            changeDataArgs.Item = item;
                            changeDataArgs.Timestamp = itemResult.Timestamp;
                            changeDataArgs.Value = itemResult.ItemValue;
                            OnCyclicReadResult(changeDataArgs);
                        }
                    }
                    catch (Exception exc3)
                    {
                        logger.LogMessage(EventCategory.Exception,
                            "Driver.Global.SimpleProtocolReadItemsAfterReadEX", exc3.Message,
                            item.Address);
                    }
                }
            }
            catch (Exception exc9)
            {
                logger.LogMessage(EventCategory.Exception, "Driver.Global.SimpleProtocolReadItemsIterationEX",
                    exc9.Message);
            }
        }


        /// <summary>
        /// group to group items with same scan rate together
        /// </summary>
        internal class SimpleGroup
        {
            public SimpleGroup()
            {
                // int.MinValue makes the group due on the first cycle that sees it.
                LastUpdate = int.MinValue;
            }

            internal int LastUpdate { get; set; }

            internal List<Item> Items { get; set; }
        }
    }
}

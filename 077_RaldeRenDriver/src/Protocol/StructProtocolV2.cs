/*
 * Provides the same structure protocol over SimpleProtocolV2, with separate sync and async hooks
 * for reads and writes. ReadStruct and WriteStruct call the Sync hooks under the read/write lock.
 * Unlike StructProtocol, ReadStruct logs failures and returns a default quality, while WriteStruct
 * lets exceptions reach the caller. The async read hooks return a bool and put quality, timestamp
 * and values into StructureResultQ or ItemResultQ, and diagnostics, statistics and events follow
 * only when they return true. ReadItems, InternalReadItem and InternalWriteItem drive the async
 * hooks on the cyclic and queued paths.
 */
using System;
using RaldeRen.Driver.Internal;

namespace RaldeRen.Driver.Protocol
{
    public abstract class StructProtocolV2 : SimpleProtocolV2, IStructProtocol
    {
        #region public Constructors
        /// <summary>
        /// Only forwards the logger to SimpleProtocolV2; nothing else is set up here.
        /// </summary>
        public StructProtocolV2(Logger logger)
            : base(logger)
        {

        }


        #endregion

        #region public Interface methods


        /// <summary>
        /// Exceptions from OnReadStructureSync are caught and logged with the structure's address,
        /// and the quality built from 0 is returned instead. The lock is released in finally in
        /// either case.
        /// </summary>
        public OPCQuality ReadStruct(Structure structure, StructureResult structResult)
        {
            OPCQuality quality = new OPCQuality(0);
            try
            {
                ReadWriteLockEnter();
                quality = OnReadStructureSync(structure, structResult);
            }
            catch (Exception ex)
            {
                logger.LogMessage(EventCategory.Error, "Driver.Global.ReadStructEX", ex.Message, structure.Address);
            }
            finally
            {
                ReadWriteLockExit();
            }
            return quality;
        }
        /// <summary>
        /// There is no catch here, so an exception from OnWriteStructureSync reaches the caller
        /// after finally has released the lock.
        /// </summary>
        public OPCQuality WriteStruct(Structure item, object[] memberValues)
        {
            
            try
            {
                ReadWriteLockEnter();
                return OnWriteStructureSync(item, memberValues);
            }
            finally
            {
                ReadWriteLockExit();
            }
        }
        

        /// <summary>
        /// Only queues a WriteJob with the member values and transaction id; no lock is taken and
        /// the device is not touched in this call.
        /// </summary>
        public void WriteStructRequest(Structure item, object[] memberValues, int transactionId)
        {
            // create new async write job and add it to a list
            WriteJob WriteJob = new WriteJob(item, memberValues, transactionId);
            AddAsyncJobList(WriteJob);
        }

        /// <summary>
        /// Only queues a ReadJob with -1 as its second argument, the same index ReadItems uses for
        /// whole items; no lock is taken here.
        /// </summary>
        public void ReadStructRequest(Structure item, int transactionId)
        {
            // create new async read job and add it to a list
            ReadJob ReadJob = new ReadJob(item, -1, transactionId);
            AddAsyncJobList(ReadJob);
        }

        #endregion

        #region pure virtual methods for driver developer
        /// <summary>
        /// In this class, ReadStruct is the only caller of the sync read hook, and it calls it
        /// under the lock; the hook's return value is the quality.
        /// </summary>
        protected abstract OPCQuality OnReadStructureSync(Structure item, StructureResult structResult);

        /// <summary>
        /// Return true when structResult holds a result to publish in its Quality, Timestamp and
        /// ItemValues; false means that no event, diagnostics or timing reset follow for this call.
        /// </summary>
        protected abstract bool OnReadStructureAsync(Structure item, StructureResultQ structResult);

        /// <summary>
        /// WriteStruct calls this sync write hook inside the lock and returns its quality
        /// unchanged.
        /// </summary>
        protected abstract OPCQuality OnWriteStructureSync(Structure item, object[] memberValues);

        /// <summary>
        /// InternalWriteItem calls this async write hook without taking the lock here, and its
        /// returned quality goes straight into the write result event.
        /// </summary>
        protected abstract OPCQuality OnWriteStructureAsync(Structure item, object[] memberValues);
        #endregion

        #region private/internal methods used by library
        /// <summary>
        /// Unlike StructProtocol, the quality is taken from structResult rather than from a return
        /// value. The method returns true even when OnReadStructureAsync returns false and no event
        /// is raised; it returns false only after an exception.
        /// </summary>
        protected override bool InternalReadItem(Item item, int arrayIndex, int transactionId)
        {

            //call the OnReadStructure method in case the Item is a Structure and copy the result
            //into AsyncReadStructResultEventArgs and raise the AsyncReadStructResult event
            Structure structure = item as Structure;
            if (structure != null)
            {
                try
                {
                    // Async read result
                    AsyncReadStructResultEventArgs readResult = new AsyncReadStructResultEventArgs();

                    StructureResultQ structResult = new StructureResultQ();

                    if (OnReadStructureAsync(structure, structResult))
                    {
                        readResult.Quality = structResult.Quality;
                        readResult.Item = item;
                        readResult.Timestamp = structResult.Timestamp;
                        readResult.Values = structResult.ItemValues;
                        readResult.TransactionId = transactionId;

                        OnAsyncReadStructResult(readResult);
                    }
                    return true;
                }
                catch
                {
                    // Any exception, whether from the hook or from an event handler, is logged
                    // with only the item address and becomes false.
                    logger.LogMessage(EventCategory.Error, "Driver.Global.InternalReadItemEX", item.Address);
                    return false;
                }
            }
            else
            {
                // call baste method in case of no Structure
                return base.InternalReadItem(item, arrayIndex, transactionId);
            }
        }

        /// <summary>
        /// Cyclic pass over the items in array order. Each active structure root or single item is
        /// read through its async hook, and a cyclic event is raised only when the hook reports a
        /// result.
        /// </summary>
        protected override void ReadItems(Item[] items)
        {
            // iterate over all items which are passed to the protocol in a array 
            ItemResultQ readResult = new ItemResultQ();
            Structure structure = null;
            // One stopwatch serves the whole pass and is reset after a successful read records its
            // elapsed time.
            System.Diagnostics.Stopwatch swatch = new System.Diagnostics.Stopwatch();
            try
            {
                foreach (Item item in items)
                {
                    try
                    {
                        // When ThreadAlive is false, the whole pass ends and the remaining items
                        // are left unread.
                        if (!ThreadAlive) // end thread if in signalled state
                        {
                            return;
                        }
                        // check if the driver item is active
                        if (!item.IsItemActive || !item.IsGroupActive) //skip inactive items or groups
                        {
                            // An inactive item, or an item in an inactive group, is skipped with
                            // no read and no event.
                            continue;
                        }

                        // structure?
                        structure = item as Structure;
                    }
                    catch (System.Exception ex)
                    {
                        // The exception is logged with the item's address, and the same item still
                        // goes on to the type checks below.
                        logger.LogMessage(EventCategory.Error, "Driver.Global.StructProtReadItemsFirstPartEX", ex.Message, item.Address);
                    }

                    // Only a Structure whose ItemType is StructRootElement is read as a block;
                    // other item types are read here only when they are SingleBaseItem.
                    if ((structure != null) && (item.ItemType == ItemType.StructRootElement)) /* if a structure or all members of a structure */
                    {
                        // The structure is read when NoSkipping is true or
                        // SkipCyclicStructReadJobs is false; NoSkipping=false together with a true
                        // skip flag skips it.
                        if (item.NoSkipping || !SkipCyclicStructReadJobs)
                        {
                            // The outer finally releases the lock taken inside the inner try,
                            // after the inner catch has logged any failure.
                            try
                            {
                                try
                                {
                                    // structure or all members of a structure
                                    StructureResultQ structResult = new StructureResultQ();
                                    // call OnReadStructure method in case of a structure or all members of a structure

                                    // measure read time
                                    swatch.Start();
                                    // begin lock
                                    ReadWriteLockEnter();
                                    // Timing started before ReadWriteLockEnter, so the elapsed
                                    // milliseconds include any wait for the lock as well as the
                                    // hook call itself.
                                    if (OnReadStructureAsync(structure, structResult))
                                    {
                                        // A fresh index of 0 is passed by reference for each
                                        // structure, so whatever position the call advances it to
                                        // does not carry over to the next item.
                                        int index = 0;
                                        SetStructDiagnosticValues(structure, structResult.ItemValues, ref index, structResult.Quality, swatch.ElapsedMilliseconds);
                                        swatch.Reset();

                                        // raise CyclicReadStructResult event from class ProtocolBase(SimpleProtocol)
                                        // where the OnDriverReadStructure method is called
                                        ChangeDataStructEventArgs changeResult = new ChangeDataStructEventArgs();
                                        changeResult.Structure = structure;
                                        changeResult.Quality = structResult.Quality;
                                        changeResult.Values = structResult.ItemValues;
                                        changeResult.Timestamp = structResult.Timestamp;

                                        // The event is raised while the read/write lock is still
                                        // held, so its handlers run inside the locked section.
                                        OnCyclicReadStructResult(changeResult);
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    logger.LogMessage(EventCategory.Error, "Driver.Global.StructProtReadItemsReadStructEX", ex.Message, item.Address);
                                }
                            }
                            finally
                            {
                                // end lock
                                ReadWriteLockExit();
                            }
                        }
                    }
                    else if (item.ItemType == ItemType.SingleBaseItem) /* if a single item (no structure) */
                    {
                        // Unlike StructProtocol, the skip check comes before the lock, so a
                        // skipped single item never takes it.
                        if (item.NoSkipping || !SkipCyclicSingleReadJobs)
                        {
                            try
                            {
                                //measure read time
                                swatch.Start();
                                // begin lock
                                ReadWriteLockEnter();
                                // readResult is a single ItemResultQ created before the loop and
                                // reused for every single item in the pass. When the hook returns
                                // false, no statistics are updated and no event is raised.
                                if (OnReadItemAsync(item, -1, readResult))
                                {
                                    // The quality's Data, the value and the elapsed time go into
                                    // the item's statistics before the cyclic event.
                                    item.UpdateStatistics(ReadWriteType.Read, readResult.Quality.Data, readResult.ItemValue, swatch.ElapsedMilliseconds);
                                    swatch.Reset();

                                    // raise CyclicReadResult event from class ProtocolBase(SimpleProtocol)
                                    // where the OnDriverReadItem method is called
                                    ChangeDataResultEventArgs changeResult = new ChangeDataResultEventArgs();
                                    changeResult.Quality = readResult.Quality;
                                    changeResult.Item = item;
                                    changeResult.Timestamp = readResult.Timestamp;
                                    changeResult.Value = readResult.ItemValue;
                                    OnCyclicReadResult(changeResult);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // The exception is logged with the address, and the finally below
                                // still releases the lock.
                                logger.LogMessage(EventCategory.Error, "Driver.Global.StructProtReadItemsReadItemEX", ex.Message, item.Address);
                            }
                            finally
                            {
                                // end lock
                                ReadWriteLockExit();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Catches failures of the iteration itself, such as a null items array, and logs
                // them without an address.
                logger.LogMessage(EventCategory.Error, "Driver.Global.StructProtReadItemsIterationEX", ex.Message);
            }
        }

        /// <summary>
        /// For a Structure, itemValue goes through 'as System.Array' and a cast to object[]: a
        /// value that is not an array arrives as null, and an array such as int[] throws and yields
        /// false. Any other item goes to the base implementation.
        /// </summary>
        protected override bool InternalWriteItem(Item item, int arrayIndex, int bit, int transactionId, object itemValue)
        {
            //call the OnWriteStructure method in case the Item is a Structure and copy the result
            //into AsyncWriteResultEventArgs and raise the AsyncWriteResult event
            Structure structure = item as Structure;
            if (structure != null)
            {
                try
                {
                    // Async write result
                    AsyncWriteStructResultEventArgs writeResult = new AsyncWriteStructResultEventArgs();

                    writeResult.Item = structure;
                    // call the OnWriteStructure method of derived class
                    writeResult.Quality = OnWriteStructureAsync(structure, (object[])(itemValue as System.Array));
                    // The transaction id set here lets the subscriber match this result to its
                    // request; the event is then invoked directly rather than through
                    // OnAsyncWriteStructResult.
                    writeResult.TransactionId = transactionId;

                    // raise AsyncWriteResult event
                    AsyncWriteStructResult(this, writeResult);
                    return true;
                }
                catch
                {
                    // The exception is logged with only the address and the method returns false.
                    logger.LogMessage(EventCategory.Error, "Driver.Global.InternalWriteItemEX", item.Address);
                    return false;
                }
            }
            else
            {
                // call baste method in case of no Structure
                return base.InternalWriteItem(item, arrayIndex, bit, transactionId, itemValue);
            }
        }

        #endregion private/internal methods used by library

        #region internal events
        /// <summary>
        /// Public events that consumers subscribe to; the triggers below invoke them with this
        /// protocol as the sender.
        /// </summary>
        public event EventHandler<AsyncReadStructResultEventArgs> AsyncReadStructResult;
        public event EventHandler<AsyncWriteStructResultEventArgs> AsyncWriteStructResult;
        public event EventHandler<ChangeDataStructEventArgs> CyclicReadStructResult;
        #endregion

        #region event triggers

        /// <summary>
        /// Virtual, so a derived class can change how results are raised; each trigger invokes its
        /// event directly.
        /// </summary>
        protected virtual void OnAsyncReadStructResult(AsyncReadStructResultEventArgs readResult)
        {
            AsyncReadStructResult(this, readResult);
        }

        protected virtual void OnAsyncWriteStructResult(AsyncWriteStructResultEventArgs writeResult)
        {
            AsyncWriteStructResult(this, writeResult);
        }

        protected virtual void OnCyclicReadStructResult(ChangeDataStructEventArgs readResult)
        {
            CyclicReadStructResult(this, readResult);
        }
        #endregion
    }
}

/*
 * Adds structure reads and writes on top of SimpleProtocol and leaves the device access to the two
 * abstract hooks OnReadStructure and OnWriteStructure. ReadStruct and WriteStruct run a hook
 * synchronously between ReadWriteLockEnter and ReadWriteLockExit. The Request methods only queue a
 * ReadJob or WriteJob. InternalReadItem and InternalWriteItem take over from the base class when
 * the item is a Structure and report through the async struct events. ReadItems is the cyclic
 * pass: for each active item it reads a whole structure or a single item under the lock, records
 * timing and diagnostics, and raises a cyclic result event.
 */
using System;
using RaldeRen.Driver.Internal;

namespace RaldeRen.Driver.Protocol
{
    public abstract class StructProtocol : SimpleProtocol, IStructProtocol
    {
        #region public constructor
        /// <summary>
        /// Only forwards the logger to SimpleProtocol; nothing else is set up here.
        /// </summary>
        public StructProtocol(Logger logger)
            : base(logger)
        {
        }
        #endregion
        #region public Interface methods

        /// <summary>
        /// The lock is held for the whole OnReadStructure call and released in finally. Because
        /// there is no catch, an exception from the hook reaches the caller, after the lock has
        /// been released. structResult is handed straight to the hook to fill.
        /// </summary>
        public OPCQuality ReadStruct(Structure structure, StructureResult structResult)
        {
            try
            {
                ReadWriteLockEnter();
                return OnReadStructure(structure, structResult);
            }
            finally
            {
                ReadWriteLockExit();
            }
        }
        public OPCQuality WriteStruct(Structure item, object[] memberValues)
        {
            // The quality built from 0 is what the method returns when OnWriteStructure throws.
            OPCQuality quality = new OPCQuality(0);
            try
            {
                ReadWriteLockEnter();
                // call derived class's method
                quality = OnWriteStructure(item, memberValues);
           }
            catch (Exception ex)
            {
                // The exception is logged with the structure's address and is not rethrown, so the
                // caller sees a failed write only through the returned quality.
                logger.LogMessage(EventCategory.Error, "Driver.Global.WriteStructEX", ex.Message, item.Address);
            }
            finally
            {
                ReadWriteLockExit();
            }
            return quality;
        }

        /// <summary>
        /// Only queues a WriteJob holding the structure, its member values and the transaction id;
        /// no lock is taken and the device is not touched in this call.
        /// </summary>
        public void WriteStructRequest(Structure item, object[] memberValues, int transactionId)
        {
            // create new async write job and add it to a list
            WriteJob WriteJob = new WriteJob(item, memberValues, transactionId);
            AddAsyncJobList(WriteJob);
        }

        /// <summary>
        /// Only queues a ReadJob for the structure with -1 as its second argument, the same array
        /// index that ReadItems passes to OnReadItem for a whole item; no lock is taken here.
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
        /// A derived driver implements the device read here: it returns the quality and fills
        /// structResult, and the callers below copy its Timestamp and ItemValues into their event
        /// args. ReadStruct and ReadItems call it inside the read/write lock, but InternalReadItem
        /// does not take that lock itself before calling it.
        /// </summary>
        protected abstract OPCQuality OnReadStructure(Structure item, StructureResult structResult);

        /// <summary>
        /// memberValues is the array given to WriteStruct, or, on the InternalWriteItem path, the
        /// item value cast to object[].
        /// </summary>
        protected abstract OPCQuality OnWriteStructure(Structure item, object[] memberValues);
        #endregion
        #region private/internal methods used by library
        /// <summary>
        /// For a Structure, the quality returned by OnReadStructure, together with the timestamp,
        /// values and transaction id, goes into one AsyncReadStructResult event, and the method
        /// returns true. Any other item goes to the base implementation with arrayIndex unchanged;
        /// arrayIndex plays no part in the structure read.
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

                    StructureResult structResult = new StructureResult();
                    readResult.Quality = OnReadStructure(structure, structResult);
                    readResult.Item = item;
                    readResult.Timestamp = structResult.Timestamp;
                    readResult.Values = structResult.ItemValues;
                    readResult.TransactionId = transactionId;

                    OnAsyncReadStructResult(readResult);
                    return true;
                }
                catch
                {
                    // Any exception, whether from the hook or from an event handler, is logged
                    // with only the item address and becomes false; the exception message is not
                    // logged.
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

        protected override void ReadItems(Item[] items)
        {
            OPCQuality quality;
            // iterate over all items which are passed to the protocol in a array 
            ItemResult readResult = new ItemResult();
            Structure structure = null;
            // One stopwatch serves the whole pass; it is reset after each read's elapsed time has
            // been recorded, so the next Start measures from zero.
            System.Diagnostics.Stopwatch swatch = new System.Diagnostics.Stopwatch();
            try
            {
                foreach (Item item in items)
                {
                    try
                    {
                        // When ThreadAlive is false, the whole pass ends at once and the remaining
                        // items are left unread.
                        if (!ThreadAlive) // end thread if in signalled state
                        {
                            return;
                        }
                        // check if the driver item is active
                        if (!item.IsItemActive || !item.IsGroupActive) //skip inactive items
                        {
                            // An item that is inactive, or whose group is inactive, gets no read
                            // and no event.
                            continue;
                        }

                        // structure?
                        structure = item as Structure;
                    }
                    catch (System.Exception ex)
                    {
                        // An exception in this first step is logged with the item's address, and
                        // processing of the same item then goes on to the type checks below.
                        logger.LogMessage(EventCategory.Error, "Driver.Global.StructProtReadItemsFirstPartEX", ex.Message, item.Address);
                    }

                    // A structure is read as one block only when its ItemType is
                    // StructRootElement. A Structure of any other type falls through to the next
                    // check, and unless its type is SingleBaseItem it is not read at all.
                    if ((structure != null) && (item.ItemType == ItemType.StructRootElement)) /* if a structure or all members of a structure */
                    {
                        // The structure is read when NoSkipping is true or
                        // SkipCyclicStructReadJobs is false. For example, NoSkipping=false with
                        // SkipCyclicStructReadJobs=true skips it, while NoSkipping=true reads it
                        // whatever the skip flag says.
                        if (item.NoSkipping || !SkipCyclicStructReadJobs)
                        {
                            // The lock is entered inside the inner try, and this outer finally
                            // releases it after the inner catch has logged any failure.
                            try
                            {
                                try
                                {
                                    // begin lock
                                    ReadWriteLockEnter();
                                    // structure or all members of a structure
                                    StructureResult structResult = new StructureResult();
                                    // measure read time
                                    swatch.Start();
                                    // call OnReadStructure method in case of a structure or all members of a structure
                                    quality = OnReadStructure(structure, structResult);

                                    // A fresh index of 0 is passed by reference for each
                                    // structure, so whatever position the call advances it to does
                                    // not carry over to the next item.
                                    int index = 0;
                                    // The lock was entered before swatch.Start, so the elapsed
                                    // milliseconds cover the OnReadStructure call but not any wait
                                    // for the lock.
                                    SetStructDiagnosticValues(structure, structResult.ItemValues, ref index, quality, swatch.ElapsedMilliseconds);
                                    swatch.Reset();

                                    // raise CyclicReadStructResult event from class ProtocolBase(SimpleProtocol)
                                    // where the OnDriverReadStructure method is called
                                    ChangeDataStructEventArgs changeResult = new ChangeDataStructEventArgs();
                                    changeResult.Structure = structure;
                                    changeResult.Quality = quality;
                                    changeResult.Values = structResult.ItemValues;
                                    changeResult.Timestamp = structResult.Timestamp;

                                    // The cyclic event is raised while the read/write lock is
                                    // still held, so its handlers run inside the locked section.
                                    OnCyclicReadStructResult(changeResult);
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
                        // For single items the lock is taken before the skip check, so it is
                        // entered and released even when the read is skipped.
                        try
                        {
                            // begin lock
                            ReadWriteLockEnter();
                            // This uses the same rule as for structures, but with
                            // SkipCyclicSingleReadJobs.
                            if (item.NoSkipping || !SkipCyclicSingleReadJobs)
                            {
                                //measure read time
                                swatch.Start();
                                // single item
                                quality = OnReadItem(item, -1, readResult);
                                // The quality's Data, the value and the elapsed time go into the
                                // item's statistics before the event is raised.
                                item.UpdateStatistics(ReadWriteType.Read, quality.Data, readResult.ItemValue, swatch.ElapsedMilliseconds);
                                swatch.Reset();

                                // raise CyclicReadResult event from class ProtocolBase(SimpleProtocol)
                                // where the OnDriverReadItem method is called
                                ChangeDataResultEventArgs changeResult = new ChangeDataResultEventArgs();
                                changeResult.Quality = quality;
                                changeResult.Item = item;
                                changeResult.Timestamp = readResult.Timestamp;
                                changeResult.Value = readResult.ItemValue;
                                OnCyclicReadResult(changeResult);
                            }
                        }
                        catch (System.Exception ex)
                        {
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
            catch (System.Exception ex)
            {
                // Catches failures of the iteration itself, such as a null items array, and logs
                // them without an address because no single item is involved.
                logger.LogMessage(EventCategory.Error, "Driver.Global.StructProtReadItemsIterationEX", ex.Message);
            }
        }

        /// <summary>
        /// For a Structure, itemValue is turned into an array with 'as System.Array' and then cast
        /// to object[]. A value that is not an array becomes null, but an array of another element
        /// type, such as int[], makes the cast throw, and the catch turns that into false. The
        /// write quality and transaction id are raised through AsyncWriteStructResult, which is
        /// invoked directly rather than through OnAsyncWriteStructResult.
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

                    DateTime timestamp = RaldeRen.Runtime.FastDateTime.Now;
                    writeResult.Item = structure;
                    // call the OnWriteStructure method of derived class
                    writeResult.Quality = OnWriteStructure(structure, (object[])(itemValue as System.Array));
                    writeResult.TransactionId = transactionId;

                    // raise AsyncWriteResult event
                    AsyncWriteStructResult(this, writeResult);
                    return true;
                }
                catch
                {
                    // As on the read path, the exception is logged with only the address and the
                    // method returns false.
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
        /// Consumers subscribe to these public events; the triggers below invoke them with this
        /// protocol as the sender.
        /// </summary>
        public event EventHandler<AsyncReadStructResultEventArgs> AsyncReadStructResult;
        public event EventHandler<AsyncWriteStructResultEventArgs> AsyncWriteStructResult;

        public event EventHandler<ChangeDataStructEventArgs> CyclicReadStructResult;
        #endregion

        #region event triggers
        /// <summary>
        /// Virtual, so a derived class can change how each result is raised; each trigger invokes
        /// its event directly.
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

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using RaldeRen.Driver.Internal;
using System.Diagnostics;


namespace RaldeRen.Driver.Protocol
{
    /// <summary>
    /// Base class for protocol implementation based on source code <see cref="ProtocolBase"/> with ability to handle struct datatypes (values and addresses)
    /// Also implementing <see cref="IRegisterAddressChange"/> for handling online address changed in items
    /// </summary>
    public abstract class ProtocolBaseV2 : IProtocol, IRegisterAddressChange
    {
        /// <summary>
        /// Held by every device read or write, sync or async, so only one call at a time reaches
        /// the derived protocol's transport.
        /// </summary>
        private readonly object readWriteLock = new object();
        private AsyncJobList asyncJobList;
        private List<int> deviceList;

        /// <summary>
        /// Worker thread running PHsUpdateThread; created in InitializeConfiguration and joined in
        /// ExitCommunication.
        /// </summary>
        private Thread baseThread;

        private List<Item> itemList;

        protected Logger logger;
        /// <summary>
        /// Worker-only staging list: queued jobs are moved here under the queue's SyncRoot so they
        /// run while the lock is released.
        /// </summary>
        private AsyncJobList helpJobList;
        //Add diagnostic service variables
        public System.Diagnostics.Stopwatch durationTracker = new Stopwatch();

        /// <summary>
        /// the base constructor of the protocol (different from source version)
        /// </summary>
        /// <param name="logger">logging system</param>
        protected ProtocolBaseV2(Logger logger)
        {
            this.logger = logger;
            // Overrun threshold for the first warning; the worker takes a copy once at start, so
            // later changes have no effect on a running thread.
            UpdateTimeOverrunCounter = DriverConstants.UPDATETIME_OVERRUN_COUNTER;
            MinThreadSleepTime = 2;

            itemList = new List<Item>();
            asyncJobList = new AsyncJobList();
            helpJobList = new AsyncJobList();
            deviceList = new List<int>();
            // Default cycle length in milliseconds; the simple protocols lower it to the fastest
            // group rate.
            BaseUpdateRate = 1000;
            // Set before the worker starts, because the worker loop exits as soon as this is
            // false.
            ThreadAlive = true;
        }

        /// <summary>
        /// Is set to big endian if needed (true)
        /// </summary>
        public bool MotorolaByteOrder { get; protected set; }

        /// <summary>
        /// Gets the item list. 
        /// </summary>
        /// <value>The item list.</value>
        protected ReadOnlyCollection<Item> ItemList
        {
            // Read-only wrapper over the live list, so items added later show up in it and callers
            // cannot change the list through it.
            get { return itemList.AsReadOnly(); }
        }

        /// <summary>
        /// </summary>
        public int UpdateTimeOverrunCounter { get; protected set; }

        /// <summary>
        /// Define the Wait time of the driver thread.
        /// </summary>
        public int MinThreadSleepTime { get; protected set; }

        /// <summary>
        /// gets tje number of the protocols in the driver
        /// </summary>
        public int LineIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [skip all cyclic read jobs].
        /// </summary>
        /// <value><c>true</c> if [skip all cyclic read jobs]; otherwise, <c>false</c>.</value>
        public bool SkipAllCyclicReadJobs { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether communication started
        /// </summary>
        /// <value></value>
        protected bool CommunicationStarted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [skip cyclic struct read jobs].
        /// </summary>
        /// <value><c>true</c> if [skip cyclic struct read jobs]; otherwise, <c>false</c>.</value>
        public bool SkipCyclicStructReadJobs { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [initialization of protocol succeeded]
        /// </summary>
        /// <value>
        ///     <c>true</c> if [initialization succeeded]; otherwise, <c>false</c>.
        /// </value>
        public bool InitializationSucceeded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [skip cyclic single read jobs].
        /// </summary>
        /// <value><c>true</c> if [skip cyclic single read jobs]; otherwise, <c>false</c>.</value>
        public bool SkipCyclicSingleReadJobs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [read structs branches].
        /// </summary>
        /// <value><c>true</c> if [read struct branches]; otherwise, <c>false</c>.</value>
        public bool CanReadStructBranches { get; set; }

        /// <summary>
        /// Gets or sets base  the update rate.
        /// </summary>
        /// <value>The base update rate.</value>
        protected int BaseUpdateRate { get; set; }

        /// <summary>
        /// Gets a value indicating whether [thread alive].
        /// </summary>
        /// <value><c>true</c> if [thread alive]; otherwise, <c>false</c>.</value>
        protected bool ThreadAlive { get; private set; }

        #region Base Thread

        /// <summary>
        /// Worker loop: runs cyclic reads and queued jobs once per BaseUpdateRate until ThreadAlive
        /// is cleared, and only while communication is started. Each step logs and swallows its own
        /// exceptions so the loop keeps running.
        /// </summary>
        private void PHsUpdateThread()
        {
            var calcSleepTime = 0;

            var timeOverrunCounterEnabled = true;

            // static counter for exceeded updates
            var timeOverrunCounter = UpdateTimeOverrunCounter;

            while (ThreadAlive)
            {
                // TickCount wraps after about 24.9 days. The subtraction below still gives the
                // right elapsed time across a wrap, because int arithmetic wraps the same way.
                var startTime = Environment.TickCount;
                try
                {
                    if (CommunicationStarted)
                    {
                        if (!SkipAllCyclicReadJobs)
                            OnCyclicUpdate(startTime);

                        try
                        {
                            // The copy must finish before the run, so jobs queued while one is
                            // executing wait for the next cycle.
                            CopyAsyncJobs();
                            ExecuteAsyncJobs();
                        }
                        catch (Exception exception)
                        {
                            logger.LogMessage(EventCategory.Exception, "Driver.Global.HandleAsynJobs", exception.Message);
                        }
                    }

                    try
                    {
                        calcSleepTime = Environment.TickCount - startTime;
                        // Checked again after the work so shutdown does not wait out a full sleep.
                        if (!ThreadAlive)
                            break;
                        if (calcSleepTime < BaseUpdateRate)
                        {
                            timeOverrunCounter = DriverConstants.UPDATETIME_OVERRUN_COUNTER;

                            // Sleeps for the rest of the cycle, at least 2 ms. Example: rate 1000,
                            // work 300 ms, sleep 700; work 999 ms, sleep 2.
                            Thread.Sleep(BaseUpdateRate - calcSleepTime <= DriverConstants.MIN_THREAD_SLEEPTIME ? DriverConstants.MIN_THREAD_SLEEPTIME : BaseUpdateRate - calcSleepTime);
                        }
                        else
                        {
                            // Overrun: only a short yield, so the next cycle starts almost at
                            // once.
                            Thread.Sleep(DriverConstants.MIN_THREAD_SLEEPTIME);

                            timeOverrunCounter--;

                            // The overrun message is logged once for the life of the thread; it
                            // needs about 11 overrun cycles in a row, and after that timeOverrunCounterEnabled
                            // stays false.
                            if (timeOverrunCounterEnabled && timeOverrunCounter < 0)
                            {
                                timeOverrunCounterEnabled = false;
                                timeOverrunCounter = DriverConstants.UPDATETIME_OVERRUN_COUNTER;
                                // The logged value is how many milliseconds the cycle ran past
                                // BaseUpdateRate.
                                logger.LogMessage(EventCategory.Information, "Driver.Global.UpdateTimeOverrun", calcSleepTime - BaseUpdateRate);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        logger.LogMessage(EventCategory.Exception, "Driver.Global.UpdateThreadTimeHandlingEX", exception.Message);
                    }
                }
                catch (Exception exception)
                {
                    logger.LogMessage(EventCategory.ProgramError, "Driver.Global.ThreadCommElements", exception.Message);
                }
            }
        }

        private void CopyAsyncJobs()
        {
            try
            {
                // Producers add under SyncRoot too, so none are lost between the copy and the
                // Clear.
                lock (asyncJobList.SyncRoot)
                {
                    foreach (ReadWriteBaseJob asyncJob in asyncJobList)
                    {
                        helpJobList.Add(asyncJob);
                    }
                    asyncJobList.Clear();
                }
            }
            catch (Exception exception)
            {
                logger.LogMessage(EventCategory.Exception, "Driver.Global.ThreadCopyAsyncJobs", exception.Message);
            }
        }

        /// <summary>
        /// Runs staged jobs in arrival order and takes the read/write lock for each job, not for
        /// the whole batch, so sync reads and writes can get in between.
        /// </summary>
        private void ExecuteAsyncJobs()
        {
            foreach (ReadWriteBaseJob readJob in helpJobList)
            {
                if (!ThreadAlive)
                    return;
                try
                {
                    ReadWriteLockEnter();

                    if (readJob is ReadJob)
                        InternalReadItem(readJob.Item, readJob.ArrayIndex, readJob.TransactionID);
                    else
                    {
                        // Every job that is not a ReadJob is taken to be a WriteJob; any other
                        // subclass makes this cast throw, and the exception is logged.
                        var writeJob = (WriteJob)readJob;
                        InternalWriteItem(writeJob.Item, readJob.ArrayIndex, writeJob.Bit, writeJob.TransactionID, writeJob.Value);
                    }
                }
                catch (Exception exception)
                {
                    logger.LogMessage(EventCategory.Exception, "Driver.Global.ThreadAsyncJobs", exception.Message);
                }
                finally // exit lock also when an exception occures
                {
                    ReadWriteLockExit();
                    // Yields the rest of the time slice so threads waiting on the lock get a
                    // chance before the next job.
                    Thread.Sleep(0);
                }
            }
            helpJobList.Clear();
        }

        /// <summary>
        /// cyclic update of the protocols (needs to be overwritten)
        /// </summary>
        /// <param name="cycleStartTime"></param>
        protected abstract void OnCyclicUpdate(int cycleStartTime);

        /// <summary>
        /// Asynchronous read request of an item (synchronous pendant is <see cref="ReadItem"/>)
        /// </summary>
        /// <param name="item">the item to read</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="transactionId">id of that command to match asynch events</param>
        protected virtual bool InternalReadItem(Item item, int arrayIndex, int transactionId)
        {
            try
            {
                var result = new ItemResultQ();
                // The derived protocol fills result; returning false means nothing is reported for
                // this request.
                if (OnReadItemAsync(item, arrayIndex, result))
                {
                    item.UpdateStatistics(ReadWriteType.Read, result.Quality.Data, result.ItemValue);

                    var readResult = new AsyncReadResultEventArgs();
                    readResult.Item = item;
                    readResult.Quality = result.Quality;
                    readResult.Value = result.ItemValue;
                    readResult.Timestamp = result.Timestamp;
                    readResult.TransactionId = transactionId;
                    OnAsyncReadResult(readResult);
                }
            }
            catch
            {
                logger.LogMessage(EventCategory.Exception, "Driver.Global.InternalReadItemEX", item.Address);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asynchronous write request of an item (synchronous pendant is <see cref="WriteItem"/>)
        /// </summary>
        /// <param name="item">the item to write</param>
        /// <param name="itemValue">value to write</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="transactionId">id of that command to match asynch events</param>
        protected virtual bool InternalWriteItem(Item item, int arrayIndex, int bit, int transactionId, object itemValue)
        {
            try
            {
                var qualityData = OnWriteItemAsync(item, itemValue, arrayIndex, bit);
                var writeResult = new AsyncWriteResultEventArgs();
                writeResult.Item = item;
                writeResult.Quality = qualityData;
                writeResult.TransactionId = transactionId;

                OnAsyncWriteResult(writeResult);
            }
            catch
            {
                logger.LogMessage(EventCategory.Exception, "Driver.Global.InternalWriteItemEX", item.Address);
                return false;
            }
            return true;
        }

        #endregion

        #region Configuration Methods

        /// <summary>
        /// placeholder for communication driver initialization
        /// </summary>
        /// <param name="serverItems">list of items to be used</param>
        protected virtual void OnAddItemList(Item[] serverItems)
        {
        }

        #endregion

        #region Locking methods ..

        /// <summary>
        /// there needs to be a lock for multithreading
        /// </summary>
        protected void ReadWriteLockEnter()
        {
            // Every Enter must be paired with ReadWriteLockExit in a finally block, or the worker
            // and all sync calls block from then on.
            Monitor.Enter(readWriteLock);
        }

        /// <summary>
        /// unlock data
        /// </summary>
        protected void ReadWriteLockExit()
        {
            Monitor.Exit(readWriteLock);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// invert byteorder (2and)
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static byte[] ChangeByteOrder(byte[] source)
        {
            byte[] result = null;

            var blocklength = source.Length;
            if (blocklength > 1)
            {
                result = new byte[blocklength];
                for (var i = 0; i < blocklength; i++)
                    result[blocklength - i - 1] = source[i];
            }
            return result;
        }


        /// <summary>
        /// Changes the byte order in case of motorola systems for strings.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        public static void ChangeByteOrder(ref byte[] data, int offset, int length)
        {
            if (length < 16)
                return;
            var iArrayLength = length/8;
            for (var i = 0; i < (iArrayLength / 2); i++)
            {
                var index = iArrayLength - i - 1 + offset;
                var tmp = data[index];
                data[index] = data[i + offset];
                data[i + offset] = tmp;
            }
        }


        /// <summary>
        /// Convert shared memory to the item value (is not used in first generation protocols..)
        /// </summary>
        /// <param name="opcType">Type of the item.</param>
        /// <param name="itemInfo">The item info.</param>
        /// <param name="data">The data.</param>
        /// <param name="dataOffset">The data offset.</param>
        /// <returns></returns>
        protected virtual object InternalByteblockToValue(OPCDataTypes opcType, IItemInfo itemInfo, byte[] data,
            int dataOffset)
        {
            object retVal;
            switch (opcType)
            {
                case OPCDataTypes.SByte:
                    retVal = (sbyte) data[dataOffset];
                    break;
                case OPCDataTypes.Byte:
                    retVal = data[dataOffset];
                    break;
                case OPCDataTypes.Int16:
                    retVal = BitConverter.ToInt16(data, dataOffset);
                    break;
                case OPCDataTypes.UInt16:
                    retVal = BitConverter.ToUInt16(data, dataOffset);
                    break;
                case OPCDataTypes.Int32:
                case OPCDataTypes.Int:
                    retVal = BitConverter.ToInt32(data, dataOffset);
                    break;
                case OPCDataTypes.UInt32:
                case OPCDataTypes.UInt:
                    retVal = BitConverter.ToUInt32(data, dataOffset);
                    break;
                case OPCDataTypes.Float:
                    retVal = BitConverter.ToSingle(data, dataOffset);
                    break;
                case OPCDataTypes.Double:
                    retVal = BitConverter.ToDouble(data, dataOffset);
                    break;
                case OPCDataTypes.Boolean:
                    // BitNumber -1 means the whole byte is the boolean, and any nonzero value
                    // counts as true.
                    if (itemInfo.BitNumber == -1)
                    {
                        retVal = data[dataOffset] != 0;
                    }
                    else
                    {
                        // BitNumber must be 0..7; example: bit 3 gives mask 0x08.
                        var mask = (byte) (1 << itemInfo.BitNumber);
                        retVal = (data[dataOffset] & mask) == mask;
                    }
                    break;
                case OPCDataTypes.String:
                    // Reads StringLength bytes with the system ANSI code page and cuts at the
                    // first NUL.
                    var strVal = Encoding.Default.GetString(data, dataOffset, itemInfo.StringLength);
                    var strTruncatePos = strVal.IndexOf('\0');
                    retVal = strTruncatePos >= 0 ? strVal.Substring(0, strTruncatePos) : strVal;
                    break;
                case OPCDataTypes.DateTime:
                    // The value is taken as unsigned seconds since 1970-01-01, and the result has
                    // Kind Unspecified. Example: 86400 gives 1970-01-02.
                    var dtOrigin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
                    retVal = dtOrigin.AddSeconds(BitConverter.ToUInt32(data, dataOffset));
                    break;
                default:
                    return null;
            }
            return retVal;
        }

        /// <summary>
        /// Convert shared memory to the item value
        /// </summary>
        /// <param name="item">Item for getting DataType</param>
        /// <param name="data">The Data</param>
        /// <param name="itemDataOffset">Offset where the item will start</param>
        /// <returns>The Value of the Item</returns>
        public object ByteblockToValue(Item item, byte[] data, int itemDataOffset)
        {
            object returnValue = null;

            if (data == null)
                return null;
            try
            {
                var itemInfo = item.ItemInfo;
                // ArraySize -1 means a scalar; otherwise the elements are decoded one after
                // another, ElementSize bits apart.
                if (itemInfo.ArraySize != -1)
                {
                    var arrayList = new ArrayList();
                    object valueItem = null;
                    for (var i = 0; i < itemInfo.ArraySize; i++)
                    {
                        // ElementSize is in bits. Example: base 10, ElementSize 16, i=3 gives
                        // offset 16.
                        var dataOffset = itemDataOffset + i*itemInfo.ElementSize/8;

                        // typeconverting
                        valueItem = InternalByteblockToValue(item.OPCType & ~OPCDataTypes.Array, itemInfo, data, dataOffset);
                        // If the element converter returns a whole array, it is taken as the
                        // complete value and the loop stops.
                        if (valueItem is Array)
                        {
                            returnValue = valueItem;
                            break;
                        }
                        arrayList.Add(valueItem);
                    }
                    if (arrayList.Count > 0)
                        returnValue = arrayList.ToArray(valueItem.GetType());
                }
                else
                {
                    // typeconverting
                    returnValue = InternalByteblockToValue(item.OPCType & ~OPCDataTypes.Array, itemInfo, data,
                        itemDataOffset);
                }
            }
            catch (TypeLoadException)
            {
                logger.LogMessage(EventCategory.Exception, "Driver.Typeconversion.Error", item.Address);
                return null;
            }
            return returnValue;
        }

        /// <summary>
        /// Converts a datatype to a byteblock
        /// </summary>
        /// <param name="opcType">Datatype of the Item</param>
        /// <param name="itemValue">Value of the Item</param>
        /// <param name="bit">Position which needs to be set</param>
        /// <param name="previousByte">Byte for calculation with the bit</param>
        protected virtual byte[] InternalValueToByteblock(OPCDataTypes opcType, IItemInfo itemInfo, object itemValue,
            int bit, byte previousByte)
        {
            byte[] dataBlock = null;
            switch (opcType)
            {
                case OPCDataTypes.SByte:
                    dataBlock = new byte[1];
                    dataBlock[0] = (byte) (sbyte) itemValue;
                    break;
                case OPCDataTypes.Byte:
                    dataBlock = new byte[1];
                    dataBlock[0] = (byte) itemValue;
                    break;
                case OPCDataTypes.Int16:
                    dataBlock = BitConverter.GetBytes((short) itemValue);
                    break;
                case OPCDataTypes.UInt16:
                    dataBlock = BitConverter.GetBytes((ushort) itemValue);
                    break;
                case OPCDataTypes.Int32:
                case OPCDataTypes.Int:
                    dataBlock = BitConverter.GetBytes((int) itemValue);
                    break;
                case OPCDataTypes.UInt32:
                case OPCDataTypes.UInt:
                    dataBlock = BitConverter.GetBytes((uint) itemValue);
                    break;
                case OPCDataTypes.Float:
                    dataBlock = BitConverter.GetBytes((float) itemValue);
                    break;
                case OPCDataTypes.Double:
                    dataBlock = BitConverter.GetBytes((double) itemValue);
                    break;
                case OPCDataTypes.Boolean:
                    if (itemInfo.BitNumber == -1)
                    {
                        // A whole-byte boolean is written as 0xFF or 0x00.
                        return ((bool) itemValue) ? new byte[] {0xff} : new byte[] {0x00};
                    }
                    // Read-modify-write: previousByte keeps the other seven bits. Example: prev
                    // 0x05, set bit 1, gives 0x07.
                    var mask = (byte) (1 << itemInfo.BitNumber);
                    if ((bool) itemValue)
                        mask = (byte) (previousByte | mask);
                    else
                        mask = (byte) (previousByte & ~mask);

                    return new[] {mask};
                case OPCDataTypes.String:
                    // Encodes as ASCII, while decoding uses Encoding.Default, so non-ASCII
                    // characters do not survive a round trip.
                    dataBlock = Encoding.ASCII.GetBytes((string) itemValue);
                    break;
                default:
                    logger.LogMessage(EventCategory.Exception, "Driver.Typeconversion.Error", itemInfo.VarName);
                    return null;
            }
            return dataBlock;
        }

        /// <summary>
        /// Converts a value to a byteblock
        /// </summary>
        /// <param name="item">Item for getting DataType</param>
        /// <param name="itemValue">The Value</param>
        /// <param name="arrayIndex">-1 if no array, otherwise array index</param>
        /// <param name="bit">The Bit which should be changed (-1 if not applicable)</param>
        /// <returns></returns>
        public byte[] ValueToByteblock(Item item, object itemValue, int arrayIndex, int bit)
        {
            var itemArray = itemValue as Array;

            var itemInfo = item.ItemInfo;

            if (itemArray != null)
            {
                // A selected element is encoded on its own; otherwise the whole array is encoded
                // below.
                if (arrayIndex > -1)
                    return InternalValueToByteblock(item.OPCType & ~OPCDataTypes.Array, itemInfo, itemArray.GetValue(arrayIndex), bit, 0);
                // typeconverting for  whole array
                if (itemInfo.ArraySize < 0)
                    return null;

                // Size in bytes. Example: ElementSize 32, ArraySize 5 gives 20 bytes.
                var dataBlock = new byte[(itemInfo.ElementSize/8)*itemInfo.ArraySize];

                var decOffset = 0;
                for (var i = 0; i < itemInfo.ArraySize; i++)
                {
                    // typeconverting
                    InternalValueToByteblock(item.OPCType & ~OPCDataTypes.Array, itemInfo, itemArray.GetValue(i), 0,
                        dataBlock[decOffset/8])
                        .CopyTo(dataBlock, decOffset/8);
                    decOffset += itemInfo.ElementSize;
                }

                return dataBlock;
            }

            // typeconverting
            return InternalValueToByteblock(item.OPCType & ~OPCDataTypes.Array, itemInfo, itemValue, bit, 0);
        }

        #endregion

        #region IProtocol Member

        /// <summary>
        /// Initializes the configuration of the communication driver
        /// </summary>
        /// <param name="driverConfiguration">driver/protocol configuration passed by ChannelServer</param>
        /// <returns></returns>
        public bool InitializeConfiguration(string driverConfiguration)
        {
            bool result;
            try
            {
                // A null XmlResolver stops the reader from resolving external entities or DTDs.
                XmlReader protocolConfiguration = new XmlTextReader(new StringReader(driverConfiguration)) { XmlResolver = null };

                result = OnInitializeConfiguration(protocolConfiguration);
            }
            catch (Exception ex)
            {
                logger.LogMessage(EventCategory.Error, "Driver.Global.PutConfigProt", LineIndex, ex.Message);
                result = false;
            }

            try
            {
                // Calling this a second time starts a second worker thread on the same job lists.
                baseThread = new Thread(PHsUpdateThread);
                baseThread.Start();
            }
            catch (Exception exc2)
            {
                InitializationSucceeded = false;
                logger.LogMessage(EventCategory.Error, "Driver.Global.StartThreadEX", exc2.Message, LineIndex);
            }

            return result;
        }

        /// <summary>
        /// Initializes the communication
        /// </summary>
        public void InitializeCommunication()
        {
            try
            {
                // Initialization that already succeeded is not repeated; a failed one can be
                // retried by calling again.
                if (!InitializationSucceeded)
                {
                    InitializationSucceeded = OnInitializeCommunication();
                }
            }
            catch (Exception exc3)
            {
                InitializationSucceeded = false;
                logger.LogMessage(EventCategory.Exception, "Driver.Global.OnInitComEX", exc3.Message, LineIndex);
            }
        }

        /// <summary>
        /// Called when the item list is sent from the server
        /// </summary>
        /// <param name="serverItems">the item list</param>
        public void AddItemList(Item[] serverItems)
        {
            foreach (var item in serverItems)
            {
                itemList.Add(item);

                if (!deviceList.Contains(item.ItemInfo.Line))
                {
                    deviceList.Add(item.ItemInfo.Line);
                }
            }
            OnAddItemList(serverItems);
        }

        /// <summary>
        /// Starts the communication.
        /// </summary>
        /// <returns></returns>
        public bool StartCommunication()
        {
            if (InitializationSucceeded)
            {
                // If initialization failed, CommunicationStarted keeps its previous value and that
                // value is returned.
                CommunicationStarted = OnStartCommunication();
            }
            return CommunicationStarted;
        }

        /// <summary>
        /// called when communication shall stop
        /// </summary>
        public void StopCommunication()
        {
            lock (this)
            {
                CommunicationStarted = false;
            }
            OnStopCommunication();
        }

        /// <summary>
        /// called when protocol shut down
        /// </summary>
        public void ExitCommunication()
        {
            // The worker only sees this at its checkpoints, so Join can wait for the current
            // device call and up to one sleep of BaseUpdateRate.
            ThreadAlive = false;

            // Wait for thread to end.
            if (baseThread != null)
                baseThread.Join();

            OnExitCommunication();
        }

        /// <summary>
        /// Asynchron read method
        /// </summary>
        /// <param name="item">the item to read</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="transactionId">id of that command to match asynch events</param>
        public void ReadItemRequest(Item item, int arrayIndex, int transactionId)
        {
            var newReadJob = new ReadJob(item, arrayIndex, transactionId);
            // Jobs are queued without a check and only run while communication is started.
            asyncJobList.Add(newReadJob);
        }

        /// <summary>
        /// Asynchron write method
        /// </summary>
        /// <param name="item">the item to write</param>
        /// <param name="value">value to write</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="bit">bit to write, -1 otherwise</param>
        /// <param name="transactionId">id of that command to match asynch events</param>
        public void WriteItemRequest(Item item, object value, int arrayIndex, int bit, int transactionId)
        {
            var newWriteJob = new WriteJob(item, arrayIndex, bit, value, transactionId);
            asyncJobList.Add(newWriteJob);
        }

        /// <summary>
        /// to cancel read/write, not supported in this protocol generation
        /// </summary>
        /// <param name="transactionId">id of the item which shall not be processed anymore</param>
        /// <returns></returns>
        public bool CancelRequest(int transactionId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Synchronous read method
        /// </summary>
        /// <param name="item">the item to read</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="itemResult">handle to item information and values</param>
        /// <returns></returns>
        public OPCQuality ReadItem(Item item, int arrayIndex, ItemResult itemResult)
        {
            var qualityData = new OPCQuality((uint) OPCQualities.Nonspecific);
            try
            {
                ReadWriteLockEnter();
                qualityData = OnReadItemSync(item, arrayIndex, itemResult);
                item.UpdateStatistics(ReadWriteType.Read, qualityData.Data, itemResult.ItemValue);
            }
            catch (Exception ex)
            {
                logger.LogMessage(EventCategory.Exception, "Driver.Global.ReadItemEX", ex.Message, item.Address);
            }
            finally
            {
                ReadWriteLockExit();
            }

            return qualityData;
        }

        /// <summary>
        /// Synchronous write method
        /// </summary>
        /// <param name="item">the item to write</param>
        /// <param name="value">value to write</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="bit">bit to write, -1 otherwise</param>
        /// <returns> quality of the write action</returns>
        public OPCQuality WriteItem(Item item, object value, int arrayIndex, int bit)
        {
            var qualityData = new OPCQuality((uint) OPCQualities.Nonspecific);

            try
            {
                ReadWriteLockEnter();
                qualityData = OnWriteItemSync(item, value, arrayIndex, bit);
                item.UpdateStatistics(ReadWriteType.Write, qualityData.Data, value);
            }
            catch (Exception ex)
            {
                logger.LogMessage(EventCategory.Exception, "Driver.Global.WriteItemEX", ex.Message, item.Address);
            }
            finally
            {
                ReadWriteLockExit();
            }

            return qualityData;
        }

        /// <summary>
        /// Abstract methods for plugin layer
        /// </summary>
        /// <param name="driverConfiguration"></param>
        protected abstract bool OnInitializeConfiguration(XmlReader driverConfiguration);


        // End of implementation of IProtocol Interface

        /// <summary>
        /// Called when the server wants to initialize communication
        /// </summary>
        protected abstract bool OnInitializeCommunication();

        /// <summary>
        /// Called when the server sends a start signal for communication, when server OR DRIVER was loaded and communication should start 
        /// </summary>
        protected abstract bool OnStartCommunication();

        /// <summary>
        /// Called when the server sends a stop signal for communication
        /// </summary>
        /// <returns></returns>
        protected abstract void OnStopCommunication();

        /// <summary>
        /// Called when the server exits the communication driver
        /// </summary>
        protected abstract void OnExitCommunication();

        /// <summary>
        /// Synchronous read method
        /// </summary>
        /// <param name="item">the item to read</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="itemResult">handle to item information and values</param>
        /// <returns></returns>
        protected abstract OPCQuality OnReadItemSync(Item item, int arrayIndex, ItemResult itemResult);

        /// <summary>
        /// Asynchronous read method
        /// </summary>
        /// <param name="item">the item to read</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="itemResult">handle to item information and values</param>
        protected abstract bool OnReadItemAsync(Item item, int arrayIndex, ItemResultQ itemResult);

        /// <summary>
        /// Synchronous write method
        /// </summary>
        /// <param name="item">the item to write</param>
        /// <param name="itemValue">value to write</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="bit">bit to write, -1 otherwise</param>
        /// <returns> quality of the write action</returns>
        protected abstract OPCQuality OnWriteItemSync(Item item, object itemValue, int arrayIndex, int bit);

        /// <summary>
        /// Asynchronous write method
        /// </summary>
        /// <param name="item">the item to write</param>
        /// <param name="itemValue">value to write</param>
        /// <param name="arrayIndex">index into arraydatatype, -1 otherwise</param>
        /// <param name="bit">bit to write, -1 otherwise</param>
        protected abstract OPCQuality OnWriteItemAsync(Item item, object itemValue, int arrayIndex, int bit);

        #endregion

        /// <summary>
        /// add read/write requests into a list
        /// </summary>
        /// <param name="newJob"></param>
        internal void AddAsyncJobList(ReadWriteBaseJob newJob)
        {
            asyncJobList.Add(newJob);
        }

        /// <summary>
        /// Occurs when a asynchronous read request result was received from protocol
        /// </summary>
        public event EventHandler<AsyncReadResultEventArgs> AsyncReadResult;

        /// <summary>
        /// Occurs when a asynchronous write request result was received from protocol
        /// </summary>
        public event EventHandler<AsyncWriteResultEventArgs> AsyncWriteResult;

        /// <summary>
        /// Occurs when a cyclic read result was received from protocol
        /// </summary>
        public event EventHandler<ChangeDataResultEventArgs> CyclicReadResult;

        /// <summary>
        /// Triggers all diagnostic string values of the struct.
        /// <param name="structureItem">The struct item</param>
        /// <param name="values">All Values of the Struct (just a sub range will be updated)</param>
        /// <param name="index">The index to start the updates</param>
        /// <param name="quality">The opc Quality</param>
        /// </summary>
        public void SetStructDiagnosticValues(Structure structureItem, Object[] values, ref int index, OPCQuality quality)
        {
            structureItem.UpdateStatistics(ReadWriteType.Read, quality.Data, null);
        }

        /// <summary>
        /// Triggers all diagnostic string values of the struct.
        /// <param name="structureItem">The struct item</param>
        /// <param name="values">All Values of the Struct (just a sub range will be updated)</param>
        /// <param name="index">The index to start the updates</param>
        /// <param name="quality">The opc Quality</param>
        /// <param name="duration"> The duration in milliseconds </param>
        /// </summary>
        public void SetStructDiagnosticValues(Structure structureItem, Object[] values, ref int index, OPCQuality quality, long duration)
        {
            structureItem.UpdateStatistics(ReadWriteType.Read, quality.Data, null, duration);
        }

        #region IRegisterAddressChange Interface

        /// <summary>
        /// Called when an item address changed
        /// </summary>
        /// <param name="item">the item which address changed</param>
        /// <param name="previousAddress">the "old" address of the item</param>
        public void AddressChanged(Item item, string previousAddress)
        {
            OnAddressChanged(item, previousAddress);
        }

        /// <summary>
        /// Abstract method for the "real" implementation of the address change in the protocol
        /// </summary>
        /// <param name="item">the item which address changed</param>
        /// <param name="previousAddress">the "old" address of the item</param>
        protected abstract void OnAddressChanged(Item item, string previousAddress);

        #endregion

        #region Event Invokes

        /// <summary>
        /// Event of a read answer
        /// </summary>
        protected virtual void OnAsyncReadResult(AsyncReadResultEventArgs readResult)
        {
            //invoke syncronous
            AsyncReadResult?.Invoke(this, readResult);
        }

        /// <summary>
        /// Event of a write answer
        /// </summary>
        protected virtual void OnAsyncWriteResult(AsyncWriteResultEventArgs writeResult)
        {
            //invoke syncronous
            AsyncWriteResult?.Invoke(this, writeResult);
        }

        /// <summary>
        /// Cyclic read answer
        /// </summary>
        protected virtual void OnCyclicReadResult(ChangeDataResultEventArgs readResult)
        {
            //invoke syncronous
            CyclicReadResult?.Invoke(this, readResult);
        }

        #endregion
    }


    /// <summary>
    /// Simple base class for protocol implementations. <see cref="ProtocolBase" />
    /// </summary>
    public abstract class SimpleProtocol : ProtocolBase
    {
        //Managing groups for cyclic (non overlapped) reads
        private readonly Dictionary<int, SimpleGroup> simpleGroups = new Dictionary<int, SimpleGroup>();

        /// <summary>
        /// Secondly constructor (still used in source implementation)
        /// </summary>
        /// <param name="logger">logging system</param>
        public SimpleProtocol(Logger logger) : base(logger)
        {
        }

        /// <summary>
        /// Called when the item list is requested.
        /// </summary>
        /// <param name="serverItems">base class to build the simple protocol on</param>
        protected override void OnAddItemList(Item[] serverItems)
        {
            foreach (var item in serverItems)
            {
                if (!simpleGroups.ContainsKey(item.GroupUpdateRate))
                {
                    var newGroup = new SimpleGroup();
                    newGroup.Items = new List<Item>();
                    simpleGroups.Add(item.GroupUpdateRate, newGroup);
                }
                simpleGroups[item.GroupUpdateRate].Items.Add(item);
            }
        }

        /// <summary>
        /// Cyclic read of the items
        /// </summary>
        /// <param name="cycleStartTime"></param>
        protected override void OnCyclicUpdate(int cycleStartTime)
        {
            try
            {
                foreach (var groupRate in simpleGroups.Keys)
                {
                    if (!ThreadAlive)
                        return;

                    // BaseUpdateRate can only go down, to the fastest group's rate; removing fast
                    // items never raises it again.
                    if (groupRate < BaseUpdateRate)
                        BaseUpdateRate = groupRate;

                    var nextUpdate = simpleGroups[groupRate].LastUpdate + groupRate;

                    //Time to read...
                    if (cycleStartTime >= nextUpdate || cycleStartTime < simpleGroups[groupRate].LastUpdate)
                    {
                        //Preselected items in group
                        var items = simpleGroups[groupRate].Items;
                        if (items != null)
                        {
                            // The time is taken from the start of the cycle, so a group's period
                            // does not drift with read time.
                            simpleGroups[groupRate].LastUpdate = cycleStartTime;

                            try
                            {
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

        /// <summary>
        /// cyclic helper method for reading everything from the devices.
        /// </summary>
        /// <param name="items">all adresses</param>
        protected virtual void ReadItems(Item[] items)
        {
            // A read that throws reports OutOfService with an empty result for that item, because
            // quality and itemResult are reset when the read fails.
            var quality = new OPCQuality((uint) OPCQualities.OutOfService);
            var itemResult = new ItemResult();

            try
            {
                foreach (var item in items)
                {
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
                            ReadWriteLockEnter();
                            // Timing starts after the lock is taken, so the recorded duration does
                            // not include time spent waiting for the lock.
                            durationTracker.Start();
                            quality = OnReadItem(item, -1, itemResult);
                        }
                        catch (Exception exc2)
                        {
                            logger.LogMessage(EventCategory.Exception,
                                "Driver.Global.SimpleProtocolReadItemsOnReadEX", exc2.Message, item.Address);
                            quality = new OPCQuality((uint) OPCQualities.OutOfService);
                            itemResult = new ItemResult();
                        }
                    }
                    finally
                    {
                        ReadWriteLockExit();
                    }

                    //2.4 Send Read result for statistic values 082015
                    try
                    {
                        item.UpdateStatistics(ReadWriteType.Read, quality.Data, itemResult.ItemValue,
                            durationTracker.ElapsedMilliseconds);
                        durationTracker.Reset();

                        var changeDataArgs = new ChangeDataResultEventArgs();
                        changeDataArgs.Quality = quality;
                        changeDataArgs.Item = item;
                        changeDataArgs.Timestamp = itemResult.Timestamp;
                        changeDataArgs.Value = itemResult.ItemValue;
                        OnCyclicReadResult(changeDataArgs);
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
                LastUpdate = int.MinValue;
            }

            internal int LastUpdate { get; set; }

            internal List<Item> Items { get; set; }
        }
    }
}

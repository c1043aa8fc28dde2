namespace RaldeRen.Driver.Protocol
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using Driver;
    using Internal;

    /// <summary>
    /// Base class of all protocols.
    /// It implements the <see cref="IProtocol"/> interface. Also 
    /// encapsulates the communication thread and information of the configured
    /// <see cref="Item"/> list.
    /// </summary>
    public abstract class ProtocolBase : IProtocol, IRegisterAddressChange
    {
        public System.Diagnostics.Stopwatch durationTracker = new System.Diagnostics.Stopwatch();

        private AsyncJobList asyncJobList;
        private AsyncJobList helpJobList;

        /// <summary>
        /// List of all protocol instance indexes of attached devices.
        /// </summary>
        private List<int> deviceList;

        /// <summary>
        /// Protocol thread.
        /// </summary>
        private Thread baseThread;

        /// <summary>
        /// List of all configured items for this protocol instance.
        /// </summary>
        private List<Item> itemList;

        /// <summary>
        /// Logger for this protocol instance.
        /// </summary>
        protected Logger logger;

        /// <summary>
        /// Initializes an instance of the <see cref="ProtocolBase"/> class.
        /// </summary>
        /// <param name="logger">Logger instance of the protocol.</param>
        protected ProtocolBase(Logger logger)
        {
            this.logger = logger;
            this.UpdateTimeOverrunCounter = DriverConstants.UPDATETIME_OVERRUN_COUNTER;
            this.MinThreadSleepTime = 2;

            this.itemList = new List<Item>();
            this.asyncJobList = new AsyncJobList();
            this.helpJobList = new AsyncJobList();
            this.deviceList = new List<int>();

            this.BaseUpdateRate = 1000;
            this.ThreadAlive = true;
        }

        #region Abstract Methods

        protected abstract bool OnInitializeConfiguration(XmlReader driverConfiguration);

        protected abstract bool OnInitializeCommunication();

        protected abstract bool OnStartCommunication();

        protected abstract void OnStopCommunication();

        protected abstract void OnExitCommunication();

        /// <summary>
        /// Used to read the given item from PLC.
        /// </summary>
        /// <param name="item">Configured address in RaldeRen project.</param>
        /// <param name="arrayIndex">Array index of the configured itemID.</param>
        /// <param name="itemResult">Contains the read value and the timestamp.</param>
        /// <returns>The OPX quality of the method call.</returns>
        protected abstract OPCQuality OnReadItem(Item item, int arrayIndex, ItemResult itemResult);

        /// <summary>
        /// Used to write the given item into PLC.
        /// </summary>
        /// <param name="item">Configured address in RaldeRen project.</param>
        /// <param name="arrayIndex">Array index of the configured itemID.</param>
        /// <param name="bit">Bit index.</param>
        /// <param name="itemValue">The value to write.</param>
        /// <returns>The OPX quality of the method call.</returns>
        protected abstract OPCQuality OnWriteItem(Item item, object itemValue, int arrayIndex, int bit);

        /// <summary>
        /// Called cyclically within main communication loop. 
        /// </summary>
        /// <param name="cycleStartTime">Start time of the communication cycle.</param>
        protected abstract void OnCyclicUpdate(int cycleStartTime);

        protected abstract void OnAddressChanged(Item item, string previousAddress);

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the Plc uses the Motorola byte order.
        /// </summary>
        public bool MotorolaByteOrder { get; protected set; }

        /// <summary>
        /// Gets the number of skips allowed.
        /// </summary>
        public int UpdateTimeOverrunCounter { get; protected set; }

        /// <summary>
        /// Gets the minimum preferred time in msec that the comm thread will sleep
        /// during its update loop.
        /// </summary>
        public int MinThreadSleepTime { get; protected set; }

        /// <summary>
        /// Gets the list of all configured <see cref="Item"/> for this protocol instance.
        /// </summary>
        protected ReadOnlyCollection<Item> ItemList
        {
            get { return this.itemList.AsReadOnly(); }
        }

        /// <summary>
        /// Gets a value indicating whether communication has been started or not.
        /// </summary>
        protected bool CommunicationStarted { get; set; }

        /// <summary>
        /// Gets or sets the base update rate. Is the update cycle which should be kept
        /// within this protocol instance.
        /// </summary>
        protected int BaseUpdateRate { get; set; }

        /// <summary>
        /// Gets a value indicating whether the protocol thread works or not.
        /// </summary>
        protected bool ThreadAlive { get; private set; }

        /// <summary>
        /// Gets or sets the index of this <see cref="ProtocolBase"/> within the driver dll.
        /// </summary>
        public int LineIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the protocol should skip all cyclic read jobs.
        /// Only the implicit asnynchronous jobs are executed.
        /// </summary>
        public bool SkipAllCyclicReadJobs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the protocol should not execute
        /// cyclic struct read jobs.
        /// </summary>
        public bool SkipCyclicStructReadJobs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the protocol should not execute
        /// cyclic single read jobs.
        /// </summary>
        public bool SkipCyclicSingleReadJobs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the protocol should use the structure
        /// branches as single items.
        /// </summary>
        public bool CanReadStructBranches { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the protocol driver is initialized or not.
        /// </summary>
        public bool InitializationSucceeded { get; set; }

        #endregion

        #region Protocol Main Thread
        /// <summary>
        /// Background loop of the protocol: runs cyclic updates and queued jobs only while
        /// communication is started, and keeps spinning at the base rate until ThreadAlive is
        /// cleared.
        /// </summary>
        private void PHsUpdateThread()
        {
            int calcSleepTime = 0;
            bool timeOverrunCounterEnabled = true;
            // The loop starts from UpdateTimeOverrunCounter but resets to a fixed 10 afterwards.
            int timeOverrunCounter = this.UpdateTimeOverrunCounter;

            while (this.ThreadAlive)
            {
                int startTime = System.Environment.TickCount;
                try
                {
                    if (this.CommunicationStarted)
                    {
                        if (!this.SkipAllCyclicReadJobs)
                        {
                            // Cyclic reads are skipped entirely when SkipAllCyclicReadJobs is set,
                            // while queued read and write requests still run.
                            this.OnCyclicUpdate(startTime);
                        }

                        try
                        {
                            // Jobs are moved to a private list first so that new requests can be
                            // queued while the moved ones run without holding the queue lock.
                            this.CopyAsyncJobs();
                            this.ExecuteAsyncJobs();
                        }
                        catch (Exception exception)
                        {
                            this.logger.LogMessage(EventCategory.Error, "Driver.Global.HandleAsynJobs", exception.Message);
                        }
                    }

                    try
                    {
                        calcSleepTime = System.Environment.TickCount - startTime;

                        // Checked after the cycle's work so that ExitCommunication, which joins
                        // this thread, is not held up by a full sleep.
                        if (!this.ThreadAlive)
                        {
                            break;
                        }

                        // Elapsed time comes from TickCount differences, which stay correct across
                        // its wrap-around as long as one cycle is shorter than about 24 days.
                        if (calcSleepTime < this.BaseUpdateRate)
                        {
                            // Any cycle that stays within the update rate resets the overrun
                            // budget to 10, so only consecutive overruns count towards the notice.
                            timeOverrunCounter = DriverConstants.UPDATETIME_OVERRUN_COUNTER;
                            // Sleeps for the rest of the cycle but never less than 2 ms, e.g. rate
                            // 1000 and 997 ms used gives 2 ms instead of 3.
                            Thread.Sleep(this.BaseUpdateRate - calcSleepTime <= DriverConstants.MIN_THREAD_SLEEPTIME ? DriverConstants.MIN_THREAD_SLEEPTIME : this.BaseUpdateRate - calcSleepTime);
                        }
                        else
                        {
                            // On overrun the thread still yields 2 ms so the loop never spins
                            // without pause.
                            Thread.Sleep(DriverConstants.MIN_THREAD_SLEEPTIME);

                            if (timeOverrunCounterEnabled)
                            {
                                timeOverrunCounter--;
                            }

                            // The overrun notice is logged only once for the thread's lifetime,
                            // after the budget goes below zero; from then on the counter is
                            // disabled.
                            if (timeOverrunCounterEnabled && timeOverrunCounter < 0)
                            {
                                timeOverrunCounterEnabled = false;
                                timeOverrunCounter = DriverConstants.UPDATETIME_OVERRUN_COUNTER;
                                logger.LogMessage(EventCategory.Notice, "Driver.Global.UpdateTimeOverrun", calcSleepTime - BaseUpdateRate);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        logger.LogMessage(EventCategory.Error, "Driver.Global.UpdateThreadTimeHandlingEX", exception.Message);
                    }
                }
                catch (Exception exception)
                {
                    logger.LogMessage(EventCategory.Critical, "Driver.Global.ThreadCommElements", exception.Message);
                }
            }
        }

        /// <summary>
        /// Moves all queued jobs under the queue's SyncRoot so no request added concurrently is
        /// lost between the copy and the Clear.
        /// </summary>
        private void CopyAsyncJobs()
        {
            try
            {
                lock (this.asyncJobList.SyncRoot)
                {
                    foreach (ReadWriteBaseJob job in this.asyncJobList)
                    {
                        this.helpJobList.Add(job);
                    }

                    this.asyncJobList.Clear();
                }
            }
            catch (Exception exception)
            {
                this.logger.LogMessage(EventCategory.Error, "Driver.Global.ThreadCopyAsyncJobs", exception.Message);
            }
        }

        /// <summary>
        /// Runs moved jobs in queue order, each under the read/write lock so they never overlap a
        /// synchronous ReadItem or WriteItem.
        /// </summary>
        private void ExecuteAsyncJobs()
        {
            foreach (ReadWriteBaseJob job in this.helpJobList)
            {
                // Stopping mid-list returns without clearing, so jobs left unprocessed stay in the
                // private list.
                if (!this.ThreadAlive)
                {
                    return;
                }

                try
                {
                    this.ReadWriteLockEnter();

                    if (job is ReadJob)
                    {
                        this.InternalReadItem(job.Item, job.ArrayIndex, job.TransactionID);
                    }
                    else
                    {
                        // Any job that is not a ReadJob is treated as a WriteJob; another job type
                        // would throw here and be logged.
                        WriteJob writeJob = (WriteJob)job;
                        this.InternalWriteItem(writeJob.Item, job.ArrayIndex, writeJob.Bit, job.TransactionID, writeJob.Value);
                    }

                    continue;
                }
                catch (Exception exception)
                {
                    this.logger.LogMessage(EventCategory.Error, "Driver.Global.ThreadAsyncJobs", exception.Message);
                }
                finally
                {
                    this.ReadWriteLockExit();
                    // Yields the time slice between jobs so a waiting synchronous caller can take
                    // the lock.
                    Thread.Sleep(0);
                }
            }

            this.helpJobList.Clear();
        }

        /// <summary>
        /// Reads one item, updates its statistics and raises AsyncReadResult with the caller's
        /// transaction id. Returns false and logs the address if anything throws, in which case no
        /// result event is raised.
        /// </summary>
        protected virtual bool InternalReadItem(Item item, int arrayIndex, int transactionId)
        {
            try
            {
                OPCQuality quality;
                ItemResult result = new ItemResult();
                quality = this.OnReadItem(item, arrayIndex, result);
                item.UpdateStatistics(ReadWriteType.Read, quality.Data, result.ItemValue);

                AsyncReadResultEventArgs readResult = new AsyncReadResultEventArgs();
                readResult.Item = item;
                readResult.Quality = quality;
                readResult.Value = result.ItemValue;
                readResult.Timestamp = result.Timestamp;
                readResult.TransactionId = transactionId;
                this.OnAsyncReadResult(readResult);
            }
            catch
            {
                this.logger.LogMessage(EventCategory.Error, "Driver.Global.InternalReadItemEX", item.Address);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one item and raises AsyncWriteResult with the transaction id; unlike the
        /// synchronous WriteItem, statistics are not updated here.
        /// </summary>
        protected virtual bool InternalWriteItem(Item item, int arrayIndex, int bit, int transactionId, object itemValue)
        {
            try
            {
                OPCQuality quality = this.OnWriteItem(item, itemValue, arrayIndex, bit);

                AsyncWriteResultEventArgs writeResult = new AsyncWriteResultEventArgs();
                writeResult.Item = item;
                writeResult.Quality = quality;
                writeResult.TransactionId = transactionId;
                this.OnAsyncWriteResult(writeResult);
            }
            catch
            {
                this.logger.LogMessage(EventCategory.Error, "Driver.Global.InternalWriteItemEX", item.Address);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called after all configured items were read from driver configuration.
        /// </summary>
        /// <param name="serverItems">Collection of all valid and configured items.</param>
        protected virtual void OnAddItemList(Item[] serverItems)
        {
        }
        #endregion

        private object readWriteLock = new object();

        /// <summary>
        /// Enter and Exit must always be paired; callers do it in try/finally so a throwing read or
        /// write cannot leave the lock held.
        /// </summary>
        protected void ReadWriteLockEnter()
        {
            System.Threading.Monitor.Enter(this.readWriteLock);
        }

        protected void ReadWriteLockExit()
        {
            System.Threading.Monitor.Exit(this.readWriteLock);
        }

        #region Bytblock convertion: public class methods
        /// <summary>
        /// Changing byte order of all bytes to be inverted.
        /// </summary>
        /// <param name="source">Pointer to array of bytes.</param>
        /// <returns>Converted array of bytes or NULL if source holds fewer than two bytes.</returns>
        public static byte[] ChangeByteOrder(byte[] source)
        {
            // Returns null, not a copy, for sources of zero or one byte.
            byte[] returnValue = null;
            int length = source.Length;

            if (length > 1)
            {
                returnValue = new byte[length];
                int i = 0;

                for (; i < length; i++)
                {
                    returnValue[length - i - 1] = source[i];
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Swaps the first length/8 bytes in place around their midpoint; length is in bits, so 32
        /// swaps the first 4 bytes. Below 16 bits (one byte) nothing is changed.
        /// </summary>
        public static void ChangeByteOrder(ref byte[] data, int offset, int length)
        {
            if (length < 16)
            {
                return;
            }

            // Number of bytes covered by the length in bits, e.g. 64 bits gives 8 bytes and 4
            // swaps.
            int hlp = length / 8;                      // bytes pro Datenblock

            for (int i = 0; i < hlp / 2; i++)
            {
                int src = hlp - i - 1 + offset;

                byte tmp = data[src];
                data[src] = data[i + offset];
                data[i + offset] = tmp;
            }
        }
        #endregion

        #region Bytblock convertion: protected virtual methods
        /// <summary>
        /// Converts the given received bytes from PLC to Windows datatype.
        /// </summary>
        /// <param name="opcType">OPC Datatype of the received data.</param>
        /// <param name="itemInfo">ItemInfo of the received data.</param>
        /// <param name="data">Received data in bytes.</param>
        /// <param name="dataOffset">Data offset.</param>
        /// <returns>The windows datatype value.</returns>
        protected virtual object InternalByteblockToValue(OPCDataTypes opcType, IItemInfo itemInfo, byte[] data, int dataOffset)
        {
            object returnValue;

            switch (opcType)
            {
                case OPCDataTypes.SByte:
                    returnValue = (sbyte)data[dataOffset];
                    break;

                case OPCDataTypes.Byte:
                    returnValue = data[dataOffset];
                    break;

                case OPCDataTypes.Short:
                    // BitConverter uses the machine byte order; the MotorolaByteOrder flag is not
                    // applied here.
                    returnValue = System.BitConverter.ToInt16(data, dataOffset);
                    break;

                case OPCDataTypes.UShort:
                    returnValue = System.BitConverter.ToUInt16(data, dataOffset);
                    break;

                case OPCDataTypes.Int:
                // BString and WString are read as their raw 32-bit value, not as text.
                case OPCDataTypes.BString:
                    returnValue = System.BitConverter.ToInt32(data, dataOffset);
                    break;

                case OPCDataTypes.UInt:
                case OPCDataTypes.WString:
                    returnValue = System.BitConverter.ToUInt32(data, dataOffset);
                    break;

                case OPCDataTypes.Float:
                    returnValue = System.BitConverter.ToSingle(data, dataOffset);
                    break;

                case OPCDataTypes.Double:
                    returnValue = System.BitConverter.ToDouble(data, dataOffset);
                    break;

                // A BitNumber of -1 means a whole-byte bool where any non-zero byte is true;
                // otherwise only the given bit of that byte is tested.
                case OPCDataTypes.Boolean:
                    if (itemInfo.BitNumber == -1)
                    {
                        returnValue = data[dataOffset] == 0 ? false : true;
                    }
                    else
                    {
                        byte hlp = (byte)(1 << itemInfo.BitNumber);
                        returnValue = (data[dataOffset] & hlp) == hlp;
                    }
                    break;

                // Reads exactly StringLength bytes with the system default code page and cuts the
                // result at the first NUL.
                case OPCDataTypes.String:
                    string s = System.Text.Encoding.Default.GetString(data, dataOffset, itemInfo.StringLength);
                    int pos = s.IndexOf('\0');
                    returnValue = pos < 0 ? s : s.Substring(0, pos);
                    break;

                case OPCDataTypes.Date:
                    // Unix Datum: Startet  am 1.1.1970 0:00:00 Uhr und dauert in 4-Byte Integer bis zum 19.1.2038 23:14:07
                    DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
                    // The raw value is unsigned seconds since 1970-01-01 with unspecified kind,
                    // e.g. 86400 gives 1970-01-02.
                    returnValue = startDate.AddSeconds(BitConverter.ToUInt32(data, dataOffset));
                    break;

                // Unhandled types give null instead of throwing.
                default:
                    return null;
            }

            return returnValue;
        }

        /// <summary>
        /// Converts the received bytes from PLC to a value fitting to RaldeRen.
        /// </summary>
        /// <param name="item">The <see cref="Item"/> configuration.</param>
        /// <param name="data">The bytes.</param>
        /// <param name="itemDataOffset">Offset.</param>
        /// <returns>Value of type fitting to RaldeRen.</returns>
        public object ByteblockToValue(Item item, byte[] data, int itemDataOffset)
        {
            object itemValue = null;
            if (data == null)
            {
                return null;
            }

            try
            {
                IItemInfo itemInfo = item.ItemInfo;
                // An ArraySize of -1 marks a scalar item; otherwise each element starts
                // ElementSize bits after the previous one.
                if (itemInfo.ArraySize != -1)
                {
                    ArrayList itemValues = new ArrayList();
                    object arrayValue = null;
                    for (int i = 0; i < itemInfo.ArraySize; i++)
                    {
                        // Offset in bytes of element i, e.g. 16-bit elements give offsets 0, 2, 4
                        // after itemDataOffset.
                        int iOffset = itemDataOffset + (i * itemInfo.ElementSize / 8);
                        arrayValue = this.InternalByteblockToValue(item.OPCType & ~OPCDataTypes.Array, itemInfo, data, iOffset);
                        // If the element converter returns a whole array, that array is taken as
                        // the value and the rest of the loop is skipped.
                        if ((arrayValue as Array) != null)
                        {
                            // "STRING" Array
                            itemValue = (Array)arrayValue; 
                            break;
                        }

                        itemValues.Add(arrayValue);
                    }

                    if (itemValues.Count > 0)
                    {
                        // The result array's element type is taken from the last converted
                        // element, so all elements must convert to the same type.
                        itemValue = itemValues.ToArray((arrayValue).GetType());
                    }
                }
                else
                {
                    itemValue = this.InternalByteblockToValue(item.OPCType & ~OPCDataTypes.Array, itemInfo, data, itemDataOffset);
                }
            }
            catch (System.TypeLoadException)
            {
                this.logger.LogMessage(EventCategory.Error, "Driver.Typeconversion.Error", item.Address);
                return null;
            }

            return itemValue;
        }
        #endregion

        #region Valueconvertion: protected methods
        /// <summary>
        /// Converts a Windows datatype value to a byte.
        /// </summary>
        /// <param name="opcType">OPC datatype of the given Windows value.</param>
        /// <param name="itemInfo">ItemInfo of given value.</param>
        /// <param name="itemValue">Value which will be converted to byte.</param>
        /// <param name="bit">Bit number of byte.</param>
        /// <param name="previousByte">Current byte in S7.</param>
        /// <returns>Converted byte array with length of 1 or NULL if an error occured.</returns>
        protected virtual byte[] InternalValueToByteblock(OPCDataTypes opcType, IItemInfo itemInfo, object itemValue, int bit, byte previousByte)
        {
            byte[] bytes = null;

            switch (opcType)
            {
                case OPCDataTypes.SByte:
                    bytes = new byte[1];
                    bytes[0] = (byte)(sbyte)itemValue;
                    break;

                case OPCDataTypes.Byte:
                    bytes = new byte[1];
                    bytes[0] = (byte)itemValue;
                    break;

                case OPCDataTypes.Short:
                    bytes = BitConverter.GetBytes((Int16)itemValue);
                    break;

                case OPCDataTypes.UShort:
                    bytes = BitConverter.GetBytes((UInt16)itemValue);
                    break;

                case OPCDataTypes.Int:
                case OPCDataTypes.BString:
                    bytes = BitConverter.GetBytes((Int32)itemValue);
                    break;

                case OPCDataTypes.UInt:
                case OPCDataTypes.WString:
                    bytes = BitConverter.GetBytes((UInt32)itemValue);
                    break;

                case OPCDataTypes.Float:
                    bytes = BitConverter.GetBytes((Single)itemValue);
                    break;

                case OPCDataTypes.Double:
                    bytes = BitConverter.GetBytes((Double)itemValue);
                    break;

                case OPCDataTypes.Boolean:
                    // A whole-byte bool writes 0xFF for true and 0 for false.
                    if (itemInfo.BitNumber == -1)
                    {
                        // bool data type
                        if ((bool)itemValue == true)
                        {
                            return new byte[1] { 0xFF };
                        }
                        return new byte[1] { 0 };
                    }

                    // bit part of a byte
                    byte hlp = (byte)(1 << itemInfo.BitNumber);
                    // A single bit is set or cleared inside previousByte so the other seven bits
                    // of that byte keep their current value.
                    if ((bool)itemValue)
                    {
                        hlp = (byte)(previousByte | hlp);
                    }
                    else
                    {
                        hlp = (byte)(previousByte & ~hlp);
                    }

                    return new byte[1] { hlp };

                case OPCDataTypes.String:
                    // Strings are written as ASCII without a terminator or padding, while reading
                    // uses the default code page.
                    bytes = Encoding.ASCII.GetBytes((string)itemValue);
                    break;
                default:
                    this.logger.LogMessage(EventCategory.Error, "Driver.Typeconversion.Error", itemInfo.VarName);
                    return null;
            }

            return bytes;
        }

        /// <summary>
        /// Converts a windows datatype to a corresponding plc datatype value.
        /// </summary>
        /// <param name="item">ItemInfo of given windows datatype value.</param>
        /// <param name="itemValue">Windows datatype value.</param>
        /// <param name="arrayIndex">Array from which the itemValue corresponds to.</param>
        /// <param name="bit">Bit number of a byte.</param>
        /// <returns>The converted byte array or NULL if an error happened.</returns>
        public byte[] ValueToByteblock(Item item, object itemValue, int arrayIndex, int bit)
        {
            Array itemArray = itemValue as Array;
            // For an array value, the whole configured array is encoded unless arrayIndex picks
            // one element.
            if (itemArray != null)
            {
                // itemValue is an Array (in RaldeRen-context)
                if (arrayIndex > -1)
                {
                    // only one element of itemValue should be converted
                    itemValue = itemArray.GetValue(arrayIndex);
                    return this.InternalValueToByteblock(item.OPCType & ~OPCDataTypes.Array, item.ItemInfo, itemValue, bit, 0);
                }
                
                IItemInfo itemInfo = item.ItemInfo;
                // Returns null when the item is not configured as an array although an array value
                // was passed.
                if (itemInfo.ArraySize < 0)
                {
                    return null;
                }

                int iLookup = 0;
                // Buffer size is ElementSize/8 times ArraySize, e.g. 10 elements of 32 bits gives
                // 40 bytes.
                byte[] bytes = new byte[itemInfo.ElementSize / 8 * itemInfo.ArraySize];
                for (int i = 0; i < itemInfo.ArraySize; i++)
                {
                    // Each element is passed the byte already at its position as previousByte and
                    // bit 0.
                    var value = this.InternalValueToByteblock(item.OPCType & ~OPCDataTypes.Array, itemInfo, itemArray.GetValue(i), 0, bytes[iLookup / 8]);
                    // Throws if the element converter returned null or more bytes than fit at the
                    // remaining position.
                    value.CopyTo(bytes, iLookup / 8);

                    iLookup += itemInfo.ElementSize;
                }

                return bytes;
            }

            // For a scalar, previousByte is 0, so a single-bit write clears all other bits of that
            // byte.
            return this.InternalValueToByteblock(item.OPCType & ~OPCDataTypes.Array, item.ItemInfo, itemValue, bit, 0);
        }
        #endregion

        #region IProtocol Members
        /// <summary>
        /// Occurs on result of asynchronous read.
        /// </summary>
        public event EventHandler<AsyncReadResultEventArgs> AsyncReadResult;

        /// <summary>
        /// Occurs on result of asynchronous write.
        /// </summary>
        public event EventHandler<AsyncWriteResultEventArgs> AsyncWriteResult;

        /// <summary>
        /// Occurs on every read cycle. Should be fired on changes in cyclic subscribe.
        /// </summary>
        public event EventHandler<ChangeDataResultEventArgs> CyclicReadResult;

        /// <summary>
        /// Parses the configuration with external resolution turned off, then starts the update
        /// thread even if parsing failed; the return value only reports the configuration result.
        /// </summary>
        public bool InitializeConfiguration(string driverConfiguration)
        {
            bool returnValue;

            try
            {
                // XmlResolver set to null stops the reader from loading external entities or DTDs
                // referenced by the configuration text.
                XmlReader xmlDoc = new XmlTextReader(new StringReader(driverConfiguration)) { XmlResolver = null };
                returnValue = this.OnInitializeConfiguration(xmlDoc);
            }
            catch (Exception exception)
            {
                this.logger.LogMessage(EventCategory.Fatal, 
                    "Driver.Global.PutConfigProt", this.LineIndex, exception.Message); // "Konfiguration für Treiber fehlt oder fehlerhaft.
                returnValue = false;
            }

            try
            {
                this.baseThread = new Thread(new ThreadStart(this.PHsUpdateThread));
                this.baseThread.Start();
            }
            catch (Exception exception)
            {
                this.InitializationSucceeded = false;
                this.logger.LogMessage(
                    EventCategory.Fatal, "Driver.Global.StartThreadEX", exception.Message, this.LineIndex);     // "Exception von OnPHsProtocol bei starten Update-Thread"
            }

            return returnValue;
        }

        public void InitializeCommunication()
        {
            try
            {
                // Has method InitializeConfiguration setted the error property to false?
                if (!this.InitializationSucceeded)
                {
                    this.InitializationSucceeded = this.OnInitializeCommunication();
                }
            }
            catch (Exception exception)
            {
                this.InitializationSucceeded = false;
                this.logger.LogMessage(EventCategory.Fatal, 
                    "Driver.Global.OnInitComEX", exception.Message, this.LineIndex);    // "Exception von OnPHsProtocol.OnInitCommunication"
            }
        }

        /// <summary>
        /// Adds items without removing earlier ones and records each distinct device line once.
        /// </summary>
        public void AddItemList(Item[] serverItems)
        {
            // Store all configured items in list...
            foreach (Item item in serverItems)
            {
                this.itemList.Add(item);

                if (!this.deviceList.Contains(item.ItemInfo.Line))
                {
                    this.deviceList.Add(item.ItemInfo.Line);
                }
            }

            this.OnAddItemList(serverItems);
        }

        public bool StartCommunication()
        {
            // Without successful initialisation the previous CommunicationStarted value is
            // returned unchanged.
            if (this.InitializationSucceeded)
            {
                this.CommunicationStarted = this.OnStartCommunication();
            }

            return this.CommunicationStarted;
        }

        public void StopCommunication()
        {
            lock (this)
            {
                this.CommunicationStarted = false;
            }

            this.OnStopCommunication();
        }

        /// <summary>
        /// Clears ThreadAlive and waits for the update thread to finish before OnExitCommunication,
        /// so the derived protocol never closes its link while the loop is still running a job.
        /// </summary>
        public void ExitCommunication()
        {
            this.ThreadAlive = false;

            if (this.baseThread != null)
            {
                this.baseThread.Join();
            }

            this.OnExitCommunication();
        }

        /// <summary>
        /// Only queues the request; the result arrives later through AsyncReadResult on the update
        /// thread, and only while communication is started.
        /// </summary>
        public void ReadItemRequest(Item item, int arrayIndex, int transactionId)
        {
            ReadJob newReadingJob = new ReadJob(item, arrayIndex, transactionId);
            this.asyncJobList.Add(newReadingJob);
        }

        public void WriteItemRequest(Item item, object value, int arrayIndex, int bit, int transactionId)
        {
            WriteJob newWritingJob = new WriteJob(item, arrayIndex, bit, value, transactionId);
            this.asyncJobList.Add(newWritingJob);
        }

        /// <summary>
        /// to cancel read/write, not supported in this protocol generation
        /// </summary>
        /// <param name="transactionId">id of the item which shall not be processed anymore</param>
        public bool CancelRequest(int transactionId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Synchronous read on the caller's thread, serialised against queued jobs by the
        /// read/write lock. Exceptions are logged and reported as Bad quality.
        /// </summary>
        public OPCQuality ReadItem(Item item, int arrayIndex, ItemResult itemResult)
        {
            OPCQuality returnValue;

            try
            {
                this.ReadWriteLockEnter();
                returnValue = this.OnReadItem(item, arrayIndex, itemResult);

                item.UpdateStatistics(ReadWriteType.Read, returnValue.Data, itemResult.ItemValue);
            }
            catch (Exception exception)
            {
                this.logger.LogMessage(
                        EventCategory.Error, "Driver.Global.ReadItemEX", exception.Message, item.Address);  // "Exception for read item"
                returnValue = new OPCQuality(OPCQualities.Bad);
            }
            finally
            {
                this.ReadWriteLockExit();
            }

            return returnValue;
        }

        /// <summary>
        /// Unlike ReadItem, exceptions from OnWriteItem propagate to the caller after the lock is
        /// released.
        /// </summary>
        public OPCQuality WriteItem(Item item, object value, int arrayIndex, int bit)
        {
            OPCQuality returnValue;

            try
            {
                this.ReadWriteLockEnter();
                returnValue = this.OnWriteItem(item, value, arrayIndex, bit);

                item.UpdateStatistics(ReadWriteType.Write, returnValue.Data, value);
            }
            finally
            {
                this.ReadWriteLockExit();
            }

            return returnValue;
        }
        #endregion

        #region IRegisterAddressChange

        public void AddressChanged(Item item, string previousAddress)
        {
            this.OnAddressChanged(item, previousAddress);
        }

        #endregion

        internal void AddAsyncJobList(ReadWriteBaseJob newJob)
        {
            this.asyncJobList.Add(newJob);
        }

        protected virtual void OnAsyncReadResult(AsyncReadResultEventArgs readResult)
        {
            // Raises the event directly, so it throws NullReferenceException when no handler is
            // attached; the surrounding catch then reports the read as failed.
            this.AsyncReadResult(this, readResult);
        }

        protected virtual void OnAsyncWriteResult(AsyncWriteResultEventArgs writeResult)
        {
            this.AsyncWriteResult(this, writeResult);
        }

        protected virtual void OnCyclicReadResult(ChangeDataResultEventArgs readResult)
        {
            this.CyclicReadResult(this, readResult);
        }

        /// <summary>
        /// Only the structure's read statistics are updated; values and index are not used.
        /// </summary>
        public void SetStructDiagnosticValues(Structure structureItem, object[] values, ref int index, OPCQuality quality)
        {
            structureItem.UpdateStatistics(ReadWriteType.Read, quality.Data, null);
        }

        public void SetStructDiagnosticValues(Structure structureItem, object[] values, ref int index, OPCQuality quality, long duration)
        {
            structureItem.UpdateStatistics(ReadWriteType.Read, quality.Data, null, duration);
        }
    }
}

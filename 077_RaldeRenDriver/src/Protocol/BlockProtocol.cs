using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using RaldeRen.Driver.Internal;
using RaldeRen.Driver.Tools;
using WriteJob = RaldeRen.Driver.Internal.WriteJob;

namespace RaldeRen.Driver.Protocol
{
    #region Communication Elements
    /// <summary>
    /// Represents a Communication Element
    /// </summary>
    public class BlockCommunicationElement : ICommunicationBlock
    {
        /// <summary>
        /// Create a new Instance of the BlockCommunicationElement Class
        /// </summary>
        public BlockCommunicationElement()
        {
            Items = new Collection<Item>();
            AccessPath = "unknown";
            // A value of -1 means no array element and no bit is addressed, so the whole value is
            // accessed.
            ArrayIndex = -1;
            BitNumber = -1;
            DataValue = null;
        }

        /// <summary>
        /// Gets the right update rate to read the specific Blockelement into the PLC
        /// </summary>
        public int UpdateRate { get; internal set; }
        /// <summary>
        /// Gets the time in ms it takes to read this BlockCommunicationElement
        /// from the PLC.
        /// </summary>
        public long ReadDuration { get; internal set; }
        /// <summary>
        /// Gets or sets the Blockiteminformation.
        /// </summary>
        public BlockItemInfoBase BlockItemInformation { get; set; }

        public IItemInfo ItemInformationBlock 
        { 
            get  
            { 
                return BlockItemInformation; 
            } 
            set  
            {
                // Setting this throws InvalidCastException unless the value derives from
                // BlockItemInfoBase. A null value is allowed.
                BlockItemInformation = (BlockItemInfoBase)value; 
            } 
        }
        /// <summary>
        /// Gets the size of this BlockCommunicationelement
        /// </summary>
        /// <remarks>Calls IBlockItemInfo.DataSize</remarks>
        public int BlockSize
        {
            get
            {
                // BlockItemInformation must be set before BlockSize is used, or this throws
                // NullReferenceException.
                return BlockItemInformation.DataSize;
            }
            set
            {
                BlockItemInformation.DataSize = value;
            }
        }
        /// <summary>
        /// Gets or sets the rawdata Block
        /// </summary>
        public byte[] DataBlock { get; set; }
        /// <summary>
        /// Gets or sets an optional Datavalue of this Blockelement
        /// </summary>
        public object DataValue { get; set; }
        /// <summary>
        /// Gets the Timestamp of the last reading cycle
        /// </summary>
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// Gets or sets the arrayindex for basevariable access
        /// </summary>
        /// <remarks>Is it needed for writing only one arrayelement</remarks>
        public int ArrayIndex { get; set; }
        /// <summary>
        /// Gets or sets the bitnumber for basevariable access
        /// </summary>
        public int BitNumber { get; set; }
        /// <summary>
        /// Gets the item objects, which are read from this <see cref="BlockCommunicationElement"/>
        /// </summary>
        public Collection<Item> Items { get; protected set; }
        /// <summary>
        /// Gets the access path of this <see cref="BlockCommunicationElement"/> in PLC controller.
        /// </summary>
        public string AccessPath { get; internal set; }
        /// <summary>
        /// Gets the access attributes for this block communication element. This is a shortcut to BlockItemInformation.BlockPathInfo.
        /// </summary>
        public string AccessInfo 
        { 
            get
            {
                // Falls back to AccessPath when the protocol gives no path info. For example,
                // "DB10" with a 20-byte block gives "DB10 [20]".
                string result = BlockItemInformation.BlockPathInfo;
                if (string.IsNullOrEmpty(result))
                    result = AccessPath;
                result += " [" + BlockSize.ToString() + "]";
                return result;
            }
        }
    }
    #endregion
    #region Block Item Information
    /// <summary>
    /// Represents a Baseclass for blockspecific Iteminfo
    /// Concrete Iteminformations should be derived from <see cref="BlockItemInfoBase"/>. 
    /// </summary>
    public class BlockItemInfoBase : ItemInfoBase
    {
        /// <summary>
        /// Gets or sets the start byte 
        /// </summary>
        public int StartByte { get; set; }
        /// <summary>
        /// Gets or sets the size
        /// </summary>
        public int DataSize { get; set; }
        /// <summary>
        /// Gets or sets a value indicating wether this iteminfo should
        /// be read or written within its own communication block
        /// </summary>
        public virtual bool IsSingleCommunicationBlock
        {
            // The base class never requests a single block and ignores the setter. Derived item
            // infos override it to get a dedicated element.
            get { return false; }
            set { }
        }
        /// <summary>
        /// Copy the Iteminformation data
        /// </summary>
        /// <param name="itemInfoSource">Source Iteminformation</param>
        public virtual void CopyItemInfoData(IItemInfo itemInfoSource)
        {
            Line = itemInfoSource.Line;
        }

        public virtual string BlockPathInfo
        {
            get { return string.Empty; }
        }
    }
    #endregion
    #region another class BlockItemManager
    class BlockItemManager
    {
        internal IBlockFactory BlockFactory { get; private set; }

        /// <summary>
        /// Items are grouped by a protocol-defined key, so only items with equal keys can share a
        /// block. The key type must implement equality for the dictionary lookup to work.
        /// </summary>
        Dictionary<ItemListKeyBase, List<Item>> dictItemLists = new Dictionary<ItemListKeyBase, List<Item>>();
        internal BlockItemManager(IBlockFactory blockFactory)
        {
            BlockFactory = blockFactory;
        }

        internal void AddItem(Item item)
        {
            // A fresh key is built from each item and used only to look up its list. An equal
            // existing key reuses that list.
            ItemListKeyBase key = BlockFactory.CreateNewItemListKey();
            key.CopyItemData(item);
            List<Item> list;
            if (dictItemLists.ContainsKey(key))
            {
                list = dictItemLists[key];
            }
            else
            {  
                list = new List<Item>();
                dictItemLists.Add(key, list);
            }
            list.Add(item);
        }

        private static int CompareStartBytes(Item x, Item y)
        {
            BlockItemInfoBase itemInfo_X = (BlockItemInfoBase)x.ItemInfo;
            BlockItemInfoBase itemInfo_Y = (BlockItemInfoBase)y.ItemInfo;
            // Subtraction is used for ordering. It is correct for the non-negative start bytes
            // expected here.
            return itemInfo_X.StartByte - itemInfo_Y.StartByte;
        }

        internal BlockCommunicationElement[] CommunicationElements { get; private set; }

        private BlockCommunicationElement CreateNewCommunicationElement(string address, BlockItemInfoBase blockItemInfo, int startByte, int dataSize, int upDateRate)
        {
            BlockCommunicationElement ce = BlockFactory.CreateNewBlockCommunicationElement();
            ce.AccessPath = address;
            ce.BlockItemInformation = BlockFactory.CreateNewBlockItemInfo();
            ce.BlockItemInformation.CopyItemInfoData(blockItemInfo);
            ce.BlockItemInformation.StartByte = startByte;
            ce.BlockItemInformation.DataSize = dataSize;
            ce.UpdateRate = upDateRate;
            return ce;
        }


        /// <summary>
        /// Items are sorted by start byte within each key group, then packed greedily into blocks.
        /// Each block is limited to maxBlockLen bytes, and it is closed when the gap to the next
        /// item reaches maxSpaceSize.
        /// </summary>
        internal bool BuildCommunicationElement(int maxBlockLen, int maxSpaceSize)
        {
            #region build the communicationElements
            BlockCommunicationElement ceTemp = null;
            List<BlockCommunicationElement> ceList = new List<BlockCommunicationElement>();
            foreach (var itemList in dictItemLists.Values)
            {
                itemList.Sort(CompareStartBytes);
                foreach (var item in itemList)
                {
                    var itemInfo = item.ItemInfo as BlockItemInfoBase;
                    if (itemInfo == null)
                        continue;
                    // Versuch eines neuen itemtypes StructItemElement und StructBranchElement
                    if(item.ItemType == ItemType.StructBranchElement 
                        || item.ItemType == ItemType.StructItemElement)
                    {
                        // Struct members are never read on their own. They are read through their
                        // root element.
                        continue;
                    }
                    if (itemInfo.IsSingleCommunicationBlock)
                    {
                        BlockCommunicationElement ce = BlockFactory.CreateNewBlockCommunicationElement();
                        ce.AccessPath = item.Address;
                        ce.ItemInformationBlock = item.ItemInfo;
                        ce.Items.Add(item);
                        ce.UpdateRate = item.GroupUpdateRate;
                        ceList.Add(ce);
                    }
                    else if (itemInfo.DataSize > maxBlockLen)
                    {
                        var multCe = CreateMultiBlockElement(item, maxBlockLen);
                        ceList.Add(multCe);
                    }
                    else
                    {
                        AddItemToFittingCommunicationElement(item, ceList, maxBlockLen, maxSpaceSize, ref ceTemp);
                    }
                }
                // The open block is flushed at the end of each key group, so blocks never span
                // different keys.
                if (ceTemp != null)
                {
                    ceList.Add(ceTemp);
                    ceTemp = null;
                }
            }
            CommunicationElements = ceList.ToArray();
            #endregion
            return true;
        }

        private void AddItemToFittingCommunicationElement(Item item,
            ICollection<BlockCommunicationElement> communicationElementList, int maxBlockLen,
            int maxSpaceSize, ref BlockCommunicationElement communicationElement)
        {
            var itemInfo = (BlockItemInfoBase)item.ItemInfo;
            // blockTotalLength is the end offset, one past the last byte currently covered by the
            // open block.
            int blockTotalLength = communicationElement == null ? 0 : communicationElement.BlockItemInformation.StartByte + communicationElement.BlockItemInformation.DataSize;
            int itemLength = itemInfo.StartByte + itemInfo.DataSize;
            // The loop runs at most twice. If the open block cannot take the item, it is closed,
            // and a new block starting at this item always fits.
            do // Remark: do-while is a thumb rule here!
            {
                if (communicationElement == null)
                {
                    int start = itemInfo.StartByte;
                    blockTotalLength = itemLength;
                    // Create a new CommunicationElement and use it as a local varibale
                    communicationElement = CreateNewCommunicationElement(item.Address, itemInfo, start, itemInfo.DataSize, item.GroupUpdateRate);
                }
                int blockLen = itemLength - communicationElement.BlockItemInformation.StartByte;
                // The gap is the distance from the current block end to this item. It is negative
                // when items overlap.
                int space = itemInfo.StartByte - blockTotalLength;
                // if maxBlockLen or maxSpaceSize fails add the communication element to the list
                if (blockLen > maxBlockLen || space >= maxSpaceSize)
                {
                    communicationElementList.Add(communicationElement);
                    communicationElement = null;
                }
            } while (communicationElement == null);

            communicationElement.Items.Add(item);
            // Overlapping or nested items must not shrink the block. Only a later end extends it.
            if (itemLength > blockTotalLength)
                blockTotalLength = itemLength;
            // Example: a block starting at byte 10 with items ending at 14 and then 22 gets
            // DataSize 12.
            communicationElement.BlockItemInformation.DataSize = blockTotalLength - communicationElement.BlockItemInformation.StartByte;
        }


        private MultiCommunicationElement CreateMultiBlockElement(Item item, int maxBlockLen)
        {
            var multCe = new MultiCommunicationElement();
            BlockCommunicationElement blockCE = null;
            multCe.Item = item;
            multCe.ItemInformationBlock = item.ItemInfo;
            multCe.UpdateRate = item.GroupUpdateRate;
            multCe.AccessPath  = item.Address;
            if (multCe.Structure != null)
            {
                // A structure is split by members. A plain array is split by elements.
                GetStructureBlockElements(multCe.Structure, maxBlockLen, multCe.SubElements, ref blockCE);
            }
            else
            {
                GetArrayBlockElements(item, maxBlockLen, multCe.SubElements, ref blockCE);
            }

            // The last block, still open after splitting, is added here.
            if (blockCE != null)
                multCe.SubElements.Add(blockCE);
            return multCe;
        }

        private void GetArrayBlockElements(Item item, int maxBlockLen, ICollection<BlockCommunicationElement> elementList, ref BlockCommunicationElement blockCommElement)
        {
            BlockItemInfoBase itemInfo = (BlockItemInfoBase)item.ItemInfo;
            int blockLengthBit = 0;
            // The array is measured in bits because ElementSize is in bits. This lets bit arrays
            // pack densely.
            int maxLenBit= maxBlockLen * 8;
            BlockItemInfoBase temp = itemInfo;
            int readstart = itemInfo.StartByte;
            if (blockCommElement != null)
            {
                blockLengthBit = blockCommElement.BlockSize * 8;
                readstart = blockCommElement.BlockItemInformation.StartByte;
            }

           
            for (int arrayIndex = 0; arrayIndex < itemInfo.ArraySize; arrayIndex++)
            {
                // When the next element would overflow the limit, the bits gathered so far are
                // emitted as one block. The current element then starts the next block.
                if ((blockLengthBit + itemInfo.ElementSize) > maxLenBit)
                {
                    int blocksize = blockLengthBit/8;
                    // Round up to whole bytes. For example, 13 bits gives a 2-byte block.
                    if ((blockLengthBit % 8) > 0)
                    {
                        blocksize++;
                    }

                    blockCommElement = CreateNewCommunicationElement(item.Address, temp, readstart, blocksize, item.GroupUpdateRate);
                    blockCommElement.Items.Add(item);
                    elementList.Add(blockCommElement);
                    readstart += blocksize;
                    blockLengthBit = itemInfo.ElementSize;
                }
                else
                {
                    blockLengthBit += itemInfo.ElementSize;
                }
            }
            //wenn noch elemente drinnen sind-> hinzufügen
            if (blockLengthBit > 0)
            {
                int blocksizePlus = blockLengthBit / 8;
                // falls bits verwendet werden
                if ((blockLengthBit % 8) > 0)
                {
                    blocksizePlus++;
                }
                // The remainder is not added to elementList. It is returned through the ref
                // parameter, and the caller or a later call appends it.
                blockCommElement = CreateNewCommunicationElement(item.Address, temp, readstart, blocksizePlus, item.GroupUpdateRate);
                    blockCommElement.Items.Add(item);
            }
        }
        private void GetStructureBlockElements(Structure structure, int maxBlockLen, ICollection<BlockCommunicationElement> elementList, ref BlockCommunicationElement blockCommElement)
        {
            foreach (var member in structure.Members)
            {
                var itemInfo = (BlockItemInfoBase)member.ItemInfo;
                if (itemInfo.DataSize > maxBlockLen)
                {
                    Structure member_Struct = member as Structure;
                    if (member_Struct != null)
                    {
                        GetStructureBlockElements(member_Struct, maxBlockLen, elementList, ref blockCommElement);
                    }
                    else
                    {
                        GetArrayBlockElements(member, maxBlockLen, elementList, ref blockCommElement);
                    }
                    continue;
                }
                // Structure members use maxBlockLen as the gap limit as well as the length limit.
                AddItemToFittingCommunicationElement(member, elementList, maxBlockLen, maxBlockLen, ref blockCommElement);
            }
        }

    }
    #endregion
    #region BlockProtocol Class
    /// <summary>
    /// Represents the BlockProtocol between RaldeRen and PLC.
    /// </summary>
    public abstract partial class BlockProtocol : ProtocolBase, IStructProtocol, IBlockProtocol, IBlockFactory
    {

        #region Properties
        /// <summary>
        /// Gets the maximum length of a CommunicationElement.
        /// </summary>
        /// <value><see cref="int"/></value>
        public int MaxCommunicationBlockSize { get; set; }

        /// <summary>
        /// Gets the maximum distance between items which
        /// resides within the same CommunicationElement.
        /// </summary>
        /// <value><see cref="int"/></value>
        /// <remarks>If the distance is smaller then this value, they are inserted into the same CommunicationElement</remarks>
        public int MaxCommunicationBlockDistance { get; set; }

        /// <summary>
        /// Set by a derived protocol to take the tick count before each communication element is
        /// read.
        /// </summary>
        protected bool EventLogChanged { get; set; }

        #endregion
        #region Konstruktor
        /// <summary>
        /// Creates a new Instance of the BlockProtocol Class
        /// </summary>
        /// <param name="logger"><see cref="RaldeRen.Driver.Logger">Logger</see></param>
        protected BlockProtocol(Logger logger)
            : base(logger)
        {
            this.newCycle = false;
            this.comGroups = new List<ICommunicationGroup>();
            // With both limits at int.MaxValue, packing is unlimited until a derived protocol sets
            // real values.
            this.MaxCommunicationBlockSize = int.MaxValue;
            this.MaxCommunicationBlockDistance = int.MaxValue;
        }

        #endregion //konstruktor
        #region cyclic communication
        /// <summary>
        /// This method performs the cyclic reading of the items and structs.
        /// </summary>
        /// Generic Cyclic Communication Function the can/must be overridden
        /// in specialized protocol to change behaviour if needed.
        /// <param name="cycleStartTime">Time measurement in cycle</param>
        /// 
        protected override void OnCyclicUpdate(int cycleStartTime)
        {
            // comGroups is locked so that BuildCommunicationBlocks cannot replace the groups
            // during a cycle.
            lock (comGroups)
            {
                try
                {
                    foreach (CommunicationGroup comGroup in comGroups)
                    {
                        if (!ThreadAlive)
                        {
                            return;
                        }
                        if (comGroup.Time2Read(cycleStartTime))
                        {
                            try
                            {
                                ReadComGroup(comGroup);
                            }
                            catch (Exception exc)
                            {
                                logger.LogMessage(EventCategory.Error, "Driver.Global.ThreadCommElements",
                                                  exc.Message);
                            }
                            finally
                            {
                                // This will yield to the scheduler
                                Thread.Sleep(0);
                            }
                            // After a rebuild, or when communication stops, the rest of this cycle
                            // is abandoned. The foreach would otherwise walk a list that has been
                            // cleared.
                            if (!CommunicationStarted || newCycle)
                            {
                                newCycle = false;
                                break;
                            }

                        }
                    }
                }
                catch (Exception exc)
                {
                    logger.LogMessage(EventCategory.Error, "Driver.Global.OnCyclicUpdateBlockProtocolEX",
                                      exc.Message);
                }
            }
        }
        /// <summary>
        /// Gets the single item value from the rawdata.
        /// </summary>
        /// <param name="communicationElement">Communication element</param>
        /// <param name="item">Item</param>
        /// <returns>Value</returns>
        private object GetValueFromRawData(BlockCommunicationElement communicationElement, Item item)
        {
            
            int offset;
            BlockItemInfoBase blockItemInfo = (BlockItemInfoBase)item.ItemInfo;
            BlockItemInfoBase blockItemInfoCE = (BlockItemInfoBase)communicationElement.ItemInformationBlock;
            // The item's offset inside the block is its start byte minus the block's start byte.
            // For example, an item at 24 in a block starting at 20 gives offset 4.
            offset = blockItemInfo.StartByte - blockItemInfoCE.StartByte;
            return ByteblockToValue(item, communicationElement.DataBlock, offset);
        }

        /// <summary>
        /// Gets the value of a struct from the rawdata
        /// </summary>
        /// <param name="communicationElement">CommunicationElement</param>
        /// <param name="structure">Struct Item</param>
        /// <returns>The Structvalues as member object array</returns>
        private object[] GetStructureFromRawData(BlockCommunicationElement communicationElement, Structure structure)
        {
            List<object> values = new List<object>();
            foreach (var member in structure.Members)
            {
                Structure member_Struct = member as Structure;
                if (member_Struct != null)
                {
                    // Nested structures are flattened, so values appear in member order, depth
                    // first.
                    values.AddRange(GetStructureFromRawData(communicationElement, member_Struct));
                }
                else
                {
                    values.Add(GetValueFromRawData(communicationElement, member));
                }
            }

            return values.ToArray();
        }
        /// <summary>
        /// PUT the single item value into the rawdata.
        /// </summary>
        /// <param name="communicationElement">Communication element</param>
        /// <param name="item">Item</param>
        /// <param name="value">the value</param>
        private void PutValueToRawData(BlockCommunicationElement communicationElement, Item item, object value, int arrayIndex, int bit)
        {
            int offset;
            BlockItemInfoBase blockItemInfo = (BlockItemInfoBase)item.ItemInfo;
            BlockItemInfoBase blockItemInfoCE = (BlockItemInfoBase)communicationElement.ItemInformationBlock;
            // The offset is computed as item start minus block start, as on the read
            // path.
            offset = blockItemInfo.StartByte - blockItemInfoCE.StartByte;
            byte[] bytes = ValueToByteblock(item, value, arrayIndex, bit);
            communicationElement.ArrayIndex = arrayIndex;
            communicationElement.BitNumber = bit;
            // A fresh element uses the converted bytes. When the protocol converts nothing, the
            // value is passed on directly in DataValue.
            if (communicationElement.DataBlock == null)
            {
                if (bytes == null)
                    communicationElement.DataValue = value;
                else
                    communicationElement.DataBlock = bytes;
            }
            else
                bytes.CopyTo(communicationElement.DataBlock, offset); 
        }

        /// <summary>
        /// PUT the member values of a structure into the rawdata, in the member order of
        /// GetStructureFromRawData, starting at valueIndex. A nested structure continues in the
        /// same array from the current index. Returns the index reached, where the next member's
        /// value starts.
        /// </summary>
        private int PutStructureToRawData(BlockCommunicationElement communicationElement, Structure structure, object[] values, int valueIndex)
        {
            foreach (var member in structure.Members)
            {
                Structure member_Struct = member as Structure;
                if (member_Struct != null)
                {
                    valueIndex = PutStructureToRawData(communicationElement, member_Struct, values, valueIndex);
                    continue;
                }
                PutValueToRawData(communicationElement, member, values[valueIndex], -1, -1);
                valueIndex++;
            }
            return valueIndex;
        }

        /// <summary>
        /// Creates a new BlockCommunicatioinElement
        /// </summary>
        /// <param name="itemInfo">Iteminfo</param>
        /// <returns>New BlockIteminfo</returns>
        private BlockCommunicationElement CreateNewBlockCommunicationElement(BlockItemInfoBase itemInfo)
        {
            BlockCommunicationElement ce = OnCreateNewBlockCommunicationElement();
            if (ce == null)
                return null;

            ce.BlockItemInformation = itemInfo;
            // BlockSize writes through to itemInfo.DataSize, which is the same value, so the item
            // info keeps its size.
            ce.BlockSize = itemInfo.DataSize;
            return ce;
        }

        /// <summary>
        /// Read all communicationelements.
        /// </summary>
        /// <param name="communicationGroup">The communication group which is to be read.</param>
        private void ReadComGroup(CommunicationGroup communicationGroup)
        {
            try
            {
                foreach (ICommunicationBlock element in communicationGroup.CommunicationElements)
                {
                    int tickElement = 0;

                    if (EventLogChanged == true)
                    {
                        tickElement = Environment.TickCount;
                    }
                    OPCQuality quality = new OPCQuality(OPCQualities.Bad);
                    try
                    {
                        // The lock is taken for each element, so synchronous reads and writes can
                        // run between the elements of one group.
                        ReadWriteLockEnter();
                        BlockCommunicationElement commElement;
                        MultiCommunicationElement multiBlockElement = element as MultiCommunicationElement;
                        Stopwatch stopwatch = new Stopwatch();
                        if (multiBlockElement != null)
                        {
                            List<byte> temp = new List<byte>();
                            multiBlockElement.ReadDuration = 0;
                            foreach (BlockCommunicationElement subCommElement in multiBlockElement.SubElements)
                            {
                                // Sub-blocks are read in order and concatenated. The order must
                                // match the split order, or the offsets of the assembled block
                                // will be wrong.
                                stopwatch.Start();
                                quality = this.OnReadCommunicationElement(subCommElement);
                                multiBlockElement.ReadDuration += 
                                    (subCommElement.ReadDuration = stopwatch.ElapsedMilliseconds);
                                stopwatch.Reset();
                                if ((int)quality.Data != OPCQualities.Good)
                                {
                                    logger.LogMessage(EventCategory.Error, "Driver.Global.BlockCommunicationElement", 
                                             multiBlockElement.Item, subCommElement.AccessInfo);
                                    // After a failed sub-read, the rest is skipped. The assembled
                                    // block holds only the data read so far, and the items are
                                    // reported with bad quality.
                                    break;
                                }
                                temp.AddRange(subCommElement.DataBlock);
                                // The sub-block's buffer is released once copied, so the next read
                                // can't reuse stale bytes.
                                subCommElement.DataBlock = null;
                                multiBlockElement.Timestamp = subCommElement.Timestamp;
                            }
                            multiBlockElement.DataBlock = temp.ToArray();
                            commElement = multiBlockElement;
                        }
                        else
                        {
                            commElement = (BlockCommunicationElement)element;
                            stopwatch.Start();
                            quality = this.OnReadCommunicationElement(commElement);
                            commElement.ReadDuration = stopwatch.ElapsedMilliseconds;
                            stopwatch.Reset();
                        }
                        foreach (Item item in commElement.Items)
                        {
                            Structure structure = item as Structure;
                            if (structure != null)
                            {
                                object[] members = this.GetStructureFromRawData(commElement, structure);
                                ChangeDataStructEventArgs result = new ChangeDataStructEventArgs();
                                result.Structure = structure;
                                result.Quality = quality;
                                result.Values = members;
                                result.Timestamp = commElement.Timestamp;
                                this.OnCyclicReadStructResult(result);
                                int idx = 0;
                                SetStructDiagnosticValues(structure, members, ref idx, result.Quality, 
                                    commElement.ReadDuration);
                                item.UpdateDuration((int)commElement.ReadDuration);
                            }
                            else
                            {
                                BlockItemInfoBase itemInfo_RD = (BlockItemInfoBase)item.ItemInfo;
                                BlockItemInfoBase blockItemInfoCE = (BlockItemInfoBase)commElement.ItemInformationBlock;
                                object value = commElement.DataValue;
                                if (value == null)
                                {
                                    int offset = itemInfo_RD.StartByte - blockItemInfoCE.StartByte;
                                    // When the data is short or missing, the value stays null
                                    // rather than reading past the buffer.
                                    if (commElement.DataBlock != null && commElement.DataBlock.Length > offset)
                                    {
                                        value = this.ByteblockToValue(item, commElement.DataBlock, offset);
                                    }
                                }
                                ChangeDataResultEventArgs result = new ChangeDataResultEventArgs();
                                result.Item = item;
                                result.Quality = quality;
                                result.Value = value;
                                result.Timestamp = commElement.Timestamp;
                                this.OnCyclicReadResult(result);
                                item.UpdateStatistics(ReadWriteType.Read, quality.Data, value, 
                                    commElement.ReadDuration);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        logger.LogMessage(EventCategory.Error, "Driver.Global.ReadElementEX", exc.Message,
                                          element.AccessPath);
                    }
                    finally
                    {
                        ReadWriteLockExit();
                    }
                }
            }
            catch (Exception exc)
            {
                logger.LogMessage(EventCategory.Error, "Driver.Global.ReadComGroupIterationEX", exc.Message);
            }
        }

        #endregion

        #region internal
        private List<ICommunicationGroup> comGroups;
        private bool newCycle;

        /// <summary>
        /// Gets the communication group to a specific updaterate.
        /// </summary>
        /// <param name="groupUpdateRate"></param>
        /// <returns></returns>
        private CommunicationGroup GetCommunicationGroup(int groupUpdateRate)
        {
            CommunicationGroup cg;
            foreach (CommunicationGroup cgList in comGroups)
            {
                if (cgList.UpdateRate == groupUpdateRate)
                {
                    return cgList;
                }
            }
            // A group is created on first use of each update rate. Elements with equal rates share
            // one group.
            cg = new CommunicationGroup(groupUpdateRate);
            comGroups.Add(cg);
            return cg;
        }
        #endregion

        #region Virtuals
        /// <summary>
        /// Reads a Block communication element. The implementation must get
        /// this method overridden and set return an OPCQuality.
        /// </summary>
        /// <param name="commBlock">Block CommunicationElement.</param>
        /// <returns>OPCQuality</returns>
        protected abstract OPCQuality OnReadCommunicationElement(ICommunicationBlock commBlock);
        /// <summary>
        /// Writes a Block communication element. The implementation must get
        /// this method overridden and set return an OPCQuality.
        /// </summary>
        /// <param name="commBlock">Block <see cref="BlockCommunicationElement">CommunicationElement</see>.</param>
        /// <returns>OPCQuality</returns>
        protected abstract OPCQuality OnWriteCommunicationElement(
            ICommunicationBlock commBlock);

        #endregion

        #region Functions

        /// <summary>
        /// Builds all <see cref="BlockCommunicationElement">CommunicationElements</see>
        /// </summary>
        /// <returns>
        /// true  - OK
        /// false - failed
        /// </returns>
        public bool BuildCommunicationBlocks()
        {
            BlockItemManager manager = new BlockItemManager(this);
            lock (comGroups)
            {
                // Setting newCycle makes a running cycle loop stop after its current group.
                newCycle = true;
                comGroups.Clear();
                #region cycle of all items
                foreach (Item item in ItemList)
                {
                    // Only active items of active groups are read cyclically. Struct members
                    // travel with their root element.
                    if (item.IsItemActive && item.IsGroupActive)
                    {
                        if (item.ItemType == ItemType.SingleBaseItem 
                            || item.ItemType == ItemType.StructRootElement)
                        {
                            manager.AddItem(item);
                        }
                    }
                    // BaseUpdateRate only ever goes down, and it follows every item, including
                    // inactive ones.
                    if (item.GroupUpdateRate < BaseUpdateRate)
                    {
                        BaseUpdateRate = item.GroupUpdateRate;
                    }
                }
                if (!manager.BuildCommunicationElement(MaxCommunicationBlockSize, MaxCommunicationBlockDistance))
                {
                    return false;
                }
                #endregion
                foreach (var ce in manager.CommunicationElements)
                {
                    if (ce != null)
                        GetCommunicationGroup(ce.UpdateRate).AddCommunicationElement(ce);
                }
            }
            return true;
        }
        #endregion
        #region Blockprotocol Properties
        /// <summary>
        /// Gets the communicationgroups
        /// </summary>
        public ReadOnlyCollection<ICommunicationGroup> CommunicationGroups
        {
            get
            {
                return comGroups.AsReadOnly();
            }
        }
        #endregion
        #region IStructProtocol Members

        /// <summary>
        /// Reads an entire structure.
        /// </summary>
        /// <param name="item">Structure item.</param>
        /// <param name="structResult">Reference to <see cref="StructureResult"/> structure attributes.</param>
        /// <returns>OPCQuality</returns>
        public OPCQuality ReadStruct(Structure item, StructureResult structResult)
        {
            try
            {
                ReadWriteLockEnter();
                // A fresh element is read for each request and is independent of the cyclic
                // blocks.
                BlockCommunicationElement commElement = this.CreateNewBlockCommunicationElement((BlockItemInfoBase)item.ItemInfo);
                OPCQuality quality = this.OnReadCommunicationElement(commElement);
                structResult.ItemValues = this.GetStructureFromRawData(commElement, item);
                structResult.Timestamp = commElement.Timestamp;
                return quality;
            }
            finally
            {
                ReadWriteLockExit();
            }
        }

        /// <summary>
        /// Writes an entire structure.
        /// </summary>
        /// <param name="item">Structure item.</param>
        /// <param name="memberValues">Values to write.</param>
        /// <returns>OPCQuality</returns>
        public OPCQuality WriteStruct(Structure item, object[] memberValues)
        {
            try
            {
                ReadWriteLockEnter();
                BlockCommunicationElement commElement = this.CreateNewBlockCommunicationElement((BlockItemInfoBase)item.ItemInfo);
                this.PutStructureToRawData(commElement, item, memberValues, 0);
                return this.OnWriteCommunicationElement(commElement);
            }
            finally
            {
                ReadWriteLockExit();
            }
        }

        /// <summary>
        /// Writes a structure asynchronously
        /// </summary>
        /// <param name="item">Struct Item</param>
        /// <param name="memberValues">Values to write</param>
        /// <param name="transactionId">TransactionId</param>
        public void WriteStructRequest(Structure item, object[] memberValues, int transactionId)
        {
            WriteJob job = new WriteJob(item, memberValues, transactionId);
            AddAsyncJobList(job);
        }
        /// <summary>
        /// Reads a structure asynchronously
        /// </summary>
        /// <param name="item">Struct Item</param>
        /// <param name="transactionId">TransactionId</param>
        public void ReadStructRequest(Structure item, int transactionId)
        {
            ReadJob job = new ReadJob(item, -1, transactionId);
            AddAsyncJobList(job);
        }

        #endregion



        #region ProtocolBase Overrides implement Read/WriteItem
        /// <summary>
        /// Returns the value of a item, calls ReadCommunicationElement,
        /// if no value from protocol. Overrides the base ProtocolBase implementation
        /// </summary>
        /// <param name="item">Item Object</param>
        /// <param name="arrayIndex">ArrayIndex</param>
        /// <param name="itemResult">ItemResult Object</param>
        /// <returns><see cref="OPCQuality"/></returns>
        protected override OPCQuality OnReadItem(Item item, int arrayIndex, ItemResult itemResult)
        {
            BlockCommunicationElement commElement;
            commElement = this.CreateNewBlockCommunicationElement((BlockItemInfoBase)item.ItemInfo);
            commElement.ArrayIndex = arrayIndex;
            // On an exception the quality stays Bad, but a value is still extracted from whatever
            // data the element holds.
            OPCQuality quality = new OPCQuality(OPCQualities.Bad);
            try
            {
                ReadWriteLockEnter();
                quality = this.OnReadCommunicationElement(commElement);
            }
            catch (Exception exc)
            {
                logger.LogMessage(EventCategory.Error, "Driver.Global.OnReadCommunicationElementEX",
                                  exc.Message, commElement.ItemInformationBlock.VarName);
            }
            finally
            {
                ReadWriteLockExit();
            }

            itemResult.Timestamp = commElement.Timestamp;
            // A protocol that delivers a ready value sets DataValue, which takes precedence over
            // decoding the raw bytes.
            if (commElement.DataValue != null)
            {
                itemResult.ItemValue = commElement.DataValue;
            }
            else
            {
                itemResult.ItemValue = this.GetValueFromRawData(commElement, item);
            }
            return quality;
        }

        /// <summary>
        /// Writes a value of a item
        /// </summary>
        /// <param name="item">Item Object</param>
        /// <param name="value">The value to write</param>
        /// <param name="arrayIndex">ArrayIndex</param>
        /// <param name="bit">Bitnumber</param>
        /// <returns><see cref="OPCQuality"/></returns>
        protected override OPCQuality OnWriteItem(Item item, object value, int arrayIndex, int bit)
        {
            BlockCommunicationElement commElement;
            commElement = this.CreateNewBlockCommunicationElement((BlockItemInfoBase)item.ItemInfo);
            this.PutValueToRawData(commElement, item, value, arrayIndex, bit);
            commElement.BitNumber = bit;
            commElement.ArrayIndex = arrayIndex;
            return this.OnWriteCommunicationElement(commElement);
        }
        #endregion

        #region IBlockFactory Members
        /// <summary>
        /// Create a new blockCommunicationelement
        /// </summary>
        /// <returns>New BlockCommunicatioelement based on Protocol</returns>
        public BlockCommunicationElement CreateNewBlockCommunicationElement()
        {
            return OnCreateNewBlockCommunicationElement();
        }
        /// <summary>
        /// Creates a new BlockItemInfo corresponding to PLC Type
        /// </summary>
        /// <returns>New BlockItemInfoBase based on Protocol</returns>
        public BlockItemInfoBase CreateNewBlockItemInfo()
        {
            return OnCreateNewBlockItemInfo();
        }
        /// <summary>
        /// CReate an ItemListKey
        /// </summary>
        /// <returns>New ItemListKey based on Protocol</returns>
        public ItemListKeyBase CreateNewItemListKey()
        {
            return OnCreateNewItemListKey();
        }
        #endregion
        #region Virtual Block Functions
        /// <summary>
        /// Create a new BlockCommunicationelement. The Implementating Protocol
        /// must override this virtual function.
        /// </summary>
        /// <returns>New BlockCommunication element.</returns>
        protected abstract BlockCommunicationElement OnCreateNewBlockCommunicationElement();

        /// <summary>
        /// Creates a new BlockItemInfo. Overrides the OnCreateNenwBlockItemInfo.
        /// Each blockprotocol must override this function.
        /// </summary>
        /// <returns>Blockiteminfo</returns>
        protected abstract BlockItemInfoBase OnCreateNewBlockItemInfo();
        /// <summary>
        /// Creates a new ItemListKey. Overrides the OnCreateNewItemListKey.
        /// Each blockprotocol must override this function.
        /// </summary>
        /// <returns><see cref="ItemListKeyBase">IteminfoListKey</see></returns>
        protected abstract ItemListKeyBase OnCreateNewItemListKey();
        #endregion
        #region Events
        /// <summary>
        /// Occurs upon result from the blockprotocol asynchronous read.
        /// </summary>
        public event EventHandler<AsyncReadStructResultEventArgs> AsyncReadStructResult;

        /// <summary>
        /// Occurs upon result from the blockprotocol asynchronous write.
        /// </summary>
        public event EventHandler<AsyncWriteStructResultEventArgs> AsyncWriteStructResult;

        /// <summary>
        /// Occurs upon result from the blockprotocol cyclic read.
        /// </summary>
        public event EventHandler<ChangeDataStructEventArgs> CyclicReadStructResult;

        /// <summary>
        /// Provide delegate functions for raising the
        /// asynchronous read structure result event.
        /// </summary>
        /// <param name="readResult">Event argumentss</param>
        protected virtual void OnAsyncReadStructResult(AsyncReadStructResultEventArgs readResult)
        {
            // The event is raised without a null check, so it throws NullReferenceException when
            // no handler is subscribed.
            AsyncReadStructResult(this, readResult);
        }

        /// <summary>
        /// Provide delegate functions for raising the
        /// asynchronous write structure result event.
        /// </summary>
        /// <param name="writeResult">Event arguments</param>
        protected virtual void OnAsyncWriteStructResult(AsyncWriteStructResultEventArgs writeResult)
        {
            AsyncWriteStructResult(this, writeResult);
        }

        /// <summary>
        /// Provide delegate functions for raising the
        /// cyclic structure read result event.
        /// </summary>
        /// <param name="readResult">Event arguments</param>
        protected virtual void OnCyclicReadStructResult(ChangeDataStructEventArgs readResult)
        {
            var handler = CyclicReadStructResult;
            if (handler != null)
                handler(this, readResult);
        }

        #endregion
    }
    #endregion
}

/*
 * Groups active items into byte blocks by update rate, polls those blocks from the cyclic update,
 * and turns the raw bytes into item values and structure values that are passed on as events.
 * BuildCommunicationBlocks must run first. Under a lock on the group list, it clears the groups,
 * passes active items to a BlockItemManager, and files each built element in the
 * CommunicationGroup for its rate. OnCyclicUpdate takes the same lock, asks each group whether it
 * is due, and reads due groups through the abstract async read hook. Synchronous item and
 * structure reads and writes instead build a single element for the one item and use the sync
 * hooks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using RaldeRen.Driver.Internal;

namespace RaldeRen.Driver.Protocol
{
	public abstract class BlockProtocolV2 : ProtocolBaseV2, IStructProtocol, IBlockProtocol, IBlockFactory
	{
		/// <summary>
		/// One group per distinct update rate. The list is also the lock object, so a rebuild and a
		/// running cycle never overlap.
		/// </summary>
		private List<ICommunicationGroup> comGroups;

		/// <summary>
		/// Set by a rebuild. The next cycle stops after the first group it reads, then clears this
		/// flag.
		/// </summary>
		private bool newCycle;

		/// <summary>
		/// Starts at int.MaxValue and is passed unchanged to
		/// BlockItemManager.BuildCommunicationElement.
		/// </summary>
		public int MaxCommunicationBlockSize { get; set; }

		public int MaxCommunicationBlockDistance { get; set; }

		public event EventHandler<AsyncReadStructResultEventArgs> AsyncReadStructResult;

		public event EventHandler<AsyncWriteStructResultEventArgs> AsyncWriteStructResult;

		public event EventHandler<ChangeDataStructEventArgs> CyclicReadStructResult;

		protected BlockProtocolV2(Logger logger)
			: base(logger)
		{
			newCycle = false;
			comGroups = new List<ICommunicationGroup>();
			MaxCommunicationBlockSize = int.MaxValue;
			MaxCommunicationBlockDistance = int.MaxValue;
		}

		/// <summary>
		/// Walks the groups in order and reads only those whose Time2Read reports their period has
		/// passed. A failure in one group is logged and the loop moves on to the next group.
		/// </summary>
		protected override void OnCyclicUpdate(int cycleStartTime)
		{
			lock (comGroups)
			{
				try
				{
					foreach (CommunicationGroup comGroup in comGroups)
					{
						// Checked before every group, so a stopping thread ends the cycle between
						// reads rather than in the middle of one.
						if (!base.ThreadAlive)
						{
							break;
						}
						if (comGroup.Time2Read(cycleStartTime))
						{
							try
							{
								ReadComGroup(comGroup);
							}
							catch (Exception ex)
							{
								logger.LogMessage(EventCategory.Warning, "Driver.Global.ThreadCommElements", ex.Message);
							}
							finally
							{
								// Yields the rest of the time slice after each group read, even
								// when the read threw.
								Thread.Sleep(0);
							}
							// Stops after a read if communication has ended or a rebuild has
							// happened since, because the group list being walked no longer
							// matches the current items.
							if (!base.CommunicationStarted || newCycle)
							{
								newCycle = false;
								break;
							}
						}
					}
				}
				catch (Exception ex2)
				{
					logger.LogMessage(EventCategory.Warning, "Driver.Global.OnCyclicUpdateBlockProtocolEX", ex2.Message);
				}
			}
		}

		protected abstract OPCQuality OnReadCommunicationElementSync(ICommunicationBlock commBlock);

		protected abstract OPCQuality OnReadCommunicationElementAsync(ICommunicationBlock commBlock);

		protected abstract OPCQuality OnWriteCommunicationElementSync(ICommunicationBlock commBlock);

		protected abstract OPCQuality OnWriteCommunicationElementAsync(ICommunicationBlock commBlock);

		protected abstract BlockCommunicationElement OnCreateNewBlockCommunicationElement();

		protected abstract BlockItemInfoBase OnCreateNewBlockItemInfo();

		protected abstract ItemListKeyBase OnCreateNewItemListKey();

		/// <summary>
		/// Finds the item inside the block by subtracting the start byte of the block from the
		/// start byte of the item. For example, an item at byte 14 in a block starting at byte 10
		/// is decoded from offset 4.
		/// </summary>
		private object GetValueFromRawData(BlockCommunicationElement communicationElement, Item item)
		{
			BlockItemInfoBase blockItemInfo = (BlockItemInfoBase)item.ItemInfo;
			BlockItemInfoBase blockItemInfoCE = (BlockItemInfoBase)communicationElement.ItemInformationBlock;
			int startOffset = blockItemInfo.StartByte - blockItemInfoCE.StartByte;
			return ByteblockToValue(item, communicationElement.DataBlock, startOffset);
		}

		/// <summary>
		/// Flattens the structure depth-first into one value array, with nested structures inlined
		/// at their position. PutStructureToRawData expects this same order.
		/// </summary>
		private object[] GetStructureFromRawData(BlockCommunicationElement communicationElement, Structure structure)
		{
			List<object> values = new List<object>();
			foreach (Item member in structure.Members)
			{
				Structure memberStructure = member as Structure;
				if (memberStructure != null)
				{
					values.AddRange(GetStructureFromRawData(communicationElement, memberStructure));
					continue;
				}
				values.Add(GetValueFromRawData(communicationElement, member));
			}
			return values.ToArray();
		}

		/// <summary>
		/// Converts the value to bytes. With no existing block, it keeps either those bytes as the
		/// whole block or, if the converter gave null, the value itself in DataValue. With an
		/// existing block, it copies the bytes in at the item's offset.
		/// </summary>
		private void PutValueToRawData(BlockCommunicationElement communicationElement, Item item, object value, int arrayIndex, int bit)
		{
			BlockItemInfoBase blockItemInfo = (BlockItemInfoBase)item.ItemInfo;
			int startOffset = blockItemInfo.StartByte - ((BlockItemInfoBase)communicationElement.ItemInformationBlock).StartByte;
			byte[] bytes = ValueToByteblock(item, value, arrayIndex, bit);
			communicationElement.ArrayIndex = arrayIndex;
			communicationElement.BitNumber = bit;
			if (communicationElement.DataBlock == null)
			{
				if (bytes == null)
				{
					communicationElement.DataValue = value;
				}
				else
				{
					communicationElement.DataBlock = bytes;
				}
			}
			else
			{
				bytes.CopyTo(communicationElement.DataBlock, startOffset);
			}
		}

		private void PutStructureToRawData(BlockCommunicationElement communicationElement, Structure structure, object[] values)
		{
			PutStructureToRawData(communicationElement, structure, values, 0);
		}

		/// <summary>
		/// valueIndex walks the flat value array produced in GetStructureFromRawData order. A
		/// nested structure continues in the same array from the current index. Returns the index
		/// reached, where the next member's value starts.
		/// </summary>
		private int PutStructureToRawData(BlockCommunicationElement communicationElement, Structure structure, object[] values, int valueIndex)
		{
			foreach (Item member in structure.Members)
			{
				Structure memberStructure = member as Structure;
				if (memberStructure != null)
				{
					valueIndex = PutStructureToRawData(communicationElement, memberStructure, values, valueIndex);
					continue;
				}
				PutValueToRawData(communicationElement, member, values[valueIndex], -1, -1);
				valueIndex++;
			}
			return valueIndex;
		}

		/// <summary>
		/// Returns null when the derived factory gives no element. Otherwise the element takes the
		/// item info and is sized to its DataSize.
		/// </summary>
		private BlockCommunicationElement CreateNewBlockCommunicationElement(BlockItemInfoBase itemInfo)
		{
			BlockCommunicationElement blockCommunicationElement = OnCreateNewBlockCommunicationElement();
			if (blockCommunicationElement == null)
			{
				return null;
			}
			blockCommunicationElement.BlockItemInformation = itemInfo;
			blockCommunicationElement.BlockSize = itemInfo.DataSize;
			return blockCommunicationElement;
		}

		/// <summary>
		/// Reads each element under the read/write lock, released in finally, and raises one result
		/// event for each of its items. An exception on one element is logged with its access path
		/// and does not stop the rest.
		/// </summary>
		private void ReadComGroup(CommunicationGroup communicationGroup)
		{
			try
			{
				foreach (ICommunicationBlock communicationElement in communicationGroup.CommunicationElements)
				{
					try
					{
						OPCQuality quality = new OPCQuality(OPCQualities.Bad);
						ReadWriteLockEnter();
						MultiCommunicationElement multiCommunicationElement;
						multiCommunicationElement = (communicationElement as MultiCommunicationElement);
						Stopwatch stopwatch = new Stopwatch();
						BlockCommunicationElement blockCommunicationElement;
						if (multiCommunicationElement != null)
						{
							// A multi element is read piece by piece and the sub-blocks are joined
							// in order. The first non-Good sub-read logs a warning and stops, so
							// the joined block holds only what came before it and carries that bad
							// quality.
							List<byte> list = new List<byte>();
							multiCommunicationElement.ReadDuration = 0L;
							foreach (BlockCommunicationElement subElement in multiCommunicationElement.SubElements)
							{
								stopwatch.Start();
								quality = OnReadCommunicationElementAsync(subElement);
								// Each sub-read is timed on its own, and the total across
								// sub-reads becomes the duration of the multi element.
								multiCommunicationElement.ReadDuration += (subElement.ReadDuration = stopwatch.ElapsedMilliseconds);
								stopwatch.Reset();
								if ((int)quality.Data != OPCQualities.Good)
								{
									logger.LogMessage(EventCategory.Warning, "Driver.Global.BlockCommunicationElement", multiCommunicationElement.Item, subElement.AccessInfo);
									break;
								}
								list.AddRange(subElement.DataBlock);
								// The bytes now live in the joined list, so the sub-element's
								// buffer is dropped.
								subElement.DataBlock = null;
								// The timestamp ends up being that of the last sub-read that
								// succeeded.
								multiCommunicationElement.Timestamp = subElement.Timestamp;
							}
							multiCommunicationElement.DataBlock = list.ToArray();
							blockCommunicationElement = multiCommunicationElement;
						}
						else
						{
							blockCommunicationElement = (BlockCommunicationElement)communicationElement;
							stopwatch.Start();
							quality = OnReadCommunicationElementAsync(blockCommunicationElement);
							blockCommunicationElement.ReadDuration = stopwatch.ElapsedMilliseconds;
							stopwatch.Reset();
						}
						foreach (Item item in blockCommunicationElement.Items)
						{
							Structure structure = item as Structure;
							if (structure != null)
							{
								object[] structureFromRawData = GetStructureFromRawData(blockCommunicationElement, structure);
								ChangeDataStructEventArgs changeDataStructEventArgs = new ChangeDataStructEventArgs();
								changeDataStructEventArgs.Structure = structure;
								changeDataStructEventArgs.Quality = quality;
								changeDataStructEventArgs.Values = structureFromRawData;
								changeDataStructEventArgs.Timestamp = blockCommunicationElement.Timestamp;
								OnCyclicReadStructResult(changeDataStructEventArgs);
								// The index starts at zero and walks the flat value array as the
								// structure's members are visited.
								int elementIndex = 0;
								SetStructDiagnosticValues(structure, structureFromRawData, ref elementIndex, changeDataStructEventArgs.Quality, blockCommunicationElement.ReadDuration);
								item.UpdateDuration((int)blockCommunicationElement.ReadDuration);
							}
							else
							{
								BlockItemInfoBase blockItemInfoBase = (BlockItemInfoBase)item.ItemInfo;
								// A value the protocol already supplied as an object is used as
								// is; only when it is null is the value decoded from the raw
								// bytes.
								object value = blockCommunicationElement.DataValue;
								if (value == null)
								{
									int startOffset = blockItemInfoBase.StartByte - ((BlockItemInfoBase)blockCommunicationElement.ItemInformationBlock).StartByte;
									// Uses the item's offset relative to the block start. If the
									// block is too short, value stays null and the event is still
									// raised with the read quality.
									if (blockCommunicationElement.DataBlock != null && blockCommunicationElement.DataBlock.Length > startOffset)
									{
										value = ByteblockToValue(item, blockCommunicationElement.DataBlock, startOffset);
									}
								}
								ChangeDataResultEventArgs changeDataResultEventArgs = new ChangeDataResultEventArgs();
								changeDataResultEventArgs.Item = item;
								changeDataResultEventArgs.Quality = quality;
								changeDataResultEventArgs.Value = value;
								changeDataResultEventArgs.Timestamp = blockCommunicationElement.Timestamp;
								OnCyclicReadResult(changeDataResultEventArgs);
								item.UpdateStatistics(ReadWriteType.Read, quality.Data, value, blockCommunicationElement.ReadDuration);
							}
						}
					}
					catch (Exception ex)
					{
						logger.LogMessage(EventCategory.Warning, "Driver.Global.ReadElementEX", ex.Message, communicationElement.AccessPath);
					}
					finally
					{
						ReadWriteLockExit();
					}
				}
			}
			catch (Exception ex2)
			{
				logger.LogMessage(EventCategory.Warning, "Driver.Global.ReadComGroupIterationEX", ex2.Message);
			}
		}

		/// <summary>
		/// Linear search by rate. If no group has the rate, a new group is created and added, so
		/// each rate appears once.
		/// </summary>
		private CommunicationGroup GetCommunicationGroup(int groupUpdateRate)
		{
			foreach (CommunicationGroup comGroup in comGroups)
			{
				if (comGroup.UpdateRate == groupUpdateRate)
				{
					return comGroup;
				}
			}
			CommunicationGroup communicationGroup = new CommunicationGroup(groupUpdateRate);
			comGroups.Add(communicationGroup);
			return communicationGroup;
		}

		/// <summary>
		/// Rebuilds every group from the current item list. It returns false if the manager fails
		/// to build elements, and in that case the groups stay cleared.
		/// </summary>
		public bool BuildCommunicationBlocks()
		{
			BlockItemManager blockItemManager = new BlockItemManager(this);
			bool hasBlockItems = false;
			lock (comGroups)
			{
				newCycle = true;
				comGroups.Clear();
				foreach (Item item in ItemList)
				{
					if (item.IsItemActive && item.IsGroupActive)
					{
						// BaseUpdateRate is only ever lowered here, down to the fastest active
						// rate. The single exception is the reset to 250 below when no block items
						// exist.
						if (item.GroupUpdateRate < base.BaseUpdateRate)
						{
							base.BaseUpdateRate = item.GroupUpdateRate;
						}
						// Only standalone base items and structure roots go to the manager; other
						// item types are skipped.
						if (item.ItemType == ItemType.SingleBaseItem || item.ItemType == ItemType.StructRootElement)
						{
							blockItemManager.AddItem(item);
							hasBlockItems = true;
						}
					}
				}
				if (!hasBlockItems)
				{
					base.BaseUpdateRate = 250;
				}
				if (!blockItemManager.BuildCommunicationElement(MaxCommunicationBlockSize, MaxCommunicationBlockDistance))
				{
					return false;
				}
				foreach (BlockCommunicationElement communicationElement in blockItemManager.CommunicationElements)
				{
					if (communicationElement != null)
					{
						GetCommunicationGroup(communicationElement.UpdateRate).AddCommunicationElement(communicationElement);
					}
				}
			}
			return true;
		}

		public ReadOnlyCollection<ICommunicationGroup> CommunicationGroups => comGroups.AsReadOnly();

		/// <summary>
		/// Performs one blocking read of the whole structure. The values are decoded and returned
		/// whatever quality the read reports.
		/// </summary>
		public OPCQuality ReadStruct(Structure item, StructureResult structResult)
		{
			OPCQuality result;
			try
			{
				ReadWriteLockEnter();
				BlockCommunicationElement communicationElement = CreateNewBlockCommunicationElement((BlockItemInfoBase)item.ItemInfo);
				result = OnReadCommunicationElementSync(communicationElement);
				structResult.ItemValues = GetStructureFromRawData(communicationElement, item);
				structResult.Timestamp = communicationElement.Timestamp;
			}
			finally
			{
				ReadWriteLockExit();
			}
			return result;
		}

		/// <summary>
		/// Packs the member values in flattened order into a new element, then writes it
		/// synchronously under the read/write lock.
		/// </summary>
		public OPCQuality WriteStruct(Structure item, object[] memberValues)
		{
			try
			{
				ReadWriteLockEnter();
				BlockCommunicationElement communicationElement = CreateNewBlockCommunicationElement((BlockItemInfoBase)item.ItemInfo);
				PutStructureToRawData(communicationElement, item, memberValues);
				return OnWriteCommunicationElementSync(communicationElement);
			}
			finally
			{
				ReadWriteLockExit();
			}
		}

		/// <summary>
		/// Queues the write on the async job list and returns at once; the result arrives later
		/// with this transaction id.
		/// </summary>
		public void WriteStructRequest(Structure item, object[] memberValues, int transactionId)
		{
			WriteJob job = new WriteJob(item, memberValues, transactionId);
			AddAsyncJobList(job);
		}

		public void ReadStructRequest(Structure item, int transactionId)
		{
			ReadJob job = new ReadJob(item, -1, transactionId);
			AddAsyncJobList(job);
		}

		/// <summary>
		/// Reads one item through a new element, with the array index applied before the read. A
		/// DataValue from the protocol takes priority over decoding the raw block.
		/// </summary>
		protected override OPCQuality OnReadItemSync(Item item, int arrayIndex, ItemResult itemResult)
		{
			BlockCommunicationElement communicationElement = CreateNewBlockCommunicationElement((BlockItemInfoBase)item.ItemInfo);
			communicationElement.ArrayIndex = arrayIndex;
			OPCQuality result = OnReadCommunicationElementSync(communicationElement);
			itemResult.Timestamp = communicationElement.Timestamp;
			if (communicationElement.DataValue != null)
			{
				itemResult.ItemValue = communicationElement.DataValue;
				return result;
			}
			itemResult.ItemValue = GetValueFromRawData(communicationElement, item);
			return result;
		}

		/// <summary>
		/// PutValueToRawData already sets the bit and the array index. They are set again here
		/// before the synchronous write.
		/// </summary>
		protected override OPCQuality OnWriteItemSync(Item item, object value, int arrayIndex, int bit)
		{
			BlockCommunicationElement communicationElement = CreateNewBlockCommunicationElement((BlockItemInfoBase)item.ItemInfo);
			PutValueToRawData(communicationElement, item, value, arrayIndex, bit);
			communicationElement.BitNumber = bit;
			communicationElement.ArrayIndex = arrayIndex;
			return OnWriteCommunicationElementSync(communicationElement);
		}

		/// <summary>
		/// These public factory methods forward to the abstract hooks, so the block item manager
		/// can create elements, item info and keys of the derived protocol type.
		/// </summary>
		public BlockCommunicationElement CreateNewBlockCommunicationElement()
		{
			return OnCreateNewBlockCommunicationElement();
		}

		public BlockItemInfoBase CreateNewBlockItemInfo()
		{
			return OnCreateNewBlockItemInfo();
		}

		public ItemListKeyBase CreateNewItemListKey()
		{
			return OnCreateNewItemListKey();
		}

		/// <summary>
		/// Raises the event with this protocol as sender. Derived classes can override this to add
		/// work around the event.
		/// </summary>
		protected virtual void OnAsyncReadStructResult(AsyncReadStructResultEventArgs readResult)
		{
			this.AsyncReadStructResult(this, readResult);
		}

		protected virtual void OnAsyncWriteStructResult(AsyncWriteStructResultEventArgs writeResult)
		{
			this.AsyncWriteStructResult(this, writeResult);
		}

		protected virtual void OnCyclicReadStructResult(ChangeDataStructEventArgs readResult)
		{
			this.CyclicReadStructResult(this, readResult);
		}
	}
}

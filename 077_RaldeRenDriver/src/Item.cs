/*
 * Represents one addressed data point of the driver: its handles, OPC type, address, tracking
 * mode, activation flags and structure links, plus optional per-item access counters. The
 * IInitItem constructor copies the settings and parses the track-type letters. The activation
 * setters notify listeners through ActivationChanged. UpdateStatistics sorts read and write
 * outcomes by quality into AccessDiagnostics, which exists only if Global.UseAccessDiagnostics was
 * on at construction. GetInitialValue builds a zeroed default value, either a scalar or an array,
 * from the OPC type and ItemInfo.ArraySize.
 */
#region Using Directives

using System;
using System.Globalization;
using RaldeRen.Driver.Diagnostic;

#endregion

namespace RaldeRen.Driver
{
    public class Item
    {
        #region internal (static) members

        /// <summary>
        /// Raised with this item as sender and null event data on every assignment to IsGroupActive
        /// or IsItemActive, even when the value stays the same.
        /// </summary>
        internal event EventHandler ActivationChanged;

        #endregion

        #region internal constructor

        /// <summary>
        /// Leaves every setting at its default and only checks the global switch once, to decide
        /// whether this item keeps access counters.
        /// </summary>
        internal Item()
        {
            if (Global.UseAccessDiagnostics)
            {
                AccessDiagnostics = new AccessDiagnostics();
            }
            else
            {
                AccessDiagnostics = null;
            }
        }

        /// <summary>
        /// item.TrackType must be non-null because its Length is read. ServerHandle, ItemInfo and
        /// GroupUpdateRate are not set here.
        /// </summary>
        internal Item(IInitItem item, ItemType itemType)
        {
            this.ClientHandle = item.ClientHandle;
            this.ItemType = itemType;
            this.OPCType = item.OPCType;
            this.Address = item.Address;
            this.ItemTrackType = ItemTrackType.None;
            // Letters are read left to right: R adds Read, W adds Write, C assigns Read|Write
            // outright, and any other character is ignored. For example "rw" gives Read|Write and
            // "x" leaves None.
            for (int i = 0; i < item.TrackType.Length; i++)
            {
                switch (item.TrackType[i])
                {
                    case 'R':
                    case 'r':
                        this.ItemTrackType |= ItemTrackType.Read;
                        break;
                    case 'W':
                    case 'w':
                        this.ItemTrackType |= ItemTrackType.Write;
                        break;
                    case 'C':
                    case 'c':
                        this.ItemTrackType = ItemTrackType.Read | ItemTrackType.Write;
                        break;
                }
            }
            this.IsItemActive = item.Active;

            // The switch is read only at this point; changing Global.UseAccessDiagnostics later
            // neither creates nor drops the counters of an existing item.
            if (Global.UseAccessDiagnostics)
            {
                AccessDiagnostics = new AccessDiagnostics();
            }
            else
            {
                AccessDiagnostics = null;
            }
        }
        #endregion


        #region public members

        public Diagnostic.AccessDiagnostics AccessDiagnostics { get; internal set; }

        public IItemInfo ItemInfo { get; internal set; }

        public object Tag { get; set; }

        /// <summary>
        /// Falls back to Address until a non-empty full structure name is assigned; assigning null
        /// or empty brings the fallback back.
        /// </summary>
        public string VarNameFullStruct
        {
            get
            {
                if (!String.IsNullOrEmpty(varNameFullStruct))
                {
                    return varNameFullStruct;
                }
                else
                {
                    return this.Address;
                }
            }
            set
            {
                varNameFullStruct = value;
            }
        }
        public int ClientHandle { get; internal set; }
        public int ServerHandle { get; internal set; }
        public ItemType ItemType { get; internal set; }
        public OPCDataTypes OPCType { get; internal set; }
        public string Address { get; internal set; }
        public int GroupUpdateRate { get; internal set; }
        public bool IsGroupActive
        {
            get
            {
                return isGroupActive;
            }
            internal set
            {
                isGroupActive = value;
                if (null != ActivationChanged)
                    ActivationChanged(this, null);
            }
        }
        public Boolean NoSkipping { get; set; }
        public Boolean IsItemActive
        {
            get
            {
                return isItemActive;
            }
            internal set
            {
                isItemActive = value;
                if (null != ActivationChanged)
                    ActivationChanged(this, null);
            }
        }
        public ItemTrackType ItemTrackType { get; internal set; }

        /// <summary>
        /// For an item whose ItemType is StructRootElement, the getter returns the item itself cast
        /// to Structure, or null if it is not a Structure, and ignores the stored value. Otherwise
        /// it returns whatever the setter stored.
        /// </summary>
        public Structure StructureRootItem
        {
            get
            {
                // If the item is the root itself, return itself
                if (ItemType == ItemType.StructRootElement)
                {
                    return this as Structure;
                }
                else
                {
                    return structRootItem;
                }
            }
            set
            {
                structRootItem = value;
            }
        }

        public Structure ParentItem { get; internal set; } 
        #endregion

        #region public methods
        
        /// <summary>
        /// Goes through the IsItemActive setter, so ActivationChanged fires.
        /// </summary>
        public virtual void ChangeItemActiveState(bool activeState)
        {
            IsItemActive = activeState;
        }

        /// <summary>
        /// Skips the update when the global switch is off or this item has no AccessDiagnostics.
        /// Any type other than Read counts as a
        /// write.
        /// </summary>
        public void UpdateStatistics(ReadWriteType readWriteType, DataQualities dataQualities, object value)
        {
            if (!Global.UseAccessDiagnostics || this.AccessDiagnostics == null)
            {
                return;
            }

            // Only Good quality counts as positive and stores the value. A null value with Good
            // quality is still counted but not stored, and every other quality counts as negative.
            if (readWriteType == ReadWriteType.Read)
            {
                if (dataQualities == DataQualities.Good)
                {
                    this.AccessDiagnostics.IncreaseReadPositive();

                    if (value != null)
                    {
                        this.AccessDiagnostics.SetValueRead(value);
                    }
                }
                else
                {
                    this.AccessDiagnostics.IncreaseReadNegative();
                }
            }
            else
            {
                if (dataQualities == DataQualities.Good)
                {
                    this.AccessDiagnostics.IncreaseWritePositive();

                    if (value != null)
                    {
                        this.AccessDiagnostics.SetValueWritten(value);
                    }
                }
                else
                {
                    this.AccessDiagnostics.IncreaseWriteNegative();
                }
            }
        }

        /// <summary>
        /// The counters are updated first and the duration is added after them. Convert.ToInt32
        /// throws OverflowException for a duration outside the Int32 range, and by then the
        /// counters have already changed.
        /// </summary>
        public void UpdateStatistics(ReadWriteType readWriteType, DataQualities dataQualities, object value, long duration)
        {
            if (!Global.UseAccessDiagnostics || this.AccessDiagnostics == null)
            {
                return;
            }

            this.UpdateStatistics(readWriteType, dataQualities, value);

            this.AccessDiagnostics.IncreaseDuration(System.Convert.ToInt32(duration));
        }

        /// <summary>
        /// Adds only to the accumulated duration; the read and write counters stay as they are.
        /// </summary>
        public void UpdateDuration(Int32 duration)
        {
            if (!Global.UseAccessDiagnostics || this.AccessDiagnostics == null)
            {
                return;
            }

            this.AccessDiagnostics.IncreaseDuration(duration);
        }

        /// <summary>
        /// VarNameFullStruct already falls back to Address, so the text shows the full structure
        /// name when one is set and the address otherwise, formatted with the invariant culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} - Address: {1}, Serverhandle: {2}", this.ItemType, 
                                                             String.IsNullOrEmpty(this.VarNameFullStruct) ? this.Address : this.VarNameFullStruct, this.ServerHandle);
        }

		/// <summary>
		/// item.ItemInfo must be set, because reading ArraySize from a null ItemInfo throws.
		/// </summary>
		public static object GetInitialValue(Item item)
		{
			int wArraySize = item.ItemInfo.ArraySize;
			object result = null;
			OPCDataTypes type = item.OPCType;
			// Clearing the DTBYREF flag makes a by-reference type get the same default as its
			// plain type.
			if ((type & OPCDataTypes.DTBYREF) == OPCDataTypes.DTBYREF)
			{
				type &= ~OPCDataTypes.DTBYREF;
			}
			// An ArraySize above zero gives an array of that many default elements; otherwise the
			// result is one boxed scalar of the matching CLR type. For example R4 with ArraySize 3
			// gives float[3] of zeros, and with ArraySize 0 a boxed 0f. Types without a case
			// return null.
			switch (type)
			{
				case OPCDataTypes.I2:
					if (wArraySize > 0)
					{
						short[] arrayResult = new short[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = 0;
						}
						result = arrayResult;
					}
					else
					{
						result = (short) 0;
					}
					break;
				// I4 and DINT both map to int, just as UI4 and UDINT both map to uint further
				// down.
				case OPCDataTypes.I4:
				case OPCDataTypes.DINT:
					if (wArraySize > 0)
					{
						int[] arrayResult = new int[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = 0;
						}
						result = arrayResult;
					}
					else
					{
						result = 0;
					}
					break;
				case OPCDataTypes.R4:
					if (wArraySize > 0)
					{
						float[] arrayResult = new float[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = 0;
						}
						result = arrayResult;
					}
					else
					{
						result = (float) 0;
					}
					break;
				case OPCDataTypes.R8:
					if (wArraySize > 0)
					{
						double[] arrayResult = new double[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = 0;
						}
						result = arrayResult;
					}
					else
					{
						result = (double) 0;
					}
					break;
				// Dates default to DateTime.MinValue and strings to string.Empty, so no element of
				// these arrays is null.
				case OPCDataTypes.DATE:
					if (wArraySize > 0)
					{
						DateTime[] arrayResult = new DateTime[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = DateTime.MinValue;
						}
						result = arrayResult;
					}
					else
					{
						result = DateTime.MinValue;
					}
					break;
				case OPCDataTypes.STRING:
					if (wArraySize > 0)
					{
						string[] arrayResult = new string[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = string.Empty;
						}
						result = arrayResult;
					}
					else
					{
						result = string.Empty;
					}
					break;
				case OPCDataTypes.BOOL:
					if (wArraySize > 0)
					{
						bool[] arrayResult = new bool[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = false;
						}
						result = arrayResult;
					}
					else
					{
						result = false;
					}
					break;
				case OPCDataTypes.I1S:
					if (wArraySize > 0)
					{
						sbyte[] arrayResult = new sbyte[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = 0;
						}
						result = arrayResult;
					}
					else
					{
						result = (sbyte) 0;
					}
					break;
				case OPCDataTypes.UI1:
					if (wArraySize > 0)
					{
						byte[] arrayResult = new byte[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = 0;
						}
						result = arrayResult;
					}
					else
					{
						result = (byte) 0;
					}
					break;
				case OPCDataTypes.UI2:
					if (wArraySize > 0)
					{
						ushort[] arrayResult = new ushort[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = 0;
						}
						result = arrayResult;
					}
					else
					{
						result = (ushort) 0;
					}
					break;
				case OPCDataTypes.UI4:
				case OPCDataTypes.UDINT:
					if (wArraySize > 0)
					{
						uint[] arrayResult = new uint[wArraySize];
						for (int j = 0; j < wArraySize; j++)
						{
							arrayResult[j] = 0;
						}
						result = arrayResult;
					}
					else
					{
						result = (uint) 0;
					}
					break;
			}
			return result;
		}
        #endregion

        #region private members
        /// <summary>
        /// isGroupActive and isItemActive are written only through their property setters, which
        /// raise ActivationChanged.
        /// </summary>
        private string varNameFullStruct;
        private bool isGroupActive;
        private bool isItemActive;
        private Structure structRootItem;
        #endregion

    }
}

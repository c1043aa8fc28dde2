/*
 * Wraps the server's COM interfaces for item addresses, display and process units, localized
 * texts, running forms and alarm classes and groups. It also decodes the server's value-change and
 * async read/write callbacks into Rem* objects. Each public call first checks its m_* interface
 * field. A null field or a thrown exception produces a default such as "", 0, -1 or false, and
 * those exceptions go to CheckServer with the method name. Callback data is fully decoded before
 * delivery is handed to EnqueueEventAction, and decoding failures go to SystemLog.
 * GroupIdToFullName, AlarmGroup2ID and FindAlarmClass only find entries after InitAlarmClient has
 * filled Caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using RaldeRen.RemoteService;
using RaldeRen.Server.Interop;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Mdb;
using RaldeRen.ProjectFileModel.Internals;

#nullable enable

namespace RaldeRen.Server {
    public partial class Communicator : IDisposable, IVWEMEvents, IVWEvents, IVWItemControlEvents, IVWItemLockEvents, IAlarmFromServer3, IHistoricalAlarmEvents3, IVWLogEvents, IVWUserEvents, IVWRecipeEvents2, ITrendEvents {
        /// <summary>
        /// An empty string means either that the interface is missing or that the call failed, so
        /// callers cannot tell these cases from an item whose address is empty. The attribute lets
        /// the catch receive corrupted-state exceptions such as access violations on runtimes that
        /// honor it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public string GetItemAddress(uint hItem) {
            if (m_ItemControl == null)
                return "";

            // The uint handle is cast to int for the COM call, so handles above int.MaxValue
            // arrive negative: 0x80000001 becomes -2147483647.
            try { return m_ItemControl!.GetItemAccess((int)hItem); }
            catch (Exception e) { CheckServer("GetItemAdresse", e); }

            return "";
        }

        /// <summary>
        /// Returns true only when SetItemAccess returns without throwing. Any exception goes to
        /// CheckServer and yields false.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool SetItemAddress(uint hItem, string strAddress) {
            if (m_ItemControl == null)
                return false;

            try {
                m_ItemControl!.SetItemAccess((int)hItem, strAddress);
                return true;
            }
            catch (Exception e) { CheckServer("SetItemAddress", e); }

            return false;
        }

        /// <summary>
        /// A result of 0 stands both for a missing display-unit interface and for a failed lookup.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public int GetUnit(string strName) {
            if (m_DisplayUnit == null)
                return 0;

            try { return m_DisplayUnit!.GetDisplayUnitFromName(strName); }
            catch (Exception e) { CheckServer("GetUnit", e); }

            return 0;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool GetUnitConversionValues(int nUnitID, int nSwitchID, out double dftX1, out double dftX2, out double dftY1, out double dftY2, out int nDecPoint, out string strUnitText) {
            // Every output is zeroed before the null check, so callers see zeros and an empty unit
            // text whenever false is returned.
            dftX1 = dftX2 = dftY1 = dftY2 = 0;
            nDecPoint = 0;
            strUnitText = "";

            if (m_DisplayUnit == null)
                return false;

            try {
                m_DisplayUnit!.GetDisplayUnitConversionValues(
                    nUnitID, nSwitchID, out dftX1, out dftX2, out dftY1, out dftY2, out nDecPoint, out strUnitText);
                return true;
            }
            catch (Exception e) {
                CheckServer("GetUnitConversionValues", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public int GetUnitInfo(int nUnitID, out string strParam) {
            strParam = "";

            if (m_DisplayUnit == null)
                return -1;

            try { return m_DisplayUnit!.GetUnitInfo(nUnitID, out var strName, out strParam); }
            catch (Exception e) { CheckServer("GetUnitInfo", e); }

            return -1;
        }

        [HandleProcessCorruptedStateExceptions]
        public int GetDisplayUnitFromItem(string strItem, out string strName) {
            strName = "";

            if (m_DisplayUnit == null)
                return 0;

            try {
                int nUnitID = m_DisplayUnit!.GetDisplayUnitFromItemID(strItem);
                // strName is preset to "@" plus the id, for example "@12". The GetUnitInfo call
                // below assigns the out parameter when it returns normally and so replaces this.
                strName = "@" + nUnitID.ToString();

                m_DisplayUnit.GetUnitInfo(nUnitID, out strName, out var _);
                return nUnitID;
            }
            catch (Exception e) { CheckServer("GetDisplayUnitFromItem", e); }

            return 0;
        }

        [HandleProcessCorruptedStateExceptions]
        public int GetDisplayUnitFromHandle(uint hItem, out string strName) {
            strName = "";

            if (m_DisplayUnit == null)
                return 0;

            try {
                // Same steps as GetDisplayUnitFromItem, but keyed by handle; the handle is cast to
                // int as in GetItemAddress.
                int nUnitID = m_DisplayUnit!.GetDisplayUnitFromItemHandle((int)hItem);
                strName = "@" + nUnitID.ToString();

                m_DisplayUnit.GetUnitInfo(nUnitID, out strName, out var _);
                return nUnitID;
            }
            catch (Exception e) { CheckServer("GetDisplayUnitFromHandle", e); }

            return 0;
        }

        [HandleProcessCorruptedStateExceptions]
        public int GetProcessUnitFromItem(string strItem, out string strName) {
            strName = "";

            if (m_ItemInfo == null)
                return 0;

            try {
                object vvValue;
                int id = 0;

                // The process unit comes from the item's "UnitID" property, not from the
                // display-unit interface. Only the name is resolved through m_DisplayUnit.
                var hItem = GetItemHandle(strItem);

                m_ItemInfo.GetProperty((int)hItem, "UnitID", out vvValue);
                // Convert.ToInt32 accepts whatever convertible value the property holds: a short 5
                // or a string "5" both give 5, and a null object gives 0.
                id = Convert.ToInt32(vvValue);

                m_DisplayUnit!.GetUnitInfo(id, out strName, out var _);
                return id;
            }
            catch (Exception e) { CheckServer("GetProcessUnitFromItem", e); }

            return 0;
        }

        [HandleProcessCorruptedStateExceptions]
        public int GetProcessUnitFromHandle(uint hItem, out string strName) {
            strName = "";

            if (m_ItemInfo == null)
                return 0;

            try {
                object vvValue;
                int id = 0;

                // Same lookup as GetProcessUnitFromItem, starting from a handle, so no
                // GetItemHandle call is needed.
                m_ItemInfo.GetProperty((int)hItem, "UnitID", out vvValue);
                id = Convert.ToInt32(vvValue);

                m_DisplayUnit!.GetUnitInfo(id, out strName, out var _);
                return id;
            }
            catch (Exception e) { CheckServer("GetProcessUnitFromHandle", e); }

            return 0;
        }

        #region Event Funktionen

        /// <summary>
        /// Event des Ralderen-Servers, bei einer Wertänderung
        /// </summary>
        public void OnValueChange(int nVarCount, object vValue, DateTime dTimeStamp) {
            // Notifications are dropped before any decoding when the connection is down or nobody
            // is registered.
            if (!m_bIsConnected || RegisteredValuesChanged == null)
                return;

            try {
                RemVariableValueChange[]? changedValues = null;
                // The server sends either an object array of parallel arrays or one packed byte
                // buffer; any other payload is ignored.
                if (vValue is object[] values) {
                    uint[]? handles = null;
                    object[]? v = null;
                    ushort[]? q = null;
                    DateTime[]? t = null;
                    ushort[]? sources = null;

                    // Six-element layout: handles, an int array that is skipped, values,
                    // qualities, timestamps and change sources. The caller's nVarCount sets the
                    // number of entries built.
                    if (values.Length == 6) {
                        handles = (uint[])values.GetValue(0);
                        _ = (int[])values.GetValue(1); // not used here
                        v = (object[])values.GetValue(2);
                        q = (ushort[])values.GetValue(3);
                        t = (DateTime[])values.GetValue(4);
                        sources = (ushort[])values.GetValue(5);
                    }
                    else if (values.Length == 5) //backward compatibility
                    {
                        handles = (uint[])values.GetValue(0);
                        _ = (int[])values.GetValue(1);// not used here
                        v = (object[])values.GetValue(2);
                        q = (ushort[])values.GetValue(3);
                        t = (DateTime[])values.GetValue(4);
                        // In the five-element layout there are no sources, and the count is taken
                        // from handles.Length instead of the caller's nVarCount.
                        nVarCount = handles.Length;
                    }

                    // Entry i combines element i of each parallel array. In the five-element
                    // layout sources stays null and is passed to ToChangeSource as such.
                    changedValues = new RemVariableValueChange[nVarCount];
                    for (int i = 0; i < nVarCount; i++) {
                        changedValues[i] = new RemVariableValueChange {
                            ChangeSource = sources!.ToChangeSource(i),
                            Quality = q![i],
                            Timestamp = t![i],
                            Value = v![i],
                            VariableHandle = handles![i]
                        };
                    }
                }
                else if (vValue is byte[] buffer) {
                    unsafe {
                        // nSize marks the start of the string heap. It is passed as uiStringHeap,
                        // so string values are read at nSize plus their stored offset.
                        int nSize = nVarCount * Marshal.SizeOf(typeof(DATA_TRANSFER));

                        // VISIVARIANT2Object sets this to the end, relative to the heap, of the
                        // most recently decoded string. It stays 0 when no string was decoded.
                        uint uiLastStringOffset = 0;
                        int nOff = 0;

                        changedValues = new RemVariableValueChange[nVarCount];

                        int i;

                        // fill VariableHandles
                        for (i = 0; i < nVarCount; i++) {
                            // Every value from a packed buffer is marked as a process change,
                            // because the buffer carries no source field.
                            changedValues[i] = new RemVariableValueChange { ChangeSource = RemChangeSources.Process };

                            // zero-size string does not increase uiLastCount, miss client and item handle, value
                            changedValues[i].VariableHandle = BitConverter.ToUInt32(buffer, nOff);
                            // Each record advances nOff by 24 bytes: a 4-byte handle read into
                            // VariableHandle, 4 skipped bytes, then a 16-byte VISIVARIANT.
                            nOff += 4  //client handle
                                  + 4; //item handle
                                       // no quality
                            changedValues[i].Value =
                                VISIVARIANT2Object(buffer, nOff, (uint)nSize, ref uiLastStringOffset);
                            nOff += 16;
                        }


                        // Skips the string heap. With two records nOff is 48 after the loop. If
                        // the last string decoded was a five-character ANSI string at heap offset
                        // 0, uiLastStringOffset is 6 and reading continues at 54.
                        nOff += (int)uiLastStringOffset; //adjust string heap


                        // Bytes left after the heap form an optional trailer: nVarCount 4-byte
                        // qualities, then nVarCount 8-byte OLE Automation dates. Only the low 16
                        // bits of each quality are kept.
                        if (nOff < buffer!.Length) //check for quality and timestamps
                        {
                            for (i = 0; i < nVarCount; i++) {
                                ushort q = (ushort)BitConverter.ToInt32(buffer, nOff);
                                nOff += 4;
                                changedValues[i].Quality = q;
                            }
                            for (i = 0; i < nVarCount; i++) {
                                changedValues[i].Timestamp = DateTime.FromOADate(BitConverter.ToDouble(buffer, nOff));
                                nOff += 8;
                            }
                        }
                        else {
                            // Without the trailer, every value gets quality 192 and the local time
                            // of decoding as its timestamp.
                            for (i = 0; i < nVarCount; i++) {
                                changedValues[i].Quality = 192;
                                changedValues[i].Timestamp = DateTime.Now;
                            }
                        }
                    }
                }
                else
                    return;

                // The array is complete before queuing. The lambda reads RegisteredValuesChanged
                // again when it runs, so whichever callback is registered at that moment receives
                // it.
                EnqueueEventAction(nameof(IVWEvents.OnValueChange),
                    _ => RegisteredValuesChanged.Invoke(changedValues!));
            }
            catch (Exception e) {
                // Any failure while decoding, such as an invalid cast of an array element, drops
                // the whole batch after logging; no partial array is delivered.
                SystemLog("OnValueChange", e);
            }
        }

        /// <summary>
        /// Event des Ralderen-Servers, wenn die Variablen der E/A-Datenbank der RaldeRen-Steuerung Initialisiert wurden.
        /// </summary>
        public void OnInitReady(DateTime dTimeStamp) {
        }

        /// <summary>
        /// These system-alarm and lock-state notifications are accepted and ignored; no state is
        /// changed.
        /// </summary>
        public void OnSetSystemAlarm(int nAlarmNo, int nPrior, string bsIndex, DateTime dTimeStamp) {
        }

        public void OnClearSystemAlarm(int nAlarmNo, DateTime dTimeStamp) {
        }

        public void OnLockStateChanged(int lItemHandle, LOCK_STATE LockState) {
        }

        /// <summary>
        /// Whether these events have subscribers decides whether OnReadItemsResult and
        /// OnWriteItemsResult decode anything at all.
        /// </summary>
        public event EventHandler<RemAsyncReadEventArgs>? AsyncReadEvent;
        public event EventHandler<RemAsyncWriteEventArgs>? AsyncWriteEvent;

        /// <summary>
        /// Synchronized accessors lock on this Communicator instance, so reading and replacing the
        /// callback are serialized with every other synchronized member of the instance.
        /// </summary>
        public Action<RemVariableValueChange[]>? RegisteredValuesChanged {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            get => registeredValuesChanged;
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            set => registeredValuesChanged = value;
        }

        public void OnReadItemsResult(
            int hr,
            int lItems,
            nint plItemHandles,
            nint plClientHandles,
            nint pvValues,
            nint pwQualities,
            nint pftTimestamps,
            nint pErrors,
            int lTransactionID
        ) {
            if (!m_bIsConnected || AsyncReadEvent == null)
                return;

            try {
                // Each native pointer is converted to a managed array of lItems elements. The
                // client handles are converted, but the result is discarded.
                var serverHandles = ComHelper<uint>.PtrToArray(plItemHandles, lItems);
                ComHelper<int>.PtrToArray(plClientHandles, lItems);
                var values = ComHelper<object>.PtrToArray(pvValues, lItems);
                var qualities = ComHelper<ushort>.PtrToArray(pwQualities, lItems);
                var timestamps = ComHelper<_FILETIME>.PtrToArray(pftTimestamps, lItems);
                var errors = ComHelper<int>.PtrToArray(pErrors, lItems);

                var lastRead = new DateTime[timestamps.Length];

                // Two 32-bit FILETIME halves form one 64-bit count of 100-ns ticks: high 1 and low
                // 0 give 4294967296 ticks. The UTC result is then converted to local time.
                for (int i = 0; i < timestamps.Length; i++) {
                    lastRead[i] = DateTime
                        .FromFileTimeUtc(((long)timestamps[i].dwHighDateTime) << 32 | timestamps[i].dwLowDateTime)
                        .ToLocalTime();
                }

                // The ticket is the transaction id the request passed, which the waiting read
                // matches; the values pair up with the handles as in SyncReadItems.
                var args = new RemAsyncReadEventArgs {
                    Success = hr >= 0,
                    Ticket = lTransactionID,
                    VariableValues = new RemVariableValue[lItems],
                };

                // Success reflects only the overall hr, where any non-negative value counts as
                // success. Each item's own HRESULT is mapped separately with fromRead true.
                for (int i = 0; i < lItems; i++) {
                    args.VariableValues[i] = new RemVariableValue {
                        Timestamp = lastRead[i],
                        Quality = qualities[i],
                        Value = values[i],
                        ErrorCode = HRESULT.ToVariableValueErrorCode(errors[i], fromRead: true),
                        VariableHandle = serverHandles[i],
                    };
                }

                // The args are fully built before queuing; the sender passed to the handler is
                // supplied by the queue.
                EnqueueEventAction(nameof(IVWItemControlEvents.OnReadItemsResult),
                    sender => AsyncReadEvent.Invoke(sender, args));
            }
            catch (Exception e) {
                SystemLog("OnReadItemsResult", e);
            }
        }

        /// <summary>
        /// Mirrors OnReadItemsResult, but each item carries only an error code, mapped with
        /// fromRead false.
        /// </summary>
        public void OnWriteItemsResult(int hr, int lItems, nint plItemHandles, nint plClientHandles, nint pErrors,
            int lTransactionID) {
            if (!m_bIsConnected || AsyncWriteEvent == null)
                return;

            try {
                var serverHandles = ComHelper<uint>.PtrToArray(plItemHandles, lItems);
                ComHelper<int>.PtrToArray(plClientHandles, lItems);
                var errors = ComHelper<int>.PtrToArray(pErrors, lItems);

                var args = new RemAsyncWriteEventArgs {
                    Success = hr >= 0,
                    Ticket = lTransactionID,
                    ErrorHandles = new RemVariableErrorCode[lItems],
                };

                for (int i = 0; i < lItems; i++) {
                    args.ErrorHandles[i] = new RemVariableErrorCode {
                        ErrorCode = HRESULT.ToVariableValueErrorCode(errors[i], fromRead: false),
                        VariableHandle = serverHandles[i],
                    };
                }

                EnqueueEventAction(nameof(IVWItemControlEvents.OnWriteItemsResult),
                    sender => AsyncWriteEvent.Invoke(sender, args));
            }
            catch (Exception e) {
                SystemLog("OnWriteItemsResult", e);
            }
        }

        /// <summary>
        /// Same synchronized accessor pattern as RegisteredValuesChanged, for trend-data callbacks.
        /// </summary>
        public Action<RemTrendDataChanges>? TrendDataRecordedAction {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            get => this.trendDataRecordedAction;
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            set => this.trendDataRecordedAction = value;
        }

        #endregion

        /// <summary>
        /// Decodes one 16-byte VISIVARIANT at nPos: a 4-byte type, 4 reserved bytes, then the
        /// payload. A nonzero uiStringHeap is the buffer position that string offsets are relative
        /// to; 0 means string payloads are native pointers.
        /// </summary>
        private unsafe object? VISIVARIANT2Object(byte[] byteStream, int nPos, uint uiStringHeap,
            ref uint uiLastStringOff) {
            if (byteStream == null)
                return null;

            uint uiStringOffset = 0;

            uint uiType = BitConverter.ToUInt32(byteStream, nPos);
            nPos += 4 + 4; //skip wReserved2

            switch (uiType) {
                // Only the first payload byte is tested; any nonzero byte yields true.
                case (uint)VISIVARTYPE.VISIVAR_BOOL: //booleans are stored as integers !!!
                    return byteStream[nPos] != 0;
                case (uint)VISIVARTYPE.VISIVAR_I1:
                    return (sbyte)byteStream[nPos];
                case (uint)VISIVARTYPE.VISIVAR_UI1:
                    return byteStream[nPos];
                case (uint)VISIVARTYPE.VISIVAR_I2:
                    return BitConverter.ToInt16(byteStream, nPos);
                case (uint)VISIVARTYPE.VISIVAR_UI2:
                // UIDATETIME is returned as the raw ushort, the same as UI2, with no date
                // conversion.
                case (uint)VISIVARTYPE.VISIVAR_UIDATETIME:
                    return BitConverter.ToUInt16(byteStream, nPos);
                case (uint)VISIVARTYPE.VISIVAR_I4:
                    return BitConverter.ToInt32(byteStream, nPos);
                case (uint)VISIVARTYPE.VISIVAR_UI4:
                // UN is read as a uint, the same as UI4.
                case (uint)VISIVARTYPE.VISIVAR_UN:
                    return BitConverter.ToUInt32(byteStream, nPos);
                case (uint)VISIVARTYPE.VISIVAR_R4:
                    return BitConverter.ToSingle(byteStream, nPos);
                case (uint)VISIVARTYPE.VISIVAR_R8:
                    return BitConverter.ToDouble(byteStream, nPos);
                case (uint)VISIVARTYPE.VISIVAR_DATETIME:
                    // The payload is a double in OLE Automation date form, converted with
                    // DateTime.FromOADate.
                    return DateTime.FromOADate(BitConverter.ToDouble(byteStream, nPos));
                case (uint)VISIVARTYPE.VISIVAR_ASTR:
                    // With no heap, the 4-byte payload is used as a native pointer and the ANSI
                    // string is read from process memory.
                    if (uiStringHeap == 0)
                        return Marshal.PtrToStringAnsi((nint)BitConverter.ToInt32(byteStream, nPos));

                    // Otherwise the payload is an offset into the heap, scanned up to the NUL
                    // byte. For offset 10 and "abc", i becomes 3, uiLastStringOff becomes 14, and
                    // three bytes are decoded with Encoding.Default.
                    uiStringOffset = BitConverter.ToUInt32(byteStream, nPos);
                    uint i = 0;
                    while (byteStream[uiStringHeap + uiStringOffset + i] != 0) {
                        i += 1;
                    }

                    uiLastStringOff = uiStringOffset + i + 1;
                    return System.Text.Encoding.Default.GetString(byteStream, (int)(uiStringHeap + uiStringOffset),
                        (int)i);
                case (uint)VISIVARTYPE.VISIVAR_WSTR:
                    if (uiStringHeap == 0)
                        return Marshal.PtrToStringUni((nint)BitConverter.ToInt32(byteStream, nPos));

                    // UTF-16 strings are scanned in 2-byte units until both bytes are zero. "ab"
                    // at offset 0 gives i 2, sets uiLastStringOff to 6 and decodes 4 bytes.
                    uiStringOffset = BitConverter.ToUInt32(byteStream, nPos);
                    i = 0;
                    while (byteStream[uiStringHeap + uiStringOffset + 2 * i] != 0 ||
                           byteStream[uiStringHeap + uiStringOffset + 2 * i + 1] != 0) {
                        i += 1;
                    }

                    uiLastStringOff = uiStringOffset + 2 * (i + 1);
                    return System.Text.Encoding.Unicode.GetString(byteStream, (int)(uiStringHeap + uiStringOffset),
                        (int)(2 * i));
                case (uint)VISIVARTYPE.VISIVAR_ARRAY:
                    // A ushort element count sits at the payload start and a native pointer to the
                    // elements at payload plus 4. Each element is decoded recursively from
                    // position 0 with the same heap, so string elements also move uiLastStringOff.
                    ushort cElements = BitConverter.ToUInt16(byteStream, nPos);
                    var v = ComHelper<VISIVARIANT>.PtrToArray((nint)BitConverter.ToInt32(byteStream, nPos + 2 + 2),
                        cElements);

                    var vValue = new object?[cElements];
                    for (ushort wElem = 0; wElem < cElements; wElem++) {
                        vValue[wElem] = VISIVARIANT2Object(v![wElem]!.value!, 0, uiStringHeap, ref uiLastStringOff);
                    }

                    return vValue;
                case (uint)VISIVARTYPE.VISIVAR_VARIANT:
                    // The payload is a pointer to a native VARIANT, which is marshalled into a
                    // managed object.
                    return Marshal.GetObjectForNativeVariant(
                        (nint)BitConverter.ToInt32(byteStream, nPos));
                default:
                    // Any type not listed above yields null.
                    return null;
            }
        }

        /// <summary>
        /// Releases native memory referenced by a VISIVARIANT's payload, then zeroes its 16 bytes.
        /// The layout is the same as in VISIVARIANT2Object: type at byte 0, payload at byte 8.
        /// </summary>
        private unsafe void ClearVISIVARIANT(ref VISIVARIANT vvValue) {
            if (vvValue.value == null)
                return;

            // fixed pins the managed byte array so the raw pointers stay valid while they are
            // read.
            fixed (byte* pvvValue = vvValue.value) {
                var vvt = (VISIVARTYPE)(*(uint*)pvvValue);
                switch (vvt) {
                    case VISIVARTYPE.VISIVAR_ASTR: {
                        // String payloads are CoTaskMem pointers held in 4 bytes at offset 8 and
                        // released with FreeCoTaskMem.
                        var pStr = new IntPtr(*(int*)(pvvValue + sizeof(ulong)));
                        Marshal.FreeCoTaskMem(pStr);
                        break;
                    }

                    case VISIVARTYPE.VISIVAR_WSTR: {
                        var pStr = new IntPtr(*(int*)(pvvValue + sizeof(ulong)));
                        Marshal.FreeCoTaskMem(pStr);
                        break;
                    }

                    case VISIVARTYPE.VISIVAR_ARRAY: {
                        // For arrays the count is at offset 8 and the element pointer at offset
                        // 12. Each element is cleared recursively before the element block itself
                        // is freed, so nested strings and arrays are released first.
                        ushort wSize = *(ushort*)(pvvValue + sizeof(ulong));

                        var pVariant = new IntPtr(*(int*)(pvvValue + sizeof(ulong) + 2 * sizeof(ushort)));
                        var vArray = ComHelper<VISIVARIANT>.PtrToArray(pVariant, wSize);

                        for (ushort wElem = 0; wElem < wSize; wElem++) ClearVISIVARIANT(ref vArray![wElem]);

                        Marshal.FreeCoTaskMem(pVariant);
                        break;
                    }

                    case VISIVARTYPE.VISIVAR_VARIANT: {
                        // VariantClear releases what the VARIANT holds before the VARIANT's own
                        // memory is freed.
                        var pVariant = new IntPtr(*(int*)(pvvValue + sizeof(ulong)));
                        ComHelperVariant.VariantClear(pVariant);
                        Marshal.FreeCoTaskMem(pVariant);
                        break;
                    }
                }

                // Zeroing resets both type and payload, so a second clear finds type 0, matches no
                // case and frees nothing.
                if (vvt != 0) //VISIVAR_NULL
                    for (int i = 0; i < 16; i++)
                        vvValue.value[i] = 0;
            }
        }

        #region Text Retrieval

        /// <summary>
        /// Returns true with the parsed format and RemParameter array when the skeleton passes
        /// validation. Otherwise it returns false, the raw skeleton text in ErrorKey and a null
        /// array.
        /// </summary>
        public (bool IsError, string ErrorKey, RemParameter[] Skeletons) GetTextSkeleton(int lcid, string localizableTextKey) {
            var skeleton = GetTextSkeleton(lcid, localizableTextKey, 99999999, out var strParams);
            //check before extracting variable names to guarantee format correctness
            if (!TextFormatterExtensions.ValidateMdbSkeleton(skeleton, localizableTextKey))
                return (IsError: false, ErrorKey: skeleton, null!);
            var res = TextFormatterExtensions.GetTextInfoFromMdbSkeleton(skeleton, strParams.ToVariableNames(),
                createParameterFactoryFunc: TextFormatterExtensions.CreateRemParameter);
            return (IsError: true, ErrorKey: res.format, res.parameters);
        }

        [HandleProcessCorruptedStateExceptions]
        private string GetTextSkeleton(int nLCID, string strKey, int nType, out string strParams) {
            strParams = "";

            // A missing interface or an empty key gives an empty text and empty parameters.
            if (m_Text == null || string.IsNullOrEmpty(strKey))
                return "";

            string? strText = "";

            try {
                if (strKey[0] == '@') {
                    if (strKey.Length <= 1)
                        return strKey;

                    if (strKey[1] == '$') {
                        m_Text!.GetTextParamsByID((uint)nLCID, Convert.ToInt32(strKey.Substring(2)), out strText,
                            out strParams);
                    }
                    else {
                        m_Text!.GetTextParamsByKey((uint)nLCID, strKey, nType, out strText, out strParams);
                    }
                }
                else if (strKey[0] == '$') {
                    m_Text!.GetTextParamsByID((uint)nLCID, Convert.ToInt32(strKey.Substring(1)), out strText,
                        out strParams);
                }
                else {
                    // asume legacy key instead of @<key>
                    m_Text.GetTextParamsByKey((uint)nLCID, "@" + strKey, nType, out strText, out strParams);
                }
            }
            catch (Exception) {
                return strKey;
            }

            return strText ?? strKey;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool ResetTextOfLanguages(string textKey, int[]? lcids) {
            if (m_Text == null)
                return false;

            try {
                nint lcidPtr, stringPtr;
                int cElements = 0;
                if (lcids.IsNullOrEmpty()) {
                    stringPtr = ComHelper<string>.ArrayToPtr(Array.Empty<string>());
                    lcidPtr = ComHelper<int>.ArrayToPtr(Array.Empty<int>());
                }
                else {
                    cElements = lcids!.Length;
                    stringPtr = ComHelper<string>.ArrayToPtr(lcids.Select(i => (string)null!).ToArray());
                    lcidPtr = ComHelper<int>.ArrayToPtr(lcids);
                }

                // Keys accepted by TryParseTextId are written by ID. All others go through
                // ToLocalizableKey and are written by key with type 0, and a null key reaches
                // SetTextByKey as null.
                if (textKey is not null && textKey.TryParseTextId(out var id)) {
                    m_Text!.SetTextByID(id, cElements, lcidPtr, stringPtr, true);
                }
                else {
                    m_Text!.SetTextByKey(
                        textKey is not null ? textKey.ToLocalizableKey() : null,
                        0, cElements, lcidPtr, stringPtr, true);
                }

                // The native arrays are freed with the same element counts they were built with,
                // once the server call has returned.
                ComHelper<int>.FreeArray(lcidPtr, cElements);
                ComHelper<string>.FreeArray(stringPtr, cElements);

                return true;
            }
            catch (Exception e) { CheckServer("ResetTextOfLanguages", e); }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool SetText(string strKey, int nType, int[] nLCIDs, string[] strNewTexts, bool bSaveSettings) {
            if (m_Text == null || strKey == null || strKey.Length == 0 || nLCIDs == null || nLCIDs.Length == 0 ||
                strNewTexts == null || nLCIDs.Length != strNewTexts.Length)
                return false;

            try {
                nint pLCIDs = ComHelper<int>.ArrayToPtr(nLCIDs);
                nint pRemaningTexts = ComHelper<string>.ArrayToPtr(strNewTexts);
                if (strKey.TryParseTextId(out var id))
                    m_Text!.SetTextByID(id, nLCIDs.Length, pLCIDs, pRemaningTexts, bSaveSettings);
                else
                    m_Text!.SetTextByKey(strKey.ToLocalizableKey(), nType, nLCIDs.Length, pLCIDs, pRemaningTexts, bSaveSettings);

                ComHelper<string>.FreeArray(pRemaningTexts, strNewTexts.Length);
                ComHelper<int>.FreeArray(pLCIDs, nLCIDs.Length);

                return true;
            }
            catch (Exception e) { CheckServer("SetText", e); }

            return false;
        }

        private int GetTextID(string? strKey) {
            if (strKey == null || strKey.Length <= 1)
                return 0;

            int id = 0;
            if (strKey[0] == '@') {
                if (strKey[1] == '$')
                    int.TryParse(strKey.Substring(2), out id);
                else if (m_Text != null)
                    m_Text.Key2ID(strKey, 0, out id);
            }

            if (strKey[0] == '$')
                int.TryParse(strKey.Substring(1), out id);

            return id;
        }

        /// <summary>
        /// Rewrites a resolvable key to its "@$" form: "$42" returns 42 and "@$42". Unresolved keys
        /// come back unchanged together with 0.
        /// </summary>
        internal int GetTextID(string strKey, out string strTextID) {
            int id = GetTextID(strKey);
            strTextID = id != 0 ? "@$" + id.ToString() : strKey;
            return id;
        }

        /// <summary>
        /// A plain auto-property, unlike the synchronized callback properties above.
        /// </summary>
        internal Action<int[]>? TextFormatsChangedAction { get; set; }

        #endregion

        #region Internals

        /// <summary>
        /// Only the first registration of a name reaches m_Control. If m_Control is null or the
        /// call throws, nothing is cached, so the next call for that name tries again.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void AddRunningForm(string strForm) {
            //if the form is already added to the running forms then ignore request for AddRunningForm and just increase the reference count
            var item = m_FormCache.ContainsKey(strForm) ? m_FormCache[strForm] : null;

            if (item != null) {
                item.nRefCount++;
                return;
            }

            if (m_Control == null)
                return;

            try {
                item = new FormID();
                item.nRefCount = 1;
                m_Control.AddRunningForm(strForm, out item.nFormID);
                m_FormCache.Add(strForm, item);
            }
            catch (Exception e) {
                CheckServer("AddRunningForm", e);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        public void RemoveRunningForm(string strForm) {
            var formID = m_FormCache.ContainsKey(strForm) ? m_FormCache[strForm] : null;

            //This form has not been registered as RunningForm in the system
            if (formID == null)
                return;
            try {
                // After two adds, the first remove leaves a count of 1 and the second releases the
                // form. The entry is removed before ReleaseRunningForm, so a failing release still
                // drops it locally, and that exception is swallowed without logging.
                if (--formID.nRefCount <= 0) {
                    m_FormCache.Remove(strForm);

                    m_Control!.ReleaseRunningForm(formID.nFormID);
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills Caches.AlarmClasses and Caches.AlarmGroupIds from the server, each only while its
        /// Created flag is false.
        /// </summary>
        private void InitAlarmClient() {
            if (m_AlarmToServer == null)
                return;

            try {
                if (!Caches.AlarmClasses.Created) {
                    nint pClasses;
                    // The returned count sets both the length of the converted array and the loop
                    // bound.
                    int count = m_AlarmToServer!.GetMsgClasses(out pClasses);

                    var classes = ComHelper<MSGCLASS_TRANSFER>.PtrToArrayFree(pClasses, count);

                    for (int i = 0; i < count; i++) {
                        RemAlarmClass clsMdb = new() {
                            Name = classes![i].bstrName,
                            TextID = classes[i].lTextID != 0 ? "@$" + classes[i].lTextID.ToString() : "",

                            ActiveIcon = BytesFromIStream(classes[i].pIcon1),
                            ActiveAckIcon = BytesFromIStream(classes[i].pIcon2),
                            InactiveIcon = BytesFromIStream(classes[i].pIcon3),
                            InactiveAckIcon = BytesFromIStream(classes[i].pIcon4),

                            ActiveColors = {
                                ForeColor = classes[i].lForeColor1,
                                BackColor = classes[i].lBackColor1
                            },
                            ActiveAckColors = {
                                ForeColor = classes[i].lForeColor2,
                                BackColor = classes[i].lBackColor2
                            },
                            InactiveColors = {
                                ForeColor = classes[i].lForeColor3,
                                BackColor = classes[i].lBackColor3
                            },
                            InactiveAckColors = {
                                ForeColor = classes[i].lForeColor4,
                                BackColor = classes[i].lBackColor4
                            },

                            ClearedColors = {
                                ForeColor = classes[i].lForeColor4,
                                BackColor = classes[i].lBackColor4
                            },


                            ActiveTextID = classes[i].lSign1 != 0 ? "@$" + classes[i].lSign1.ToString() : "",
                            ActiveAckTextID = classes[i].lSign2 != 0 ? "@$" + classes[i].lSign2.ToString() : "",
                            InactiveTextID = classes[i].lSign3 != 0 ? "@$" + classes[i].lSign3.ToString() : "",
                            InactiveAckTextID = classes[i].lSign4 != 0 ? "@$" + classes[i].lSign4.ToString() : "",

                            ClearedTextID = classes[i].lSign4 != 0 ? "@$" + classes[i].lSign4.ToString() : "",

                            AcknowledgeMode = (RemAcknowledgeMode)classes[i].lHandling
                        };
                        // The cleared state reuses the inactive-acknowledged colors, text and
                        // icon. ToArray gives the cleared icon its own array, and a null icon
                        // stays null.
                        clsMdb.ClearedIcon = clsMdb.InactiveAckIcon?.ToArray();

                        // Classes are keyed by their server ID, which FindAlarmClass looks up.
                        Caches.AlarmClasses.Add(classes[i].lID, new AlarmClass(clsMdb, classes[i].lID));
                    }
                }

                if (!Caches.AlarmGroupIds.Created) {
                    nint pMdbGroups;
                    int count = m_AlarmToServer!.GetGroups(out pMdbGroups);

                    // The group cache is only cleared and rebuilt when the server reports at least
                    // one group.
                    if (count > 0) {
                        Caches.AlarmGroupIds.Clear();

                        // Groups are batched by parent ID in ascending order, and the parent is
                        // looked up once per batch. A group whose parent is not yet cached gets a
                        // null parent and is linked under no group, but every group still enters
                        // the flat AlarmGroupIds cache.
                        foreach (var parentGroup in ComHelper<GROUP_TRANSFER>
                            .PtrToArrayFree(pMdbGroups, count)!.GroupBy(g => g.lParentID).OrderBy(g => g.Key)) {
                            Caches.AlarmGroupIds.TryGetValue((uint)parentGroup.Key, out var parent);

                            foreach (var grp in parentGroup) {
                                var group = new AlarmGroup(parent, grp);
                                if (parent is not null)
                                    parent.Groups.Add(group);
                                Caches.AlarmGroupIds.Add(group);
                            }
                        }
                    }
                }
            }
            catch (COMException e) {
                // This one HRESULT returns silently; every other COM or general exception is
                // logged.
                if (e.ErrorCode == unchecked((int)0x8000000A))
                    return;
                SystemLog("InitAlarmClient", e);
            }
            catch (Exception e) {
                SystemLog("InitAlarmClient", e);
            }
        }

        /// <summary>
        /// Returns an empty string for an unknown id, for example before InitAlarmClient has filled
        /// the cache.
        /// </summary>
        private string GroupIdToFullName(int id) => Caches.AlarmGroupIds.TryGetValue((uint)id, out var grp)
            ? grp!.FullName
            : string.Empty;

        /// <summary>
        /// Walks a dotted path: "Plant.Line1" looks up "Plant" in AlarmGroupIds, then "Line1" in
        /// Plant's Groups, and returns Line1's Id. Any missing segment returns 0.
        /// </summary>
        private uint AlarmGroup2ID(string fullName) {
            var groups = fullName.Split('.');

            DataCache<AlarmGroup, uint> caches = Caches.AlarmGroupIds;
            for (int i = 0; i < groups.Length; i++) {
                string curGroup = groups[i];
                if (!caches.TryGetValue(curGroup, out var igrp))
                    return 0;

                if (i == groups.Length - 1)
                    return igrp!.Id;

                caches = igrp!.Groups;
            }

            return 0;
        }

        /// <summary>
        /// Nothing is released here; the alarm caches stay filled.
        /// </summary>
        private void ExitAlarmClient() {
        }

        /// <summary>
        /// Returns the cached class name, or null for an id that is not in the cache.
        /// </summary>
        private string? FindAlarmClass(int id) {
            return Caches.AlarmClasses.TryGetName(id, out var name) ? name : null;
        }

        #endregion
    }
}

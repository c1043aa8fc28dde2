/*
 * Connects the server manager's COM interfaces to the client for variable work: resolving names to
 * handles, collecting type and metadata descriptions, changing item states, and reading or writing
 * values synchronously or asynchronously. Most methods share the COM references m_Manager,
 * m_Control, m_ItemControl, m_ItemInfo and m_ItemInfo2 together with the cookies m_ControlCookie
 * and m_ItemControlCookie, and return an empty or failure result when the interface they need is
 * null. Handle and value arrays are marshalled into unmanaged memory with ComHelper before each
 * native call and freed after it, and native result arrays are copied and released with
 * PtrToArrayFree. Most caught exceptions are passed to CheckServer, and the item-state methods
 * also log and rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.Parameter;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server.Interop;

namespace RaldeRen.Server
{
    public partial class Communicator : IDisposable, IVWEMEvents, IVWEvents, IVWItemControlEvents, IVWItemLockEvents, IAlarmFromServer3, IHistoricalAlarmEvents3,
        IVWLogEvents, IVWUserEvents, IVWRecipeEvents2, ITrendEvents
    {
        #region Server start

        /// <summary>
        /// Disconnect connection to RaldeRenManager with COM-Object.
        /// This is usually performed when the ServerMonitor is closed or if the Server could no longer be reached.
        /// </summary>
        /// <param name="started">True, when the Server is local and the ServerMonitor was not closed (default).
        /// False, when this was unexpected and we do not know whether the server is running locally anymore.</param>
        [HandleProcessCorruptedStateExceptionsAttribute]
        private void DisconnectManager(bool started = true)
        {
            // Holding startLock keeps the release steps from overlapping with other code that
            // locks on the same object.
            lock (startLock)
            {
                // The manager object is used here through its IProject interface, and the cast
                // result is tested for null before any call is made.
                var pr = (IProject)m_Manager;
                if (pr != null)
                {
                    // Any failure while releasing or stopping is swallowed so that
                    // ComHelper.ReleaseServer below still runs and m_Manager is still released.
                    try
                    {
                        // The communicator is released only when one was obtained, and the field
                        // is cleared at once so a second disconnect will not release it again.
                        if (m_DCOMCommunicator != null)
                        {
                            pr.ReleaseCommunicator(ref m_DCOMCommunicator, m_uiComId);
                            m_DCOMCommunicator = null;
                        }
                        // StopProject and LeaveProject are sent only when started is true, meaning
                        // the server is known to be local and still running. An unexpected loss
                        // passes false and skips both calls.
                        if (started)
                        {
                            pr.StopProject();
                            pr.LeaveProject();
                        }
                    }
                    catch
                    {
                        // ignore any error
                    }
                }

                // This call runs whether or not the IProject steps succeeded, and it runs while
                // startLock is still held.
                ComHelper.ReleaseServer(ref m_Manager);
            }

            // Two full garbage collections are forced after the lock has been released.
            System.GC.Collect();
            System.GC.Collect();
        }

        /// <summary>
        /// Completes the pending server start with the signaled state.
        /// </summary>
        protected void OnSystemRunningEvent(string serverProjectName, RemStartServerSuccess success)
        {
            // The success code is converted to a status once, and that value is used both in the
            // trace text and in the start info.
            var status = success.ToStatus();
            ServerAdapter.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeAdapterTraceGroups.SystemStartup,
                $"System signaled {status} to client {Name})");
            // TrySetResult finishes the pending start with the project name, license, client id
            // and start time. If the completion source has already finished, a later signal does
            // not overwrite that result.
            this.startServerCompletionSource.TrySetResult(new RaldeRen.RuntimeManagement.RemProjectStartInfo
            {
                License = m_nLicense,
                Success = success,
                ProjectName = serverProjectName,
                StartedFrom = this.ClientIdText,
                StartTime = this.StartingTime,
                Status = status
            });
        }

        #endregion

        #region UPDownloadControl

        /// <summary>
        /// Writes one message to the trace source and also hands it to the manager's system log if
        /// one is available.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        internal void SystemLog(string strLogtext, Exception exception = null)
        {
            // A message with an exception is traced at Error level and includes the full exception
            // text. A message without one is traced at SignificantInfo.
            DebugTraceLevel level = exception == null ? DebugTraceLevel.SignificantInfo : DebugTraceLevel.Error;
            string text = exception == null ? strLogtext : $"{strLogtext}Exception: {exception}";
            ServerAdapter.TraceSource.WriteLine(level, RuntimeAdapterTraceGroups.None, text);

            try
            {
                // The manager's log gets only the exception's Message, not the stack trace, and
                // any failure while logging there is ignored so that logging never throws.
                var sysLog = (ISystemLog)m_Manager;
                if (sysLog != null)
                {
                    sysLog.TraceIt("RaldeRen.Server", (exception != null) ? strLogtext + "Message: " + exception.Message : strLogtext);
                }
            }
            catch { }
        }

        /// <summary>
        /// Maps a numeric type code from the server to a .NET TypeCode. Some pairs of codes share a
        /// result, such as 356 and 371, which both give UInt16. Any code not listed gives
        /// TypeCode.Empty.
        /// </summary>
        private TypeCode VisiType2Type(int nVisiType)
        {
            switch (nVisiType)
            {
                case 305: return TypeCode.Boolean;
                case 306: return TypeCode.SByte;
                case 370: return TypeCode.Byte;
                case 307: return TypeCode.Int16;
                case 356:
                case 371: return TypeCode.UInt16;
                case 10:
                case 310: return TypeCode.Int32;
                case 311: return TypeCode.Int64;
                case 357:
                case 374: return TypeCode.UInt32;
                case 375: return TypeCode.UInt64;
                case 295: return TypeCode.Single;
                case 296: return TypeCode.Double;
                case 265:
                case 266: return TypeCode.String;
                case 297: return TypeCode.DateTime;
                case 513: return TypeCode.Object;
                default: return TypeCode.Empty;
            }
        }

        /// <summary>
        /// The VT_ARRAY flag is masked out first, so an array of a type maps to the same TypeCode
        /// as a single element. For example, VT_ARRAY | VT_R8 gives Double. Unlisted variant types
        /// give TypeCode.Empty.
        /// </summary>
        private TypeCode VarEnum2Type(VarEnum vartype)
        {
            switch (vartype & (~VarEnum.VT_ARRAY))
            {
                case VarEnum.VT_BOOL: return TypeCode.Boolean;
                case VarEnum.VT_I1: return TypeCode.SByte;
                case VarEnum.VT_UI1: return TypeCode.Byte;
                case VarEnum.VT_I2: return TypeCode.Int16;
                case VarEnum.VT_UI2: return TypeCode.UInt16;
                case VarEnum.VT_I4: return TypeCode.Int32;
                case VarEnum.VT_UI4: return TypeCode.UInt32;
                case VarEnum.VT_I8: return TypeCode.Int64;
                case VarEnum.VT_UI8: return TypeCode.UInt64;
                case VarEnum.VT_R4: return TypeCode.Single;
                case VarEnum.VT_R8: return TypeCode.Double;
                case VarEnum.VT_BSTR: return TypeCode.String;
                case VarEnum.VT_DATE: return TypeCode.DateTime;
                case VarEnum.VT_VARIANT: return TypeCode.Object;
                default: return TypeCode.Empty;
            }
        }

        /// <summary>
        /// Reads length consecutive native records of type Traw starting at dataPtr and turns each
        /// one into a T through getNewObject. Traw must have sequential layout, otherwise an
        /// ArgumentException is thrown.
        /// </summary>
        private static T[] GetStructureArray<Traw, T>(IntPtr dataPtr, int length, Func<Traw, T> getNewObject)
        {
            var structType = typeof(Traw);

            if (structType.StructLayoutAttribute.Value != LayoutKind.Sequential)
                throw new ArgumentException("structType ist keine Struktur oder nicht Sequentiell.");

            // Records are spaced by their marshalled size, so with a 24-byte record the element at
            // index 2 is read at dataPtr + 48. A length of 0 gives an empty array without reading
            // memory.
            var itemSize = Marshal.SizeOf(structType);
            var array = new T[length];

            for (int i = 0; i < length; i++)
            {
                int offset = (itemSize * i);
                array[i] = getNewObject(Marshal.PtrToStructure<Traw>(dataPtr + offset));
            }

            return array;
        }

        /// <summary>
        /// Copies a single sequential-layout structure from unmanaged memory. It applies the same
        /// layout check as GetStructureArray.
        /// </summary>
        private static T GetStructure<T>(IntPtr dataPtr)
        {
            var structType = typeof(T);
            if (structType.StructLayoutAttribute.Value != LayoutKind.Sequential)
                throw new ArgumentException("structType ist keine Struktur oder nicht Sequentiell.");

            return (T)Marshal.PtrToStructure(dataPtr, structType);
        }

        /// <summary>
        /// Decodes the structure type catalog that GetVarInfo returns as one byte buffer. The
        /// method returns null when there is no buffer, when the structure count is zero, or when
        /// anything throws.
        /// </summary>
        public StructureInfo[] GetStructureInfos()
        {
            int iVarCount = 0;
            int iOCCount = 0;
            object outGBuf;
            StructureInfo[] r = null;
            try
            {
                // The buffer holds iVarCount blocks, one after another. Each block is a
                // STRUCT_INFO header followed directly by that structure's nVarCount VAR_INFO
                // member records.
                this.m_Control.GetVarInfo(out iVarCount, out iOCCount, out outGBuf);
                byte[] outData = outGBuf as byte[];

                // Only iOCCount is tested for zero here, while the loop below runs iVarCount times
                // to read the headers.
                if (outData == null || iOCCount == 0)
                    return null;

                r = new StructureInfo[iVarCount];
                int nOCSize = Marshal.SizeOf(typeof(STRUCT_INFO));
                int nVarSize = Marshal.SizeOf(typeof(VAR_INFO));

                // The byte array is pinned so that its address stays fixed while pointer offsets
                // into it are read.
                var pin = GCHandle.Alloc(outData, GCHandleType.Pinned);
                IntPtr pintr = pin.AddrOfPinnedObject();

                int offset = 0;
                for (int i = 0; i < iVarCount; i++)
                {
                    // offset always points at the next header. After the header is read, offset
                    // moves past it to the first member record of that block.
                    STRUCT_INFO st = GetStructure<STRUCT_INFO>(pintr + offset);
                    offset += nOCSize;

                    // Each member's numeric type code goes through VisiType2Type, so an unknown
                    // code appears as TypeCode.Empty in DataType.
                    r[i] = new StructureInfo
                    {
                        Name = st.wszName,
                        Description = st.wszDesc,
                        Id = st.nOCType,
                        Members = GetStructureArray<VAR_INFO, VariableInfo>(pintr + offset, st.nVarCount, (var) =>
                            new VariableInfo
                            {
                                Address = var.wszAdr,
                                BitOffset = var.nBit,
                                DataType = this.VisiType2Type(var.nOCType),
                                Description = var.wszDesc,
                                Name = var.wszName
                            })
                    };

                    // This skips the member records to reach the next header. For example, a
                    // structure with 3 members moves offset forward by 3 × sizeof(VAR_INFO).
                    offset += st.nVarCount * nVarSize;                    
                }

                // The pin is released only after every block has been copied into managed objects.
                pin.Free();
                
                return r;
            }
            catch 
            {
            }

            return null;
        }
        #endregion

        #region Common method's definition according to interface IVWEvents


        /// <summary>
        /// Retrieves a variables name from a handle
        /// </summary>
        /// <param name="hItem">Variable handle</param>
        /// <returns>Variable name</returns>
        /// <remarks>This method is called by the OCX.</remarks>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public string GetItemName(uint hItem)
        {
            // Returns an empty string, not null, both when item control is unavailable and when
            // the lookup throws.
            if (this.m_ItemControl == null)
                return "";
            try
            {
                // The unsigned handle is cast to int for the COM call, so handles above
                // int.MaxValue reach the server as negative values.
                return this.m_ItemControl.Handle2ItemID((int)hItem);
            }
            catch (Exception ex)
            {
                CheckServer("GetItemName", ex);
            }
            return "";
        }

        /// <summary>
        /// Retrieves a variables handle from its name
        /// </summary>
        /// <param name="strName">RaldeRen variable name</param>
        /// <returns>Variable handle, 0 if not found</returns>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public uint GetItemHandle(string strName)
        {
            try
            {
                // The callback passed to Caches.Items.GetOrAdd produces the handle for a name that
                // Caches.Items does not supply. It turns a missing item control or a server result
                // of -1 into handle 0.
                return Caches.Items.GetOrAdd(strName, name =>
                {
                    if (this.m_ItemControl == null)
                        return 0;

                    // The server reports an unknown name as -1, and that is turned into the handle
                    // 0 that callers test for.
                    int iHandle = this.m_ItemControl.ItemID2Handle(name);
                    if (iHandle == -1)
                        return 0;

                    return (uint)iHandle;
                });
            }
            catch (Exception ex)
            {
                CheckServer("GetItemHandle", ex);
            }

            // A failed lookup also gives 0, the same as an unknown name.
            return 0;
            
        }

        [HandleProcessCorruptedStateExceptionsAttribute]
        public RemVariableInfo[] GetFullItemInfos(string[] strNames)
        {
            // A null result means the needed interfaces are missing. An empty array means the
            // lookup itself failed.
            if (this.m_Control == null || this.m_ItemInfo == null)
                return null;
            try
            {
                // The batched path through m_ItemInfo2 is used whenever that interface exists.
                // Otherwise the method falls back to the per-name path, which makes several COM
                // calls for each variable.
                if (m_ItemInfo2 != null)
                    return GetFullItemInfosInternal2(strNames);
                return GetFullItemInfosInternal1(strNames);
            }
            catch (Exception ex)
            {
                CheckServer("GetFullItemInfos", ex);
            }
            return new RemVariableInfo[0];
        }
        

        /// <summary>
        /// Builds each variable's description from separate queries: type and handle, limit
        /// variables, limits, unit text, address, display and process units, comment and access
        /// rights.
        /// </summary>
        [Obsolete("This method is obsolete and should not normally be used")]
        private RemVariableInfo[] GetFullItemInfosInternal1(string[] strNames)
        {
            if (this.m_Control == null)
                return null;
            try
            {
                var list = new List<RemVariableInfo>();
                // A single text parameter collection is shared by all names, and it resolves
                // parameter values while the unit texts are being split.
                TextParameterCollection texts = new TextParameterCollection(this);

                for (int i = 0; i < strNames.Length; i++)
                {
                    var atr = new RemParameterValueCollection();
                    // GetItemInfo also returns a cached initial value when the server supports
                    // that. It is used further below.
                    var typeInfo = this.GetItemInfo(strNames[i], out object cacheValue);
                    var iv = new RemVariableInfo
                    {
                        DataType = typeInfo.Type,
                        VariableHandle = typeInfo.VariableHandle,
                        IsClientInternal = typeInfo.IsClientInternal,
                        FieldSizes = typeInfo.FieldSize,
                        FieldOffsets = typeInfo.FieldOffset,
                        IsArray = typeInfo.IsArray,
                        StringLength = typeInfo.StringLength,
                        VariableFullName = strNames[i]
                    };

                    // A name that did not resolve keeps handle 0. It is still added to the list
                    // with only its type fields and full name, so the output stays in the same
                    // order as the input names.
                    if (iv.VariableHandle == 0)
                    {
                        list.Add(iv);
                        continue;
                    }

                    string minItem = GetStringProperty(iv.VariableHandle, VariableProperties.MinValueItem);
                    string maxItem = GetStringProperty(iv.VariableHandle, VariableProperties.MaxValueItem);

                    double dMax, dMin;
                    // The call returns the limits through dMax and dMin, and the returned string
                    // is the unit text identifier that gets split below.
                    string unitItemName = this.m_ItemInfo.GetExtItemInfo((int)iv.VariableHandle, out dMax, out dMin);
                    // A leading '@' is swapped for '$' before the text id is split. For example,
                    // "@Unit" becomes "$Unit". Empty or null strings are left unchanged.
                    if (!string.IsNullOrEmpty(unitItemName) && unitItemName[0] == '@')
                    {
                        var sb = new StringBuilder(unitItemName);
                        sb[0] = '$';
                        unitItemName = sb.ToString();
                    }

                    // When the text cannot be split into a localizable text, the variable gets an
                    // empty key and an empty parameter array instead of null.
                    LocalizableText localizableText = StoredTextData.SplitParametersFromTextId(unitItemName, (textID, storedValues) => texts.GetParameterValues(textID, storedValues));
                    if (localizableText != null)
                    {
                        iv.LocalizableText = localizableText.FullTextKey;
                        iv.AttachedParameterValues = localizableText.ParameterValues.ToArray();
                    }
                    else
                    {
                        iv.LocalizableText = string.Empty;
                        iv.AttachedParameterValues = Array.Empty<RemParameterValue>();
                    }

                    // Each limit is converted to the variable's data type. When TryChangeType
                    // fails, the value is null, and the name of the limit variable is still kept.
                    iv.Minimum = new RemDynamicValue
                    {
                        Value = iv.DataType.TryChangeType(dMin, out object min) ? min : null,
                        VariableName = minItem,
                    };
                    iv.Maximum = new RemDynamicValue
                    {
                        Value = iv.DataType.TryChangeType(dMax, out object max) ? max : null,
                        VariableName = maxItem,
                    };
                    iv.VariableAddress = GetStringProperty(iv.VariableHandle, VariableProperties.Address);

                    #region DisplayUnit
                    string unitname = "";
                    string unitvariablename = "";
                    int unitid;
                    // A unit id of 0 means the variable has no display unit, and then
                    // DisplayUnitClass is not set.
                    unitid = this.GetDisplayUnitFromHandle(iv.VariableHandle, out unitname);
                    int ut;
                    if (unitid != 0)
                    {
                        // GetUnitInfo returns the switch type as an int, which is cast to
                        // RemUnitClassSwitchType, and it returns the unit's variable name through
                        // an out parameter. The process unit below uses the same call.
                        ut = this.GetUnitInfo(unitid, out unitvariablename);
                        iv.DisplayUnitClass = new RemUnitClass { Name = unitname, VariableName = unitvariablename, ID = unitid, Type = (RemUnitClassSwitchType)ut };
                    }
                    #endregion

                    #region ProcessUnit
                    unitid = this.GetProcessUnitFromHandle(iv.VariableHandle, out unitname);
                    if (unitid != 0)
                    {
                        ut = this.GetUnitInfo(unitid, out unitvariablename);
                        iv.ProcessUnitClass = new RemUnitClass { Name = unitname, VariableName = unitvariablename, ID = unitid, Type = (RemUnitClassSwitchType)ut };
                    }
                    #endregion

                    // A cached value becomes the initial value with a fixed quality of 0xc0 and
                    // the minimal OLE timestamp, because only the value itself comes from the
                    // cache.
                    if (cacheValue != null)
                        iv.InitialValue = new RemVariableValue { Value = cacheValue, Quality = 0xc0, Timestamp = OleDateTimeExtensions.OleMinTime, ErrorCode = RemVariableValueErrorCode.Succeeded, VariableHandle = iv.VariableHandle };

                    iv.Comment = GetStringProperty(iv.VariableHandle, VariableProperties.Comment);
                    // If the access rights property is missing or is not an int, it becomes 0.
                    iv.AccessRight = (RemAccessRight)(this.GetProperty(iv.VariableHandle, VariableProperties.AccessRights) is int i1 ? i1 : 0);

                    list.Add(iv);
                }

                return list.ToArray();
            }
            catch (Exception ex)
            {
                CheckServer("GetFullItemInfosInternal1", ex);
            }
            return new RemVariableInfo[0];
        }

        /// <summary>
        /// Fetches descriptions in batches, making one native call per batch. For example, 12,000
        /// names go out as three calls of 5,000, 5,000 and 2,000.
        /// </summary>
        private RemVariableInfo[] GetFullItemInfosInternal2(string[] variableNames)
        {
            if (this.m_ItemInfo2 == null)
                return null;
            try
            {
                var variableInfos = new List<RemVariableInfo>();

                foreach (var name in variableNames.Batch(5000))
                {
                    var texts = new TextParameterCollection(this);
                    // The server returns a pointer to one VARIABLE_INFO record per name in the
                    // batch, in the same order as the names.
                    IntPtr dataPtr = m_ItemInfo2.GetExtItemInfos2(name, name.Length);

                    // GetVariableInfo turns each native record into a RemVariableInfo. All of them
                    // are copied before the native array is freed on the next line.
                    var vars = GetStructureArray<RaldeRen.Server.Interop.VARIABLE_INFO, RemVariableInfo>(dataPtr, name.Length, GetVariableInfo);

                    // The native result is released using the batch length. This must come after
                    // the conversion because the records are read from that memory.
                    ComHelper<RaldeRen.Server.Interop.VARIABLE_INFO>.FreeArray(dataPtr, name.Length);

                    variableInfos.AddRange(vars);
                }
                return variableInfos.ToArray();
            }
            catch (Exception ex)
            {
                CheckServer("GetFullItemInfosInternal2", ex);
            }
            return new RemVariableInfo[0];
        }

        /// <summary>
        /// Returns a type description for one name. When the name cannot be resolved, the
        /// description is still returned, with its default handle of 0.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public RemVariableTypeInfo GetItemInfo(string strName, out object cacheValue)
        {
            cacheValue = null;
            if (m_Control == null)
                return null;

            var r = new RemVariableTypeInfo();
            try
            {
                int iItems;
                int iVisiType;          /*  item kind                                                        */
                int iOPCOX;
                int iSize;              /*  item size in bytes                                               */
                VISIVARIANT caccessmode;
                string name;   /*  item name, text-string or "LONG_MAX" or "LONG_MIN"               */

                // The first call probes whether the server supports cached values. The probe
                // checks in "__SYSTEM_STATE" in info mode with int.MaxValue, and a returned name
                // of "LONG_MAX" means support. The answer is stored in m_bHasCacheValue, so the
                // probe runs once per instance.
                if (!this.m_bHasCacheValue.HasValue)
                {
                    this.m_Control.CheckInByName(
                                            (uint)this.m_ControlCookie,
                                            "__SYSTEM_STATE",
                                            MESSAGE_MODE.ON_INFO,
                                            int.MaxValue,
                                            out iItems,
                                            out iVisiType,
                                            out iOPCOX,
                                            out iSize,
                                            out caccessmode,
                                            out name);
                    // The VISIVARIANT returned by the probe is cleared right away, because only
                    // the returned name is needed.
                    ClearVISIVARIANT(ref caccessmode);
                    this.m_bHasCacheValue = name == "LONG_MAX";
                }

                if (this.m_bHasCacheValue.Value)
                {
                    uint ts = 0;
                    // When cached values are supported, the name is checked in using ON_CACHE
                    // mode, and its cached value is converted into cacheValue as part of the same
                    // call.
                    this.m_Control.CheckInByName(
                                            (uint)this.m_ControlCookie,
                                            strName,
                                            MESSAGE_MODE.ON_CACHE,
                                            int.MinValue,
                                            out iItems,
                                            out iVisiType,
                                            out iOPCOX,
                                            out iSize,
                                            out caccessmode,
                                            out name);

                    cacheValue = VISIVARIANT2Object(caccessmode.value, 0, 0, ref ts);
                }
                else
                {
                    this.m_Control.CheckInByName(
                                            (uint)this.m_ControlCookie,
                                            strName,
                                            MESSAGE_MODE.ON_INFO,
                                            int.MinValue,
                                            out iItems,
                                            out iVisiType,
                                            out iOPCOX,
                                            out iSize,
                                            out caccessmode,
                                            out name);

                }
                // The VISIVARIANT is cleared after its value has been converted, or right after
                // the info-mode call when there is no cache.
                ClearVISIVARIANT(ref caccessmode);

                // Both -1 and 0 returned in the handle position mean the name was not found.
                if (iItems != -1 && iItems != 0)
                {
                    r.VariableHandle = (uint)iItems;
                    r.Type = this.VisiType2Type(iVisiType);

                    // The threshold depends on the returned name. For example, with iSize 4 a
                    // string becomes StringLength 4 and any other type becomes a 4-element array.
                    // With iSize 1 the item counts as an array only when the name is "LONG_MIN",
                    // where the threshold is 0; otherwise the threshold is 1.
                    var hasProcessUnit = name != "LONG_MIN" ? 1 : 0;
                    if (iSize > hasProcessUnit)
                    {
                        if (r.Type == TypeCode.String)
                            r.StringLength = iSize;
                        else
                        {
                            r.IsArray = true;
                            // An array gets one dimension with the element count from iSize and a
                            // zero offset.
                            r.FieldSize = new int[] { iSize };
                            r.FieldOffset = new int[1];
                        }
                    }

                    // A value of 1 in iOPCOX marks the item as client internal. All other values
                    // leave the flag false.
                    if (iOPCOX == 1)
                        r.IsClientInternal = true;

                    return r;
                }
            }
            catch (Exception ex)
            {
                CheckServer("GetItemInfo", ex);
            }
            return r;
        }

        /// <summary>
        /// The property is requested by the text of its enum name. Null is returned when the
        /// interface is missing, when the call fails, or when the property has no value.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        internal object GetProperty(uint hItem, VariableProperties property)
        {
            if (m_ItemInfo == null)
                return null;
            try
            {
                object outValue = null;
                this.m_ItemInfo.GetProperty((int)hItem, property.ToString(), out outValue);
                return outValue;
            }
            catch (Exception ex)
            {
                CheckServer("GetProperty", ex);
            }
            return null;
        }

        /// <summary>
        /// Works like GetProperty but converts a non-null result to a string. It reports failures
        /// under the name "GetProperty".
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        internal string GetStringProperty(uint hItem, VariableProperties property)
        {
            if (m_ItemInfo == null)
                return null;
            try
            {
                object outValue = null;
                this.m_ItemInfo.GetProperty((int)hItem, property.ToString(), out outValue);
                if (outValue != null)
                    return outValue.ToString();
            }
            catch (Exception ex)
            {
                CheckServer("GetProperty", ex);
            }
            return null;
        }

        /// <summary>
        /// Notifies the IVWItemControl Interface that the local OPC DA Client has released not 
        /// any more needed Variables.  
        /// This method is called by the OCX and the DASupportObject.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public bool CheckIn(uint[] hItems, out int[] nErrors)
        {
            // If item control or the handle array is missing, the method returns false without
            // touching the server. Server errors, by contrast, are thrown.
            nErrors = null;
            if (m_ItemControl == null)
                return false;

            if (hItems == null)
                return false;


            int[] errors = new int[hItems.Length];
            bool[] check = new bool[hItems.Length];
            string step;

            // Variablenstatus aktualisieren
            for (int iLoop = 0; iLoop < hItems.Length; iLoop++)
            {
                // Every handle gets a state flag of true and an input error of 0. GetIn uses the
                // same flags, and CheckOut sends false instead.
                check[iLoop] = true;
                errors[iLoop] = 0;
            }


            // step records the last phase that was reached, so the log entry written on failure
            // shows where the call stopped.
            step = "Initialize IntPtr";

            try
            {
                IntPtr p0, p1, p2;
                p0 = ComHelper<uint>.ArrayToPtr(hItems);
                p1 = ComHelper<int>.ArrayToPtr(errors);
                p2 = ComHelper<bool>.ArrayToPtr(check);

                step = "ChangeItemStates";
                IntPtr p = this.m_ItemControl.ChangeItemStates(
                    (uint)this.m_ControlCookie,
                    hItems.Length,
                    p0,
                    p1,
                    p2);

                // The per-item error array that ChangeItemStates returns is copied into nErrors
                // and freed.
                nErrors = ComHelper<int>.PtrToArrayFree(p, hItems.Length);

                step = "FreeArrays";
                // The three input arrays are freed in the reverse order of their allocation, after
                // the call has returned.
                ComHelper<bool>.FreeArray(p2, hItems.Length);
                ComHelper<int>.FreeArray(p1, hItems.Length);
                ComHelper<uint>.FreeArray(p0, hItems.Length);

                return true;
            }
            catch (Exception ex)
            {
                CheckServer("CheckIn", ex);
                // After CheckServer has run, the failure is written to the system log together
                // with the phase and the item count, and then the exception is thrown again.
                SystemLog("(LastFunc) at CheckIn - " + step + ": " + hItems.Length.ToString() + " Items", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Notifies the IVWItemControl Interface that the local OPC DA 
        /// Client is intrested in values of defined Variables.  
        /// This method is called by the OCX and the DASupportObject. 
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public bool GetIn(uint[] hItems, out object[] Values, out ushort[] wQualities, out DateTime[] dtTimestamps, out int[] nErrors)
        {
            // The method sets the item states to true and then reads the same handles
            // synchronously. The result arrays come back in the same order as hItems.
            nErrors = null;
            Values = null;
            wQualities = null;
            dtTimestamps = null;

            if (m_ItemControl == null)
                return false;
            if (hItems == null)
                return false;


            int[] errors = new int[hItems.Length];
            bool[] check = new bool[hItems.Length];

            // Variablenstatus aktualisieren
            for (int iLoop = 0; iLoop < hItems.Length; iLoop++)
            {
                check[iLoop] = true;
                errors[iLoop] = 0;
            }

            string step;

            step = "Initialize IntPtr";
            try
            {
                IntPtr p0 = ComHelper<uint>.ArrayToPtr(hItems);
                IntPtr p1 = ComHelper<int>.ArrayToPtr(errors);
                IntPtr p2 = ComHelper<bool>.ArrayToPtr(check);

                step = "ChangeItemStates";
                IntPtr p = this.m_ItemControl.ChangeItemStates(
                    (uint)this.m_ControlCookie,
                    hItems.Length,
                    p0,
                    p1,
                    p2);

                step = "free array of errors";
                // The errors from the state change are freed without being read, so nErrors
                // reflects only the read below.
                ComHelper<int>.FreeArray(p, hItems.Length);

                step = "ReadSyncItems";
                // The read reuses the same unmanaged handle array p0, which is freed only once
                // both calls are finished.
                p = this.m_ItemControl.ReadSyncItems(
                    (uint)this.m_ControlCookie,
                    hItems.Length,
                    p0,
                    false,
                    true,
                    out IntPtr v,
                    out IntPtr q,
                    out IntPtr t);

                step = "marshall array of errors";
                nErrors = ComHelper<int>.PtrToArrayFree(p, hItems.Length);

                step = "marshall array of values";
                Values = ComHelper<object>.PtrToArrayFree(v, hItems.Length);

                step = "marshall array of qualities";
                wQualities = ComHelper<ushort>.PtrToArrayFree(q, hItems.Length);

                step = "marshall array of timestamps";
                // Timestamps arrive as FILETIME values. They are converted only when the array is
                // not null, so dtTimestamps can remain null.
                var ts = ComHelper<RaldeRen.Server.Interop._FILETIME>.PtrToArrayFree(t, hItems.Length);

                if (ts != null)
                {
                    dtTimestamps = new DateTime[ts.Length];
                    for (int i = 0; i < ts.Length; i++)
                        dtTimestamps[i] = DateTime.FromFileTimeUtc(((long)ts[i].dwHighDateTime) << 32 | ((long)ts[i].dwLowDateTime)).ToLocalTime();
                }

                step = "FreeArrays";
                ComHelper<bool>.FreeArray(p2, hItems.Length);
                ComHelper<int>.FreeArray(p1, hItems.Length);
                ComHelper<uint>.FreeArray(p0, hItems.Length);

                return true;
            }
            catch (Exception ex)
            {
                // Logs the failure with the last phase reached, such as "marshall array of
                // values", and then throws the exception again.
                CheckServer("GetIn", ex);
                SystemLog("(LastFunc) at GetIn - " + step + ": " + hItems.Length.ToString() + " Items", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Sends a state flag of false for every handle, using the same marshalling and error
        /// handling as CheckIn.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public bool CheckOut(uint[] hItems, out int[] nErrors)
        {
            nErrors = null;
            if (m_ItemControl == null)
                return false;
            if (hItems == null)
                return false;


            bool[] check = new bool[hItems.Length];
            int[] errors = new int[hItems.Length];

            string step;

            // Variablenstatus aktualisieren
            for (int iLoop = 0; iLoop < hItems.Length; iLoop++)
            {
                check[iLoop] = false;
                errors[iLoop] = 0;
            }

            step = "Initialize IntPtr";
            try
            {
                IntPtr p0, p1, p2;
                p0 = ComHelper<uint>.ArrayToPtr(hItems);
                p1 = ComHelper<int>.ArrayToPtr(errors);
                p2 = ComHelper<bool>.ArrayToPtr(check);

                step = "ChangeItemStates";
                IntPtr p = this.m_ItemControl.ChangeItemStates(
                    (uint)this.m_ControlCookie,
                    hItems.Length,
                    p0,
                    p1,
                    p2);

                nErrors = ComHelper<int>.PtrToArrayFree(p, hItems.Length);

                step = "FreeArrays";
                ComHelper<bool>.FreeArray(p2, hItems.Length);
                ComHelper<int>.FreeArray(p1, hItems.Length);
                ComHelper<uint>.FreeArray(p0, hItems.Length);
                return true;
            }
            catch (Exception ex)
            {
                CheckServer("CheckOut", ex);
                SystemLog("(LastFunc) at CheckOut - " + step + ": " + hItems.Length.ToString() + " Items", ex);
                throw ex;
            }
        }
        
        /// <summary>
        /// Packages the result of SyncRead as one value record per handle. The Succeeded flag only
        /// says whether the call worked; per-item failures appear in each record's ErrorCode.
        /// </summary>
        public RemReadVariableValuesResult SyncReadItems(uint[] variableHandles, bool bAvoidCache)
        {
            bool success = this.SyncRead(variableHandles, bAvoidCache, out object[] values, out ushort[] qualities, out DateTime[] timestamps, out int[] nErrors);

            var r = new RemReadVariableValuesResult
            {
                Succeeded = success   // returned value only signals, if this method call succeeded
            };

            if (success)
            {
                // This relies on SyncRead returning arrays that are index-aligned with
                // variableHandles when it succeeds.
                r.VariableValues = new RemVariableValue[variableHandles.Length];
                for (int iLoop = 0; iLoop < variableHandles.Length; iLoop++)
                {
                    r.VariableValues[iLoop] = new RemVariableValue
                    {
                        Timestamp = timestamps[iLoop],
                        Quality = qualities[iLoop],
                        Value = values[iLoop],
                        ErrorCode = HRESULT.ToVariableValueErrorCode(nErrors[iLoop], true),
                        VariableHandle = variableHandles[iLoop]
                    };
                }
            }
            return r;
        }

        /// <summary>
        /// Synchronous Read from OPC DA server.
        /// This method is called by the IVWItemControl Interface.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public bool SyncRead(uint[] hItems, bool bAvoidCache, out object[] Values, out ushort[] wQualities, out DateTime[] dtTimestamps, out int[] nErrors)
        {
            // All outputs start as null, so a false result leaves them null.
            Values = null;
            wQualities = null;
            dtTimestamps = null;
            nErrors = null;

            if (m_ItemControl == null)
                return false;
            if (hItems == null)
                return false;

            try
            {
                IntPtr p = ComHelper<uint>.ArrayToPtr(hItems);
                IntPtr v, q, t;

                // The read is sent with the caller's bAvoidCache flag and with false as the fourth
                // argument. GetIn passes false and true for these two arguments.
                IntPtr errors = this.m_ItemControl.ReadSyncItems(
                    (uint)this.m_ControlCookie,
                    hItems.Length,
                    p,
                    bAvoidCache,
                    false,
                    out v,
                    out q,
                    out t);

                // Each native result array is copied and freed using the number of handles.
                nErrors = ComHelper<int>.PtrToArrayFree(errors, hItems.Length);
                Values = ComHelper<object>.PtrToArrayFree(v, hItems.Length);
                wQualities = ComHelper<ushort>.PtrToArrayFree(q, hItems.Length);
                var ts = ComHelper<RaldeRen.Server.Interop._FILETIME>.PtrToArrayFree(t, hItems.Length);

                if (ts != null)
                {
                    dtTimestamps = new DateTime[ts.Length];
                    for (int i = 0; i < ts.Length; i++)
                        dtTimestamps[i] = DateTime.FromFileTimeUtc(((long)ts[i].dwHighDateTime) << 32 | ((long)ts[i].dwLowDateTime)).ToLocalTime();
                }

                // The input handle array is freed after the results have been copied.
                ComHelper<uint>.FreeArray(p, hItems.Length);
                return true;
            }
            catch (Exception ex)
            {
                CheckServer("SyncRead", ex);
            }
            return false;
        }

        /// <summary>
        /// Synchronous Write from OPC DA server
        /// This method is called by the IVWItemControl Interface.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public bool SyncWrite(uint[] hItems, object[] Values, out int[] nErrors)
        {
            // Values are expected to be index-aligned with hItems. The per-item write results are
            // returned in nErrors.
            nErrors = null;
            if (m_ItemControl == null)
                return false;
            if (hItems == null)
                return false;

            try
            {
                IntPtr vp = ComHelper<uint>.ArrayToPtr(hItems);
                // Values are marshalled into unmanaged memory as objects and are freed only after
                // the write call has returned.
                IntPtr dp = ComHelper<object>.ArrayToPtr(Values);

                IntPtr errors = this.m_ItemControl.WriteSyncItems(
                    (uint)this.m_ControlCookie,
                    hItems.Length,
                    vp,
                    dp);

                nErrors = ComHelper<int>.PtrToArrayFree(errors, hItems.Length);

                ComHelper<uint>.FreeArray(vp, hItems.Length);
                ComHelper<object>.FreeArray(dp, hItems.Length);

                return true;
            }
            catch (Exception ex)
            {
                CheckServer("SyncWrite", ex);
            }
            return false;
        }

        /// <summary>
        /// Asynchronous Read from OPC DA server
        /// This method is called by the IVWItemControl Interface.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public int AsyncRead(uint[] hItems, bool bAvoidCache)
        {
            // A result of 0 means the read was not started.
            if (m_ItemControl == null)
                return 0;
            if (hItems == null)
                return 0;

            try
            {
                IntPtr p = ComHelper<uint>.ArrayToPtr(hItems);
                // The current tick count is sent as the transaction id and also returned. The
                // completion that arrives through the event interfaces can then be matched to this
                // call.
                int time = Environment.TickCount;

                this.m_ItemControl.ReadAsyncItems(
                    (uint)this.m_ControlCookie,
                    (uint)this.m_ItemControlCookie,
                    hItems.Length,
                    p,
                    bAvoidCache,
                    time);

                ComHelper<uint>.FreeArray(p, hItems.Length);
                return time;
            }
            catch (Exception ex)
            {
                CheckServer("AsyncRead", ex);
            }
            return 0;
        }

        /// <summary>
        /// Asynchronous Write from OPC DA server
        /// This method is called by the IVWItemControl Interface.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        public int AsyncWrite(uint[] hItems, object[] Values)
        {
            // Works like AsyncRead, but also marshals the values. Its return value has the same
            // meaning: 0 means the write was not started, and any other value is the transaction
            // id.
            if (m_ItemControl == null)
                return 0;
            if (hItems == null)
                return 0;

            try
            {
                IntPtr vp = ComHelper<uint>.ArrayToPtr(hItems);
                IntPtr dp = ComHelper<object>.ArrayToPtr(Values);
                // The tick count taken here is the id passed to WriteAsyncItems and also the
                // method's return value.
                int time = Environment.TickCount;

                this.m_ItemControl.WriteAsyncItems(
                    (uint)this.m_ControlCookie,
                    (uint)this.m_ItemControlCookie,
                    hItems.Length,
                    vp,
                    dp,
                    time);

                ComHelper<uint>.FreeArray(vp, hItems.Length);
                ComHelper<object>.FreeArray(dp, hItems.Length);
                return time;
            }
            catch (Exception ex)
            {
                CheckServer("AsyncWrite", ex);
            }
            return 0;
        }
        #endregion
    }
}

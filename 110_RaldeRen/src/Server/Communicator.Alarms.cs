/*
 * Forwards alarm requests from managed callers to the COM interfaces held in m_AlarmToServer,
 * m_AlarmDefs, m_HistoricalAlarms and m_HistoricalAlarmNotes, and turns the results into Rem*
 * types. Most public methods first return a neutral value (null, false, 0 or an empty string) when
 * the interface they need is absent. They then wrap the COM call in a try block, pass any failure
 * to CheckServer with the method's name, and end in the same neutral value. Alarm definitions are
 * read as a block of unmanaged structs, resolved against the class and group caches, and extended
 * with free parameters from a lookup the caller supplies. Historical alarm queries register a
 * ticket-keyed request in alarmDataRequests before the server call and return that request's
 * Completion task. Acknowledge and connect calls pass m_AlarmFromServerCookie, and note creation
 * passes m_HistoricalAlarmsCookie.
 */
using static RaldeRen.Runtime.Filter.AlarmNotesFilterCreator;
using static RaldeRen.Runtime.Filter.AlarmFilterCreator;
using static RaldeRen.Runtime.Filter.RecipeFilterCreator;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.CommunicatorExtensions;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Mdb;
using RaldeRen.Runtime.Shared;
using RaldeRen.Server.Interop;
using RaldeRen.RemoteService;


namespace RaldeRen.Server
{
    /// <summary>MdbCommunicator, Mdb-Server communication.</summary>
    public partial class Communicator : IDisposable, IVWEMEvents, IVWEvents, IVWItemControlEvents, IVWItemLockEvents, IAlarmFromServer3, IHistoricalAlarmEvents3, IVWLogEvents, IVWUserEvents, IVWRecipeEvents2, ITrendEvents
    {
        /// <summary>
        /// HRESULT that GetAlarmGroups, GetAlarmDefs and ConnectToAlarmsystem swallow without
        /// reporting, while the set, clear, acknowledge and create methods report every failure.
        /// unchecked is needed because 0x8000000A exceeds int.MaxValue and only fits an int as a
        /// negative value.
        /// </summary>
        const int ErrorAlarmHasntStarted = unchecked((int)0x8000000A);

        /// <summary>
        /// Maps a class name to its cached numeric ID for the historical filter. Unknown names
        /// yield 0 rather than an error, so an unmatched class still fills its slot in the ID
        /// array.
        /// </summary>
        private uint FindAlarmClassID(string strClass)
        {
            return Caches.AlarmClasses.TryGetId(strClass, out var id) ? (uint)id : 0;
        }

        /// <summary>
        /// Projects every cached alarm class to its remote form. No server call is made, so the
        /// result reflects whatever the cache holds at that moment.
        /// </summary>
        public RemAlarmClass[] GetAlarmClasses()
        {
            return Caches.AlarmClasses.Select(ac => ac.RemClass).ToArray();
        }

        [HandleProcessCorruptedStateExceptions]
        public RemAlarmGroup[] GetAlarmGroups()
        {
            // Both the alarm interface and a populated group cache are required; otherwise null
            // tells the caller that groups are unavailable.
            if (m_AlarmToServer == null || !Caches.AlarmGroupIds.Created)
                return null;

            try
            {
                // Only root groups, those whose Parent is null, are selected, and each is
                // converted by GetRemGroup.
                return Caches.AlarmGroupIds.Where(ag => ag.Parent == null).Select(ag => ag.GetRemGroup()).ToArray();
            }
            catch (COMException e)
            {
                // The not-started code is swallowed and null is returned; any other COM error goes
                // to CheckServer.
                if (e.ErrorCode != ErrorAlarmHasntStarted)
                    CheckServer("GetAlarmGroups", e);
            }
            catch (Exception e)
            {
                CheckServer("GetAlarmGroups", e);
            }

            return null;
        }

        /// <summary>
        /// Copies a COM IStream into a byte array in 1000-byte chunks, returning null for a null
        /// stream.
        /// </summary>
        static byte[] BytesFromIStream(IStream VWSIcon)
        {
            if (VWSIcon == null)
                return null;
            ulong iBytesRead = 0;
            // IStream.Read reports its byte count through an unmanaged pointer, so 8 bytes of COM
            // task memory hold that count. Zeroing it first keeps the unused upper bytes at 0 when
            // the count is read back as a 64-bit value.
            IntPtr pIntRead = Marshal.AllocCoTaskMem(8);
            byte[] bytRes = new byte[1000];
            System.IO.MemoryStream m_memStr = new System.IO.MemoryStream();
            Marshal.WriteInt64(pIntRead, 0);
            do
            {
                VWSIcon.Read(bytRes, 1000, pIntRead);
                iBytesRead = (ulong)Marshal.ReadInt64(pIntRead);
                m_memStr.Write(bytRes, 0, (int)iBytesRead);
            } while (iBytesRead == 1000);
            m_memStr.Position = 0;
            Marshal.FreeCoTaskMem(pIntRead);
            // ToArray copies only the data written, so callers receive the exact length.
            return m_memStr.ToArray();
        }

        [HandleProcessCorruptedStateExceptions]
        public RemAlarmDef[] GetAlarmDefs(Dictionary<int, Dictionary<string, LocalizableFreeAlarmParameter>> fixedFreeAlarmParameterLookup)
        {
            // Without the definitions interface no definitions can be read, so null is returned.
            if (m_AlarmDefs == null)
                return null;

            try
            {
                ALARMDEF_TRANSFER_2[] alarmdefs = null;
                // The server returns the count and hands back an unmanaged buffer of
                // ALARMDEF_TRANSFER_2 structs through ppBuf.
                var count = m_AlarmDefs.GetAlarmDefs(out var ppBuf);

                // A count of zero or less returns null, not an empty array.
                if (count <= 0)
                    return null;

                // Marshals count structs from the buffer into a managed array.
                alarmdefs = ComHelper<ALARMDEF_TRANSFER_2>.PtrToArrayFree(ppBuf, count);

                // The array is sized for every definition. Slots of transient alarms stay null and
                // are dropped at the end, so the result can be shorter than count.
                var arProps = new RemAlarmDef[count];
                for (int i = 0; i < count; ++i)
                {
                    var arParams = new Collection<RemParameter>();

                    // Param1 text and Param2 number are added for every definition, before the
                    // free and system parameters, so they always come first in AttachedParameters.
                    arParams.SetLocalizableParam1(alarmdefs[i].bstrParam1);
                    arParams.SetParam2(alarmdefs[i].lParam2);

                    int id = alarmdefs[i].lID;
                    string name = alarmdefs[i].bstrName;
                    // An unknown class ID gives an empty class name rather than failing.
                    string strClass = Caches.AlarmClasses.TryGetValue(alarmdefs[i].lClassID, out var ac) ? ac.RemClass.Name : string.Empty;
                    string groupFullName = GroupIdToFullName(alarmdefs[i].lGroupID);

                    // Transient alarms are skipped entirely. The custom-alarm cache decides which
                    // alarms are transient from the ID, name, class, group and Param2.
                    if (!Caches.CustomAlarms.IsTransientAlarm(id, name, strClass, groupFullName, alarmdefs[i].lParam2))
                    {
                        // Free parameters from the caller's lookup follow Param1 and Param2. After
                        // them come the event variable, bit number and comment, each added only
                        // when set.
                        foreach (var param in GetFreeAlarmParameters(id, fixedFreeAlarmParameterLookup))
                            arParams.Add(param);

                        if (!string.IsNullOrEmpty(alarmdefs[i].bstrEventVar) )
                        {
                            arParams.Add(new RemFixedValueParameter { Name = AttachedSystemParameterNames.EventVariableName.ToName(), Value = alarmdefs[i].bstrEventVar });
                        }
                        // Bit number 0 counts as unset, so an event on bit 0 gets no bit-number
                        // parameter.
                        if (alarmdefs[i].lVarEventBitNo != 0)
                        {
                            arParams.Add(new RemFixedValueParameter { Name = AttachedSystemParameterNames.EventVariableBitNumber.ToName(), Value = alarmdefs[i].lVarEventBitNo });
                        }
                        if (!string.IsNullOrEmpty(alarmdefs[i].bstrComment))
                        {
                            arParams.Add(new RemFixedValueParameter { Name = AttachedSystemParameterNames.Comment.ToName(), Value = alarmdefs[i].bstrComment });
                        }

                        // TextID becomes "@$" plus the number, so 42 gives "@$42" and 0 gives an
                        // empty string. LowActive is true for any nonzero flag.
                        arProps[i] = new RemAlarmDef
                        {
                            ID = (uint)id,
                            Name = name,
                            Class = strClass,
                            GroupFullName = groupFullName,
                            Priority = alarmdefs[i].lPriority,
                            TextID = alarmdefs[i].lTextID != 0 ? "@$" + alarmdefs[i].lTextID.ToString() : "",
                            AcknowledgeMode = alarmdefs[i].lAcknowledge.ToAcknowledgeMode(),
                            LowActive = alarmdefs[i].bLowActive != 0,
                            AttachedParameters = arParams.ToArray()
                        };
                    }
                }
                // Removes the null slots left by transient alarms.
                return arProps.Where(x => x != null).ToArray();
            }
            catch (COMException e)
            {
                if (e.ErrorCode != ErrorAlarmHasntStarted)
                    CheckServer("GetAlarmDefs", e);
            }
            catch (Exception e)
            {
                CheckServer("GetAlarmDefs", e);
            }

            return null;
        }

        /// <summary>
        /// Yields one parameter per free parameter stored for alarmId in the caller's lookup; a
        /// null lookup or an absent ID yields nothing. Because this is an iterator, the lookup is
        /// read only when the result is enumerated.
        /// </summary>
        internal IEnumerable<RemParameter> GetFreeAlarmParameters(int alarmId, Dictionary<int, Dictionary<string, LocalizableFreeAlarmParameter>> fixedFreeAlarmParameterLookup)
        {
            if(fixedFreeAlarmParameterLookup == null)
                yield break;

            if (fixedFreeAlarmParameterLookup.ContainsKey(alarmId))
            {
                foreach (var parameter in fixedFreeAlarmParameterLookup[alarmId].Values)
                {
                    var key = ConversionExtensions.GetCustomAlarmParameterValueKey(alarmId, parameter.ParameterName);
                    // A parameter becomes localizable when any language other than the default has
                    // a non-null value, or when its type is Time or DateTime; only a key built
                    // from the alarm ID and parameter name is sent then. Otherwise the
                    // default-language value is sent as a fixed value, which is null if the
                    // default language has no entry.
                    if (parameter.LocalizedValues.Any(lc => lc.Key != parameter.DefaultLcid && lc.Value != null) || parameter.DataType == RemExtAlarmParamType.TimeParameter || parameter.DataType == RemExtAlarmParamType.DateTimeParameter)
                    {
                        yield return new RemLocalizableValueParameter
                        {
                            Name = parameter.ParameterName,
                            ValueKey = key
                        };
                    }
                    else
                    {
                        yield return new RemFixedValueParameter
                        {
                            Name = parameter.ParameterName,
                            Value = parameter.LocalizedValues.GetValueOrDefault(parameter.DefaultLcid)
                        };
                    }
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        public void ConnectToAlarmsystem(Action<RemAlarmStateInfo[]> registeredAlarmsChanged)
        {
            if (m_AlarmToServer == null)
                return;

            try
            {
                // The callback is stored before OnConnect is called, so it is already set while
                // the connect call runs. It is kept even if OnConnect then fails.
                this.registeredAlarmsChanged = registeredAlarmsChanged;
                // The same cookie is passed, as uint, by every acknowledge method.
                m_AlarmToServer.OnConnect((uint)m_AlarmFromServerCookie);
            }
            catch (COMException e)
            {
                if (e.ErrorCode != ErrorAlarmHasntStarted)
                    CheckServer("ConnectToAlarmsystem", e);
            }
            catch (Exception e)
            {
                CheckServer("ConnectToAlarmsystem", e);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        public bool SetAlarm(uint id, DateTime timestamp, object[] textParams, object[] alarmParams, object[] customParameters)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                // The arrays are boxed into object locals because SetAlarm3 takes them by ref as
                // object; any values written back are ignored. Unlike the read methods, every
                // exception here is reported, including the not-started code.
                object textpar = textParams;
                object alarmpar = alarmParams;
                object customparameters= customParameters;
                // The uint ID is cast to int, so IDs above int.MaxValue wrap to negative values.
                m_AlarmToServer.SetAlarm3((int)id, timestamp, ref textpar, ref alarmpar,ref customparameters);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("SetAlarm", e);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool SetAlarm(string name, DateTime timestamp, object[] textParams, object[] alarmParams, object[] customParameters)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                object textpar = textParams;
                object alarmpar = alarmParams;
                object customparameters = customParameters;
                // Works like the ID overload, except that the alarm is addressed by name.
                m_AlarmToServer.SetAlarmByName3(name, timestamp, ref textpar, ref alarmpar, ref customparameters);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("SetAlarm", e);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool ClearAlarm(uint ID, DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                // true means only that the COM call did not throw.
                m_AlarmToServer.ClearAlarm((int)ID, dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("ClearAlarm", e);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool ClearAlarm(string strName, DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                m_AlarmToServer.ClearAlarmByName(strName, dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("ClearAlarm", e);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool ClearAlarms(DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                // Clears every alarm with one timestamp and, unlike the acknowledge methods,
                // passes no cookie.
                m_AlarmToServer.ClearAll(dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("ClearAlarms", e);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool ClearAlarmGroup(string strName, DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                m_AlarmToServer.ClearGroupByName(strName, dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("ClearAlarmGroup", e);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool ClearAlarmClass(string strName, DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                m_AlarmToServer.ClearClassByName(strName, dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("ClearAlarmClass", e);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool AcknowledgeAlarms(DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                // Each acknowledge method passes m_AlarmFromServerCookie, while the clear methods
                // pass none.
                m_AlarmToServer.AcknowledgeAll((uint)m_AlarmFromServerCookie, dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("AcknowledgeAlarms", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool AcknowledgeAlarmGroup(string strName, DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                m_AlarmToServer.AcknowledgeGroupByName((uint)m_AlarmFromServerCookie, strName, dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("AcknowledgeAlarmGroup", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool AcknowledgeAlarmClass(string strName, DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                m_AlarmToServer.AcknowledgeClassByName((uint)m_AlarmFromServerCookie, strName, dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("AcknowledgeAlarmClass", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool AcknowledgeAlarm(uint ID, DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                m_AlarmToServer.AcknowledgeAlarm((uint)m_AlarmFromServerCookie, (int)ID, dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("AcknowledgeAlarm", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool AcknowledgeAlarm(string strName, DateTime dtTimestamp)
        {
            if (m_AlarmToServer == null)
                return false;

            try
            {
                m_AlarmToServer.AcknowledgeAlarmByName((uint)m_AlarmFromServerCookie, strName, dtTimestamp);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("AcknowledgeAlarm", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public uint CreateAlarm(uint id, string groupFullName, string className, Int32 nPriority, string strText, DateTime dtTimestamp, object[] textParams, object[] Params, object[] customParameters)
        {
            if (m_AlarmToServer == null)
                return 0;

            try
            {
                object textpar = textParams;
                // With id 0 the server is expected to write the generated ID back through arp.
                // When no Params are given, a plain object is used so there is something to pass
                // by ref; with a nonzero id, Params is passed unchanged.
                object arp = (id == 0 && Params == null) ? new object() : Params;
                object customparameters = customParameters;
                var fullName = groupFullName;
                m_AlarmToServer.SetNewAlarm3((int)id, fullName, className, nPriority, strText, dtTimestamp, ref textpar, ref arp, ref customparameters);
                if (id == 0)
                {
                    // If the written-back value is not an int, automatic ID generation is treated
                    // as unsupported: the error is logged and 0 is returned. If arp comes back as
                    // 17, the result is 17u.
                    if (!(arp is int))
                    {
                        SystemLog("CreateAlarm - communication error with the server: Possibly the automatic generation of AlarmIDs is not supported.", null);
                        return 0;
                    }

                    return (uint)(int)arp;
                }

                // A nonzero caller-supplied id is returned unchanged, so 0 is the only failure
                // value.
                return id;
            }
            catch (Exception e)
            {
                CheckServer("CreateAlarm", e);
            }

            return 0;
        }

        [HandleProcessCorruptedStateExceptions]
        public string GetAlarmFilepath()
        {
            // The historical file methods return "" or false both when m_HistoricalAlarms is
            // absent and when the call fails, so "" cannot distinguish an empty path from an
            // error.
            if (m_HistoricalAlarms == null)
                return "";

            try
            {
                return m_HistoricalAlarms.GetFilePath();
            }
            catch (Exception e)
            {
                CheckServer("GetAlarmFilepath", e);
            }

            return "";
        }

        [HandleProcessCorruptedStateExceptions]
        public bool SetAlarmFilepath(string strNewPath)
        {
            if (m_HistoricalAlarms == null)
                return false;

            try
            {
                m_HistoricalAlarms.SetFilePath(strNewPath);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("SetAlarmFilepath", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public string GetCurrentAlarmFile()
        {
            if (m_HistoricalAlarms == null)
                return "";

            try
            {
                return m_HistoricalAlarms.GetCurrentFile();
            }
            catch (Exception e)
            {
                CheckServer("GetCurrentAlarmFile", e);
            }

            return "";
        }

        [HandleProcessCorruptedStateExceptions]
        public bool SetNextAlarmFile(string strFilename)
        {
            if (m_HistoricalAlarms == null)
                return false;

            try
            {
                m_HistoricalAlarms.NewFile(strFilename);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("SetNextAlarmFile", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        internal Task<RemStoredAlarm[]> GetHistoricalAlarmsAsync(string file, AlarmFilterServer alarmFilter, int lcid)
        {
            if (m_HistoricalAlarms == null)
                return Task.FromResult<RemStoredAlarm[]>(null);

            try
            {
                // Sizes are taken before conversion because each is passed to the server next to
                // its pointer and reused afterwards to free that array.
                var stateArraySize = alarmFilter.DesiredStates.GetSize();
                var groupArraySize = alarmFilter.DesiredGroups.GetSize();
                var classArraySize = alarmFilter.DesiredClasses.GetSize();

                var pDesiredStates = ComHelper<int>.ArrayToPtr(alarmFilter.DesiredStates.ToKernelType(state => (int)state.ToKernelState()));
                // Class and group names are mapped to IDs through FindAlarmClassID and
                // AlarmGroup2ID, and unknown classes become 0.
                var pDesiredClasses = ComHelper<uint>.ArrayToPtr(alarmFilter.DesiredClasses.ToKernelType<string, uint>(FindAlarmClassID));
                var pDesiredGroups = ComHelper<uint>.ArrayToPtr(alarmFilter.DesiredGroups.ToKernelType<string, uint>(AlarmGroup2ID));
                // No ID filter is applied: an empty array is passed with a count of 0.
                var pDesiredIDs = ComHelper<uint>.ArrayToPtr(new uint[] { });
                // Each request gets a new ticket from the static s_alarmTickets and is registered
                // under it before GetAlarmData3 runs. AddOrUpdate replaces any entry already held
                // under the same ticket.
                int ticket = s_alarmTickets.GetNext();
                var newAlarmDataRequestInfo = new AsyncRequestInfo<RemStoredAlarm[]>(lcid);
                alarmDataRequests.AddOrUpdate(ticket, newAlarmDataRequestInfo, (i, info) => newAlarmDataRequestInfo);
                m_HistoricalAlarms.GetAlarmData3((UInt32)m_HistoricalAlarmsCookie, ticket, stateArraySize, pDesiredStates, alarmFilter.MinPriority, alarmFilter.MaxPriority, groupArraySize, pDesiredGroups, classArraySize, pDesiredClasses, 0, pDesiredIDs, file, alarmFilter.MinTime.ToOADateLimits(), alarmFilter.MaxTime.ToOADateLimits(), alarmFilter.User, alarmFilter.Machine);
                // The unmanaged filter arrays are freed as soon as GetAlarmData3 returns, so they
                // are only valid during that call.
                ComHelper<int>.FreeArray(pDesiredStates, stateArraySize);
                ComHelper<uint>.FreeArray(pDesiredClasses, classArraySize);
                ComHelper<uint>.FreeArray(pDesiredGroups, groupArraySize);
                ComHelper<uint>.FreeArray(pDesiredIDs, 0);
                // The caller awaits the request's Completion task, not the server call itself.
                return newAlarmDataRequestInfo.Completion.Task;
            }
            catch (Exception e)
            {
                CheckServer("GetHistoricalAlarms", e);
            }

            // Both the missing-interface path and the failure path return a completed task whose
            // result is null, never a null task.
            return Task.FromResult<RemStoredAlarm[]>(null);
        }

        [HandleProcessCorruptedStateExceptions]
        public string[] EnumAlarmFiles()
        {
            if (m_HistoricalAlarms == null)
                return null;

            try
            {
                IntPtr ppFiles = IntPtr.Zero;
                // The server returns the number of files along with an unmanaged array of names,
                // and a count of zero or less returns null.
                var count = m_HistoricalAlarms.EnumFiles(out ppFiles);

                if (count <= 0)
                    return null;

                return ComHelper<string>.PtrToArrayFree(ppFiles, count);
            }
            catch (Exception e)
            {
                CheckServer("EnumAlarmFiles", e);
            }

            return null;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool GetAlarmFileInfo(string strFilename, out DateTime dtFrom, out DateTime dtTo)
        {
            // The out values are set to DateTime.MinValue first, so they are defined even when the
            // interface is absent or the call throws.
            dtFrom = DateTime.MinValue;
            dtTo = DateTime.MinValue;

            if (m_HistoricalAlarms == null)
                return false;

            try
            {
                m_HistoricalAlarms.FileInfo(strFilename, out dtFrom, out dtTo);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("GetAlarmFileInfo", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public int AddAlarmNote(string strFilename, int nHistoricalAlarmID, DateTime dtTimestamp, string strNote)
        {
            if (m_HistoricalAlarmNotes == null)
                return 0;

            try
            {
                // Returns whatever AddAlarmNote returns; 0 also comes back when the interface is
                // absent or the call fails.
                return m_HistoricalAlarmNotes.AddAlarmNote((uint)m_HistoricalAlarmsCookie, strFilename, nHistoricalAlarmID, dtTimestamp, strNote);
            }
            catch (Exception e)
            {
                CheckServer("AddAlarmNote", e);
            }

            return 0;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool RemoveAlarmNote(string strFilename, int nNoteID)
        {
            if (m_HistoricalAlarmNotes == null)
                return false;

            try
            {
                m_HistoricalAlarmNotes.RemoveAlarmNote(strFilename, nNoteID);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("RemoveAlarmNote", e);
            }

            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public bool ChangeAlarmNote(string strFilename, int nNoteID, string strNote)
        {
            if (m_HistoricalAlarmNotes == null)
                return false;

            try
            {
                m_HistoricalAlarmNotes.ChangeAlarmNote(strFilename, nNoteID, strNote);
                return true;
            }
            catch (Exception e)
            {
                CheckServer("ChangeAlarmNote", e);
            }

            return false;
        }

        /// <summary>
        /// Chooses between a per-alarm and a per-file note query, then packs the parallel result
        /// arrays into RemHistoricalNote objects.
        /// </summary>
        internal RemHistoricalNote[] GetHistoricalAlarmNotes(string filename, AlarmNotesSqlFilter alarmNotesFilter)
        {
            string[] strUsers;
            int[] nNoteIDs;
            DateTime[] dtTimestamps;
            int[] nHistoricalAlarmIDs = null;
            string[] notes;
            // With an alarm ID, the notes of that single alarm are fetched and nHistoricalAlarmIDs
            // stays null, since every note belongs to the filter's alarm.
            if (alarmNotesFilter.AlarmId != null)
            {
                notes = GetAlarmNotes(filename, alarmNotesFilter.AlarmId.Value, out dtTimestamps, out strUsers, out nNoteIDs);
            }
            else
            {
                // Without an alarm ID, the notes of the whole file are filtered by user and time
                // range, and a missing bound on either side is replaced by OleMinTime.
                notes = GetAlarmFileNotes(filename, alarmNotesFilter.UserName, alarmNotesFilter.MinTime?.ToOADateLimits() ?? OleDateTimeExtensions.OleMinTime, alarmNotesFilter.MaxTime?.ToOADateLimits() ?? OleDateTimeExtensions.OleMinTime, out dtTimestamps, out strUsers, out nHistoricalAlarmIDs, out nNoteIDs);
            }

            // Returns an empty array when no notes came back, or, in the file case, when no alarm
            // IDs came back. Otherwise element i combines the i-th entry of each parallel array,
            // and in the per-alarm case the historical ID comes from the filter.
            return notes == null || (nHistoricalAlarmIDs == null && alarmNotesFilter.AlarmId == null) ? new RemHistoricalNote[] { } : ServerAdapter.CreateObjectArray<RemHistoricalNote>(notes.Length, i => new RemHistoricalNote { HistoricalID = nHistoricalAlarmIDs == null ? alarmNotesFilter.AlarmId.Value : nHistoricalAlarmIDs[i], UserName = strUsers[i], Text = notes[i], NoteID = nNoteIDs[i], Timestamp = dtTimestamps[i] });
        }
        [HandleProcessCorruptedStateExceptions]
        public string[] GetAlarmNotes(string strFilename, int nHistoricalAlarmID, out DateTime[] dtTimestamps, out string[] strUsers, out int[] nNoteIDs)
        {
            // The outs are nulled first so every early return leaves them defined.
            dtTimestamps = null;
            strUsers = null;
            nNoteIDs = null;
            if (m_HistoricalAlarmNotes == null)
                return null;

            try
            {
                IntPtr ppIDs, ppUsers, ppTimestamps, ppNotes;

                // The server fills four parallel unmanaged arrays of length count: note IDs,
                // users, timestamps and note texts.
                var count = m_HistoricalAlarmNotes.GetAlarmNotes(strFilename, nHistoricalAlarmID, out ppIDs, out ppUsers, out ppTimestamps, out ppNotes);

                if (count <= 0)
                    return null;

                // Each array is marshalled with the same count, so index i refers to the same note
                // in all four.
                nNoteIDs = ComHelper<int>.PtrToArrayFree(ppIDs, count);
                strUsers = ComHelper<string>.PtrToArrayFree(ppUsers, count);
                dtTimestamps = ComHelper<DateTime>.PtrToArrayFree(ppTimestamps, count);
                return ComHelper<string>.PtrToArrayFree(ppNotes, count);
            }
            catch (Exception e)
            {
                CheckServer("GetAlarmNotes", e);
            }

            return null;
        }
    }
}

/*
 * Exposes the trend-archive side of the server connection: reading and changing trend definitions
 * and display settings, storing and reading per-archive user entries and notes, recording samples,
 * and fetching historical trend data either at once or by ticket. Archive and trend names are
 * turned into numeric ids through Caches.Archives first, and through m_TrendBrowser only when the
 * cache has no match. AddTrend and DeleteTrend keep that cache in step with the server. Each
 * public call returns null, false, -1 or a default when its interface field is null, the name is
 * unknown or the server call fails, and passes exceptions to CheckServer, which pings the server
 * and raises ServerTerminated when the ping itself throws. Server callbacks build their event data
 * and leave the raising of events to the shared event queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Mdb;
using RaldeRen.Runtime.Shared;
using RaldeRen.Server.Interop;
using IVWItemControl = RaldeRen.Server.Interop.IVWItemControl;
using IVWItemLock = RaldeRen.Server.Interop.IVWItemLock;

namespace RaldeRen.Server
{
	/// <summary>
	/// Communicator makes the verbindung zu an already running ManagedServer 
	/// it also administrates all necessary events.
	/// The class holds all necessary methods to communicae with an MDB-Server instance.
	/// </summary>
	public partial class Communicator : IDisposable,
		IVWEMEvents,
		IVWEvents,
		IVWItemControlEvents,
		IVWItemLockEvents,
		IAlarmFromServer3,		// Includes IHistoricalAlarmEvents3
		IVWLogEvents,
		IVWUserEvents,
		IVWRecipeEvents2,
		ITrendEvents
	{
		/// <summary>
		/// On .NET Framework this attribute lets the catch below also receive corrupted-state
		/// exceptions such as access violations from the COM call, so they reach CheckServer
		/// instead of ending the process; the same holds for every method marked this way.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public RemTrendProps GetTrendInfo(string strArchive, string strTrend)
		{
			if (m_TrendBrowser == null)
				return null;

			try
			{
				Archive archData;
				if (Caches.Archives.TryGetValue(strArchive, out archData) == false)
					return null;

				int trendId;
				if (archData.TrendCache.TryGetId(strTrend, out trendId) == false)
					return null;

				IntPtr ppProps, ppData;
				// TrendInfo returns the entry count and two native arrays of that length, which
				// the two PtrToArrayFree calls convert to managed arrays; a count of 0 means no
				// data.
				var sizes = (int)m_TrendBrowser.TrendInfo(archData.nID, trendId, out ppProps, out ppData);
				if (sizes == 0)
					return null;

				var properties = ComHelper<string>.PtrToArrayFree(ppProps, sizes);
				var values = ComHelper<object>.PtrToArrayFree(ppData, sizes);
				var remTrendDef = new RemTrendDef();
				for (var i = 0; i < properties.Length; ++i)
				{
					// Matching is exact and case-sensitive. TextID and FilterDepth are unboxed
					// straight to int, so they must arrive boxed as int, while the Convert-based
					// fields accept any convertible type.
					if (properties[i] == "Name")
						remTrendDef.Name = values[i].ToString();
					else if (properties[i] == "TrendVar")
						remTrendDef.Item = values[i].ToString();
					else if (properties[i] == "TextID")
						remTrendDef.TextID = ((int)values[i]).ToLocalizabelKey();
					else if (properties[i] == "Hysteresis")
						remTrendDef.Hysteresis = Convert.ToDouble(values[i]);
					else if (properties[i] == "Maximum")
						remTrendDef.Max = Convert.ToDouble(values[i]);
					else if (properties[i] == "Minimum")
						remTrendDef.Min = Convert.ToDouble(values[i]);
					else if (properties[i] == "Comment")
						remTrendDef.Comment = values[i].ToString();
					else if (properties[i] == "HysteresisMode")
					{
						// The server numbers the modes 0 to 2, one below RemHysteresisModes, and 3
						// (the project database's default) is no hysteresis.
						var hysteresisMode = Convert.ToInt32(values[i]);
						// E.g. a server value of 2 becomes (RemHysteresisModes)3, while 3, -1 or 7
						// all become NoHysteresis.
						remTrendDef.HysteresisMode = hysteresisMode >= 0 && hysteresisMode < 3 ? (RemHysteresisModes)(hysteresisMode + 1) : RemHysteresisModes.NoHysteresis;
					}
					else if (properties[i] == "FilterDepth")
						remTrendDef.FilterDepth = (int)values[i];
				}
				return remTrendDef;
			}
			catch (Exception ex) { CheckServer(nameof(GetTrendInfo), ex); }
			return null;
		}

		/// <summary>
		/// Follows the same lookup steps as GetTrendInfo but reads the V-prefixed display
		/// properties from TrendVInfo; VDrawMode is cast directly to RemCurveModes.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public RemTrendDisplayProps GetTrendDisplayParams(string strArchive, string strTrend)
		{
			if (m_TrendBrowser == null)
				return null;

			try
			{
				Archive archData;
				if (Caches.Archives.TryGetValue(strArchive, out archData) == false)
					return null;

				int trendId;
				if (archData.TrendCache.TryGetId(strTrend, out trendId) == false)
					return null;

				IntPtr ppProps, ppData;
				var sizes = (int)m_TrendBrowser.TrendVInfo(archData.nID, trendId, out ppProps, out ppData);
				if (sizes == 0)
					return null;

				var properties = ComHelper<string>.PtrToArrayFree(ppProps, sizes);
				var values = ComHelper<object>.PtrToArrayFree(ppData, sizes);

				var remTrendDisplayProps = new RemTrendDisplayProps();
				for (var i = 0; i < properties.Length; ++i)
				{
					if (properties[i] == "VMax")
						remTrendDisplayProps.Max = Convert.ToDouble(values[i]);
					else if (properties[i] == "VMin")
						remTrendDisplayProps.Min = Convert.ToDouble(values[i]);
					else if (properties[i] == "VUpper")
						remTrendDisplayProps.LimitMax = Convert.ToDouble(values[i]);
					else if (properties[i] == "VLower")
						remTrendDisplayProps.LimitMin = Convert.ToDouble(values[i]);
					else if (properties[i] == "VConfig")
						remTrendDisplayProps.Options = Convert.ToInt32(values[i]);
					else if (properties[i] == "VLineColor")
						remTrendDisplayProps.LineColor = Convert.ToInt32(values[i]);
					else if (properties[i] == "VLineWidth")
						remTrendDisplayProps.LineWidth = Convert.ToInt32(values[i]);
					else if (properties[i] == "VLineStyle")
						remTrendDisplayProps.LineStyle = Convert.ToInt32(values[i]);
					else if (properties[i] == "VUpperColor")
						remTrendDisplayProps.LimitMaxColor = Convert.ToInt32(values[i]);
					else if (properties[i] == "VLowerColor")
						remTrendDisplayProps.LimitMinColor = Convert.ToInt32(values[i]);
					else if (properties[i] == "VDrawMode")
						remTrendDisplayProps.CurveMode = (RemCurveModes)Convert.ToInt32(values[i]);
				}
				return remTrendDisplayProps;
			}
			catch (Exception ex) { CheckServer(nameof(GetTrendDisplayParams), ex); }
			return null;
		}

		/// <summary>
		/// Writes all display properties of one trend in a single call; bSaveSettings goes to the
		/// server as 1 or 0, and a server result of 0 is success.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public bool SetTrendDisplayParams(string strArchive, string strTrend,
			RemTrendDisplayProps Properties, bool bSaveSettings)
		{
			if (m_TrendControl == null)
				return false;

			try
			{
				Archive archData;
				if (Caches.Archives.TryGetValue(strArchive, out archData) == false)
					return false;

				int trendId;
				if (archData.TrendCache.TryGetId(strTrend, out trendId) == false)
					return false;

				// props and values are parallel arrays: entry i of one names entry i of the other,
				// so adding or reordering a property must change both. VMaxSamples is always sent
				// as 0.
				var props = new[]
				{
					"VMax",
					"VMin",
					"VUpper",
					"VLower",
					"VConfig",
					"VLineColor",
					"VLineWidth",
					"VLineStyle",
					"VUpperColor",
					"VLowerColor",
					"VDrawMode",
					"VMaxSamples"
				};
				var values = new object[]
				{
					Properties.Max,
					Properties.Min,
					Properties.LimitMax,
					Properties.LimitMin,
					Properties.Options,
					Properties.LineColor,
					Properties.LineWidth,
					Properties.LineStyle,
					Properties.LimitMaxColor,
					Properties.LimitMinColor,
					(int)Properties.CurveMode,
					0
				};
				// Both arrays are copied to native memory for the call and released right after
				// it, with the same lengths that were used to copy them.
				var pProps = ComHelper<string>.ArrayToPtr(props);
				var pValues = ComHelper<object>.ArrayToPtr(values);
				var ret = m_TrendControl.SetVisualParameters(archData.nID, trendId, props.Length, pProps, pValues, bSaveSettings ? 1 : 0) == 0;
				ComHelper<string>.FreeArray(pProps, props.Length);
				ComHelper<object>.FreeArray(pValues, values.Length);
				return ret;
			}
			catch (Exception ex) { CheckServer(nameof(SetTrendDisplayParams), ex); }
			return false;
		}

		/// <summary>
		/// Creates a trend in the named archive from trendDef and records its new id in that
		/// archive's trend cache. Returns false when the archive is unknown, the name is already
		/// cached, the server returns an id of 0 or less, or the cache insert throws.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public bool AddTrend(string strArchive, RemTrendDef trendDef, bool bSaveSettings)
		{
			if (m_TrendControl == null)
				return false;

			try
			{
				Archive archData;
				if (Caches.Archives.TryGetValue(strArchive, out archData) == false)
					return false;

				int trendId;
				// The duplicate check only looks in the cache, not at the server.
				if (archData.TrendCache.TryGetId(trendDef.Name, out trendId))
					return false; // trend already exists

				// The default object is assigned on the caller's trendDef, so the caller sees it
				// after the call.
				if (trendDef.DisplayProps == null)
				{
					// create default properties
					trendDef.DisplayProps = new RemTrendDisplayProps();
				}
				// NoHysteresis is sent as 0 and any other mode as its enum value minus one; e.g.
				// (RemHysteresisModes)3 is sent as 2.
				var hysteresisMode = trendDef.HysteresisMode == RemHysteresisModes.NoHysteresis ? 0 : (int)trendDef.HysteresisMode - 1;
				var props = new[]
				{
					"Name",
					"TrendVar",
					"TextID",
					"Hysteresis",
					"Maximum",
					"Minimum",
					"HysteresisMode",
					"Filter",
					"FilterDepth",
					"Comment",
					"VMax",
					"VMin",
					"VUpper",
					"VLower",
					"VLineColor",
					"VLineWidth",
					"VUpperColor",
					"VLowerColor",
					"VDrawMode",
					"VConfig"
				};
				// Hysteresis, Maximum and Minimum go out as strings, and as empty strings when
				// hysteresis is off or when Max equals Min. E.g. Max 100 and Min 0 send "100" and
				// "0", while Max 0 and Min 0 send two empty strings. VLineStyle is not in this
				// list, unlike in SetTrendDisplayParams.
				var values = new object[]
				{
					trendDef.Name,
					trendDef.Item,
					GetTextID(trendDef.TextID),
					trendDef.HysteresisMode != RemHysteresisModes.NoHysteresis ? trendDef.Hysteresis.ToString() : "",
					trendDef.Max != trendDef.Min ? trendDef.Max.ToString() : "",
					trendDef.Max != trendDef.Min ? trendDef.Min.ToString() : "",
					hysteresisMode,
					(int)trendDef.Filter,
					trendDef.FilterDepth,
					trendDef.Comment,
					trendDef.DisplayProps.Max,
					trendDef.DisplayProps.Min,
					trendDef.DisplayProps.LimitMax,
					trendDef.DisplayProps.LimitMin,
					trendDef.DisplayProps.LineColor,
					trendDef.DisplayProps.LineWidth,
					trendDef.DisplayProps.LimitMaxColor,
					trendDef.DisplayProps.LimitMinColor,
					(int)trendDef.DisplayProps.CurveMode,
					trendDef.DisplayProps.Options
				};
				var pProps = ComHelper<string>.ArrayToPtr(props);
				var pValues = ComHelper<object>.ArrayToPtr(values);
				var newTrendId = m_TrendControl.AddTrend(archData.nID, props.Length, pProps, pValues, bSaveSettings ? 1 : 0);
				ComHelper<string>.FreeArray(pProps, props.Length);
				ComHelper<object>.FreeArray(pValues, values.Length);
				// A positive id from the server means the trend was created.
				if (newTrendId > 0)
				{
					try
					{
						// If this insert throws, the method returns false even though the server
						// already returned a new id.
						archData.TrendCache.Add(trendDef.Name, newTrendId);
						return true;
					}
					catch
					{
						return false;
					}
				}
			}
			catch (Exception ex) { CheckServer(nameof(AddTrend), ex); }
			return false;
		}

		/// <summary>
		/// Deletes one trend by its cached id; a server result of 0 is success, and the id is then
		/// removed from the cache.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public bool DeleteTrend(string strArchive, string strTrend)
		{
			if (m_TrendControl == null)
				return false;

			try
			{
				Archive archData;
				if (Caches.Archives.TryGetValue(strArchive, out archData) == false)
					return false;

				int trendId;
				if (archData.TrendCache.TryGetId(strTrend, out trendId) == false)
					return false;

				if (m_TrendControl.DeleteTrend(archData.nID, trendId) == 0)
				{
					try
					{
						archData.TrendCache.Remove(trendId);
						return true;
					}
					catch
					{
						return false;
					}
				}
			}
			catch (Exception ex) { CheckServer(nameof(DeleteTrend), ex); }
			return false;
		}

		/// <summary>
		/// Reads a user entry stored under archive, file, section and entry names. DefaultValue is
		/// passed to the server and is also returned when the trend data interface is missing, the
		/// archive is unknown or the call throws.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public object ReadArchiveEntry(string strArchive, string strFile, string strSection,
			string strEntry, object DefaultValue)
		{
			if (m_TrendData == null)
				return DefaultValue;

			try
			{
				// Archive2ID returns 0 for names that neither the cache nor the browser resolves,
				// which these entry and note methods treat as an unknown archive.
				var id = Archive2ID(strArchive);
				if (id == 0) // unknown archive
					return DefaultValue;
				return m_TrendData.ReadUserEntry(id, strFile, strSection, strEntry, DefaultValue);
			}
			catch (Exception ex) { CheckServer(nameof(ReadArchiveEntry), ex); }
			return DefaultValue;
		}

		[HandleProcessCorruptedStateExceptions]
		public bool WriteArchiveEntry(string strArchive, string strFile, string strSection, string strEntry, object Value)
		{
			if (m_TrendData == null)
				return false;

			try
			{
				var id = Archive2ID(strArchive);
				if (id == 0) // unknown archive
					return false;
				return m_TrendData.StoreUserEntry(id, strFile, strSection, strEntry, Value) == 0;
			}
			catch (Exception ex) { CheckServer(nameof(WriteArchiveEntry), ex); }
			return false;
		}

		/// <summary>
		/// Returns null for a missing interface, an unknown archive or an exception, but an empty
		/// array when the archive file has no sections, so callers can tell the two cases apart.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public string[] EnumArchiveSections(string strArchive, string strFile)
		{
			if (m_TrendData == null)
				return null;

			try
			{
				var id = Archive2ID(strArchive);
				if (id == 0) // unknown archive
					return null;
				IntPtr ppEntries;
				var sizes = (int)m_TrendData.EnumUserSections(id, strFile, out ppEntries);
				if (sizes == 0)
					return new string[0];
				return ComHelper<string>.PtrToArrayFree(ppEntries, sizes);
			}
			catch (Exception ex) { CheckServer(nameof(EnumArchiveSections), ex); }
			return null;
		}

		/// <summary>
		/// Returns the entry names and sets Values to the matching values at the same indexes.
		/// Unlike EnumArchiveSections, a count of 0 gives null here, and Values stays null on every
		/// failure path.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public string[] EnumArchiveEntries(string strArchive, string strFile, string strSection, out object[] Values)
		{
			Values = null;
			if (m_TrendData == null)
				return null;

			try
			{
				var id = Archive2ID(strArchive);
				if (id == 0) // unknown archive
					return null;
				IntPtr ppEntries, ppValues;
				var sizes = (int)m_TrendData.EnumUserEntries(id, strFile, strSection, out ppEntries, out ppValues);
				if (sizes == 0)
					return null;
				Values = ComHelper<object>.PtrToArrayFree(ppValues, sizes);
				return ComHelper<string>.PtrToArrayFree(ppEntries, sizes);
			}
			catch (Exception ex) { CheckServer(nameof(EnumArchiveEntries), ex); }
			return null;
		}

		[HandleProcessCorruptedStateExceptions]
		public bool DeleteArchiveSection(string strArchive, string strFile, string strSection)
		{
			if (m_TrendData == null)
				return false;

			try
			{
				var id = Archive2ID(strArchive);
				if (id == 0) // unknown archive
					return false;
				return m_TrendData.DeleteUserSection(id, strFile, strSection) == 0;
			}
			catch (Exception ex) { CheckServer(nameof(DeleteArchiveSection), ex); }
			return false;
		}

		[HandleProcessCorruptedStateExceptions]
		public bool DeleteArchiveEntry(string strArchive, string strFile, string strSection, string strEntry)
		{
			if (m_TrendData == null)
				return false;

			try
			{
				var id = Archive2ID(strArchive);
				if (id == 0) // unknown archive
					return false;
				return m_TrendData.DeleteUserEntry(id, strFile, strSection, strEntry) == 0;
			}
			catch (Exception ex) { CheckServer(nameof(DeleteArchiveEntry), ex); }
			return false;
		}

		/// <summary>
		/// The server result becomes 0 for success and -1 for every failure, including an unknown
		/// archive and exceptions.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public int AddArchiveNote(string strArchive, string strFile, object xStamp, string strNote)
		{
			if (m_TrendData == null)
				return -1;

			try
			{
				var id = Archive2ID(strArchive);
				if (id == 0) // unknown archive
					return -1;
				return m_TrendData.AddArchiveNote(id, strFile, xStamp, strNote) == 0 ? 0 : -1;
			}
			catch (Exception ex) { CheckServer(nameof(AddArchiveNote), ex); }
			return -1;
		}

		/// <summary>
		/// Reads the notes of one archive file within a time range. xStamps receives the note
		/// timestamps from ppData, and the returned array holds the strings from ppUser; both have
		/// length size.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public string[] GetArchiveNotes(string strArchive, string strFile, object xFrom, object xTo, out object[] xStamps, out string[] strUsers)
		{
			xStamps = null;
			strUsers = null;
			if (m_TrendData == null)
				return null;

			try
			{
				var id = Archive2ID(strArchive);
				if (id == 0) // unknown archive
					return null;
				var size = 0;

				// Work around for old client implementations
				if (xFrom is DateTime && Convert.ToDateTime(xFrom) == DateTime.MinValue)
					xFrom = null;
				if (xTo is DateTime && Convert.ToDateTime(xTo) == DateTime.MinValue)
					xTo = null;

				IntPtr ppData, ppUser;
				// Both a nonzero server result and a zero count return null.
				if (m_TrendData.GetArchiveNotes(id, strFile, xFrom, xTo, out ppData, out ppUser, out size) != 0)
					return null;
				if (size == 0)
					return null;
				xStamps = ComHelper<object>.PtrToArrayFree(ppData, size);
				return ComHelper<string>.PtrToArrayFree(ppUser, size);
			}
			catch (Exception ex) { CheckServer(nameof(GetArchiveNotes), ex); }
			return null;
		}

		/// <summary>
		/// Asks the server to record one sample now for the listed trends. Trends2IDs maps the
		/// names to ids, and a name it cannot resolve becomes 0 or whatever the browser returns for
		/// it.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public bool RecordTrendSample(string strArchive, string[] strTrends)
		{
			if (m_TrendControl == null || strTrends == null)
				return false;

			try
			{
				var nArchiveID = Archive2ID(strArchive);
				if (nArchiveID == 0) // unknown archive
					return false;
				var pTrends = ComHelper<int>.ArrayToPtr(Trends2IDs(nArchiveID, strTrends));
				var ret = m_TrendControl.RecordOneSample(nArchiveID, strTrends.Length, pTrends) == 0;
				// Freed with strTrends.Length, which equals the id array's length because
				// Trends2IDs sizes its result from the names.
				ComHelper<int>.FreeArray(pTrends, strTrends.Length);
				return ret;
			}
			catch (Exception ex) { CheckServer(nameof(RecordTrendSample), ex); }
			return false;
		}

		/// <summary>
		/// Writes externally supplied samples for one trend: XValues[i] is the timestamp and
		/// YValues[i] the value of sample i, so both arrays must be non-null and equally long. An X
		/// value that Convert.ToDateTime cannot convert throws and ends in CheckServer.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public bool StoreTrendSamples(string strArchive, string strTrend,
			object[] XValues, object[] YValues)
		{
			if (XValues == null || YValues == null
				|| XValues.Length != YValues.Length)
			{
				return false;
			}

			if (m_FastTrendChannel == null)
				return false;

			try
			{
				Archive archData;
				if (Caches.Archives.TryGetValue(strArchive, out archData) == false)
					return false;

				int trendId;
				if (archData.TrendCache.TryGetId(strTrend, out trendId) == false)
					return false;

				var times = new DateTime[XValues.Length];
				for (var i = 0; i < XValues.Length; ++i)
					times[i] = Convert.ToDateTime(XValues[i]);
				var pTimes = ComHelper<DateTime>.ArrayToPtr(times);
				var pValues = ComHelper<object>.ArrayToPtr(YValues);
				var ret = m_FastTrendChannel.RecordTrendValues(archData.nID, trendId, XValues.Length, pTimes, pValues) == 0;
				ComHelper<object>.FreeArray(pValues, YValues.Length);
				ComHelper<DateTime>.FreeArray(pTimes, XValues.Length);
				return ret;
			}
			catch (Exception ex) { CheckServer(nameof(StoreTrendSamples), ex); }
			return false;
		}

		/// <summary>
		/// Works like the overload above but addresses the target by the item handle from
		/// GetItemHandle, with no archive or trend lookup.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public bool StoreTrendSamples(string strItem, object[] XValues, object[] YValues)
		{
			if (XValues == null || YValues == null
				|| XValues.Length != YValues.Length)
			{
				return false;
			}

			if (m_FastTrendChannel == null)
				return false;

			try
			{
				var times = new DateTime[XValues.Length];
				for (var i = 0; i < XValues.Length; ++i)
					times[i] = Convert.ToDateTime(XValues[i]);
				var pTimes = ComHelper<DateTime>.ArrayToPtr(times);
				var pValues = ComHelper<object>.ArrayToPtr(YValues);
				var ret = m_FastTrendChannel.RecordItemValues((int)GetItemHandle(strItem), XValues.Length, pTimes, pValues) == 0;
				ComHelper<object>.FreeArray(pValues, YValues.Length);
				ComHelper<DateTime>.FreeArray(pTimes, XValues.Length);
				return ret;
			}
			catch (Exception ex) { CheckServer(nameof(StoreTrendSamples), ex); }
			return false;
		}

		/// <summary>
		/// Starts a historical read whose results come back through OnRequestedTrendData, and
		/// returns the ticket that identifies them, or 0 when the call fails. Unlike the other
		/// methods it takes ids directly and throws for a null trendIds or a missing trend data
		/// interface.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public int GetAsyncTrendData(int archiveId, int[] trendIds, string strFile,
			object xFrom, object xTo, int nMaxSamples)
		{
			Guard.ThrowIfArgumentNull(nameof(trendIds), trendIds);

			if (m_TrendData == null)
				throw new NotSupportedException("Historical trenddata ist not supported by this project");

			try
			{
				int nResults = 0;
				var ppTrends = ComHelper<int>.ArrayToPtr(trendIds);
				IntPtr ppResults;
				var lTicket = s_trendTickets.GetNext();

				// Work around for old client implementations
				if (xFrom is DateTime && Convert.ToDateTime(xFrom) == DateTime.MinValue)
					xFrom = null;
				if (xTo is DateTime && Convert.ToDateTime(xTo) == DateTime.MinValue)
					xTo = null;

				// The archive id carries the ticket: archiveId fills bits 0 to 19 and the ticket
				// is shifted to bit 20 and above. E.g. ticket 3 and archive 5 give 3 << 20 | 5 =
				// 3145733. Apart from this packing, the 1 before nResults is the only argument
				// that differs from GetSyncTrendData, which passes 0 and reads ppResults at once.
				if (m_TrendData.GetTrendData((uint)m_TrendCookie, lTicket << 20 | archiveId,
						strFile, trendIds.Length, ppTrends,
						xFrom, xTo, nMaxSamples, out ppResults, 1, out nResults) != 0)
				{
					// The id array is freed on the failure path here and on the success path
					// below.
					ComHelper<int>.FreeArray(ppTrends, trendIds.Length);
					return 0;
				}
				ComHelper<int>.FreeArray(ppTrends, trendIds.Length);
				return lTicket;
			}
			catch (Exception ex) { CheckServer(nameof(GetAsyncTrendData), ex); }
			return 0;
		}

		/// <summary>
		/// Reads historical data directly: names become ids, the server fills ppResults, and
		/// ToRemTrendData converts nResults entries, naming each trend through ID2Trend.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public RemTrendData[] GetSyncTrendData(string strArchive, string[] strTrends,
			string strFile, object xFrom, object xTo, int nMaxSamples)
		{
			if (m_TrendData == null || strTrends == null)
				return null;

			try
			{
				var nArchiveID = Archive2ID(strArchive);
				if (nArchiveID == 0) // unknown archive
					return null;
				int nResults = 0;
				var nTrends = strTrends.Length;
				var ppTrends = ComHelper<int>.ArrayToPtr(Trends2IDs(nArchiveID, strTrends));

				// Work around for old client implementations
				if (xFrom is DateTime && Convert.ToDateTime(xFrom) == DateTime.MinValue)
					xFrom = null;
				if (xTo is DateTime && Convert.ToDateTime(xTo) == DateTime.MinValue)
					xTo = null;

				IntPtr ppResults;
				if (m_TrendData.GetTrendData((uint)m_TrendCookie, nArchiveID,
						strFile, nTrends, ppTrends,
						xFrom, xTo, nMaxSamples, out ppResults, 0, out nResults) != 0)
				{
					ComHelper<int>.FreeArray(ppTrends, nTrends);
					return null;
				}
				ComHelper<int>.FreeArray(ppTrends, nTrends);
				// A result count of zero or less gives null rather than an empty array.
				if (nResults <= 0)
					return null;

				return ppResults.ToRemTrendData(nResults, tid => ID2Trend(nArchiveID, tid));
			}
			catch (Exception ex) { CheckServer(nameof(GetSyncTrendData), ex); }
			return null;
		}

		/// <summary>
		/// Callback for newly recorded trend data; it does nothing while disconnected or when no
		/// handler is set. The data at pData is converted here, inside the callback, and the queued
		/// action only captures the finished object.
		/// </summary>
		public void OnNewTrendData(int lArchiveID, int lData, IntPtr pData)
		{
			if (m_bIsConnected == false || TrendDataRecordedAction == null)
				return;

			try
			{
				var remItem = new RemTrendDataChanges
				{
					Archive = ID2Archive(lArchiveID),
					Data = pData.ToRemTrendData(lData, tid => ID2Trend(lArchiveID, tid))
				};

				// The handler call is left to the event queue. Conversion errors above are logged
				// through SystemLog, not CheckServer.
				EnqueueEventAction(nameof(OnNewTrendData), _ =>
				{
					TrendDataRecordedAction(remItem);
				});
			}
			catch (Exception ex)
			{
				SystemLog(nameof(OnNewTrendData), ex);
			}
		}

		public event EventHandler<RemHistoricalTrendDataEventArgs> HistoricalTrendDataEvent;
		/// <summary>
		/// Callback carrying the data requested by GetAsyncTrendData. lArchiveID holds both the
		/// archive id and the ticket: e.g. 3145733 &amp; 0xfffff gives archive 5 and (3145733
		/// &gt;&gt; 20) &amp; 0x0FFF gives ticket 3, so only 12 ticket bits come back.
		/// </summary>
		public void OnRequestedTrendData(int lArchiveID, string bstrFilename,
			object vFromStamp, object vToStamp, int lData, IntPtr pData)
		{
			if (m_bIsConnected == false || HistoricalTrendDataEvent == null)
				return;

			try
			{
				var evargs = new RemHistoricalTrendDataEventArgs()
				{
					Archive = ID2Archive(lArchiveID & 0xfffff),
					File = bstrFilename,
					From = vFromStamp,
					To = vToStamp,
					Ticket = (lArchiveID >> 20) & 0x0FFF,
					Data = pData.ToRemTrendData(lData, tid => ID2Trend(lArchiveID, tid))
				};

				EnqueueEventAction(nameof(OnRequestedTrendData), sender =>
				{
					HistoricalTrendDataEvent(sender, evargs);
				});
			}
			catch (Exception ex)
			{
				SystemLog(nameof(OnRequestedTrendData), ex);
			}
		}

		public event EventHandler<ComTrendTickerEventArgs> TrendTickerEvent;
		/// <summary>
		/// Unlike the two callbacks above, the event arguments, including both name lookups, are
		/// built inside the queued action, and no try block surrounds the enqueue.
		/// </summary>
		public void OnTrendTicker(int lArchiveID, int lTrendID, int lEvent)
		{
			if (m_bIsConnected == false || TrendTickerEvent == null)
				return;

			EnqueueEventAction(nameof(OnTrendTicker), sender =>
			{
				TrendTickerEvent(sender, new ComTrendTickerEventArgs()
				{
					Archive = ID2Archive(lArchiveID),
					Trend = ID2Trend(lArchiveID, lTrendID),
					Event = lEvent,
				});
			});
		}

		/// <summary>
		/// Checks the cache first; on a miss it asks the browser, and returns 0 when there is no
		/// browser.
		/// </summary>
		internal int Archive2ID(string strName)
		{
			int id;
			if (Caches.Archives.TryGetId(strName, out id))
				return id;
			return (m_TrendBrowser == null) ? 0 : m_TrendBrowser.Archive2ID(strName);
		}

		/// <summary>
		/// Gets an archive's name from the cache, or else from the Name property in the browser's
		/// ArchiveInfo. Returns an empty string when there is no browser, no property list, no Name
		/// entry, or an exception.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		private string ID2Archive(int nID)
		{
			string name;
			if (Caches.Archives.TryGetName(nID, out name))
				return name;
			if (m_TrendBrowser == null)
				return "";
			var ret = "";
			try
			{
				IntPtr ppProps, ppData;
				var size = (int)m_TrendBrowser.ArchiveInfo(nID, out ppProps, out ppData);
				if (size == 0)
					return "";
				var sProps = ComHelper<string>.PtrToArrayFree(ppProps, size);
				var oData = ComHelper<object>.PtrToArrayFree(ppData, size);
				for (var i = 0; i < sProps.Length; i++)
				{
					if (sProps[i] == "Name")
					{
						ret = oData[i].ToString();
						break;
					}
				}
			}
			catch (Exception ex) { CheckServer(nameof(ID2Archive), ex); }
			return ret;
		}

		/// <summary>
		/// Maps each name to an id at the same index. For a cached archive, cached trend ids are
		/// used and misses go to the browser; for an uncached archive every name goes to the
		/// browser; without a browser, unresolved names stay 0. E.g. names {"A","B"}, with only A
		/// cached as 7 and no browser, give {7, 0}.
		/// </summary>
		internal int[] Trends2IDs(int nArchiveID, string[] strNames)
		{
			var ids = new int[strNames.Length];
			Archive archData;
			if (Caches.Archives.TryGetValue(nArchiveID, out archData))
			{
				for (var i = 0; i < strNames.Length; ++i)
				{
					int trendId;
					if (archData.TrendCache.TryGetId(strNames[i], out trendId))
						ids[i] = trendId;
					else if (m_TrendBrowser != null)
						ids[i] = m_TrendBrowser.Trend2ID(archData.nID, strNames[i]);
					else
						ids[i] = 0;
				}
			}
			else if (m_TrendBrowser != null)
			{
				for (var i = 0; i < strNames.Length; ++i)
					ids[i] = m_TrendBrowser.Trend2ID(nArchiveID, strNames[i]);
			}
			else
			{
				for (var i = 0; i < strNames.Length; ++i)
					ids[i] = 0;
			}

			return ids;
		}

		/// <summary>
		/// Gets a trend's name the same way ID2Archive gets an archive's, but through TrendInfo.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		private string ID2Trend(int nArchiveID, int nTrendID)
		{
			// Masking to the low 20 bits lets callers pass an archive id with a ticket packed into
			// the upper bits, as OnRequestedTrendData does.
			nArchiveID &= 0xfffff;
			Archive archData;
			string name;
			if (Caches.Archives.TryGetValue(nArchiveID, out archData)
				&& archData.TrendCache.TryGetName(nTrendID, out name))
			{
				return name;
			}
			if (m_TrendBrowser == null)
				return "";
			var ret = "";
			try
			{
				IntPtr ppProps, ppData;
				var size = (int)m_TrendBrowser.TrendInfo(nArchiveID, nTrendID, out ppProps, out ppData);
				if (size == 0)
					return "";
				var sProps = ComHelper<string>.PtrToArrayFree(ppProps, size);
				var oData = ComHelper<object>.PtrToArrayFree(ppData, size);
				for (var i = 0; i < sProps.Length; i++)
				{
					if (sProps[i] == "Name")
					{
						ret = oData[i].ToString();
						break;
					}
				}
			}
			catch (Exception ex) { CheckServer(nameof(ID2Trend), ex); }
			return ret;
		}

		/// <summary>
		/// Both enqueue helpers put work on the same eventQueue; this one takes a synchronous
		/// action, and EnqueueAlarmEventAction one that returns a Task.
		/// </summary>
		private void EnqueueEventAction(string source, Action<object> eventAction)
		{
			eventQueue.Enqueue(source, eventAction);
		}

		private void EnqueueAlarmEventAction(string source, Func<object, Task> asyncEventAction)
		{
			eventQueue.Enqueue(source, asyncEventAction);
		}

		/// <summary>
		/// Central error handler for the public calls, with PingServer deciding the outcome. null
		/// (not running, or no control interface) writes a critical trace line; true only logs the
		/// communication error; false logs it and raises ServerTerminated.
		/// </summary>
		private void CheckServer(string strSource, Exception ex)
		{
			var serverAlive = PingServer();
			if (serverAlive == null)
			{
				var exInfo = ex != null ? $"Exception: {ex}" : string.Empty;
				Runtime.ServerAdapter.TraceSource.WriteLine(Diagnostics.DebugTraceLevel.Critical,
					Runtime.Internals.RuntimeAdapterTraceGroups.SystemStartup,
					"Ping server called before running. " + exInfo);
			}
			else
			{
				SystemLog(strSource + " - Communication error with the server - ", ex);
				if (serverAlive == false)
					OnServerTerminated();
			}
		}

		/// <summary>
		/// Probes the server with GetRunMode and ignores the values it returns; any exception from
		/// the call counts as a dead server. Returns null before the server runs or when m_Control
		/// is missing.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		internal bool? PingServer()
		{
			if (!m_bIsRunning || m_Control == null)
				return null;
			try
			{
				int nRunMode, nError;
				m_Control.GetRunMode(out nRunMode, out nError);
			}
			catch (Exception ex)
			{
				SystemLog("Server shuts down unexpectedly, communication is interrupted", ex);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads and writes of the delegate are serialized under clientInfoLock.
		/// </summary>
		public Action<Guid, Action<Communicator>> SendCallbackToOthersAction
		{
			get
			{
				lock (clientInfoLock)
				{
					return sendCallbacksAction;
				}
			}
			set
			{
				lock (clientInfoLock)
				{
					sendCallbacksAction = value;
				}
			}
		}

		/// <summary>
		/// Raised from CheckServer when a ping fails; the null-conditional call skips it when no
		/// handler is attached.
		/// </summary>
		public event EventHandler<EventArgs> ServerTerminated;
		private void OnServerTerminated()
		{
			// forward the info, that the underlying runtime has stopped
			ServerTerminated?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Subscribes sink to the outgoing COM interface IFType of source. The connection point is
		/// found by the interface GUID, and Advise returns the cookie that a later Unadvise needs.
		/// Any failure, such as source not being a connection point container or having no point
		/// for that GUID, is swallowed and gives -1.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		private int ConnectEvent(object sink, object source, Type IFType)
		{
			var dwCookie = -1;
			try
			{
				var pConnectionPointContainer = (IConnectionPointContainer)source;
				var guid = IFType.GUID;
				IConnectionPoint pCP = null;
				pConnectionPointContainer.FindConnectionPoint(ref guid, out pCP);

				pCP.Advise(sink, out dwCookie);
			}
			catch
			{
			}

			return dwCookie;
		}
	}
}

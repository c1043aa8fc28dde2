/*
 * Holds the nested types and static helpers that Communicator uses to bridge its COM runtime
 * interfaces to the remote-service model. The interop structs and type constants describe
 * variables and structures in native memory layout, and GetVariableInfo turns a native
 * VARIABLE_INFO into a RemVariableInfo. Alarm groups, alarm classes, archives and log categories
 * keep per-item caches keyed by id and name. Static TicketGenerator instances hand out cyclic
 * request numbers shared by every Communicator instance. DisconnectEvent unregisters an event sink
 * from a COM connection point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Server.Interop;

namespace RaldeRen.Server;

public partial class Communicator : IDisposable, IVWEMEvents, IVWEvents, IVWItemControlEvents, IVWItemLockEvents, IAlarmFromServer3, IHistoricalAlarmEvents3, IVWLogEvents, IVWUserEvents, IVWRecipeEvents2, ITrendEvents
{
#region Variable Info Structs
#pragma warning disable 649

   /// <summary>
   /// The field order, the Pack value and each SizeConst fix the unmanaged layout. Because CharSet
   /// is Unicode, every ByValTStr field is an inline UTF-16 buffer of SizeConst characters, so
   /// changing any of them shifts every later field.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
   public struct VAR_INFO
   {
      public short nOCType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
      public string wszName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string wszDesc;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string wszAdr;
      public short nBit;
      public double dftScal;
      public double dftOffset;
   }

   /// <summary>
   /// This struct has the same leading name, description and address buffers as VAR_INFO but ends
   /// with two short counts instead of bit, scale and offset fields.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
   public struct STRUCT_INFO
   {
      public short nOCType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
      public string wszName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string wszDesc;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string wszAdr;
      public short nDrvType;
      public short nVarCount;
   }

   /// <summary>
   /// Several names share one value: OC_BIT and OC_DIGI are both 305, OC_UCHAR and OC_BYTE are both
   /// 370, and WORD, DWORD and REAL alias UINT, ULONG and FLOAT. Because of this, only one name of
   /// each pair can appear as a case label in the same switch.
   /// </summary>
   private static class OCTYPE
   {
      public const int SIZE = 16;        // Größe in Byte

      public const int OC_EMPTY = 0;

      public const int OC_BIT = 305;

      public const int OC_DIGI = 305;

      public const int OC_CHAR = 306;

      public const int OC_UCHAR = 370;

      public const int OC_BYTE = 370;

      public const int OC_INT = 307;

      public const int OC_UINT = 371;

      public const int OC_WORD = OC_UINT;

      public const int OC_BCD = 356;

      public const int OC_LBCD = 357;

      public const int OC_LONG = 310;

      public const int OC_ULONG = 374;

      public const int OC_DWORD = OC_ULONG;

      public const int OC_LLONG = 311;

      public const int OC_ULLONG = 375;

      public const int OC_FLOAT = 295;

      public const int OC_REAL = OC_FLOAT;

      public const int OC_DOUBLE = 296;

      public const int OC_DATE = 297;

      public const int OC_TEXT = 265;

      public const int OC_WTEXT = 266;

      public const int OC_BITSET = 10;

      public const int OC_STRUCT = 11;

      public const int OC_VARIANT = 12;

      public const int OC_BLOB = 32781;

      public const int OC_SMAIN = 513;
   }

   public class VariableInfo
   {
      public string Name { get; set; }
      public string Address { get; set; }
      public string Description { get; set; }

      public TypeCode DataType { get; set; }

      public int BitOffset { get; set; }
   }

   public class StructureInfo
   {
      public string Name { get; set; }
      public string Description { get; set; }
      public int Id { get; set; }
      public VariableInfo[] Members { get; set; }
   }
#pragma warning restore 649
#endregion

   /// <summary>
   /// The value is computed once, when the type is initialized, and stays fixed for the life of the
   /// process. GetVariableInfo reads it to decide whether to copy the initial value.
   /// </summary>
   internal static bool IgnoreInitialCacheValue { get; } = GetIgnoreInitialCacheValue();

   /// <summary>
   /// This lock is static, so one lock object is shared by all Communicator instances.
   /// </summary>
   private static object startLock = new();

   /// <summary>
   /// A handle of 0 means the runtime did not resolve the variable. Otherwise every native field is
   /// copied or converted, and the initial value is attached only under the condition checked at
   /// the end.
   /// </summary>
   private RemVariableInfo GetVariableInfo(VARIABLE_INFO vi)
   {
      if (vi.uiVariableHandle == 0)
      {
         // The variable could not be retrieved from the runtime. Return a dummy variable.
         return new RemVariableInfo()
         {
            VariableFullName = vi.bstrVariableFullName
         };
      }

      var text = vi.bstrLocalizableText;

      // A leading '@' is swapped for '$' before the text id is split, so "@12" becomes "$12".
      // Empty or null text is passed through unchanged.
      if (!string.IsNullOrEmpty(text) && text[0] == '@')
      {
         text = "$" + text.Substring(1);
      }

      // The callback makes at most one parameter, named ParentObject, from the first stored value.
      // If there are no stored values it returns null, and no parameter is attached.
      var localizableText = StoredTextData.SplitParametersFromTextId(
         text,
         (textID, storedValues) => (storedValues?.FirstOrDefault() is { } storedValue) ?
            new RemParameterValue[]
            {
               new RemLocalizableTextParameterValue()
               {
                  Parameter = new RemLocalizableTextParameter()
                  {
                     Name = "ParentObject",
                     LocalizableText = storedValue.Text.ToLocalizableTextKey()
                  }
               }
            }
            : default);

      // When SplitParametersFromTextId returns null, the result gets an empty text key and an
      // empty parameter array rather than null. A unit class whose nID is 0 becomes null. The
      // (int[]) casts throw if the variant holds a different array type.
      var result = new RemVariableInfo()
      {
         Comment = vi.bstrComment,
         DataType = VarEnum2Type((VarEnum)vi.wDataType),
         IsClientInternal = vi.bIsClientInternal,
         StringLength = vi.nStringLength,
         FieldSizes = (int[])vi.vFieldSizes,
         FieldOffsets = (int[])vi.vFieldOffsets,
         DisplayUnitClass = vi.DisplayUnitClass.nID == 0 ? null : new RemUnitClass()
         {
            Name = vi.DisplayUnitClass.bstrName,
            ID = vi.DisplayUnitClass.nID,
            VariableName = vi.DisplayUnitClass.bstrVariableName,
            Type = (RemUnitClassSwitchType)vi.DisplayUnitClass.nUnitType,
         },
         VariableHandle = vi.uiVariableHandle,
         VariableFullName = vi.bstrVariableFullName,
         VariableAddress = vi.bstrVariableAddress,
         LocalizableText = localizableText != null ? localizableText.FullTextKey : string.Empty,
         AttachedParameterValues = localizableText?.ParameterValues.ToArray() ?? Array.Empty<RemParameterValue>(),
         Maximum = new RemDynamicValue()
         {
            VariableName = vi.Maximum.bstrVariableName,
            Value = vi.Maximum.vValue
         },
         Minimum = new RemDynamicValue()
         {
            VariableName = vi.Minimum.bstrVariableName,
            Value = vi.Minimum.vValue
         },
         DefaultValue = vi.vDefaultValue,
         AccessRight = (RemAccessRight)vi.wAccessRight,
         ProcessUnitClass = vi.ProcessUnitClass.nID == 0 ? null : new RemUnitClass()
         {
            Name = vi.ProcessUnitClass.bstrName,
            ID = vi.ProcessUnitClass.nID,
            VariableName = vi.ProcessUnitClass.bstrVariableName,
            Type = (RemUnitClassSwitchType)vi.ProcessUnitClass.nUnitType,
         },
         IsArray = vi.bIsArray
      };

      // The initial value is skipped only when IgnoreInitialCacheValue is set and the variable is
      // neither client-internal nor an array. Client-internal variables keep their own quality;
      // all other variables get the fixed quality 64.
      if (!IgnoreInitialCacheValue || result.IsClientInternal || vi.bIsArray)
      {
         result.InitialValue = new RemVariableValue()
         {
            Value = vi.InitalValue.vValue,
            Quality = vi.bIsClientInternal ? vi.InitalValue.wQuality : (ushort)64,
            Timestamp = vi.InitalValue.dTimeStamp,
            ErrorCode = RemVariableValueErrorCode.Succeeded,
            VariableHandle = vi.uiVariableHandle
         };
      }

      return result;
   }

#region alarms
   /// <summary>
   /// Both generators are static, so alarm and log tickets run from 1 to 100000 across all
   /// instances and then wrap.
   /// </summary>
   private static readonly TicketGenerator s_alarmTickets = new(1, 100000);

   private static readonly TicketGenerator s_logTickets = new(1, 100000);

   public class AdditionalDataEventArgs<TRem, TAdd> : EventArgs
      where TRem : EventArgs
   {
      public TRem RemEventArgs { get; set; }
      public TAdd AdditionalData { get; set; }
   }
#endregion

#region historical alarms
   internal class Archive
   {
      internal int nID;
      internal string strName;

      public NameIdCache<int> TrendCache => this.trendCache;

      private readonly NameIdCache<int> trendCache = new();
   }
#endregion

#region alarm events

   /// <summary>
   /// Subgroups are stored in Groups, indexed by Id and found by RemGroup.Name, while Parent links
   /// upward.
   /// </summary>
   internal class AlarmGroup
   {
      public uint Id { get; private set; }
      public RemAlarmGroup RemGroup { get; private set; }
      public NameIdCache<uint> Alarms { get; private set; }

      public AlarmGroup Parent { get; }

      /// <summary>
      /// The name is built recursively from the root down. For a group "B" under a parent "A",
      /// FullName is "A.B".
      /// </summary>
      public string FullName => this.Parent != null ? this.Parent.FullName + "." + this.RemGroup.Name : this.RemGroup.Name;

      public DataCache<AlarmGroup, uint> Groups = new()
      {
         GetIndexFunc = ag => ag.Id,
         GetNameFunc = ag => ag.RemGroup.Name
      };

      internal AlarmGroup(AlarmGroup parent, GROUP_TRANSFER group)
      {
         this.Id = (uint)group.lID;
         this.Parent = parent;
         this.RemGroup = new()
         {
            Name = group.bstrName,
            Icon = BytesFromIStream(group.pIcon),
            TextID = group.lGroupName != 0 ? "@$" + group.lGroupName.ToString() : ""
         };
         this.Alarms = new NameIdCache<uint>();
      }

      /// <summary>
      /// Subgroups are converted recursively the first time this runs after the Groups cache has
      /// been created. Once RemGroup.Groups is set, later calls return it as it is.
      /// </summary>
      internal RemAlarmGroup GetRemGroup()
      {
         var g = this.Groups;
         if (this.RemGroup.Groups == null && g.Created)
         {
            this.RemGroup.Groups = g.Select(sub => sub.GetRemGroup()).ToArray();
         }

         return this.RemGroup;
      }
   }

   internal class AlarmClass
   {
      public int Id { get; private set; }
      public RemAlarmClass RemClass { get; private set; }

      internal AlarmClass(RemAlarmClass remClass, int id)
      {
         this.Id = id;
         this.RemClass = remClass;
      }
   }

   internal class ExtAlarmParamTypeInfo
   {
      internal RemExtAlarmParamType Type { get; set; }
      internal string Name { get; set; }
      internal string Description { get; set; }
      internal int Parameter { get; set; }
      internal int Id { get; set; }
   }

   /// <summary>
   /// RunContinuationsAsynchronously keeps awaiting code from running inline on the thread that
   /// completes the request, such as an event callback thread.
   /// </summary>
   private class AsyncRequestInfo<T>
   {
      public AsyncRequestInfo(int lcid)
      {
         this.Lcid = lcid;
         this.Completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
      }

      public int Lcid { get; }

      public TaskCompletionSource<T> Completion { get; }
   }

#endregion

#region event logging
   internal class LogEventDataCache : DataCacheWithEvents<LogEvent, int>
   {
      public string CategoryName { get; set; }
   }

   /// <summary>
   /// The three constructors chain into one. A text id becomes an "@$"-prefixed key, or an empty
   /// string when it is 0, and that key becomes a category definition. The Events cache is keyed by
   /// event Id and event name and is tagged with the category's full name.
   /// </summary>
   internal class LogCategory
   {
      internal LogCategory(int id, RemLoggingCategoryDefinition loggingCategory)
      {
         this.Id = id;
         this.LoggingCategory = loggingCategory;
         this.Events = new LogEventDataCache()
         {
            GetIndexFunc = lc => lc.Id,
            GetNameFunc = lc => lc.Event.Name,
            CategoryName = loggingCategory.FullName
         };
      }

      internal LogCategory(int id, string name, string localizableName)
         : this(id, new RemLoggingCategoryDefinition() { FullName = name, LocalizableName = localizableName })
      {
      }

      internal LogCategory(int id, string name, int textId)
         : this(id, name, textId != 0 ? "@$" + textId.ToString() : string.Empty)
      {
      }

      internal int Id { get; private set; }

      public RemLoggingCategoryDefinition LoggingCategory { get; private set; }

      /// <summary>
      /// Each call builds a new object from the stored definition, with Categories and
      /// StorageHandlerNames left null.
      /// </summary>
      public RemLoggingCategory GetRemLoggingCategory() => new()
      {
         Name = LoggingCategory.FullName,
         AttachedParameters = LoggingCategory.AttachedParameters,
         Categories = null,
         Enabled = LoggingCategory.Enabled,
         LocalizableName = LoggingCategory.LocalizableName,
         StorageHandlerNames = null
      };

      public DataCacheWithEvents<LogEvent, int> Events { get; private set; }
   }

   internal class LogEvent
   {
      internal LogEvent(int id, RemLoggingEvent loggingEvent)
      {
         Id = id;
         Event = loggingEvent;
      }

      public LogEvent(int id, string name, string localizableName)
         : this(id, new RemLoggingEvent() { Name = name, LocalizableName = localizableName })
      {
      }

      /// <summary>
      /// A textId of 7 gives the localizable name "@$7", and 0 gives an empty string.
      /// </summary>
      internal LogEvent(int id, string name, int textId)
         : this(id, name, textId != 0 ? "@$" + textId.ToString() : string.Empty)
      {
      }

      public int Id { get; set; }
      public RemLoggingEvent Event { get; set; }
   }
#endregion

#region trends
   /// <summary>
   /// The generator hands out numbers from Min to Max inclusive and then starts again at Min.
   /// </summary>
   private class TicketGenerator
   {
      private int current;

      public int Min { get; }

      public int Max { get; }

      private readonly object thisLock = new();

      /// <summary>
      /// The constructor rejects a range whose difference is 1 or less, so (1, 2) throws.
      /// </summary>
      public TicketGenerator(int min = 0, int max = 100000)
      {
         if (max - min <= 1)
         {
            throw new ArgumentOutOfRangeException("The difference between max and min should be greater than 1.");
         }

         this.Min = min;
         this.Max = max;
         this.current = min;
      }

      /// <summary>
      /// The method returns the current value and then advances it under the lock, so concurrent
      /// callers each get the next value in turn. With (1, 4000) the sequence is 1, 2, …, 4000, 1,
      /// 2, ….
      /// </summary>
      public int GetNext()
      {
         lock (this.thisLock)
         {
            int result = this.current;
            if (this.current < this.Max)
            {
               this.current++;
            }
            else
            {
               this.current = this.Min;
            }

            return result;
         }
      }
   }

   private static readonly TicketGenerator s_trendTickets = new(1, 4000);
#endregion

#region recipes
   /// <summary>
   /// Each recipe operation has its own generator, so their ticket numbers count independently,
   /// each from 1 to 4000.
   /// </summary>
   private static TicketGenerator s_setRecipeTickets = new(1, 4000);
   private static readonly TicketGenerator s_getRecipeTickets = new(1, 4000);
   private static readonly TicketGenerator s_loadRecipeTicket = new(1, 4000);
   private static readonly TicketGenerator s_saveRecipeTickets = new(1, 4000);
   private static readonly TicketGenerator s_sendRecipeTickets = new(1, 4000);
#endregion

   /// <summary>
   /// The dictionary is static, so its entries keyed by service name are shared across all
   /// Communicator instances.
   /// </summary>
   private static Dictionary<string, MarshalByRefObject> g_Services = [];

   private class FormID
   {
      internal int nFormID;
      internal int nRefCount;
   }

   private static AsyncOperation m_asyncOperation = null;

   /// <summary>
   /// A negative cookie is treated as "not connected" and does nothing. Any exception, including a
   /// failed cast when the source does not implement IConnectionPointContainer, is swallowed, so
   /// this method never throws to its caller. Where the runtime honors the attribute,
   /// corrupted-state exceptions also reach the empty catch.
   /// </summary>
   [HandleProcessCorruptedStateExceptions]
   private void DisconnectEvent(int cookie, object source, Type IFType)
   {
      if (cookie < 0)
      {
         return;
      }

      try
      {
         IConnectionPointContainer icpc = (IConnectionPointContainer)source;
         // The connection point is looked up by the GUID of the event interface type, so IFType
         // must be the same interface that was used when the sink was advised.
         Guid iid = IFType.GUID;
         IConnectionPoint icp;

         icpc.FindConnectionPoint(ref iid, out icp);

         icp.Unadvise(cookie);
      }
      catch
      {
      }
   }
}

/*
 * Gives the editors one shared, fixed catalogue of table column names, reached as
 * PDBNamesHelper.Instance, then a system, then an element table, then a column, for example
 * Instance.TrendSystem.Trend.Hysteresis. Each leaf is a ColumnName whose Name, ClipboardName and
 * ToString all return the same literal, and in every class here that literal is spelled exactly
 * like the property that holds it. All objects are built by property initializers when the single
 * instance is created, so nothing is looked up or computed later and no state changes afterwards.
 * Callers need no set-up call before reading a name.
 */
namespace MelveLor.PDB
{
   /// <summary>
   /// The column names of the systems' editor tables, by system and element, with the name each
   /// column has on the clipboard (the column name itself).
   /// </summary>
   public sealed class PDBNamesHelper
   {
      /// <summary>
      /// Set by the static field initializer no later than the first read of Instance, so the
      /// getter never returns null and needs no lock; the runtime runs a type's initialization once
      /// even when several threads reach the class together.
      /// </summary>
      private static readonly PDBNamesHelper _instance = new PDBNamesHelper();

      /// <summary>
      /// Private, so _instance stays the only object of this class, and every caller walks the same
      /// tree of ColumnName objects.
      /// </summary>
      private PDBNamesHelper()
      {
      }

      /// <summary>
      /// Returns the same object on each call, so a path such as Instance.AlarmSystem.Alarm.VarAck
      /// yields the same ColumnName reference every time it is read.
      /// </summary>
      public static PDBNamesHelper Instance
      {
         get { return _instance; }
      }

      /// <summary>
      /// One column: its name in the table and on the clipboard.
      /// </summary>
      public sealed class ColumnName
      {
         /// <summary>
         /// Internal, so code outside this assembly can read names but not create new ColumnName
         /// objects; the catalogue stays the one built in this class. The name is not checked;
         /// every call here passes a non-empty literal.
         /// </summary>
         internal ColumnName(string name)
         {
            Name = name;
         }

         /// <summary>
         /// Only the constructor assigns it, through the private setter, so a column's name never
         /// changes once created.
         /// </summary>
         public string Name { get; private set; }

         /// <summary>
         /// Returns Name unchanged, so a table column and its clipboard field carry the same text;
         /// for Alarm.VarAck both are "VarAck". Code that reads pasted data can therefore match a
         /// clipboard field to a table column by plain string equality.
         /// </summary>
         public string ClipboardName
         {
            get { return Name; }
         }

         /// <summary>
         /// Lets a ColumnName stand where text is expected, such as concatenation or formatting,
         /// and gives the column name. Equals is not overridden, so two objects with equal text,
         /// such as Alarm.Name and AlarmClass.Name, are not equal as objects; compare their Name
         /// strings.
         /// </summary>
         public override string ToString()
         {
            return Name;
         }
      }

      /// <summary>
      /// Each system property is getter-only with an initializer, so its object and every
      /// ColumnName below it are created once, together with the single PDBNamesHelper instance.
      /// </summary>
      public AlarmSystemNames AlarmSystem { get; } = new AlarmSystemNames();

      public DataAccessSystemNames DataAccessSystem { get; } = new DataAccessSystemNames();

      public LoggingSystemNames LoggingSystem { get; } = new LoggingSystemNames();

      public RecipeSystemNames RecipeSystem { get; } = new RecipeSystemNames();

      public TrendSystemNames TrendSystem { get; } = new TrendSystemNames();

      public UserSystemNames UserSystem { get; } = new UserSystemNames();

      /// <summary>
      /// Column names of the alarm system's editors, one property per element table. Its GroupNames
      /// and ConfigurationNames are nested types of their own, distinct from the classes of the
      /// same simple name under the data access, logging and user systems, so a reference must be
      /// qualified by the outer class.
      /// </summary>
      public sealed class AlarmSystemNames
      {
         public AlarmNames Alarm { get; } = new AlarmNames();
         public AlarmClassNames AlarmClass { get; } = new AlarmClassNames();
         public AlarmTypeNames AlarmType { get; } = new AlarmTypeNames();
         public AlarmTypeValueNames AlarmTypeValue { get; } = new AlarmTypeValueNames();
         public ConfigurationNames Configuration { get; } = new ConfigurationNames();
         public GroupNames Group { get; } = new GroupNames();

         /// <summary>
         /// Columns of an alarm. AlarmTypeValueNames lists the same columns apart from VarEvent,
         /// but each class holds its own ColumnName objects.
         /// </summary>
         public sealed class AlarmNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName Parameter1 { get; } = new ColumnName("Parameter1");
            public ColumnName VarAck { get; } = new ColumnName("VarAck");
            public ColumnName VarEvent { get; } = new ColumnName("VarEvent");
            public ColumnName VarState { get; } = new ColumnName("VarState");
         }

         /// <summary>
         /// Columns of an alarm class: an icon column and a status text column per alarm state,
         /// plus Name and Comment. The state names keep the capital A of InActive in both property
         /// and text, so string lookups must use that exact spelling.
         /// </summary>
         public sealed class AlarmClassNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName IconActive { get; } = new ColumnName("IconActive");
            public ColumnName IconActiveAcknowledge { get; } = new ColumnName("IconActiveAcknowledge");
            public ColumnName IconCleared { get; } = new ColumnName("IconCleared");
            public ColumnName IconInActive { get; } = new ColumnName("IconInActive");
            public ColumnName IconInActiveAcknowledge { get; } = new ColumnName("IconInActiveAcknowledge");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName StatusTextActive { get; } = new ColumnName("StatusTextActive");
            public ColumnName StatusTextActiveAcknowledge { get; } = new ColumnName("StatusTextActiveAcknowledge");
            public ColumnName StatusTextCleared { get; } = new ColumnName("StatusTextCleared");
            public ColumnName StatusTextInActive { get; } = new ColumnName("StatusTextInActive");
         }

         public sealed class AlarmTypeNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName DefaultValue { get; } = new ColumnName("DefaultValue");
            public ColumnName Name { get; } = new ColumnName("Name");
         }

         public sealed class AlarmTypeValueNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName Parameter1 { get; } = new ColumnName("Parameter1");
            public ColumnName VarAck { get; } = new ColumnName("VarAck");
            public ColumnName VarState { get; } = new ColumnName("VarState");
         }

         /// <summary>
         /// Columns of the alarm log file settings. Compared with
         /// LoggingSystemNames.ConfigurationNames it has FlushMaxAlarms where that class has
         /// FlushMaxEntries, and it adds five SaveAlarmState columns, one per alarm state; the
         /// columns both classes list carry equal text.
         /// </summary>
         public sealed class ConfigurationNames
         {
            public ColumnName FileChangeEvent { get; } = new ColumnName("FileChangeEvent");
            public ColumnName FileChangeTimeout { get; } = new ColumnName("FileChangeTimeout");
            public ColumnName FileName { get; } = new ColumnName("FileName");
            public ColumnName FilePath { get; } = new ColumnName("FilePath");
            public ColumnName FlushMaxAlarms { get; } = new ColumnName("FlushMaxAlarms");
            public ColumnName FlushTime { get; } = new ColumnName("FlushTime");
            public ColumnName MaxFilesCount { get; } = new ColumnName("MaxFilesCount");
            public ColumnName MaxFilesSize { get; } = new ColumnName("MaxFilesSize");
            public ColumnName MaximumEntriesPerFile { get; } = new ColumnName("MaximumEntriesPerFile");
            public ColumnName SaveAlarmStateActive { get; } = new ColumnName("SaveAlarmStateActive");
            public ColumnName SaveAlarmStateActiveAcknowledged { get; } = new ColumnName("SaveAlarmStateActiveAcknowledged");
            public ColumnName SaveAlarmStateCleared { get; } = new ColumnName("SaveAlarmStateCleared");
            public ColumnName SaveAlarmStateInactive { get; } = new ColumnName("SaveAlarmStateInactive");
            public ColumnName SaveAlarmStateInactiveAcknowledged { get; } = new ColumnName("SaveAlarmStateInactiveAcknowledged");
            public ColumnName TriggerVariable { get; } = new ColumnName("TriggerVariable");
         }

         /// <summary>
         /// Columns of an alarm group. The Var columns here (VarAck, VarDisabled, VarPriority,
         /// VarState) differ from the Group classes of the other systems, which list only Comment,
         /// Name and, for data access, ControlObject.
         /// </summary>
         public sealed class GroupNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Icon { get; } = new ColumnName("Icon");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName VarAck { get; } = new ColumnName("VarAck");
            public ColumnName VarDisabled { get; } = new ColumnName("VarDisabled");
            public ColumnName VarPriority { get; } = new ColumnName("VarPriority");
            public ColumnName VarState { get; } = new ColumnName("VarState");
         }
      }

      /// <summary>
      /// Column names of the data access system's editors, one property per element table, twelve
      /// in all.
      /// </summary>
      public sealed class DataAccessSystemNames
      {
         public AdaptorNames Adaptor { get; } = new AdaptorNames();
         public AdaptorElementNames AdaptorElement { get; } = new AdaptorElementNames();
         public ChannelNames Channel { get; } = new ChannelNames();
         public GroupNames Group { get; } = new GroupNames();
         public MultiplexerNames Multiplexer { get; } = new MultiplexerNames();
         public MultiplexerElementNames MultiplexerElement { get; } = new MultiplexerElementNames();
         public StructMembersNames StructMembers { get; } = new StructMembersNames();
         public StructureNames Structure { get; } = new StructureNames();
         public UnitNames Unit { get; } = new UnitNames();
         public UnitClassLDNames UnitClassLD { get; } = new UnitClassLDNames();
         public UnitClassVDNames UnitClassVD { get; } = new UnitClassVDNames();
         public VariableNames Variable { get; } = new VariableNames();

         public sealed class AdaptorNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
         }

         public sealed class AdaptorElementNames
         {
            public ColumnName DefaultItem { get; } = new ColumnName("DefaultItem");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName StateItem { get; } = new ColumnName("StateItem");
         }

         public sealed class ChannelNames
         {
            public ColumnName BrowserStructurePrefix { get; } = new ColumnName("BrowserStructurePrefix");
            public ColumnName Comment { get; } = new ColumnName("Comment");
            /// <summary>
            /// The text is "DefaultAccesspath" with a lower-case p, unlike
            /// VariableNames.AccessPath; a lookup by string must use this exact spelling.
            /// </summary>
            public ColumnName DefaultAccesspath { get; } = new ColumnName("DefaultAccesspath");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName ServerCertificate { get; } = new ColumnName("ServerCertificate");
         }

         public sealed class GroupNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName ControlObject { get; } = new ColumnName("ControlObject");
            public ColumnName Name { get; } = new ColumnName("Name");
         }

         public sealed class MultiplexerNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName Switch { get; } = new ColumnName("Switch");
         }

         /// <summary>
         /// Lists only StateItem, the column it shares with AdaptorElementNames; the two remain
         /// separate ColumnName objects with equal text.
         /// </summary>
         public sealed class MultiplexerElementNames
         {
            public ColumnName StateItem { get; } = new ColumnName("StateItem");
         }

         /// <summary>
         /// Shares Comment, DefaultVal, MaxValItem and MinValItem with VariableNames, as separate
         /// objects with equal text; only this class of the two has a Name column.
         /// </summary>
         public sealed class StructMembersNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName DefaultVal { get; } = new ColumnName("DefaultVal");
            public ColumnName MaxValItem { get; } = new ColumnName("MaxValItem");
            public ColumnName MinValItem { get; } = new ColumnName("MinValItem");
            public ColumnName Name { get; } = new ColumnName("Name");
         }

         public sealed class StructureNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
         }

         /// <summary>
         /// Lists only PhysicalUnitText.
         /// </summary>
         public sealed class UnitNames
         {
            public ColumnName PhysicalUnitText { get; } = new ColumnName("PhysicalUnitText");
         }

         public sealed class UnitClassLDNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
         }

         /// <summary>
         /// Same columns as UnitClassLDNames plus SwitchVariable.
         /// </summary>
         public sealed class UnitClassVDNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName SwitchVariable { get; } = new ColumnName("SwitchVariable");
         }

         /// <summary>
         /// Lists seven columns, among them Alias and AccessPath, and, unlike most element classes
         /// here, no Name.
         /// </summary>
         public sealed class VariableNames
         {
            public ColumnName AccessPath { get; } = new ColumnName("AccessPath");
            public ColumnName Alias { get; } = new ColumnName("Alias");
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName DefaultVal { get; } = new ColumnName("DefaultVal");
            public ColumnName ItemAccess { get; } = new ColumnName("ItemAccess");
            public ColumnName MaxValItem { get; } = new ColumnName("MaxValItem");
            public ColumnName MinValItem { get; } = new ColumnName("MinValItem");
         }
      }

      /// <summary>
      /// Column names of the logging system's editors: categories, file settings and events.
      /// </summary>
      public sealed class LoggingSystemNames
      {
         public CategoryNames Category { get; } = new CategoryNames();
         public ConfigurationNames Configuration { get; } = new ConfigurationNames();
         public EventNames Event { get; } = new EventNames();

         public sealed class CategoryNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
         }

         /// <summary>
         /// File settings of the logging system; every column matches one of the alarm system's
         /// ConfigurationNames except FlushMaxEntries, which is FlushMaxAlarms there, and the
         /// SaveAlarmState columns do not appear here.
         /// </summary>
         public sealed class ConfigurationNames
         {
            public ColumnName FileChangeEvent { get; } = new ColumnName("FileChangeEvent");
            public ColumnName FileChangeTimeout { get; } = new ColumnName("FileChangeTimeout");
            public ColumnName FileName { get; } = new ColumnName("FileName");
            public ColumnName FilePath { get; } = new ColumnName("FilePath");
            public ColumnName FlushMaxEntries { get; } = new ColumnName("FlushMaxEntries");
            public ColumnName FlushTime { get; } = new ColumnName("FlushTime");
            public ColumnName MaxFilesCount { get; } = new ColumnName("MaxFilesCount");
            public ColumnName MaxFilesSize { get; } = new ColumnName("MaxFilesSize");
            public ColumnName MaximumEntriesPerFile { get; } = new ColumnName("MaximumEntriesPerFile");
            public ColumnName TriggerVariable { get; } = new ColumnName("TriggerVariable");
         }

         public sealed class EventNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
         }
      }

      /// <summary>
      /// Column names of the recipe system's editors: recipes, their items and sub recipe items.
      /// </summary>
      public sealed class RecipeSystemNames
      {
         public RecipeNames Recipe { get; } = new RecipeNames();
         public RecipeItemNames RecipeItem { get; } = new RecipeItemNames();
         public SubRecipeItemNames SubRecipeItem { get; } = new SubRecipeItemNames();

         /// <summary>
         /// Holds ItemFactor and nine columns whose names begin with Var; unlike most element
         /// classes it has no Name or Comment.
         /// </summary>
         public sealed class RecipeNames
         {
            public ColumnName ItemFactor { get; } = new ColumnName("ItemFactor");
            public ColumnName VarDescription { get; } = new ColumnName("VarDescription");
            public ColumnName VarLoad { get; } = new ColumnName("VarLoad");
            public ColumnName VarRead { get; } = new ColumnName("VarRead");
            public ColumnName VarRecipeName { get; } = new ColumnName("VarRecipeName");
            public ColumnName VarRecipeNameBuffer { get; } = new ColumnName("VarRecipeNameBuffer");
            public ColumnName VarRecipeNamePLC { get; } = new ColumnName("VarRecipeNamePLC");
            public ColumnName VarSave { get; } = new ColumnName("VarSave");
            public ColumnName VarSend { get; } = new ColumnName("VarSend");
            public ColumnName VarWrite { get; } = new ColumnName("VarWrite");
         }

         public sealed class RecipeItemNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName DefaultValue { get; } = new ColumnName("DefaultValue");
            public ColumnName VarRecipe { get; } = new ColumnName("VarRecipe");
         }

         /// <summary>
         /// Lists Comment and ItemFileName but no DefaultValue, unlike RecipeItemNames.
         /// </summary>
         public sealed class SubRecipeItemNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName ItemFileName { get; } = new ColumnName("ItemFileName");
         }
      }

      /// <summary>
      /// Column names of the trend system's editors: archives and trends.
      /// </summary>
      public sealed class TrendSystemNames
      {
         public ArchiveNames Archive { get; } = new ArchiveNames();
         public TrendNames Trend { get; } = new TrendNames();

         public sealed class ArchiveNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName Reset { get; } = new ColumnName("Reset");
            public ColumnName StartStop { get; } = new ColumnName("StartStop");
            public ColumnName Trigger { get; } = new ColumnName("Trigger");
         }

         /// <summary>
         /// Columns of a trend, with the pairs Minimum and Maximum and SurrogateMin and
         /// SurrogateMax, plus ErrorValue, Hysteresis and TrendVar.
         /// </summary>
         public sealed class TrendNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName ErrorValue { get; } = new ColumnName("ErrorValue");
            public ColumnName Hysteresis { get; } = new ColumnName("Hysteresis");
            public ColumnName Maximum { get; } = new ColumnName("Maximum");
            public ColumnName Minimum { get; } = new ColumnName("Minimum");
            public ColumnName Name { get; } = new ColumnName("Name");
            public ColumnName SurrogateMax { get; } = new ColumnName("SurrogateMax");
            public ColumnName SurrogateMin { get; } = new ColumnName("SurrogateMin");
            public ColumnName TrendVar { get; } = new ColumnName("TrendVar");
         }
      }

      /// <summary>
      /// Column names of the user system's editors; both its element classes list only Comment and
      /// Name.
      /// </summary>
      public sealed class UserSystemNames
      {
         public GroupNames Group { get; } = new GroupNames();
         public RightNames Right { get; } = new RightNames();

         public sealed class GroupNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
         }

         /// <summary>
         /// Same two columns as UserSystemNames.GroupNames, held as separate ColumnName objects
         /// with equal text.
         /// </summary>
         public sealed class RightNames
         {
            public ColumnName Comment { get; } = new ColumnName("Comment");
            public ColumnName Name { get; } = new ColumnName("Name");
         }
      }

   }
}

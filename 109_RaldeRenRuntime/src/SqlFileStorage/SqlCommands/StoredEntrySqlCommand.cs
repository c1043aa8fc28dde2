/*
 * Builds SQL select commands for stored trend samples, alarm states and log entries, and maps rows
 * from a DbDataReader back into the Rem* objects those queries describe. Each Get…SelectCommand
 * method follows the same order: it assembles a fixed SELECT with joins, appends one
 * parameter-filter join per entry for the alarm and log queries, then hands the text and command
 * to SqlWhereClauseBuilder.AddWhereClauses. The Format… methods map a filter column to the table
 * alias used in these SELECT texts and convert DateTime filter values to ticks. The reader methods
 * build one object from the current row and select columns by enum positions. No state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

using RaldeRen.Runtime.Filter;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.TrendServer;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
  public static class StoredEntrySqlCommand
  {

    #region Trend

    /// <summary>
    /// Turns a DateTime compared against the trend Timestamp column into UTC ticks (100 ns units
    /// counted from DateTime's minimum). Any other column, or a Timestamp value that is not a
    /// DateTime, is returned unchanged.
    /// </summary>
    public static object FormatTrendQueryValues( TrendSampleColumns filterCol, object value )
    {
      if( filterCol == TrendSampleColumns.Timestamp && value is DateTime )
      {
        DateTime time = (DateTime) value;

        // ToUniversalTime keeps a Utc value as it is and treats both Local and Unspecified values
        // as local time. Because the conversion happens before Ticks is read, two DateTimes for
        // the same instant give the same number whatever their Kind.
        return time.ToUniversalTime().Ticks;
      }
      return value;
    }

    /// <summary>
    /// The returned names are qualified with the se and te aliases from
    /// GetHistoricalTrendDataSelectCommand, so they only work in that query. A Trend filter
    /// compares against te.Name. Any unmapped column yields an empty string.
    /// </summary>
    public static string FormatTrendQueryFieldNames( TrendSampleColumns filterCols )
    {
      switch( filterCols )
      {
        case TrendSampleColumns.State:
          return "se.State";
        case TrendSampleColumns.Timestamp:
          return "se.Timestamp";
        case TrendSampleColumns.Trend:
          return "te.Name";
      }
      return String.Empty;
    }

    /// <summary>
    /// These positions follow the column order of the trend SELECT: se.Id is 0, se.Trend_Id is 1
    /// and so on through te.SystemLocalizedText at 6. ValueTypeName has no explicit value and takes
    /// 7, which matches te.ValueTypeName as the eighth column. Reordering the SELECT list without
    /// updating this enum would make the readers pick the wrong columns.
    /// </summary>
    public enum StoredTrendSqlQueryColumns
    {
      Id = 0,
      TrendDefinitionId = 1,
      Timestamp = 2,
      Value = 3,
      State = 4,
      TrendName = 5,
      SystemLocalizedTrendText = 6,
      ValueTypeName
    }

    /// <summary>
    /// Reads the sample from the current row. The Id column and the text columns are ignored here.
    /// A NULL timestamp becomes DateTime.MinValue. The Value column holds the raw 64-bit pattern of
    /// a double, so Int64BitsToDouble reinterprets the bits instead of converting the number. For
    /// example, the stored long 4607182418800017408 reads back as 1.0.
    /// </summary>
    public static RemStoredTrendSample GetRemStoredTrendSample( this DbDataReader reader )
    {
      return new RemStoredTrendSample
      {
        TrendDefinitionId = reader.GetValue<Int32>( StoredTrendSqlQueryColumns.TrendDefinitionId ),
        Timestamp = reader.GetTimestamp( StoredTrendSqlQueryColumns.Timestamp) ?? DateTime.MinValue,
        Value = BitConverter.Int64BitsToDouble( reader.GetValue<Int64>( StoredTrendSqlQueryColumns.Value ) ),
        State = reader.GetValue<TrendServer.RemSampleStates>( StoredTrendSqlQueryColumns.State ),
      };
    }

    public static System.Data.Common.DbCommand GetHistoricalTrendDataSelectCommand( this System.Data.Common.DbConnection connection, IEnumerable<IClause> whereStatements )
    {
      // The inner join attaches each sample's trend name, text and value type to the sample row. A
      // sample whose Trend_Id has no TrendEntries row does not appear. The text ends in a space so
      // that the WHERE text appended next does not run into the alias.
      var selectString = "SELECT se.Id, " +
        "se.Trend_Id, " +
        "se.Timestamp, " +
        "se.Value, " +
        "se.State, " +
        "te.Name AS TrendName, " +
        "te.SystemLocalizedText AS SystemLocalizedTrendText, " +
        "te.ValueTypeName " +
        "FROM SampleEntries AS se " +
        "  JOIN TrendEntries AS te ON te.Id = se.Trend_Id ";

      var command = connection.CreateCommand();
      // Any WHERE text is added only after the whole FROM/JOIN part, so no joins may be appended
      // to the command after this call.
      return SqlWhereClauseBuilder.AddWhereClauses( selectString, whereStatements, command );
    }

    /// <summary>
    /// Builds the trend definition from a sample row of the same query. Its Id comes from column 1
    /// (se.Trend_Id), not from se.Id at 0. Every sample row of a trend carries the same definition
    /// values.
    /// </summary>
    public static RemStoredTrendDefinition GetRemStoredTrendDefinition( this DbDataReader reader )
    {
      return new RemStoredTrendDefinition
      {
        Id = reader.GetValue<Int32>( StoredTrendSqlQueryColumns.TrendDefinitionId ),
        Name = reader.GetValue<String>( StoredTrendSqlQueryColumns.TrendName ),
        LocalizedText = reader.GetValue<String>( StoredTrendSqlQueryColumns.SystemLocalizedTrendText ),
        ValueTypeName = reader.GetValue<String>( StoredTrendSqlQueryColumns.ValueTypeName )
      };
    }

    #endregion

    #region Alarm

    /// <summary>
    /// Unlike the trend version, the DateTime's Ticks are taken as they are, without converting to
    /// UTC. Its Kind therefore has no effect on the number produced.
    /// </summary>
    public static object FormatAlarmQueryValues( HistoricalAlarmColumns filterCol, object value )
    {
      if( filterCol == HistoricalAlarmColumns.Timestamp && value is DateTime )
      {
        return ((DateTime) value).Ticks;
      }
      return value;
    }

    /// <summary>
    /// Each name uses an alias from GetHistoricalAlarmsSelectCommand (st, def, grp, typeInst, cls,
    /// defText). The result is valid only inside that query. Any unmapped column gives an empty
    /// string.
    /// </summary>
    public static string FormatAlarmQueryFieldNames( HistoricalAlarmColumns filterCols )
    {
      switch( filterCols )
      {
        case HistoricalAlarmColumns.Type:
          return "st.TypeName";
        case HistoricalAlarmColumns.ClassName:
          return "cls.Name";
        case HistoricalAlarmColumns.GroupFullName:
          return "grp.FullName";
        case HistoricalAlarmColumns.Name:
          return "def.Name";
        case HistoricalAlarmColumns.AcknowledgeMode:
          return "def.AcknowledgeMode";
        case HistoricalAlarmColumns.Priority:
          return "typeInst.Priority";
        case HistoricalAlarmColumns.Timestamp:
          return "st.Timestamp";
        case HistoricalAlarmColumns.User:
          return "st.UserName";
        case HistoricalAlarmColumns.Machine:
          return "st.MachineName";
        case HistoricalAlarmColumns.State:
          return "st.State";
        case HistoricalAlarmColumns.ActivationCount:
          return "st.ActivationCount";
        case HistoricalAlarmColumns.Text:
          // This concatenates to "defText.Text", the left-joined localized alarm text, so it is
          // NULL for states without a LocalizedText_Id.
          return "defText" + ".Text";
      }
      return String.Empty;
    }

    internal static string AddFilterParameter( this DbCommand command, ParameterFilterColumne filterParameter, string selectString, int id )
    {
      // The table name and parameter name are numbered by id so that several filters on one
      // command get distinct names. The callers pass ids starting at 1. The select text with the
      // filter's join appended is returned.
      string tableName = $"p{id}Table";
      string tableAlias = $"@filter{id}Alias";

      // Appends an inner join to a derived table that lists, per state, the values of the
      // parameter whose definition name equals the bound placeholder. States without such a
      // parameter drop out of the result. For id 2, the text uses the alias p2Table and the
      // placeholder @filter2Alias and joins on p2Table.StateId = st.Id. Its StringValue and
      // BitfieldValue columns can then be referenced as p2Table.StringValue. The text ends with a
      // space so the next join or WHERE can follow directly.
      selectString +=
        $"JOIN ( " +
        $"SELECT subst.Id AS StateId, value.StringValue, value.BitfieldValue " +
        $"FROM StateEntries AS subst " +
        $"JOIN ParameterEntries paramval ON paramval.State_Id = subst.Id " +
        $"JOIN ParameterDefinitionEntries param ON paramval.ParameterDefinition_Id = param.Id " +
        $"JOIN ObjectValueEntries value ON paramval.ValueId = value.Id " +
        $"WHERE param.Name = {tableAlias}" +
        $") AS {tableName} ON {tableName}.StateId = st.Id ";

      // Binds the filter's name to the placeholder, so the name never becomes part of the SQL text
      // itself.
      command.Parameters.AddWithValue( tableAlias, filterParameter.Name );
      return selectString;
    }

    public static System.Data.Common.DbCommand GetHistoricalAlarmsSelectCommand( this System.Data.Common.DbConnection connection, ParameterFilterColumne[] filterParameters, IEnumerable<IClause> whereStatements )
    {

      // Each state row is joined to its definition, group, instance type and class with inner
      // joins, so a missing row in any of those tables removes the state. The five
      // TextTableEntries joins are LEFT joins, so a state without a localized text still appears,
      // with NULL in that column. The two derived tables count notes and parameters per state.
      // Their LEFT JOIN plus GROUP BY gives a count of 0 for a state that has none, so the outer
      // inner joins keep every state.
      var selectString = "SELECT def.GroupDefinition_Id, " +
        "grp.FullName AS GroupFullName, " +
        "grp.SystemLocalizedName AS SystemLocalizedGroupName, " +
        "st.Id as HistoricalId, " +
        "st.Definition_Id, " +
        "st.TypeInstance_Id, " +
        "st.ActivationTime, " +
        "st.AcknowledgeTime, " +
        "st.DeactivationTime, " +
        "st.UserName, " +
        "st.MachineName, " +
        "st.State, " +
        "st.ActivationCount, " +
        "st.ActivationOrder, " +
        "st.Lcid, " +
        "st.UTCOffset, " +
        "def.Name, " +
        "def.Type, " +
        "def.SystemLocalizedName, " +
        "def.SystemLocalizedText, " +
        "typeInst.Name AS TypeInstanceName, " +
        "typeInst.TypeName, " +
        "typeInst.Value, " +
        "typeInst.BitNumber, " +
        "typeInst.LowActive, " +
        "typeInst.Priority, " +
        "typeInst.ClassDefinition_Id, " +
        "cls.Name AS ClassName, " +
        "cls.AcknowledgeMode, " +
        "cls.SystemLocalizedName AS SystemLocalizedClassName, " +
        "cls.SystemLocalizedStateTextActive, " +
        "cls.SystemLocalizedStateTextActiveAcknowledged, " +
        "cls.SystemLocalizedStateTextInactive, " +
        "cls.SystemLocalizedStateTextAcknowledgedInactive, " +
        "cls.SystemLocalizedStateTextCleared, " +
        "grpName.Text AS LocalizedGroupName, " +
        "clsName.Text AS LocalizedClassName, " +
        "defName.Text AS LocalizedName, " +
        "defText.Text AS LocalizedText, " +
        "stateText.Text AS LocalizedStateText, " +
        "noteCountTable.NoteCount, " +
        "paramCountTable.ParameterCount," +
        "def.LocalizableName, " +
        "def.LocalizableText " +
        "FROM StateEntries AS st " +
        "JOIN DefinitionEntries def ON def.Id = st.Definition_Id " +
        "JOIN GroupDefinitionEntries grp ON grp.Id = def.GroupDefinition_Id " +
        "JOIN AlarmInstanceTypeEntries typeInst ON typeInst.Id = st.TypeInstance_Id " +
        "JOIN ClassDefinitionEntries cls ON cls.Id = typeInst.ClassDefinition_Id " +
        "LEFT JOIN TextTableEntries grpName ON grpName.Id = st.LocalizedGroupName_Id " +
        "LEFT JOIN TextTableEntries clsName ON clsName.Id = st.LocalizedClassName_Id " +
        "LEFT JOIN TextTableEntries defName ON defName.Id = st.LocalizedName_Id " +
        "LEFT JOIN TextTableEntries defText ON defText.Id = st.LocalizedText_Id " +
        "LEFT JOIN TextTableEntries stateText ON stateText.Id = st.LocalizedStateText_Id " +
        "JOIN ( " +
        "SELECT subst.Id AS StateId, Count(note.Id) AS NoteCount " +
        "FROM StateEntries subst " +
        "LEFT JOIN NoteEntries note ON subst.Id = note.StateEntry_Id " +
        "GROUP BY subst.Id " +
        ") AS noteCountTable ON noteCountTable.StateId = st.Id " +
        "JOIN ( " +
        "SELECT subst.Id AS StateId, Count(param.Id) AS ParameterCount " +
        "FROM StateEntries subst " +
        "LEFT JOIN ParameterEntries param ON subst.Id = param.StateEntry_Id " +
        "GROUP BY subst.Id " +
        ") AS paramCountTable ON paramCountTable.StateId = st.Id ";

      var command = connection.CreateCommand();


      // A null filter array adds no joins. An empty one also adds none.
      if( filterParameters != null )
      {
        for( int i = 0; i < filterParameters.Length; i++ )
        {
          // Filters are numbered from 1 in array order, so each gets its own p{n}Table alias and
          // @filter{n}Alias placeholder. With two filters, the text gains p1Table and then p2Table
          // before the WHERE part.
          selectString = command.AddFilterParameter( filterParameters[ i ], selectString, i + 1 );
        }
      }

      // The joins are appended before this call because the WHERE text must come after all FROM
      // and JOIN text.
      return SqlWhereClauseBuilder.AddWhereClauses( selectString, whereStatements, command );
    }

    /// <summary>
    /// Selects the group rows whose FullName is in the given list. Each name is bound to its own
    /// numbered placeholder.
    /// </summary>
    public static System.Data.Common.DbCommand GetAlarmGroupsSelectCommand( this DbConnection connection, IEnumerable<string> groupFullNames )
    {
      // The sequence is copied into a list once, so it is enumerated a single time, and the
      // placeholders and values are taken from the same snapshot. A null argument makes the List
      // constructor throw ArgumentNullException.
      var names = new List<string>( groupFullNames );
      var placeholders = new string[ names.Count ];
      for( int i = 0; i < names.Count; i++ )
      {
        // For the names ["A", "B"], the placeholders are @groupFullName0 and @groupFullName1, and
        // the SQL reads "FullName IN (@groupFullName0, @groupFullName1)". With no names,
        // String.Join yields an empty string and the text reads "IN ()".
        placeholders[ i ] = $"@groupFullName{i}";
      }
      var command = connection.CreateCommand( $"SELECT * FROM GroupDefinitionEntries WHERE FullName IN ({String.Join( ", ", placeholders )});" );
      for( int i = 0; i < names.Count; i++ )
      {
        // Values are added in the same index order as the placeholders, so placeholder i always
        // receives names[i].
        command.Parameters.AddWithValue( placeholders[ i ], names[ i ] );
      }
      return command;

    }

    /// <summary>
    /// Builds one alarm state from a row of the alarm SELECT. schemaVersion is passed to every
    /// timestamp read together with the UTCOffset column. A NULL activation time becomes the
    /// default value. Acknowledge and deactivation times stay nullable. HasNotes is true when
    /// noteCountTable.NoteCount is nonzero. ParameterCount is not read here.
    /// </summary>
    public static RemStoredAlarmState GetRemStoredAlarmState( this DbDataReader reader, int schemaVersion)
    {
      var result = new RemStoredAlarmState
      {
        Id = reader.GetValue<Int32>( StoredAlarmEntryColumns.HistoricalId ),
        AlarmDefinitionId = reader.GetValue<Int32>( StoredAlarmEntryColumns.DefinitionId ),
        AlarmTypeId = reader.GetValue<Int32>( StoredAlarmEntryColumns.TypeInstanceId ),
        State = reader.GetValue<RemAlarmStates>( StoredAlarmEntryColumns.State ),
        User = reader.GetValue<String>( StoredAlarmEntryColumns.UserName ),
        Machine = reader.GetValue<String>( StoredAlarmEntryColumns.MachineName ),
        ActivationTime = reader.GetTimestamp( StoredAlarmEntryColumns.ActivationTime, StoredAlarmEntryColumns.UTCOffset, schemaVersion ) ?? default,
        AcknowledgeTime = reader.GetTimestamp( StoredAlarmEntryColumns.AcknowledgeTime, StoredAlarmEntryColumns.UTCOffset, schemaVersion ),
        DeactivationTime = reader.GetTimestamp( StoredAlarmEntryColumns.DeactivationTime, StoredAlarmEntryColumns.UTCOffset, schemaVersion ),
        ActivationCounter = reader.GetValue<Int32>( StoredAlarmEntryColumns.ActivationCount ),
        ActivationOrder = reader.GetValue<Int32>( StoredAlarmEntryColumns.ActivationOrder ),
        HasNotes = reader.GetValue<Int32>( StoredAlarmEntryColumns.NoteCount ) != 0,
        AlarmTexts = new RemLocalizedAlarmTexts
        {
          Lcid = reader.GetValue<Int32>( StoredAlarmEntryColumns.Lcid ),
          LocalizedParentName = reader.GetValue<String>( StoredAlarmEntryColumns.LocalizedGroupName ),
          LocalizedClassName = reader.GetValue<String>( StoredAlarmEntryColumns.LocalizedClassName ),
          LocalizedName = reader.GetValue<String>( StoredAlarmEntryColumns.LocalizedName ),
          LocalizedText = reader.GetValue<String>( StoredAlarmEntryColumns.LocalizedText ),
          LocalizedStateText = reader.GetValue<String>( StoredAlarmEntryColumns.LocalizedStateText )
        }
      };

      return result;
    }

    /// <summary>
    /// The Type column decides the result. RemAlarmInstanceTypeInfo.Bit produces a bit definition
    /// with bit number, low-active flag, priority and class id. Every other value produces a
    /// complex definition that carries the localizable name and text and the type name instead.
    /// </summary>
    public static IStoredAlarmDefinition GetStoredAlarmDefinition( this DbDataReader reader)
    {


      var alarmInstance = reader.GetValue<RemAlarmInstanceTypeInfo>( StoredAlarmEntryColumns.Type );

      if( alarmInstance == RemAlarmInstanceTypeInfo.Bit )
      {
        var bitAlarmDefinition = new RemStoredBitAlarmDefinition
        {
          Id = reader.GetValue<Int32>( StoredAlarmEntryColumns.DefinitionId ),
          Name = reader.GetValue<String>( StoredAlarmEntryColumns.Name ),
          LocalizedName = reader.GetValue<String>( StoredAlarmEntryColumns.DefinitionLocalizedName ),
          LocalizedText = reader.GetValue<String>( StoredAlarmEntryColumns.DefinitionLocalizedText ),           
          AlarmInstanceType = alarmInstance,
          GroupDefinitionId = reader.GetValue<Int32>( StoredAlarmEntryColumns.GroupDefinitionId ),
          ClassDefinitionId = reader.GetValue<Int32>( StoredAlarmEntryColumns.ClassDefinitionId ),
          BitNumber = reader.GetValue<Int16>( StoredAlarmEntryColumns.BitNumber ),
          LowActive = reader.GetValue<Boolean>( StoredAlarmEntryColumns.LowActive ),
          Priority = reader.GetValue<Int32>( StoredAlarmEntryColumns.Priority ),
        };
        return bitAlarmDefinition;
      }

      // Any value other than Bit reaches this point, including values the enum does not name.
      var complexAlarmDef = new RemStoredComplexAlarmDefinition
      {
        Id = reader.GetValue<Int32>( StoredAlarmEntryColumns.DefinitionId ),
        Name = reader.GetValue<String>( StoredAlarmEntryColumns.Name ),
        LocalizedName = reader.GetValue<String>( StoredAlarmEntryColumns.DefinitionLocalizedName ),
        LocalizedText = reader.GetValue<String>( StoredAlarmEntryColumns.DefinitionLocalizedText ),
        LocalizableName = reader.GetValue<String>( StoredAlarmEntryColumns.DefinitionLocalizableName ),
        LocalizableText = reader.GetValue<String>( StoredAlarmEntryColumns.DefinitionLocalizableText ),
        AlarmInstanceType = alarmInstance,
        GroupDefinitionId = reader.GetValue<Int32>( StoredAlarmEntryColumns.GroupDefinitionId ),
        AlarmTypeName = reader.GetValue<String>( StoredAlarmEntryColumns.TypeName )
      };

      return complexAlarmDef;

    }

    /// <summary>
    /// Projects the group columns of the current alarm row. Rows for several states of one group
    /// repeat the same values.
    /// </summary>
    public static RemStoredAlarmGroupDefinition GetRemStoredAlarmGroupDefinition( this DbDataReader reader )
    {
      return new RemStoredAlarmGroupDefinition
      {
        Id = reader.GetValue<Int32>( StoredAlarmEntryColumns.GroupDefinitionId ),
        FullName = reader.GetValue<String>( StoredAlarmEntryColumns.GroupFullName ),
        LocalizedName = reader.GetValue<String>( StoredAlarmEntryColumns.SystemLocalizedGroupName )
      };
    }

    /// <summary>
    /// Reads the class columns of the alarm row. LocalizedName is taken from the per-state
    /// LocalizedClassName text, while the five state texts come from the class's system-localized
    /// columns.
    /// </summary>
    public static RemStoredClassDefinition GetRemStoredClassDefinition( this DbDataReader reader )
    {
      return new RemStoredClassDefinition
      {                
        Id = reader.GetValue<Int32>( StoredAlarmEntryColumns.ClassDefinitionId ),
        Name = reader.GetValue<String>( StoredAlarmEntryColumns.ClassName ),
        LocalizedName= reader.GetValue<String>( StoredAlarmEntryColumns.LocalizedClassName ),
        AcknowledgeMode = reader.GetValue<RemAcknowledgeMode>( StoredAlarmEntryColumns.AcknowledgeMode ),
        LocalizedStateTextActive = reader.GetValue<String>( StoredAlarmEntryColumns.SystemLocalizedStateTextActive ),
        LocalizedStateTextActiveAcknowledged = reader.GetValue<String>( StoredAlarmEntryColumns.SystemLocalizedStateTextActiveAcknowledged ),
        LocalizedStateTextInactive = reader.GetValue<String>( StoredAlarmEntryColumns.SystemLocalizedStateTextInactive ),
        LocalizedStateTextAcknowledgedInactive = reader.GetValue<String>( StoredAlarmEntryColumns.SystemLocalizedStateTextAcknowledgedInactive ),
        LocalizedStateTextCleared = reader.GetValue<String>( StoredAlarmEntryColumns.SystemLocalizedStateTextCleared )
      };
    }

    /// <summary>
    /// Reads the alarm instance type columns of the current row. Value is read as a 64-bit integer
    /// here, with no conversion to double.
    /// </summary>
    public static RemStoredAlarmInstanceType GetRemStoredAlarmInstanceType( this DbDataReader reader )
    {
      return new RemStoredAlarmInstanceType
      {
        Id = reader.GetValue<Int32>( StoredAlarmEntryColumns.TypeInstanceId ),
        Name = reader.GetValue<String>( StoredAlarmEntryColumns.TypeInstanceName ),
        Value = reader.GetValue<Int64>( StoredAlarmEntryColumns.Value ),
        BitNumber = reader.GetValue<Int16>( StoredAlarmEntryColumns.BitNumber ),
        LowActive = reader.GetValue<Boolean>( StoredAlarmEntryColumns.LowActive ),
        Priority = reader.GetValue<Int32>( StoredAlarmEntryColumns.Priority ),
        ClassDefinitionId = reader.GetValue<Int32>( StoredAlarmEntryColumns.ClassDefinitionId )
      };
    }

    #endregion

    #region Logging

    /// <summary>
    /// Works like the alarm version: a DateTime compared against Timestamp becomes its raw Ticks
    /// without a UTC conversion, and other values pass through.
    /// </summary>
    public static object FormatLoggingQueryValues( HistoricalLogEntryColumns filterCol, object value )
    {
      if( filterCol == HistoricalLogEntryColumns.Timestamp && value is DateTime )
      {
        return ((DateTime) value).Ticks;
      }
      return value;
    }

    public static System.Data.Common.DbCommand GetHistoricalLogEntriesSelectCommand( this System.Data.Common.DbConnection connection, ParameterFilterColumne[] filterParameters, IEnumerable<IClause> whereStatements )
    {
      // Each log entry is joined to its event and category with inner joins. The three localized
      // texts are LEFT joins and may be NULL. The derived tables count, for each LoggingEntries
      // id, the NoteEntries and ParameterEntries rows whose StateEntry_Id equals that id. Their
      // LEFT JOIN plus GROUP BY gives 0 for an entry with none.
      var selectString = "SELECT le.Id, " +
        "le.EventEntry_Id, " +
        "le.UserName AS User, " +
        "le.MachineName AS Machine, " +
        "le.Timestamp, " +
        "le.UTCOffset, " +
        "locCatName.Text, " +
        "locName.Text, " +
        "locText.Text, " +
        "le.Lcid,  " +
        "evt.Name AS EventName, " +
        "evt.CategoryEntry_Id, " +
        "evt.SystemLocalizedName, " +
        "evt.SystemLocalizedText,  " +
        "cat.FullName AS CategoryFullName, " +
        "cat.SystemLocalizedName AS SystemLocalizedCategoryName,  " +
        "NoteCount, " +
        "ParameterCount " +
        "FROM LoggingEntries AS le " +
        "  JOIN EventEntries AS evt ON evt.Id = le.EventEntry_Id " +
        "  JOIN CategoryEntries AS cat ON cat.Id = evt.CategoryEntry_Id " +
        "  LEFT JOIN TextTableEntries AS locText ON locText.Id = le.LocalizedText_Id " +
        "  LEFT JOIN TextTableEntries locCatName ON locCatName.Id = le.LocalizedCategoryName_Id " +
        "  LEFT JOIN TextTableEntries locName ON locName.Id = le.LocalizedName_Id " +
        "JOIN ( " +
        "SELECT subst.Id AS StateId, Count(note.Id) AS NoteCount" +
        "       FROM LoggingEntries subst" +
        "           LEFT JOIN NoteEntries note ON subst.Id = note.StateEntry_Id" +
        "           GROUP BY subst.Id" +
        ") AS noteCountTable ON noteCountTable.StateId = le.Id " +
        "JOIN ( " +
        "SELECT subst.Id AS StateId, Count(param.Id) AS ParameterCount" +
        "       FROM LoggingEntries subst" +
        "           LEFT JOIN ParameterEntries param ON subst.Id = param.StateEntry_Id" +
        "           GROUP BY subst.Id" +
        ") AS paramCountTable ON paramCountTable.StateId = le.Id ";

      var command = connection.CreateCommand();

      // Same filter numbering as the alarm query: filter i gets id i + 1. A null array adds no
      // joins.
      if( filterParameters != null )
      {
        for( int i = 0; i < filterParameters.Length; i++ )
        {
          selectString = command.AddFilterParameter( filterParameters[ i ], selectString, i + 1 );
        }
      }

      // As with the other queries, the WHERE text is added only after all joins have been
      // appended.
      return SqlWhereClauseBuilder.AddWhereClauses( selectString, whereStatements, command );
    }

    /// <summary>
    /// Builds one log entry from the current row. The timestamp read always uses a fixed schema
    /// version of 2 together with the UTCOffset column. A NULL timestamp becomes the default value.
    /// HasNotes is true when NoteCount is nonzero.
    /// </summary>
    public static RemStoredLoggingEntry GetRemStoredLoggingEntry( this DbDataReader reader )
    {
      return new RemStoredLoggingEntry
      {
        Id = reader.GetValue<Int32>( StoredLoggingSqlQueryColumns.Id ),
        EventDefinitionId = reader.GetValue<Int32>( StoredLoggingSqlQueryColumns.EventId ),
        Timestamp = reader.GetTimestamp( StoredLoggingSqlQueryColumns.Timestamp, StoredLoggingSqlQueryColumns.UTCOffset, 2) ?? default,
        Machine = reader.GetValue<String>( StoredLoggingSqlQueryColumns.Machine ),
        User = reader.GetValue<String>( StoredLoggingSqlQueryColumns.User ),
        HasNotes = reader.GetValue<Int32>( StoredLoggingSqlQueryColumns.NoteCount ) != 0,
        LogTexts = new RemLocalizedLoggingTexts
        {
          Lcid = reader.GetValue<Int32>( StoredLoggingSqlQueryColumns.Lcid ),
          LocalizedParentName = reader.GetValue<String>( StoredLoggingSqlQueryColumns.LocalizedCategoryName ),
          LocalizedName = reader.GetValue<String>( StoredLoggingSqlQueryColumns.LocalizedName ),
          LocalizedText = reader.GetValue<String>( StoredLoggingSqlQueryColumns.LocalizedText )
        }
      };
    }

    /// <summary>
    /// Reads the event definition columns of the current log row. Rows that share an event repeat
    /// the same values.
    /// </summary>
    public static RemStoredLoggingEventDefinition GetRemStoredLoggingEventDefinition( this DbDataReader reader )
    {
      return new RemStoredLoggingEventDefinition
      {
        Id = reader.GetValue<Int32>( StoredLoggingSqlQueryColumns.EventId ),
        Name = reader.GetValue<String>( StoredLoggingSqlQueryColumns.Name ),
        CategoryDefinitionId = reader.GetValue<Int32>( StoredLoggingSqlQueryColumns.CategoryId ),
        LocalizedName = reader.GetValue<String>( StoredLoggingSqlQueryColumns.SystemLocalizedName ),
        LocalizedText = reader.GetValue<String>( StoredLoggingSqlQueryColumns.SystemLocalizedText ),
      };
    }

    /// <summary>
    /// Reads the category columns of the current log row. Its Id comes from evt.CategoryEntry_Id.
    /// </summary>
    public static RemStoredLoggingCategoryDefinition GetRemStoredLoggingCategoryDefinition( this DbDataReader reader )
    {
      return new RemStoredLoggingCategoryDefinition
      {
        Id = reader.GetValue<Int32>( StoredLoggingSqlQueryColumns.CategoryId ),
        FullName = reader.GetValue<String>( StoredLoggingSqlQueryColumns.CategoryFullName ),
        LocalizedName = reader.GetValue<String>( StoredLoggingSqlQueryColumns.SystemLocalizedCategoryName )
      };
    }

    # endregion

    #region IntervalTrenddata

    /// <summary>
    /// Positions the interval reader uses: the trend name first, then timestamp, value and state of
    /// the left sample (1 to 3), then those of the right sample (4 to 6).
    /// </summary>
    public enum IntervalTrendSqlQueryColumns
    {
      TrendName = 0,
      LagTimestamp = 1,
      LagValue = 2,
      LagState = 3,
      LedTimestamp = 4,
      LedValue = 5,
      LedState = 6
    }

    public static System.Data.Common.DbCommand GetSamplesOutsideIntervalCommand( this System.Data.Common.DbConnection connection, String[] trendNames, DateTime minTime, DateTime maxDateTime )
    {
      // For each sample, two correlated subqueries fetch the Value of the nearest row of the same
      // trend with a smaller Id (ordered descending, LIMIT 1) and with a larger Id (ascending,
      // LIMIT 1). The first sample of a trend gets NULL for LaggedValue, and the last gets NULL
      // for LeadedValue. Rows come back grouped by Trend_Id.
      var selectString =
        "SELECT   " +
        "SE.*,   " +
        "(SELECT Value FROM SampleEntries WHERE ID < SE.ID AND Trend_Id = SE.Trend_Id ORDER BY ID DESC LIMIT 1) LaggedValue,   " +
        "(SELECT Value FROM SampleEntries WHERE ID > SE.ID AND Trend_Id = SE.Trend_Id ORDER BY ID ASC LIMIT 1) LeadedValue " +
        "FROM   " +
        "SampleEntries SE   " +
        "Order By Trend_Id";
      var command = connection.CreateCommand();
      // The text is set directly and no parameters are added to the command.
      command.CommandText = selectString;
      return command;
    }

    /// <summary>
    /// Returns the trend name with the samples to the left and right of the current row. A NULL
    /// left timestamp becomes DateTime.MinValue and a NULL right timestamp becomes
    /// DateTime.MaxValue, so a missing neighbour lies at the far end of time on its side. Both
    /// values are raw double bit patterns decoded with Int64BitsToDouble.
    /// </summary>
    public static (string trendName, RemSample leftSample, RemSample rightSample) GetSamplesOutsideInterval( this DbDataReader reader )
    {
      var trendName = reader.GetValue<string>( IntervalTrendSqlQueryColumns.TrendName );
      var leftSample = new RemSample
      {
        Timestamp = reader.GetTimestamp( IntervalTrendSqlQueryColumns.LagTimestamp ) ?? DateTime.MinValue,
        Value = BitConverter.Int64BitsToDouble( reader.GetValue<Int64>( IntervalTrendSqlQueryColumns.LagValue ) ),
        State = reader.GetValue<TrendServer.RemSampleStates>( IntervalTrendSqlQueryColumns.LagState ),
      };
      var rightSample = new RemSample
      {
        Timestamp = reader.GetTimestamp( IntervalTrendSqlQueryColumns.LedTimestamp ) ?? DateTime.MaxValue,
        Value = BitConverter.Int64BitsToDouble( reader.GetValue<Int64>( IntervalTrendSqlQueryColumns.LedValue ) ),
        State = reader.GetValue<TrendServer.RemSampleStates>( IntervalTrendSqlQueryColumns.LedState ),
      };

      return (trendName, leftSample, rightSample);
    }

    #endregion
  }
}

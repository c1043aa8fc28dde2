namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
  using System;
  using System.Data;
  using System.Data.Common;
  using RemoteService;
  using Runtime;
  using Runtime.ClauseBuilder;
  using SqlFileStorage.Entries;

  /// <summary>
  /// Builds the insert and select commands for parameter values and maps the selected rows back
  /// into remote parameter values.
  /// </summary>
  internal static class ParameterValueSqlCommands
  {
    private const string InsertParameterCommandText =
      "INSERT INTO [ParameterEntries] ([LocalizableTextKey],[Timestamp],[Quality],[Value_Id],[ParameterDefinition_Id],[LocalizedName_Id],[LocalizedText_Id],[StateEntry_Id],[Parent_Id]) " +
      "VALUES (@localizableTextKey, @timestamp, @quality, @value_Id, @parameterDefinition_Id, @localizedName_Id, @localizedText_Id, @stateEntry_Id, @parent_Id); " +
      "SELECT last_insert_rowid();";

    /// <summary>
    /// Creates a parameterized <see cref="DbCommand" /> to insert a parameter into the database.
    /// </summary>
    /// <param name="connection">The database connection.</param>
    /// <param name="stateId">The ID of the state.</param>
    /// <param name="parameter">The parameter.</param>
    /// <returns>A <see cref="DbCommand" /> to insert a parameter.</returns>
    public static DbCommand GetInsertParameterValueCommand(this DbConnection connection, int stateId, ParameterValueEntry parameter)
    {
      // We prepare the database query and assign all parameters.
      var cmd = connection.CreateCommand(InsertParameterCommandText);
      cmd.Parameters.AddWithValue("@localizableTextKey", parameter.LocalizableTextKey);
      cmd.Parameters.AddWithValue("@timestamp", parameter.Timestamp);
      cmd.Parameters.AddWithValue("@quality", parameter.Quality);
      cmd.Parameters.AddWithValue("@value_Id", parameter.Value?.Id);
      // ParameterDefinition is not null-guarded, unlike the optional references below; the
      // definition must be stored and carry its Id first.
      cmd.Parameters.AddWithValue("@parameterDefinition_Id", parameter.ParameterDefinition.Id);
      cmd.Parameters.AddWithValue("@localizedName_Id", parameter.LocalizedName?.Id);
      cmd.Parameters.AddWithValue("@localizedText_Id", parameter.LocalizedText?.Id);
      cmd.Parameters.AddWithValue("@stateEntry_Id", stateId);
      // A top-level parameter stores a null Parent_Id; on reading, that null is returned as -1.
      cmd.Parameters.AddWithValue("@parent_Id", parameter.Parent?.Id);
      return cmd;
    }

    /// <summary>
    /// Only the definition join is an inner join; value, texts and static value are optional and
    /// come back as NULLs. Reading uses StoredParametersColumns by position, so the column order
    /// here must match it.
    /// </summary>
    private const string SelectParameter =
      "SELECT param.StateEntry_Id AS HistoricalId," +
      " paramDef.PIndex, paramDef.Name, paramDef.ParameterTypeName, paramDef.ValueSourceKey, " +
      "paramDef.AvoidCache, paramDef.TextGroupFullName, paramDef.UTC, paramDef.TypeName, paramDef.LocalizableName, " +
      "paramDef.SystemLocalizedName as SystemLocalizedName, " +
      "staticVal.ValueTypeName AS StaticValueTypeName, staticVal.BitfieldValue AS StaticBitfieldValue, " +
      "staticVal.StringValue AS StaticStringValue, staticVal.Data AS StaticData, " +
      "param.LocalizableTextKey, param.Timestamp, param.Quality, " +
      "paramVal.ValueTypeName, paramVal.BitfieldValue, paramVal.StringValue, paramVal.Data, " +
      "locName.Text AS LocalizedName, locText.Text AS LocalizedText, " +
      "param.Id AS Id, param.Parent_Id AS ParentId " +
      "FROM ParameterEntries param " +
      "JOIN ParameterDefinitionEntries paramDef ON param.ParameterDefinition_Id = paramDef.Id " +
      "LEFT JOIN ObjectValueEntries paramVal ON param.Value_Id = paramVal.Id " +
      "LEFT JOIN TextTableEntries locName ON param.LocalizedName_Id = locName.Id " +
      "LEFT JOIN TextTableEntries locText ON param.LocalizedText_Id = locText.Id " +
      "LEFT JOIN ObjectValueEntries staticVal ON paramDef.SystemLocalizedValue_Id = staticVal.Id ";

    /// <summary>
    /// Creates a <see cref="DbCommand" /> to select the parameters of the given historical alarms.
    /// </summary>
    /// <param name="connection">The database connection.</param>
    /// <param name="historicalIds">The IDs of the historical entries.</param>
    /// <returns>A <see cref="DbCommand" /> to select the parameters.</returns>
    public static DbCommand GetHistoricalAlarmsParamSelectCommand(this DbConnection connection, int[] historicalIds)
    {
      var cmd = connection.CreateCommand();
      // A single id is compared with Equal and several ids with In, e.g. { 7 } gives an equality
      // with 7 and { 7, 9 } an In list.
      var comparison = historicalIds.Length == 1 ? RemComparison.Equals : RemComparison.In;
      object value = historicalIds.Length == 1 ? (object)historicalIds[0] : historicalIds;
      var whereClause = new RemWhereClause
      {
        ComparisonOperator = comparison,
        FieldName = "param.StateEntry_Id",
        Value = value,
      };
      cmd.CommandText = SelectParameter + " WHERE " + SqlFormatter.ToSqlString(whereClause);
      return cmd;
    }

    /// <summary>
    /// Creates a <see cref="DbCommand" /> to select the parameters of the given historical logs.
    /// </summary>
    /// <param name="connection">The database connection.</param>
    /// <param name="historicalIds">The IDs of the historical entries.</param>
    /// <returns>A <see cref="DbCommand" /> to select the parameters.</returns>
    public static DbCommand GetHistoricalLogsParamSelectCommand(this DbConnection connection, int[] historicalIds)
    {
      // Logs and alarms share the same parameter tables keyed by StateEntry_Id, so the alarm query
      // serves both.
      return connection.GetHistoricalAlarmsParamSelectCommand(historicalIds);
    }

    /// <summary>
    /// Gets the object value from the database.
    /// </summary>
    /// <param name="reader">The reader.</param>
    public static object GetObjectValue(this DbDataReader reader)
    {
      // null if no value is available
      if (reader.IsDBNull((int)StoredParametersColumns.ValueTypeName) || 
        reader.GetValue<string>(StoredParametersColumns.ValueTypeName) == string.Empty)
      {
        // A NULL or empty type name both mean no value, so a value-less parameter reads as null
        // rather than failing in conversion.
        return null;
      }

      // Create DBObject from database
      var ovEntry = new ObjectValueEntry
      {
        ValueTypeName = reader.GetValue<string>(StoredParametersColumns.ValueTypeName),
        BitfieldValue = reader.GetNullable<long>(StoredParametersColumns.BitfieldValue),
        StringValue = reader.GetValue<string>(StoredParametersColumns.StringValue),
        Data = reader.GetBlob(StoredParametersColumns.Data),
      };
      // Convert database entry to C# object
      var csharpObject = ovEntry.Value;
      return csharpObject;
    }

    /// <summary>
    /// Helper structure to read the stored values.
    /// </summary>
    private class StoredParameterReader
    {
      /// <summary>
      /// Every property reads the current row when accessed, so values are only valid while the
      /// reader stays on that row.
      /// </summary>
      private readonly DbDataReader reader;
      private readonly int systemLcid;
      private readonly Func<string, string> getTextIdFunc;

      /// <summary>
      /// Falls back to the raw key when no function is given or the function returns null, i.e.
      /// when there is no translation.
      /// </summary>
      private string GetServerTextId(string locKey) => getTextIdFunc?.Invoke(locKey) ?? locKey;

      /// <summary>
      /// Initializes a new instance of the <see cref="StoredParameterReader"/> class.
      /// </summary>
      /// <param name="reader">The reader.</param>
      /// <param name="systemLcid">The system LCID.</param>
      /// <param name="getTextIdFunc">runtime API - function to get the text id for the given locKey</param>
      public StoredParameterReader(DbDataReader reader, int systemLcid, Func<string, string> getTextIdFunc)
      {
        this.reader = reader;
        this.systemLcid = systemLcid;
        this.getTextIdFunc = getTextIdFunc;
      }

      public string ValueKey => reader.GetValue<string>(StoredParametersColumns.ValueSourceKey);
      public object Value => ParameterValueSqlCommands.GetObjectValue(reader);
      public string TypeName => reader.GetValue<string>(StoredParametersColumns.TypeName);
      public string ValueTypeName => reader.GetValue<string>(StoredParametersColumns.LocalizableTextKey);
      /// <summary>
      /// Language is always 0 for stored values.
      /// </summary>
      public int Language => 0;
      public bool AvoidCache => reader.GetValue<bool>(StoredParametersColumns.AvoidCache);
      public string VariableName => reader.GetValue<string>(StoredParametersColumns.ValueSourceKey);
      public bool UseUnitConversion => reader.GetValue<bool>(StoredParametersColumns.UTC);
      public int Quality => reader.GetValue<int>(StoredParametersColumns.Quality);
      public DateTime Timestamp => reader.GetValue<DateTime>(StoredParametersColumns.Timestamp);
      public string UnitText => reader.GetValue<string>(StoredParametersColumns.LocalizableTextKey);
      public string LocalizableText => reader.GetValue<string>(StoredParametersColumns.LocalizableTextKey);
      public string TextId => GetServerTextId(reader.GetValue<string>(StoredParametersColumns.LocalizableTextKey));
      public string TextGroupFullName => reader.GetValue<string>(StoredParametersColumns.TextGroupFullName);
      public string ValueSourceKey => reader.GetValue<string>(StoredParametersColumns.ValueSourceKey);
      public bool UTC => reader.GetValue<bool>(StoredParametersColumns.UTC);
    }

    /// <summary>
    /// Reads the stored parameter at the current position of the reader.
    /// </summary>
    /// <param name="reader">The db reader, which was read.</param>
    /// <param name="systemLcid">The LCID (locale identifier) value for the CodeLanguage (e.g. 1033) </param>
    /// <param name="getTextIdFunc">function getting the textID corresponding to the given locKey, returns null if there is no existing translation</param>
    /// <returns>the parameter read</returns>
    public static (RemParameterValue Value, int Id, int ParentId) GetStoredParameterValue(this DbDataReader reader,
      int systemLcid,
      Func<string, string> getTextIdFunc)
    {
      // Parse param type to enum
      var paramType = Enum.Parse(typeof(ParameterType), reader.GetValue<string>(StoredParametersColumns.ParameterTypeName));

      // Create remote parameter value
      // NOTE: The reader comes from different queries (e.g. the current archive states or the alarms/logs ...)
      var paramReader = new StoredParameterReader(reader, systemLcid, getTextIdFunc);
      RemParameterValue paramValue = null;
      switch ((ParameterType)paramType)
      {
        case ParameterType.IVariableTextParameter:
          paramValue = new RemLocalizedValueParameterValue
          {
            Parameter = new RemLocalizableValueParameter { ValueKey = paramReader.ValueKey },
            Value = paramReader.Value,
            TypeName = paramReader.ValueTypeName,
            Language = paramReader.Language,
          };
          break;
        case ParameterType.GlobalText:
          paramValue = new RemFixedValueParameterValue
          {
            Parameter = new RemFixedValueParameter { TypeName = paramReader.TypeName },
            TypeName = paramReader.ValueTypeName,
            Value = paramReader.Value,
          };
          break;
        case ParameterType.IVariableParameter:
          var variableParameter = new RemVariableParameter
          {
            AvoidCache = paramReader.AvoidCache,
            VariableName = paramReader.ValueSourceKey,
            UseUnitConversion = paramReader.UseUnitConversion,
          };
          // With unit conversion the unit text comes from the LocalizableTextKey column; without
          // it no unit text is set.
          if (variableParameter.UseUnitConversion)
          {
            paramValue = new RemUnitVariableParameterValue
            {
              Parameter = variableParameter,
              Value = paramReader.Value,
              Quality = paramReader.Quality,
              Timestamp = paramReader.Timestamp,
              UnitText = paramReader.UnitText,
            };
          }
          else
          {
            paramValue = new RemValueParameterValue
            {
              Parameter = variableParameter,
              Value = paramReader.Value,
              Quality = paramReader.Quality,
              Timestamp = paramReader.Timestamp,
            };
          }
          break;
        case ParameterType.VariableTextGlobal:
          paramValue = new RemLocalizableTextParameterValue
          {
            Parameter = new RemVariableTextParameter { VariableName = paramReader.VariableName },
            LocalizableText = paramReader.TextId,
          };
          break;
        case ParameterType.DefinedText:
          paramValue = new RemLocalizableTextParameterValue
          {
            Parameter = new RemLocalizableEnumerationParameter
            {
              AvoidCache = paramReader.AvoidCache,
              VariableName = paramReader.VariableName,
              UseUnitConversion = paramReader.UseUnitConversion,
              TextGroupFullName = paramReader.TextGroupFullName,
            },
            LocalizableText = paramReader.TextId,
          };
          break;
        case ParameterType.ISystemTimeParameter:
          // A system time parameter takes its value from the row's Timestamp, not from the stored
          // object value.
          paramValue = new RemValueParameterValue
          {
            Parameter = new RemSystemTimeParameter { UTC = paramReader.UTC },
            Value = paramReader.Timestamp,
          };
          break;
        case ParameterType.StaticText:
          paramValue = new RemLocalizableTextParameterValue
          {
            Parameter = new RemLocalizableTextParameter(),
            LocalizableText = paramReader.TextId,
          };
          break;
        case ParameterType.VariableBitLabel:
          paramValue = new RemLocalizableTextParameterValue
          {
            Parameter = new RemLocalizableTextParameter(),
            LocalizableText = paramReader.TextId,
          };
          break;
        default:
          // Any enum member without a case here makes the whole read fail, so new parameter types
          // need a case.
          throw new ArgumentOutOfRangeException();
      }

      // Every parameter created above derives from RemParameter, so the common fields are set once
      // after the switch.
      var param = (RemParameter)paramValue.Parameter;
      param.Index = reader.GetNullable<int>(StoredParametersColumns.PIndex);
      // Anything read back from storage is marked storable.
      param.Storable = true;
      param.Name = reader.GetValue<string>(StoredParametersColumns.Name);
      param.LocalizableName = reader.GetValue<string>(StoredParametersColumns.LocalizableName);

      int id = reader.GetValue<int>(StoredParametersColumns.Id);
      // We need to handle null-values in parentId
      var maybeParentId = reader.GetNullable<int>(StoredParametersColumns.ParentId);
      if (!maybeParentId.HasValue)
      {
        // -1 stands for no parent, since the stored Parent_Id is NULL for top-level parameters.
        return (paramValue, id, -1);
      }
      return (paramValue, id, maybeParentId.Value);
    }
  }
}

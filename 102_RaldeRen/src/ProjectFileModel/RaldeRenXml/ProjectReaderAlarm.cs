// 
// Einlesen des Projektabschnitts der Alarmmeldungen
//

using System;
using System.Xml;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.ProjectFileModel.RaldeRenXml
{
  // Klasse encapsuliert das Einlesen des Projektabschnitts der Alarmmeldungen
  internal class ProjectReaderAlarm : IProjectReader
  {
    #region Auschnittswurzel

    /// <summary>
    /// ProjectReaderCollection uses this value as the reader's key, so changing it changes which
    /// section element the reader is registered for.
    /// </summary>
    public string RootElementName
    {
      get { return XMLConst.XMLALARMSYSTEM; }
    }

    /// <summary>Liest die Alarmmeldungen grob ein.</summary>
    /// <remarks>
    /// Zur Bestimmung der Anfangs-/Endposition soll die Funktion den Einlesepointer auf
    /// das Wurzelelement bzw. auf das Wurzelendeelement stehen lassen.
    /// </remarks>
    public SystemBase ReadProjectBranch(XmlReader reader)
    {
      AlarmSystem result = null;

      // A self-closing <AlarmSystem/> yields null instead of an empty AlarmSystem, and the reader
      // is not advanced, so it stays on the root element.
      if (reader.IsEmptyElement)
        return null;

      result = new AlarmSystem();

      // The root's end element has the same depth as its start, so the depth test stops the loop
      // exactly there and leaves the reader on that end element. Each section helper moves the
      // shared reader to its own section's end node before returning, so the next Read() continues
      // with the following sibling.
      int currentDepth = reader.Depth;
      while (reader.Read() && reader.Depth > currentDepth)
      {
        // Other names, including end elements and unknown sections, match no case and are skipped
        // node by node.
        switch (reader.Name)
        {
          case XMLConst.XMLALARMCONFIG:
            // Both calls read attributes of the same Settings element without moving the reader,
            // so both must run before the loop's next Read().
            result.Config = ReadAlarmConfig(reader);
            result.StorageHandlerConfiguration = this.ReadFilarchiveConfig(reader);
            break;
          case XMLConst.XMLCLASSES:
            ReadClasses(reader, result.AlarmClasses);
            break;
          case XMLConst.XMLALARMTYPES:
            ReadTypes(reader, result);
            break;
          case XMLConst.XMLGROUPS:
            ReadGroups(reader, result.AlarmGroups);
            break;

          // auch bei leeren XML-Elementen gibt es positive Depth-Ergebnisse.
          case XMLConst.XMLALARMSYSTEM:
            // Returns as soon as a node named AlarmSystem appears below the root depth. The root's
            // own end element is handled by the depth test, which ends the loop.
            return result;
        }
      }

      return result;
    }

    #endregion // Auschnittswurzel

    #region Funktionen

    #region Alarmsettings
        /// <summary>
        /// Builds the alarm archive storage settings from attributes of the Settings element.
        /// MaxFiles and MaxSizeKb default to 0. FileName and NewFileTrigger come from
        /// XmlReader.GetAttribute and are null when absent. The directory defaults to the
        /// project-directory token followed by \Alarms, and is passed through
        /// RaldeRenPathToDirectory in either case. FileMode is set to Secure whatever the
        /// attributes say.
        /// </summary>
        private IStorageHandlerConfiguration ReadFilarchiveConfig(XmlReader xmlReader)
        {
            // PageEvent defaults to ByDay. The same value feeds the change-event mapping and, for
            // time-span paging, the timeout.
            var pageEventXml = XmlHelper.ReadEnumAttribute(xmlReader, "PageEvent", PageEvents.ByDay);
            var config = new HistoricalFileStorageHandlerConfiguration
                         {
                             Directory = XmlHelper.ReadStringAttribute(xmlReader, "AlarmPath", "#ProjectDir#\\Alarms").RaldeRenPathToDirectory(),
                             NewFileTriggerVariableFullName = xmlReader.GetAttribute("NewFileTrigger"),
                             FileMode = StorageMode.Secure,
                             StorageChangeEvent = ConvertToChangeEvent(pageEventXml),
                             FileName = xmlReader.GetAttribute("FileName"),
                             MaximumFilesCount = XmlHelper.ReadIntAttribute(xmlReader, "MaxFiles", 0),
                             MaximumFileSizeKb = XmlHelper.ReadIntAttribute(xmlReader, "MaxSizeKb", 0)
                         };

            // Only a time-span event gets a timeout. For example, ByDay maps to ByTimeSpan and
            // then to a one-day FileChangeTimeout, while week, month and year leave
            // FileChangeTimeout unset.
            if (config.StorageChangeEvent == StorageChangeEvent.ByTimeSpan)
            {
                config.FileChangeTimeout = GetTimeSpan(pageEventXml);
            }

            return config;
        }

        /// <summary>
        /// Daily paging is expressed as a time span rather than a calendar event. Trigger and
        /// interface paging both map to None. A number outside the enum, such as 9, reaches the
        /// default and becomes ByTimeSpan.
        /// </summary>
        private static StorageChangeEvent ConvertToChangeEvent(PageEvents pageEvent)
        {
            switch (pageEvent)
            {
                case PageEvents.ByDay:
                    return StorageChangeEvent.ByTimeSpan;
                case PageEvents.ByWeek:
                    return StorageChangeEvent.ByWeek;
                case PageEvents.ByMonth:
                    return StorageChangeEvent.ByMonth;
                case PageEvents.ByYear:
                    return StorageChangeEvent.ByYear;
                case PageEvents.ByTrigger:
                    return StorageChangeEvent.None;
                case PageEvents.ByInterface:
                    return StorageChangeEvent.None;
                default:
                    return StorageChangeEvent.ByTimeSpan;
            }
        }

        /// <summary>
        /// Only ByDay has a span of one day; every other value yields TimeSpan.Zero. Within this
        /// class it is called only when the change event is ByTimeSpan.
        /// </summary>
        private static TimeSpan GetTimeSpan(PageEvents pageEvent)
        {
            switch (pageEvent)
            {
                case PageEvents.ByDay:
                    return TimeSpan.FromDays(1d);
            }

            return TimeSpan.Zero;
        }

        /// <summary>
        /// Turns the SaveStates flag set into four booleans. With the attribute missing, the
        /// default combines all four flags (1 + 2 + 4 + 8 = 15), so every state is saved. A value
        /// of In | Out (1 + 4 = 5) saves only the active and inactive states. ResetAck defaults to
        /// false.
        /// </summary>
        private static AlarmConfig ReadAlarmConfig(XmlReader xmlReader)
        {
            var saveStates = XmlHelper.ReadEnumAttribute(xmlReader, "SaveStates", SavedAlarmStates.In | SavedAlarmStates.Acknowledged | SavedAlarmStates.Out | SavedAlarmStates.ClearedUser);
            var config = new AlarmConfig
                         {
                             SaveAlarmStateActive = saveStates.HasFlag(SavedAlarmStates.In),
                             SaveAlarmStateActiveAcknowledged = saveStates.HasFlag(SavedAlarmStates.Acknowledged),
                             SaveAlarmStateInactive = saveStates.HasFlag(SavedAlarmStates.Out),
                             SaveAlarmStateInactiveAcknowledged = saveStates.HasFlag(SavedAlarmStates.ClearedUser),
                             ResetAcknowledgementVariable = XmlHelper.ReadBoolAttribute(xmlReader, "ResetAck", false),
                         };
            return config;
        }

        /// <summary>
        /// Each state has its own bit, so combinations can be tested with HasFlag. None (0) makes
        /// all four save options false.
        /// </summary>
        [Flags]
        internal enum SavedAlarmStates
        {
            None = 0,
            In = 1,
            Acknowledged = 2,      // ab V3.50 auch wenn der Alarm gekommen ist
            Out = 4,
            ClearedUser = 8
        }

        /// <summary>
        /// Numbered from 0 in declaration order, ByDay 0 up to ByInterface 5.
        /// </summary>
        private enum PageEvents
        {
            ByDay = 0,
            ByWeek,
            ByMonth,
            ByYear,
            ByTrigger,
            ByInterface,
        }
    #endregion

    #region Klassen
    /// <summary>
    /// Adds one AlarmClass for each Class child that has attributes; Class elements without
    /// attributes are skipped. The loop ends on the &lt;/Classes&gt; end element or when the depth
    /// falls back, leaving the reader there for the caller's next Read().
    /// </summary>
    private static void ReadClasses(XmlReader xmlReader, AlarmClassCollection alarmClasses)
    {
      // A self-closing <Classes/> without attributes has no children, so nothing is read and the
      // reader is not moved.
      if (xmlReader.IsEmptyElement && !xmlReader.HasAttributes)
        return;

      const string endElementName = XMLConst.XMLCLASSES;
      var currentDepth = xmlReader.Depth;

      // Klassendefinitionen
      while (xmlReader.Read() && xmlReader.Depth > currentDepth && (xmlReader.Name != endElementName || xmlReader.NodeType != XmlNodeType.EndElement))
      {
        if (xmlReader.Name == XMLConst.XMLCLASS && xmlReader.HasAttributes)
        {
          alarmClasses.Add(ReadAlarmClassDefinition(xmlReader));
        }
      }
    }

        /// <summary>
        /// Stored in the Ack attribute as 0 (AckReset) to 3 (NoAck); ConvertToAcknowledgeType maps
        /// each to the runtime AcknowledgeType.
        /// </summary>
        private enum AcknowledgeModes
        {
            AckReset = 0,    // Alarm wird bestätigt wenn er gelöscht ist
            AckOnce,         // normale Bestätigung
            AckTwice,        // Bestätigen im Kommt- und im Geht-Zustand erforderlich,
                             //  d.h. ein quittierter, aber aktiver Alarm muß nochmals bestätigt werden
            NoAck,           // ab V4.0.0 Meldung "Alarm darf nicht bestätigt werden"
        }

    /// <summary>
    /// Reads one Class element's attributes without moving the reader. Ack defaults to AckOnce,
    /// which becomes AcknowledgeType.Acknowledge; Save and SngAck default to false.
    /// </summary>
    internal static AlarmClass ReadAlarmClassDefinition(XmlReader xmlReader)
    {
      AlarmClass alarmClass = new AlarmClass()
      {
        Name = xmlReader.GetAttribute("Name"),
        AcknowledgeType = ConvertToAcknowledgeType(XmlHelper.ReadEnumAttribute(xmlReader, "Ack", AcknowledgeModes.AckOnce)),
        Save = XmlHelper.ReadBoolAttribute(xmlReader, "Save", false),
        SingleAcknowledge = XmlHelper.ReadBoolAttribute(xmlReader, "SngAck", false)
      };

      // Attached parameters
      if (XmlHelper.TryReadIntAttribute(xmlReader, "BkClrActive", out int Value))
      {
        // Each of the eight colour attributes becomes an attached parameter only when
        // TryReadIntAttribute succeeds, so an absent attribute leaves no entry rather than a
        // default value. The single Value variable is reused for all eight.
        alarmClass.AttachedParameters.AddAlarmClassParameter(AttachedAlarmClassParameterNames.BackgroundActive, Value);
      }

      if (XmlHelper.TryReadIntAttribute(xmlReader, "BkClrActiveAck", out Value))
      {
        alarmClass.AttachedParameters.AddAlarmClassParameter(AttachedAlarmClassParameterNames.BackgroundActiveAcknowledged, Value);
      }

      if (XmlHelper.TryReadIntAttribute(xmlReader, "BkClrInactive", out Value))
      {
        alarmClass.AttachedParameters.AddAlarmClassParameter(AttachedAlarmClassParameterNames.BackgroundInactive, Value);
      }

      if (XmlHelper.TryReadIntAttribute(xmlReader, "BkClrInactiveAck", out Value))
      {
        alarmClass.AttachedParameters.AddAlarmClassParameter(AttachedAlarmClassParameterNames.BackgroundInactiveAcknowledged, Value);
      }

      if (XmlHelper.TryReadIntAttribute(xmlReader, "FrClrActive", out Value))
      {
        alarmClass.AttachedParameters.AddAlarmClassParameter(AttachedAlarmClassParameterNames.ForegroundActive, Value);
      }

      if (XmlHelper.TryReadIntAttribute(xmlReader, "FrClrActiveAck", out Value))
      {
        alarmClass.AttachedParameters.AddAlarmClassParameter(AttachedAlarmClassParameterNames.ForegroundActiveAcknowledged, Value);
      }

      if (XmlHelper.TryReadIntAttribute(xmlReader, "FrClrInactive", out Value))
      {
        alarmClass.AttachedParameters.AddAlarmClassParameter(AttachedAlarmClassParameterNames.ForegroundInactive, Value);
      }

      if (XmlHelper.TryReadIntAttribute(xmlReader, "FrClrInactiveAck", out Value))
      {
        alarmClass.AttachedParameters.AddAlarmClassParameter(AttachedAlarmClassParameterNames.ForegroundInactiveAcknowledged, Value);
      }

      return alarmClass;
    }

    /// <summary>
    /// Maps each of the four file modes one to one. A number outside them also yields
    /// NoAcknowledge.
    /// </summary>
    private static AcknowledgeType ConvertToAcknowledgeType(AcknowledgeModes acknowledgeModes)
    {
      switch (acknowledgeModes)
      {
        case AcknowledgeModes.AckReset:
          return AcknowledgeType.Reset;
        case AcknowledgeModes.AckOnce:
          return AcknowledgeType.Acknowledge;
        case AcknowledgeModes.AckTwice:
          return AcknowledgeType.DoubleAcknowledge;
        case AcknowledgeModes.NoAck:
          return AcknowledgeType.NoAcknowledge;
        default:
          return AcknowledgeType.NoAcknowledge;
      }
    }

    #endregion Klassen

    #region Meldungstypen

    /// <summary>
    /// Walks the Types element, which holds a ValueAlarms list and a BitBlockAlarms list, and adds
    /// one type per attributed Type child to the matching collection of the alarm system. Each
    /// inner loop stops on its own list's end element. The outer loop then continues with the next
    /// sibling until the depth returns to that of Types.
    /// </summary>
    private static void ReadTypes(XmlReader xmlReader, AlarmSystem alarmSystem)
    {
      if (xmlReader.IsEmptyElement && !xmlReader.HasAttributes)
        return;

      const string endOfTypesDefinition = XMLConst.XMLALARMTYPES;
      int currentDepth = xmlReader.Depth;

      // um die Typendefinitionen mit den Typenvorgaben zu durchsuchen
      while (xmlReader.Read() && xmlReader.Depth > currentDepth)
      {
        if (xmlReader.Name == XMLConst.XMLVALUEALARMS)
        {
          // A list is read unless it is self-closing without attributes.
          if (!xmlReader.IsEmptyElement || xmlReader.HasAttributes)
          {
            var endOfValueAlarmTypes = XMLConst.XMLVALUEALARMS;
            var alarmTypeCollectionDepth = xmlReader.Depth;
            // Stops at </ValueAlarms>. Elements inside a Type are consumed by
            // ReadAlarmTypeDefinition, which returns on its own </Type>, so this loop does not see
            // them.
            while (xmlReader.Read() && xmlReader.Depth > alarmTypeCollectionDepth && (xmlReader.Name != endOfValueAlarmTypes || xmlReader.NodeType != XmlNodeType.EndElement))
            {
              if (xmlReader.Name == XMLConst.XMLALARMTYPE && xmlReader.HasAttributes)
              {
                alarmSystem.ValueAlarmTypes.Add(ReadAlarmTypeDefinition<ValueAlarmType>(xmlReader));
              }
            }
          }
        }
        else if (xmlReader.Name == XMLConst.XMLBITBLOCKALARMS)
        {
          if (!xmlReader.IsEmptyElement || xmlReader.HasAttributes)
          {
            var endOfValueAlarmTypes = XMLConst.XMLBITBLOCKALARMS;
            var alarmTypeCollectionDepth = xmlReader.Depth;
            while (xmlReader.Read() && xmlReader.Depth > alarmTypeCollectionDepth && (xmlReader.Name != endOfValueAlarmTypes || xmlReader.NodeType != XmlNodeType.EndElement))
            {
              if (xmlReader.Name == XMLConst.XMLALARMTYPE && xmlReader.HasAttributes)
              {
                alarmSystem.BitBlockAlarmTypes.Add(ReadAlarmTypeDefinition<BitBlockAlarmType>(xmlReader));
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Creates a ValueAlarmType or BitBlockAlarmType from one Type element. Missing mode attributes
    /// default to using the alarm definition's string. The priority is the exception: its default
    /// adds the alarm definition value and the type value. Two merge-mode entries, for the
    /// parameter text and the parameter value, are appended in every case; P1Mode and P2Mode
    /// default to the alarm definition's string and value.
    /// </summary>
    private static T ReadAlarmTypeDefinition<T>(XmlReader xmlReader) where T : AlarmTypeBase, new()
    {
      var alarmType = new T()
      {
        Name = XmlHelper.ReadStringAttribute(xmlReader, "Name", ""),
        Comment = XmlHelper.ReadStringAttribute(xmlReader, "Cmt", ""),
        AcknowledgeVariableMode = XmlHelper.ReadEnumAttribute(xmlReader, "ItmAckMode", AlarmTypeStringParameterMode.UseAlarmDefinitionString),
        StateVariableMode = XmlHelper.ReadEnumAttribute(xmlReader, "ItmStMode", AlarmTypeStringParameterMode.UseAlarmDefinitionString),
        TextMode = XmlHelper.ReadEnumAttribute(xmlReader, "TxtMode", AlarmTypeStringParameterMode.UseAlarmDefinitionString),
        PriorityMode = XmlHelper.ReadEnumAttribute(xmlReader, "PrioMode", AlarmTypeValueParameterMode.AddAlarmDefinitionAndAlarmTypeValues),
      };

      alarmType.AttachedParameterMergeModes.Add(new AttachedParameterTextMergeMode
        {
          ParameterName = AttachedSystemParameterNames.ParameterText.ToString(),
          Mode = XmlHelper.ReadEnumAttribute(xmlReader, "P1Mode", AlarmTypeStringParameterMode.UseAlarmDefinitionString)
        });

      alarmType.AttachedParameterMergeModes.Add(new AttachedParameterValueMergeMode
        {
          ParameterName = AttachedSystemParameterNames.ParameterValue.ToString(),
          Mode = XmlHelper.ReadEnumAttribute(xmlReader, "P2Mode", AlarmTypeValueParameterMode.UseAlarmDefinitionValue)
        });

      // extra reading
      var valueAlarmType = alarmType as ValueAlarmType;
      // ResetMode exists only on value alarm types and defaults to ResetOnNewValue.
      if (valueAlarmType != null)
      {
        valueAlarmType.ResetMode = XmlHelper.ReadEnumAttribute(xmlReader, "ResetMode", ResetMode.ResetOnNewValue);
      }

      // A self-closing Type has no children, and reading on would move past it. Otherwise the
      // children are read up to the matching </Type>.
      if (!xmlReader.IsEmptyElement)
      {
        const string endOfAlarmTypeDefinition = XMLConst.XMLALARMTYPE;
        var currentDepth = xmlReader.Depth;

        // um die Typendefinitionen mit den Typenvorgaben zu durchsuchen
        while (xmlReader.Read() && xmlReader.Depth > currentDepth)
        {
          // Returning here leaves the reader on </Type>, so the enclosing list loop's next Read()
          // reaches the following Type.
          if (xmlReader.Name == endOfAlarmTypeDefinition && xmlReader.NodeType == XmlNodeType.EndElement)
            // EndElement!
          {
            return alarmType;
          }
          // Values is read as value alarms for a value alarm type and as bits for a bit block
          // type; Bits is taken as belonging to a bit block type.
          if (xmlReader.Name == XMLConst.XMLALARMVALUES && valueAlarmType != null)
          {
            ReadValueAlarmTypeValues(xmlReader, valueAlarmType.Values);
          }
          else if (xmlReader.Name == XMLConst.XMLALARMVALUES || xmlReader.Name == XMLConst.XMLALARMBITS)
          {
            // ReadTypes creates a Type under BitBlockAlarms as a BitBlockAlarmType, so its Values
            // or Bits child fills that type's Bits.
            ReadBitBlockAlarmTypeValues(xmlReader, (alarmType as BitBlockAlarmType).Bits);
          }
        }
      }

      return alarmType;
    }

    /// <summary>
    /// Adds one ValueAlarm per attributed Value child, up to &lt;/Values&gt;. By default the alarm
    /// is enabled with class "Alarm", value, priority and bit numbers are 0, and names and comment
    /// are empty. The bit numbers are cast to byte; in the default unchecked context only the low 8
    /// bits remain, so 300 becomes 44.
    /// </summary>
    internal static void ReadValueAlarmTypeValues(XmlReader xmlReader, ValueAlarmCollection valueAlarms)
    {
      if (xmlReader.IsEmptyElement && !xmlReader.HasAttributes)
        return;

      var endOfAlarmTypeDefinition = XMLConst.XMLALARMVALUES;
      var currentDepth = xmlReader.Depth;

      // um die Typendefinitionen mit den Typenvorgaben zu durchsuchen
      while (xmlReader.Read() && xmlReader.Depth > currentDepth && (xmlReader.Name != endOfAlarmTypeDefinition || xmlReader.NodeType != XmlNodeType.EndElement))
      {
        if (xmlReader.Name == XMLConst.XMLALARMVALUE && xmlReader.HasAttributes)
        {
          var valueAlarm = new ValueAlarm
            {
              Name = XmlHelper.ReadStringAttribute(xmlReader, "Name", ""),
              Comment = XmlHelper.ReadStringAttribute(xmlReader, "Cmt", ""),
              Value = XmlHelper.ReadIntAttribute(xmlReader, "Value", 0),
              Priority = XmlHelper.ReadIntAttribute(xmlReader, "Prio", 0),
              Enabled = XmlHelper.ReadBoolAttribute(xmlReader, "On", true),
              ClassName = XmlHelper.ReadStringAttribute(xmlReader, "Cls", "Alarm"),
              StateVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmSt", ""),
              StateVariableBitNumber = (byte)XmlHelper.ReadIntAttribute(xmlReader, "ItmStB", 0),
              AcknowledgeVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmAck", ""),
              AcknowledgeVariableBitNumber = (byte)XmlHelper.ReadIntAttribute(xmlReader, "ItmAckB", 0),
            };

          // Attached P1/P2 parameters are read from the same Value element before the alarm is
          // added.
          ReadAttachedAlarmParameters(xmlReader, valueAlarm.AttachedParameters);

          valueAlarms.Add(valueAlarm);
        }
      }
    }

    /// <summary>
    /// Accepts either spelling of the bit list: Values holding Value elements, or Bits holding Bit
    /// elements. An end element of either list ends the loop. BitNo and Prio default to 0, LowAct
    /// to false, On to true and Cls to "Alarm"; the variable bit numbers are cast to byte as for
    /// value alarms.
    /// </summary>
    internal static void ReadBitBlockAlarmTypeValues(XmlReader xmlReader, BitBlockAlarmCollection bitAlarms)
    {
      if (xmlReader.IsEmptyElement && !xmlReader.HasAttributes)
        return;

      var currentDepth = xmlReader.Depth;

      while (xmlReader.Read() && xmlReader.Depth > currentDepth
        && ((xmlReader.Name != XMLConst.XMLALARMVALUES
        && xmlReader.Name != XMLConst.XMLALARMBITS) || xmlReader.NodeType != XmlNodeType.EndElement))
      {
        if ((xmlReader.Name == XMLConst.XMLALARMVALUE || xmlReader.Name == XMLConst.XMLALARMBIT) && xmlReader.HasAttributes)
        {
          BitBlockAlarm bitBlockAlarm = new BitBlockAlarm()
          {
            Name = XmlHelper.ReadStringAttribute(xmlReader, "Name", ""),
            Comment = XmlHelper.ReadStringAttribute(xmlReader, "Cmt", ""),
            BitNumber = XmlHelper.ReadIntAttribute(xmlReader, "BitNo", 0),
            LowActive = XmlHelper.ReadBoolAttribute(xmlReader, "LowAct", false),
            Priority = XmlHelper.ReadIntAttribute(xmlReader, "Prio", 0),
            Enabled = XmlHelper.ReadBoolAttribute(xmlReader, "On", true),
            ClassName = XmlHelper.ReadStringAttribute(xmlReader, "Cls", "Alarm"),
            StateVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmSt", ""),
            StateVariableBitNumber = (byte)XmlHelper.ReadIntAttribute(xmlReader, "ItmStB", 0),
            AcknowledgeVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmAck", ""),
            AcknowledgeVariableBitNumber = (byte)XmlHelper.ReadIntAttribute(xmlReader, "ItmAckB", 0),
          };

          ReadAttachedAlarmParameters(xmlReader, bitBlockAlarm.AttachedParameters);

          bitAlarms.Add(bitBlockAlarm);
        }
      }
    }
    #endregion Meldungstypen

    #region Meldungsgruppen
    /// <summary>
    /// ReadAlarmGroupDefinition calls back into this method for a nested Groups list, so groups
    /// form a tree of any depth. A nested list's &lt;/Groups&gt; is consumed inside the nested
    /// call, so each call stops on its own end element.
    /// </summary>
    private static void ReadGroups(XmlReader xmlReader, AlarmGroupCollection alarmGroups)
    {
      if (xmlReader.IsEmptyElement && !xmlReader.HasAttributes)
        return;

      const string endElementName = XMLConst.XMLGROUPS;
      int currentDepth = xmlReader.Depth;

      while (xmlReader.Read() && xmlReader.Depth > currentDepth && (xmlReader.Name != endElementName || xmlReader.NodeType != XmlNodeType.EndElement))
      {
        if (xmlReader.Name == XMLConst.XMLGROUP && xmlReader.HasAttributes)
        {
          AlarmGroup alarmGroup = ReadAlarmGroupDefinition(xmlReader);
          alarmGroups.Add(alarmGroup);
        }
      }
    }

    /// <summary>
    /// Reads one Group's attributes, then its children up to the matching &lt;/Group&gt;. A Groups
    /// child becomes nested groups and an Alarms child becomes the group's alarms. Missing variable
    /// names default to empty strings, bit numbers to 0, StateBitMode to Full and On to true.
    /// </summary>
    private static AlarmGroup ReadAlarmGroupDefinition(XmlReader xmlReader)
    {
      var alarmGroup = new AlarmGroup
      {
        Name = XmlHelper.ReadStringAttribute(xmlReader, "Name", ""),
        Enabled = XmlHelper.ReadBoolAttribute(xmlReader, "On", true),
        DeactivationVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmOff", ""),
        DeactivationVariableBitNo = XmlHelper.ReadShortAttribute(xmlReader, "ItmOffB", 0),
        StateVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmSt", ""),
        StateVariableBitMode = XmlHelper.ReadEnumAttribute(xmlReader, "StateBitMode", StateBitMode.Full),
        StateVariableBitNo = XmlHelper.ReadShortAttribute(xmlReader, "ItmStB", 0),
        AcknowledgeVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmAck", ""),
        AcknowledgeVariableBitNo = XmlHelper.ReadShortAttribute(xmlReader, "ItmAckB", 0),
        PriorityVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmPrio", "")
      };

      // HlpID becomes a HelpFile attached parameter only when TryReadStringAttribute succeeds.
      if (XmlHelper.TryReadStringAttribute(xmlReader, "HlpID", out string value))
      {
        alarmGroup.AttachedParameters.AddAlarmGroupParameter(AttachedAlarmGroupParameterNames.HelpFile, value);
      }

      // A self-closing Group is complete after its attributes, and reading on would move past it.
      if (!xmlReader.IsEmptyElement)
      {
        const string endElementName = XMLConst.XMLGROUP;
        var currentDepth = xmlReader.Depth;

        while (xmlReader.Read() && xmlReader.Depth > currentDepth)
        {
          // Breaking here leaves the reader on </Group>, so the calling ReadGroups loop continues
          // with the next sibling.
          if (xmlReader.Name == endElementName && xmlReader.NodeType == XmlNodeType.EndElement)
            break;

          if (xmlReader.Name == XMLConst.XMLGROUPS)
          {
            ReadGroups(xmlReader, alarmGroup.AlarmGroups);
          }
          else if (xmlReader.Name == XMLConst.XMLALARMS)
          {
            ReadAlarms(xmlReader, alarmGroup.Alarms);
          }
        }
      }

      return alarmGroup;
    }

    /// <summary>
    /// The AType text is compared after ToLower, so "Numeric" and "NUMERIC" both give Numeric, and
    /// "BitBlock" gives Bitfield. A missing attribute or any other text gives Bit.
    /// </summary>
    private static AlarmType GetAlarmType(XmlReader xmlReader)
    {
      var result = AlarmType.Bit;
      string type = XmlHelper.ReadStringAttribute(xmlReader, "AType", "Bit");

      if (type.ToLower() == "numeric")
        result = AlarmType.Numeric;
      else if (type.ToLower() == "bitblock")
      {
        result = AlarmType.Bitfield;
      }

      return result;
    }

    /// <summary>
    /// Adds one Alarm per attributed Alarm child, up to &lt;/Alarms&gt;. The type comes from
    /// GetAlarmType, bit numbers are read as short values, On defaults to true and Cls to "Alarm".
    /// </summary>
    internal static void ReadAlarms(XmlReader xmlReader, AlarmCollection alarms)
    {
      if (xmlReader.IsEmptyElement && !xmlReader.HasAttributes)
        return;

      var endElementName = XMLConst.XMLALARMS;
      var currentDepth = xmlReader.Depth;

      while (xmlReader.Read() && xmlReader.Depth > currentDepth && (xmlReader.Name != endElementName || xmlReader.NodeType != XmlNodeType.EndElement))
      {
        if (xmlReader.Name == XMLConst.XMLALARM && xmlReader.HasAttributes)
        {
          var alarm = new Alarm
            {
              Enabled = XmlHelper.ReadBoolAttribute(xmlReader, "On", true),
              Name = XmlHelper.ReadStringAttribute(xmlReader, "Name", ""),
              Type = GetAlarmType(xmlReader),
              TypeName = XmlHelper.ReadStringAttribute(xmlReader, "TypeName", ""),
              Priority = XmlHelper.ReadIntAttribute(xmlReader, "Prio", 0),
              EventVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmEvt", ""),
              EventVariableBitNumber = XmlHelper.ReadShortAttribute(xmlReader, "ItmEvtB", 0),
              AcknowledgeVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmAck", ""),
              AcknowledgeVariableBitNumber = XmlHelper.ReadShortAttribute(xmlReader, "ItmAckB", 0),
              StateVariableFullName = XmlHelper.ReadStringAttribute(xmlReader, "ItmSt", ""),
              StateVariableBitNumber = XmlHelper.ReadShortAttribute(xmlReader, "ItmStB", 0),
              ClassName = XmlHelper.ReadStringAttribute(xmlReader, "Cls", "Alarm"),
            };

          ReadAttachedAlarmParameters(xmlReader, alarm.AttachedParameters);

          alarms.Add(alarm);
        }
      }
    }

    /// <summary>
    /// Used for alarms, value alarms and bit alarms. P1 becomes a fixed parameter named Param1
    /// holding a string, and P2 one named Param2 holding an int. Each is added only when its Try
    /// read succeeds, so an alarm may carry neither, one or both.
    /// </summary>
    private static void ReadAttachedAlarmParameters(XmlReader xmlReader, ParameterCollection attachedParameters)
    {
      // Attached parameters
      if (XmlHelper.TryReadStringAttribute(xmlReader, "P1", out string param1))
      {
        attachedParameters.Add(new FixedValueParameter() { Name = "Param1", Value = param1 });
      }

      if (XmlHelper.TryReadIntAttribute(xmlReader, "P2", out int param2))
      {
        attachedParameters.Add(new FixedValueParameter() { Name = "Param2", Value = param2 });
      }
    }
    #endregion Meldungsgruppen

    #endregion // Funktionen
  }
}

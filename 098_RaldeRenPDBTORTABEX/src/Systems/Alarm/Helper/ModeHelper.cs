using System;
using System.Linq;
using System.Data;
using MelveLor.PDB.Collections;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper
{
    /// <summary>
    /// Enthält Methoden, um die Alarm-Modi umzuwandeln zwischen int, enumerations und Anzeige-Text.
    /// </summary>
    internal class ModeHelper
    {
        /// <summary>
        /// All display texts are read from this helper's ResTexts, so it must be set before any
        /// mode list is first built.
        /// </summary>
        AlarmSystemHelper alarmSystemHelper;
        EnumerationValueCollection alarmClassModes;
        EnumerationValueCollection priorityModes;
        EnumerationValueCollection resetModes;
        EnumerationValueCollection textModes;
        EnumerationValueCollection parameter1Modes;
        EnumerationValueCollection parameter2Modes;
        EnumerationValueCollection itemModes;

        /// <summary>
        /// Initialisiert die Klasse <see cref="ModeHelper"/>.
        /// </summary>
        /// <param name="alarmSystemHelper">Der Alarm-Helfer.</param>
        internal ModeHelper(AlarmSystemHelper alarmSystemHelper)
        {
            this.alarmSystemHelper = alarmSystemHelper;
        }

        /// <summary>
        /// Ermittelt den Wert für den alarmTypeClassMode passend zum Int-Wert.
        /// </summary>
        /// <param name="value">Der Modus als Wert.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert übergeben wird.</param>
        /// <returns>Enumerationswert zum übergebenen int-Wert.</returns>
        internal RaldeRen.ProjectFileModel.AlarmClassMode GetAlarmClassMode(int value, RaldeRen.ProjectFileModel.AlarmClassMode defaultValue = AlarmClassMode.None)
        {
            // This shares its mapping with AlarmClassModes, so a stored number and its list entry
            // always agree.
            return GetAlarmTypeClassMode(value, defaultValue);
        }

        /// <summary>
        /// Ermittelt den Wert als Index für den alarmTypeClassMode passend zum Enumerationswert.
        /// </summary>
        /// <param name="valueMode">Der Modus als Enumerationswert.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert übergeben wird.</param>
        /// <returns>Int-Value zum übergebenen Enumerationswert.</returns>
        internal int GetAlarmClassMode(RaldeRen.ProjectFileModel.AlarmClassMode valueMode, int defaultValue = 0)
        {
            return GetAlarmTypeClassMode(valueMode, defaultValue);
        }

        /// <summary>
        /// Liefert die Alarmklassen-Modi als Collection (für ComboBox für Value, Anzeigewert).
        /// </summary>
        internal EnumerationValueCollection AlarmClassModes
        {
            get
            {
                // The list is built once on first access and then reused, so every caller receives
                // the same collection instance. Display texts are resolved at that first access
                // only.
                if (alarmClassModes == null)
                {
                    alarmClassModes = new EnumerationValueCollection();
                    AddAlarmClassMode(alarmClassModes, GetAlarmTypeClassMode(AlarmClassMode.None));
                    AddAlarmClassMode(alarmClassModes, GetAlarmTypeClassMode(AlarmClassMode.Constant));
                }
                return alarmClassModes;
            }
        }

        /// <summary>
        /// The display text comes from a resource key ending in the stored number, e.g.
        /// "ValueAlarmType.Parameter.AlarmClassMode.EnumValue.1" for Constant. Each listed number
        /// needs a matching resource entry.
        /// </summary>
        private void AddAlarmClassMode(EnumerationValueCollection valueCollection, int value)
        {
            valueCollection.Add(new EnumerationValue()
            {
                Value = value,
                DisplayValue = alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.AlarmClassMode.EnumValue." + value)
            });
        }

        /// <summary>
        /// Ermittelt den Wert für den Modus passend zum Int-Wert.
        /// </summary>
        /// <param name="value">Der Modus als Wert.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal AlarmTypeValueParameterMode GetPriorityMode(int value, AlarmTypeValueParameterMode defaultValue = AlarmTypeValueParameterMode.None)
        {
            // Priority uses the value mode mapping, so the accepted stored numbers are 0 to 2.
            return GetValueMode(value, defaultValue);
        }

        /// <summary>
        /// Ermittelt den Wert als Index für den PriorityMode passend zum Enumerationswert. 
        /// </summary>
        /// <param name="valueMode">Der Modus als Enumeration.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal int GetPriorityMode(AlarmTypeValueParameterMode valueMode, int defaultValue = 0)
        {
            return GetValueMode(valueMode, defaultValue);
        }

        /// <summary>
        /// Liefert die Prioritäts-Modi als Collection (für ComboBox für Value, Anzeigewert).
        /// </summary>
        internal EnumerationValueCollection PriorityModes
        {
            get
            {
                // The list is built lazily on first access. It offers only the three value modes
                // that GetValueMode knows about.
                if (priorityModes == null)
                {
                    priorityModes = new EnumerationValueCollection();
                    AddPriorityMode(priorityModes, GetValueMode(AlarmTypeValueParameterMode.None));
                    AddPriorityMode(priorityModes, GetValueMode(AlarmTypeValueParameterMode.Constant));
                    AddPriorityMode(priorityModes, GetValueMode(AlarmTypeValueParameterMode.ModuleProperty));
                }
                return priorityModes;
            }
        }

        /// <summary>
        /// The resource key is the prefix plus the stored number, e.g.
        /// "ValueAlarmType.Parameter.PriorityMode.EnumValue.2" for ModuleProperty.
        /// </summary>
        private void AddPriorityMode(EnumerationValueCollection valueCollection, int value)
        {
            valueCollection.Add(new EnumerationValue()
            {
                Value = value,
                DisplayValue = alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.PriorityMode.EnumValue." + value.ToString())
            });
        }

        /// <summary>
        /// Ermittelt den Wert für den Modus passend zum Int-Wert.
        /// </summary>
        /// <param name="value">Der Modus als Wert.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal ResetMode GetResetMode(int value, ResetMode defaultValue = ResetMode.ResetUntilAcknowledge)
        {
            // These numbers are persisted and used in resource keys, so they must not be
            // renumbered. Note that the default for an unknown number is ResetUntilAcknowledge,
            // not the mode for 0.
            switch (value)
            {
                case 0:
                    return ResetMode.NoReset;
                case 1:
                    return ResetMode.ResetBeforeAcknowledge;
                case 2:
                    return ResetMode.ResetUntilAcknowledge;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// Ermittelt den Wert als Index für den ResetMode passend zum Enumerationswert. 
        /// </summary>
        /// <param name="valueMode">Der Modus als Enumeration.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal int GetResetMode(ResetMode valueMode, int defaultValue = 0)
        {
            // This is the inverse of GetResetMode(int). An unlisted member returns defaultValue,
            // which is 0 and therefore reads back as NoReset.
            switch (valueMode)
            {
                case ResetMode.NoReset:
                    return 0;
                case ResetMode.ResetBeforeAcknowledge:
                    return 1;
                case ResetMode.ResetUntilAcknowledge:
                    return 2;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// Liefert die Reset-Modi als Collection (für ComboBox für Value, Anzeigewert).
        /// </summary>
        internal EnumerationValueCollection ResetModes
        {
            get
            {
                if (resetModes == null)
                {
                    resetModes = new EnumerationValueCollection();
                    // The list order is what a selection list shows: ResetUntilAcknowledge (2),
                    // ResetBeforeAcknowledge (1), then NoReset (0). This is the reverse of the
                    // numeric order.
                    AddResetMode(resetModes, GetResetMode(ResetMode.ResetUntilAcknowledge));
                    AddResetMode(resetModes, GetResetMode(ResetMode.ResetBeforeAcknowledge));
                    AddResetMode(resetModes, GetResetMode(ResetMode.NoReset));
                }
                return resetModes;
            }
        }

        /// <summary>
        /// The resource key ends in the stored reset number (0, 1 or 2), not in the position of the
        /// entry in the list.
        /// </summary>
        private void AddResetMode(EnumerationValueCollection valueCollection, int value)
        {
            valueCollection.Add(new EnumerationValue()
            {
                Value = value,
                DisplayValue = alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.ResetMode.EnumValue." + value.ToString())
            });
        }

        /// <summary>
        /// Ermittelt die Serialisierungsart für den Text passend zum Int-Wert.
        /// </summary>
        /// <param name="value">Der Modus als Wert.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal AlarmTypeStringParameterMode GetTextMode(int value, AlarmTypeStringParameterMode defaultValue = AlarmTypeStringParameterMode.None)
        {
            // Text uses the string mode mapping, so the accepted stored numbers are 0 to 3.
            return GetStringMode(value, defaultValue);
        }

        /// <summary>
        /// Ermittelt die Serialisierungsart als Index für den textMode passend zum Enumerationswert. 
        /// </summary>
        /// <param name="valueMode">Der Modus als Enumeration.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal int GetTextMode(AlarmTypeStringParameterMode valueMode, int defaultValue = 0)
        {
            return GetStringMode(valueMode, defaultValue);
        }

        /// <summary>
        /// Liefert die Text-Modi als Collection (für ComboBox für Value, Anzeigewert).
        /// </summary>
        internal EnumerationValueCollection TextModes
        {
            get
            {
                if (textModes == null)
                {
                    textModes = new EnumerationValueCollection();
                    // Text, Parameter1 and Item lists offer only None (0) and Constant (1), even
                    // though GetStringMode also maps Key (2) and ModuleProperty (3). Rows holding
                    // 2 or 3 therefore have no entry in these lists.
                    AddTextMode(textModes, GetStringMode(AlarmTypeStringParameterMode.None));
                    AddTextMode(textModes, GetStringMode(AlarmTypeStringParameterMode.Constant));
                }
                return textModes;
            }
        }

        private void AddTextMode(EnumerationValueCollection valueCollection, int value)
        {
            valueCollection.Add(new EnumerationValue()
            {
                Value = value,
                DisplayValue = alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.TextMode.EnumValue." + value.ToString())
            });
        }

        /// <summary>
        /// Ermittelt den Wert für den Modus passend zum Int-Wert.
        /// </summary>
        /// <param name="value">Der Modus als Wert.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal AlarmTypeStringParameterMode GetParameter1Mode(int value, AlarmTypeStringParameterMode defaultValue = AlarmTypeStringParameterMode.None)
        {
            return GetStringMode(value, defaultValue);
        }

        /// <summary>
        /// Ermittelt den Wert als Index für den parameter1Mode passend zum Enumerationswert. 
        /// </summary>
        /// <param name="valueMode">Der Modus als Enumeration.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal int GetParameter1Mode(AlarmTypeStringParameterMode valueMode, int defaultValue = 0)
        {
            return GetStringMode(valueMode, defaultValue);
        }

        /// <summary>
        /// Liefert die Text-Modi für Parameter1 als Collection (für ComboBox für Value, Anzeigewert).
        /// </summary>
        internal EnumerationValueCollection Parameter1Modes
        {
            get
            {
                if (parameter1Modes == null)
                {
                    parameter1Modes = new EnumerationValueCollection();
                    AddParameter1Mode(parameter1Modes, GetStringMode(AlarmTypeStringParameterMode.None));
                    AddParameter1Mode(parameter1Modes, GetStringMode(AlarmTypeStringParameterMode.Constant));
                }
                return parameter1Modes;
            }
        }

        private void AddParameter1Mode(EnumerationValueCollection valueCollection, int value)
        {
            valueCollection.Add(new EnumerationValue()
            {
                Value = value,
                DisplayValue = alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.Parameter1Mode.EnumValue." + value.ToString())
            });
        }

        /// <summary>
        /// Ermittelt den Wert für den Modus passend zum Int-Wert.
        /// </summary>
        /// <param name="value">Der Modus als Wert.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal AlarmTypeValueParameterMode GetParameter2Mode(int value, AlarmTypeValueParameterMode defaultValue = AlarmTypeValueParameterMode.None)
        {
            return GetValueMode(value, defaultValue);
        }

        /// <summary>
        /// Ermittelt den Wert als Index für den parameter2Mode passend zum Enumerationswert.
        /// </summary>
        /// <param name="valueMode">Der Modus als Enumeration.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal int GetParameter2Mode(AlarmTypeValueParameterMode valueMode, int defaultValue = 0)
        {
            return GetValueMode(valueMode, defaultValue);
        }

        /// <summary>
        /// Liefert die Wert-Modi für Parameter2 als Collection (für ComboBox für Value, Anzeigewert).
        /// </summary>
        internal EnumerationValueCollection Parameter2Modes
        {
            get
            {
                if (parameter2Modes == null)
                {
                    parameter2Modes = new EnumerationValueCollection();
                    AddParameter2Mode(parameter2Modes, GetValueMode(AlarmTypeValueParameterMode.None));
                    AddParameter2Mode(parameter2Modes, GetValueMode(AlarmTypeValueParameterMode.Constant));
                    AddParameter2Mode(parameter2Modes, GetValueMode(AlarmTypeValueParameterMode.ModuleProperty));
                }
                return parameter2Modes;
            }
        }

        /// <summary>
        /// The Parameter2 list uses its own resource prefix, so its texts can differ from the
        /// priority texts even though both use the same numbers.
        /// </summary>
        private void AddParameter2Mode(EnumerationValueCollection valueCollection, int value)
        {
            valueCollection.Add(new EnumerationValue()
            {
                Value = value,
                DisplayValue = alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.Parameter2Mode.EnumValue." + value.ToString())
            });
        }

        /// <summary>
        /// Ermittelt den Wert für den Modus passend zum Int-Wert.
        /// </summary>
        /// <param name="value">Der Modus als Wert.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal AlarmTypeStringParameterMode GetItemMode(int value, AlarmTypeStringParameterMode defaultValue = AlarmTypeStringParameterMode.None)
        {
            return GetStringMode(value, defaultValue);
        }

        /// <summary>
        /// Ermittelt den Wert als Index für den itemMode passend zum Enumerationswert.
        /// </summary>
        /// <param name="valueMode">Der Modus als Enumeration.</param>
        /// <param name="defaultValue">Der Default-Wert falls ein nicht erwarteter Modus-Wert verwendet wird.</param>
        /// <returns>Wert für den Modus.</returns>
        internal int GetItemMode(AlarmTypeStringParameterMode valueMode, int defaultValue = 0)
        {
            return GetStringMode(valueMode, defaultValue);
        }

        /// <summary>
        /// Liefert die Text-Modi für ein Element als Collection (für ComboBox für Value, Anzeigewert).
        /// </summary>
        internal EnumerationValueCollection ItemModes
        {
            get
            {
                if (itemModes == null)
                {
                    itemModes = new EnumerationValueCollection();
                    AddItemMode(itemModes, GetStringMode(AlarmTypeStringParameterMode.None));
                    AddItemMode(itemModes, GetStringMode(AlarmTypeStringParameterMode.Constant));
                }
                return itemModes;
            }
        }

        private void AddItemMode(EnumerationValueCollection valueCollection, int value)
        {
            valueCollection.Add(new EnumerationValue()
            {
                Value = value,
                DisplayValue = alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.ItemMode.EnumValue." + value.ToString())
            });
        }

        /// <summary>
        /// Übernimmt den Wert für den Parameter1Mode aus der DataRow ins Objekt.
        /// </summary>
        /// <param name="definition">Die Alarmtyp-Definition.</param>
        /// <param name="dataRowInfo">Die Informationen zur Datenzeile.</param>
        public void WriteParameter1ModeInObject(AlarmTypeBase definition, DataRowInfo dataRowInfo)
        {
            // Both arguments must be non-null, otherwise the method returns without changing
            // anything. The same guard is used by the other three transfer methods.
            if (definition != null && dataRowInfo != null)
            {
                // Only an entry whose name matches Parameter1 and which is a text merge mode
                // counts. An entry with that name but a different type yields null here, so the
                // else branch adds a second entry under the same name instead of replacing it.
                AttachedParameterTextMergeMode textMergeMode = definition.AttachedParameterMergeModes.FirstOrDefault(x => x.ParameterName == AttachedParameterHelper.FileSerializationNameParameter1) as AttachedParameterTextMergeMode;
                if (textMergeMode != null)
                {
                    // The cell value is unboxed with a direct int cast, so the column must hold a
                    // boxed Int32; a DBNull, long or string there throws InvalidCastException. The
                    // fallback passed to GetValue is the stored number for None (0), and any
                    // number outside 0 to 3 maps to None as well.
                    textMergeMode.Mode = GetParameter1Mode((int)dataRowInfo.GetValue("Param1Mode", GetParameter1Mode(AlarmTypeStringParameterMode.None)));
                }
                else
                {
                    // The mode is computed the same way as in the update branch, so a missing
                    // entry and an existing entry end up with the same mode for the same row.
                    definition.AttachedParameterMergeModes.Add(new AttachedParameterTextMergeMode() { ParameterName = AttachedParameterHelper.FileSerializationNameParameter1, Mode = GetParameter1Mode((int)dataRowInfo.GetValue("Param1Mode", GetParameter1Mode(AlarmTypeStringParameterMode.None))) });
                }
            }
        }

        /// <summary>
        /// Übernimmt den Wert für den Parameter2Mode aus der DataRow ins Objekt.
        /// </summary>
        /// <param name="definition">Die Alarmtyp-Definition.</param>
        /// <param name="dataRowInfo">Die Informationen zur Datenzeile.</param>
        public void WriteParameter2ModeInObject(AlarmTypeBase definition, DataRowInfo dataRowInfo)
        {
            if (definition != null && dataRowInfo != null)
            {
                // This looks for a value merge mode under the Parameter2 name. A text merge mode
                // stored under that name is not matched and leads to a new entry being added.
                AttachedParameterValueMergeMode valueMergeMode = definition.AttachedParameterMergeModes.FirstOrDefault(x => x.ParameterName == AttachedParameterHelper.FileSerializationNameParameter2) as AttachedParameterValueMergeMode;
                if (valueMergeMode != null)
                {
                    // Parameter2 uses the value mapping, so stored 0, 1 and 2 are the only
                    // accepted numbers. A stored 3, which means ModuleProperty for the string
                    // modes, falls back to None here.
                    valueMergeMode.Mode = GetParameter2Mode((int)dataRowInfo.GetValue("Param2Mode", GetParameter2Mode(AlarmTypeValueParameterMode.None)));
                }
                else
                {
                    definition.AttachedParameterMergeModes.Add(new AttachedParameterValueMergeMode() { ParameterName = AttachedParameterHelper.FileSerializationNameParameter2, Mode = GetParameter2Mode((int)dataRowInfo.GetValue("Param2Mode", GetParameter2Mode(AlarmTypeValueParameterMode.None))) });
                }
            }
        }

        /// <summary>
        /// Übernimmt den Wert für den Parameter1Mode aus dem Objekt in die DataRow.
        /// </summary>
        /// <param name="definition">Die Alarmtyp-Definition.</param>
        /// <param name="dataRow">Die Datenzeile.</param>
        public void WriteParameter1InDataRow(AlarmTypeBase definition, DataRow dataRow)
        {
            // The row is written only when both arguments are present, so a null definition leaves
            // the previous Param1Mode cell untouched.
            if (definition != null && dataRow != null)
            {
                AttachedParameterTextMergeMode textMergeMode = definition.AttachedParameterMergeModes.FirstOrDefault(x => x.ParameterName == AttachedParameterHelper.FileSerializationNameParameter1) as AttachedParameterTextMergeMode;
                if (textMergeMode != null)
                {
                    // This writes the stored number for the text mode, e.g. Key becomes 2. A later
                    // WriteParameter1ModeInObject turns that 2 back into Key.
                    dataRow["Param1Mode"] = GetParameter1Mode(textMergeMode.Mode);
                }
                else
                {
                    dataRow["Param1Mode"] = AlarmTypeValueParameterMode.None;
                }
            }
        }

        /// <summary>
        /// Übernimmt den Wert für den Parameter2Mode aus dem Objekt in die DataRow.
        /// </summary>
        /// <param name="definition">Die Alarmtyp-Definition.</param>
        /// <param name="dataRow">Die Datenzeile.</param>
        public void WriteParameter2InDataRow(AlarmTypeBase definition, DataRow dataRow)
        {
            if (definition != null && dataRow != null)
            {
                AttachedParameterValueMergeMode valueMergeMode = definition.AttachedParameterMergeModes.FirstOrDefault(x => x.ParameterName == AttachedParameterHelper.FileSerializationNameParameter2) as AttachedParameterValueMergeMode;
                if (valueMergeMode != null)
                {
                    // This writes the stored number for the value mode, e.g. ModuleProperty
                    // becomes 2, which GetParameter2Mode maps back to ModuleProperty.
                    dataRow["Param2Mode"] = GetParameter2Mode(valueMergeMode.Mode);
                }
                else
                {
                    dataRow["Param2Mode"] = AlarmTypeStringParameterMode.None;
                }
            }
        }

        /// <summary>
        /// This maps stored numbers to value parameter modes: 0 is None, 1 is Constant and 2 is
        /// ModuleProperty. Any other number returns defaultValue. The numbers are persisted and
        /// used in resource keys, so they must not be renumbered.
        /// </summary>
        private AlarmTypeValueParameterMode GetValueMode(int value, AlarmTypeValueParameterMode defaultValue = AlarmTypeValueParameterMode.None)
        {
            switch (value)
            {
                case 0:
                    return AlarmTypeValueParameterMode.None;
                case 1:
                    return AlarmTypeValueParameterMode.Constant;
                case 2:
                    return AlarmTypeValueParameterMode.ModuleProperty;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// This is the inverse of the method above. An enum member not listed here returns
        /// defaultValue (0 unless given), which reads back as None.
        /// </summary>
        private int GetValueMode(AlarmTypeValueParameterMode valueMode, int defaultValue = 0)
        {
            switch (valueMode)
            {
                case AlarmTypeValueParameterMode.None:
                    return 0;
                case AlarmTypeValueParameterMode.Constant:
                    return 1;
                case AlarmTypeValueParameterMode.ModuleProperty:
                    return 2;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// String parameter modes use four numbers: 0 is None, 1 is Constant, 2 is Key and 3 is
        /// ModuleProperty. Unlike the value modes, ModuleProperty here is 3, not 2.
        /// </summary>
        private AlarmTypeStringParameterMode GetStringMode(int value, AlarmTypeStringParameterMode defaultValue = AlarmTypeStringParameterMode.None)
        {
            switch (value)
            {
                case 0:
                    return AlarmTypeStringParameterMode.None;
                case 1:
                    return AlarmTypeStringParameterMode.Constant;
                case 2:
                    return AlarmTypeStringParameterMode.Key;
                case 3:
                    return AlarmTypeStringParameterMode.ModuleProperty;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// This is the inverse of GetStringMode(int). For every listed member, a round trip returns
        /// the same member.
        /// </summary>
        private int GetStringMode(AlarmTypeStringParameterMode valueMode, int defaultValue = 0)
        {
            switch (valueMode)
            {
                case AlarmTypeStringParameterMode.None:
                    return 0;
                case AlarmTypeStringParameterMode.Constant:
                    return 1;
                case AlarmTypeStringParameterMode.Key:
                    return 2;
                case AlarmTypeStringParameterMode.ModuleProperty:
                    return 3;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// Alarm class modes accept only 0 (None) and 1 (Constant). Any other number returns
        /// defaultValue.
        /// </summary>
        private AlarmClassMode GetAlarmTypeClassMode(int value, AlarmClassMode defaultValue = AlarmClassMode.None)
        {
            switch (value)
            {
                case 0:
                    return AlarmClassMode.None;
                case 1:
                    return AlarmClassMode.Constant;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// An unlisted AlarmClassMode returns defaultValue, which is 0 unless given.
        /// </summary>
        private int GetAlarmTypeClassMode(AlarmClassMode valueMode, int defaultValue = 0)
        {
            switch (valueMode)
            {
                case AlarmClassMode.None:
                    return 0;
                case AlarmClassMode.Constant:
                    return 1;
                default:
                    return defaultValue;
            }
        }
    }
}

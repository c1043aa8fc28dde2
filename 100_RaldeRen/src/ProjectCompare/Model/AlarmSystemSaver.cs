/*
 * Writes the outcome of an alarm-system comparison back to the two compared systems. SaveSystem
 * casts both sides of the compare container to IAlarmSystem, and a short-lived instance holding
 * them walks the compare tree in a fixed order: the configuration with its free parameters, then
 * bit-block and numerical alarm types with their alarms, then nested alarm groups with their
 * alarms, and last the alarm classes. Each node goes through the same steps. Its CopyState is OR'd
 * with the flags returned by pasting its properties onto the left and right objects, and the flags
 * from any supported text infos or child lists are added. Lambda.WriteObjToSystems then receives
 * both systems, both objects, the combined state and the calls that read, delete, insert and
 * update that item, and progress is reported between the four sections.
 */
using System.Collections.Generic;
using System.Linq;
using RaldeRen.ProjectCompare.Extensions;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// class that is responsible for copying
    /// AlarmSystem properties, to the corresponding system
    /// </summary>
    internal class AlarmSystemSaver
    {
        /// <summary>
        /// These are progress messages passed as the second argument of Report. Each one names the
        /// section that starts right after that report in SaveAlarmSystem.
        /// </summary>
        private const string SavingAlarmTypes = "SavingAlarmTypes";
        private const string SavingAlarmGroups = "SavingAlarmGroups";
        private const string SavingAlarmClasses = "SavingAlarmClasses";

        /// <summary>
        /// Both systems are shared by every save method and handed to each WriteObjToSystems call.
        /// Either can be null, because the constructor receives the result of an as-cast.
        /// </summary>
        private readonly IAlarmSystem systemLeft;
        private readonly IAlarmSystem systemRight;

        /// <summary>save the alarm system</summary>
        /// <param name="alarmSystemCon">the container of the alarm system, that should be saved</param>
        /// <param name="nestableProgress">The object used to report your progress.</param>
        public static void SaveSystem(CompareContainer alarmSystemCon, NestableProgress nestableProgress)
        {
            // A null container skips all saving but still reaches the final Report(1), so the
            // caller's progress step is completed either way.
            if (alarmSystemCon != null)
            {
                IAlarmSystem left = alarmSystemCon.SystemLeft as IAlarmSystem;
                IAlarmSystem right = alarmSystemCon.SystemRight as IAlarmSystem;

                // The instance lives only for this call and exists to hold the two systems for the
                // private save methods.
                new AlarmSystemSaver(left, right).SaveAlarmSystem(alarmSystemCon, nestableProgress);
            }
            // This closes the step. SaveAlarmSystem reports no more than 2/3, and this call
            // reports 1.
            nestableProgress.Report(1);
        }

        /// <summary>
        /// The constructor is private, so instances are created only by SaveSystem.
        /// </summary>
        private AlarmSystemSaver(IAlarmSystem systemLeft, IAlarmSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        private void SaveAlarmSystem(CompareContainer alarmSystemCon, NestableProgress nestableProgress)
        {
            // Three reports separate four sections, and the post-increment makes them 0/3, 1/3 and
            // 2/3. For example, after the configuration is saved, reported is still 0, so 0/3 is
            // sent with SavingAlarmTypes and reported becomes 1. Each message names the section
            // that follows, and the final 1 comes from SaveSystem.
            double nodeCount = 3;
            double reported = 0;
            // FindFirstOf with an as-cast yields null when a section is absent or is not a
            // container. Every save method returns early on null, so a missing section is skipped
            // while progress still advances.
            SaveAlarmConfiguration(alarmSystemCon.FindFirstOf(CompareObjectType.AlarmSystemConfiguration) as CompareContainer);
            nestableProgress.Report(reported++ / nodeCount, SavingAlarmTypes);
            SaveAlarmTypes(alarmSystemCon.FindFirstOf(CompareObjectType.AlarmTypes) as CompareContainer);
            nestableProgress.Report(reported++ / nodeCount, SavingAlarmGroups);
            SaveAlarmGroups(alarmSystemCon.FindFirstOf(CompareObjectType.AlarmGroups) as CompareContainer);
            nestableProgress.Report(reported++ / nodeCount, SavingAlarmClasses);
            SaveAlarmClasses(alarmSystemCon.FindFirstOf(CompareObjectType.AlarmClasses) as CompareContainer);
        }

        private void SaveAlarmClasses(CompareContainer alarmClassesCon)
        {
            if (alarmClassesCon == null) { return; }
            // Only direct children of type AlarmClass are visited. A child that is not a
            // CompareObject becomes null and is ignored by SaveAlarmClass.
            foreach (CompareBase alarmClassObj in alarmClassesCon.FindAllOfFirstLevelChilds(CompareObjectType.AlarmClass))
            {
                SaveAlarmClass(alarmClassObj as CompareObject);
            }
        }

        private void SaveAlarmClass(CompareObject alarmClassObj)
        {
            if (alarmClassObj == null) { return; }

            AlarmClass left = alarmClassObj.ObjectLeft as AlarmClass;
            AlarmClass right = alarmClassObj.ObjectRight as AlarmClass;

            // The node's own CopyState is combined with the flags produced by pasting its
            // properties. Each text-info save below ORs its own result into this same value before
            // the object is written.
            CopyState copyState = alarmClassObj.CopyState
                | alarmClassObj.PastePropertiesToObjects();

            // All five text-info containers are looked up before the support checks. Any of them
            // may be null and is passed to SaveTextInfos as it is.
            CompareTextInfos textInfoCon = alarmClassObj.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;
            CompareTextInfos textInfoOnCon = alarmClassObj.FindFirstOf(CompareObjectType.AlarmClassStatusTextActiveTextInfos) as CompareTextInfos;
            CompareTextInfos textInfoOnAckCon = alarmClassObj.FindFirstOf(CompareObjectType.AlarmClassStatusTextActiveAcknowledgeTextInfos) as CompareTextInfos;

            CompareTextInfos textInfoOffCon = alarmClassObj.FindFirstOf(CompareObjectType.AlarmClassStatusTextInActiveTextInfos) as CompareTextInfos;
            CompareTextInfos textInfoOffAckCon = alarmClassObj.FindFirstOf(CompareObjectType.AlarmClassStatusTextInActiveAcknowledgeTextInfos) as CompareTextInfos;

            // Each text-info property is saved only when IsSupportedByBoth reports it for this
            // node's DbInfo. An unsupported property leaves copyState unchanged.
            if (typeof(AlarmClass).GetProperty(nameof(AlarmClass.TextInfos)).IsSupportedByBoth(alarmClassObj.DbInfo))
            {
                copyState |= Lambda.SaveTextInfos(textInfoCon, left, right, (o, v) => o.TextInfos = v);
            }

            if (typeof(AlarmClass).GetProperty(nameof(AlarmClass.StatusTextActiveTextInfos)).IsSupportedByBoth(alarmClassObj.DbInfo))
            {
                copyState |= Lambda.SaveTextInfos(textInfoOnCon, left, right, (o, v) => o.StatusTextActiveTextInfos = v);
            }

            if (typeof(AlarmClass).GetProperty(nameof(AlarmClass.StatusTextActiveAcknowledgeTextInfos)).IsSupportedByBoth(alarmClassObj.DbInfo))
            {
                copyState |= Lambda.SaveTextInfos(textInfoOnAckCon, left, right, (o, v) => o.StatusTextActiveAcknowledgeTextInfos = v);
            }

            if (typeof(AlarmClass).GetProperty(nameof(AlarmClass.StatusTextInActiveTextInfos)).IsSupportedByBoth(alarmClassObj.DbInfo))
            {
                copyState |= Lambda.SaveTextInfos(textInfoOffCon, left, right, (o, v) => o.StatusTextInActiveTextInfos = v);
            }

            if (typeof(AlarmClass).GetProperty(nameof(AlarmClass.StatusTextInActiveAcknowledgeTextInfos)).IsSupportedByBoth(alarmClassObj.DbInfo))
            {
                copyState |= Lambda.SaveTextInfos(textInfoOffAckCon, left, right, (o, v) => o.StatusTextInActiveAcknowledgeTextInfos = v);
            }

            // The class is addressed by the compare node's Name for reading, deleting and
            // updating, while the insert call passes only the object.
            Lambda.WriteObjToSystems<IAlarmSystem, AlarmClass>(systemLeft, systemRight, left, right
                                                      , copyState
                                                      , s => s.GetAlarmClass(alarmClassObj.Name)
                                                      , s => s.DeleteAlarmClass(alarmClassObj.Name)
                                                      , (s, o) => s.InsertAlarmClass(o)
                                                      , (s, o) => s.UpdateAlarmClass(alarmClassObj.Name, o));
        }

        private void SaveAlarmGroups(CompareContainer alarmGroupsCon)
        {
            if (alarmGroupsCon == null) { return; }
            // Only direct AlarmGroup children are handled here. Deeper levels are reached because
            // SaveAlarmGroup calls back into this method with its own container.
            foreach (CompareBase alarmGroupCon in alarmGroupsCon.FindAllOfFirstLevelChilds(CompareObjectType.AlarmGroup))
            {
                SaveAlarmGroup(alarmGroupCon as CompareContainer);
            }

        }

        /// <summary>
        /// The parameter is a single group container, not the groups collection. Its
        /// Parent.FullPath is the path the group is read, inserted and updated under.
        /// </summary>
        private void SaveAlarmGroup(CompareContainer alarmGroupsCon)
        {
            if (alarmGroupsCon == null) { return; }
            AlarmGroup left = alarmGroupsCon.ObjectLeft as AlarmGroup;
            AlarmGroup right = alarmGroupsCon.ObjectRight as AlarmGroup;

            // The group has no text infos, so the flags come only from its own CopyState and the
            // property paste.
            CopyState copyState = alarmGroupsCon.CopyState | alarmGroupsCon.PastePropertiesToObjects();

            Lambda.WriteObjToSystems<IAlarmSystem, AlarmGroup>(systemLeft, systemRight, left, right, copyState
                                                        , s => s.GetAlarmGroup(alarmGroupsCon.Parent.FullPath, alarmGroupsCon.Name)
                                                        , s => s.DeleteAlarmGroup(alarmGroupsCon.Parent.FullPath, alarmGroupsCon.Name)
                                                        , (s, o) => s.InsertAlarmGroup(alarmGroupsCon.Parent.FullPath, o)
                                                        , (s, o) => s.UpdateAlarmGroup(alarmGroupsCon.Parent.FullPath, alarmGroupsCon.Name, o));

            // Child groups and alarms are saved only after the group itself is written, and their
            // calls use their own Parent.FullPath. The recursion through SaveAlarmGroups follows
            // nesting to any depth.
            SaveAlarmGroups(alarmGroupsCon);
            SaveAlarmGroupAlarms(alarmGroupsCon);
        }

        private void SaveAlarmGroupAlarms(CompareContainer alarmGroupCon)
        {
            if (alarmGroupCon == null) { return; }
            // Only direct Alarm children of this group are saved here, and a child that is not a
            // container is ignored.
            foreach (CompareBase alarmCon in alarmGroupCon.FindAllOfFirstLevelChilds(CompareObjectType.Alarm))
            {
                SaveAlarmGroupAlarm(alarmCon as CompareContainer);
            }

        }

        private void SaveAlarmGroupAlarm(CompareContainer alarmCon)
        {
            if (alarmCon == null) { return; }
            Alarm left = alarmCon.ObjectLeft as Alarm;
            Alarm right = alarmCon.ObjectRight as Alarm;

            CopyState copyState = alarmCon.CopyState | alarmCon.PastePropertiesToObjects();

            // The text infos are looked up unconditionally but saved only when the TextInfos
            // property is supported by both databases.
            CompareTextInfos textInfoCom = alarmCon.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;

            if (typeof(Alarm).GetProperty(nameof(Alarm.TextInfos)).IsSupportedByBoth(alarmCon.DbInfo))
            {
                copyState |= Lambda.SaveTextInfos(textInfoCom, left, right, (o, v) => o.TextInfos = v);
            }

            // Free parameter values are merged on two levels. First each value's localized entries
            // are pasted into its Values list, and then the list of values is pasted into the
            // alarm's AlarmFreeParameterValues, so the inner pastes always run first.
            IEnumerable<CompareBase> freeAlarmValueEnuCom = alarmCon.FindAllOfFirstLevelChilds(CompareObjectType.AlarmFreeParameterValue);

            if (freeAlarmValueEnuCom != null)
            {
                // The foreach casts each element to CompareObject, so every child of this type
                // must be one, or an InvalidCastException is thrown. Null elements pass the cast
                // and are skipped by the check below.
                foreach (CompareObject freeAlarmValueCOm in freeAlarmValueEnuCom)
                {
                    if (freeAlarmValueCOm != null)
                    {
                        AlarmFreeParameterValue leftFree = freeAlarmValueCOm.ObjectLeft as AlarmFreeParameterValue;
                        AlarmFreeParameterValue rightFree = freeAlarmValueCOm.ObjectRight as AlarmFreeParameterValue;

                        IEnumerable<CompareBase> enuLocAlarmFreeValuCOm = freeAlarmValueCOm.FindAllOfFirstLevelChilds(CompareObjectType.LocalizedFreeAlarmParameterValue);
                        // The callback stores a new list built from the sequence it receives, and
                        // the returned flags join the alarm's copyState.
                        copyState |= Lambda.PasteObjectListAsProperty<AlarmFreeParameterValue, LocalizableValue>(enuLocAlarmFreeValuCOm, leftFree, rightFree
                            , (o, v) => o.Values = v.ToList());
                    }
                }

                copyState |= Lambda.PasteObjectListAsProperty<Alarm, AlarmFreeParameterValue>(freeAlarmValueEnuCom, left, right, (o, v) => o.AlarmFreeParameterValues = v.ToList());
            }

            // An alarm is addressed by its parent group's FullPath together with its own Name.
            Lambda.WriteObjToSystems<IAlarmSystem, Alarm>(systemLeft, systemRight, left, right, copyState
                                                , s => s.GetAlarm(alarmCon.Parent.FullPath, alarmCon.Name)
                                                , s => s.DeleteAlarm(alarmCon.Parent.FullPath, alarmCon.Name)
                                                , (s, o) => s.InsertAlarm(alarmCon.Parent.FullPath, o)
                                                , (s, o) => s.UpdateAlarm(alarmCon.Parent.FullPath, alarmCon.Name, o));
        }

        private void SaveAlarmTypes(CompareContainer alarmTypesCon)
        {
            if (alarmTypesCon == null) { return; }

            // Bit-block types are saved before numerical types, and either subsection is skipped
            // when missing.
            SaveBitBlockAlarmTypes(alarmTypesCon.FindFirstOf(CompareObjectType.BitBlockAlarmTypes) as CompareContainer);
            SaveNumericAlarmTypes(alarmTypesCon.FindFirstOf(CompareObjectType.NumericalAlarmTypes) as CompareContainer);
        }

        private void SaveNumericAlarmTypes(CompareContainer numTypesCon)
        {
            if (numTypesCon == null) { return; }
            // Only direct NumericalAlarmType children are saved, and each one's alarms are handled
            // inside SaveNumericAlarmType.
            foreach (CompareBase numTypeCon in numTypesCon.FindAllOfFirstLevelChilds(CompareObjectType.NumericalAlarmType))
            {
                SaveNumericAlarmType(numTypeCon as CompareContainer);
            }
        }

        private void SaveNumericAlarmType(CompareContainer numericTypeCon)
        {
            if (numericTypeCon == null) { return; }

            NumericalAlarmType left = numericTypeCon.ObjectLeft as NumericalAlarmType;
            NumericalAlarmType right = numericTypeCon.ObjectRight as NumericalAlarmType;

            CopyState copyState = numericTypeCon.CopyState
                | numericTypeCon.PastePropertiesToObjects();

            // The type is written by its Name and has no text infos, so copyState holds only its
            // own state and the property paste.
            Lambda.WriteObjToSystems<IAlarmSystem, NumericalAlarmType>(systemLeft, systemRight, left, right, copyState
                                                              , s => s.GetNumericalAlarmType(numericTypeCon.Name)
                                                              , s => s.DeleteNumericalAlarmType(numericTypeCon.Name)
                                                              , (s, o) => s.InsertNumericalAlarmType(o)
                                                              , (s, o) => s.UpdateNumericalAlarmType(numericTypeCon.Name, o));

            // The alarms of this type are saved after the type is written. They are keyed by the
            // type container's FullName, while the type itself is addressed by Name.
            SaveNumericalAlarms(numericTypeCon.FindAllOfFirstLevelChilds(CompareObjectType.NumericalAlarm), numericTypeCon.FullName);
        }

        private void SaveNumericalAlarms(IEnumerable<CompareBase> numericalAlarmCons, string typeName)
        {
            if (numericalAlarmCons == null) { return; }

            // The foreach casts every element to CompareContainer, so a child of another type
            // throws, and a null element would fail at the first member access.
            foreach (CompareContainer numericalAlarm in numericalAlarmCons)
            {
                NumericalAlarm leftAlarm = numericalAlarm.ObjectLeft as NumericalAlarm;
                NumericalAlarm rightAlarm = numericalAlarm.ObjectRight as NumericalAlarm;

                // Each alarm's flags start fresh from its own node. They are not combined with the
                // flags of the type.
                CopyState copyState = numericalAlarm.CopyState | numericalAlarm.PastePropertiesToObjects();

                CompareTextInfos textInfoCom = numericalAlarm.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;

                if (typeof(AlarmClass).GetProperty(nameof(Alarm.TextInfos)).IsSupportedByBoth(numericalAlarm.DbInfo))
                {
                    copyState |= Lambda.SaveTextInfos(textInfoCom, leftAlarm, rightAlarm, (o, v) => o.TextInfos = v);
                }

                // Each numerical alarm is addressed by the type name passed in plus its own Name.
                Lambda.WriteObjToSystems<IAlarmSystem, NumericalAlarm>(systemLeft, systemRight, leftAlarm, rightAlarm, copyState
                                                                , s => s.GetNumericalAlarm(typeName, numericalAlarm.Name)
                                                                , s => s.DeleteNumericalAlarm(typeName, numericalAlarm.Name)
                                                                , (s, o) => s.InsertNumericalAlarm(typeName, o)
                                                                , (s, o) => s.UpdateNumericalAlarm(typeName, numericalAlarm.Name, o));

            }
        }

        private void SaveBitBlockAlarmTypes(CompareContainer bitBlockTypesCon)
        {
            if (bitBlockTypesCon == null) { return; }
            // Only direct BitBlockAlarmType children are visited, and a child that is not a
            // container is ignored.
            foreach (CompareBase bitBlockTypesCom in bitBlockTypesCon.FindAllOfFirstLevelChilds(CompareObjectType.BitBlockAlarmType))
            {
                SaveBitBlockAlarmType(bitBlockTypesCom as CompareContainer);
            }
        }

        private void SaveBitBlockAlarmType(CompareContainer bitBlockTypeCon)
        {
            if (bitBlockTypeCon == null) { return; }

            BitBlockAlarmType left = bitBlockTypeCon.ObjectLeft as BitBlockAlarmType;
            BitBlockAlarmType right = bitBlockTypeCon.ObjectRight as BitBlockAlarmType;

            CopyState copyState = bitBlockTypeCon.CopyState | bitBlockTypeCon.PastePropertiesToObjects();

            // The bit-block type is written by its Name before its alarms, which follow in
            // SaveBitBlockAlarm.
            Lambda.WriteObjToSystems<IAlarmSystem, BitBlockAlarmType>(systemLeft, systemRight, left, right, copyState
                                                              , s => s.GetBitBlockAlarmType(bitBlockTypeCon.Name)
                                                              , s => s.DeleteBitBlockAlarmType(bitBlockTypeCon.Name)
                                                              , (s, o) => s.InsertBitBlockAlarmType(o)
                                                              , (s, o) => s.UpdateBitBlockAlarmType(bitBlockTypeCon.Name, o));

            SaveBitBlockAlarm(bitBlockTypeCon);
        }

        private void SaveBitBlockAlarm(CompareContainer bitBlockTypeCon)
        {
            if (bitBlockTypeCon == null) { return; }

            // The foreach casts each BitBlockAlarm child to CompareContainer, so every such child
            // must be one.
            foreach (CompareContainer bitBlockAlarm in bitBlockTypeCon.FindAllOfFirstLevelChilds(CompareObjectType.BitBlockAlarm))
            {
                BitBlockAlarm leftBit = bitBlockAlarm.ObjectLeft as BitBlockAlarm;
                BitBlockAlarm rightBit = bitBlockAlarm.ObjectRight as BitBlockAlarm;

                CopyState copyState = bitBlockAlarm.CopyState | bitBlockAlarm.PastePropertiesToObjects();

                CompareTextInfos textInfoCom = bitBlockAlarm.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;

                if (typeof(AlarmClass).GetProperty(nameof(Alarm.TextInfos)).IsSupportedByBoth(bitBlockAlarm.DbInfo))
                {
                    copyState |= Lambda.SaveTextInfos(textInfoCom, leftBit, rightBit, (o, v) => o.TextInfos = v);
                }

                // Bit-block alarms are keyed by the owning type container's FullName plus the
                // alarm's Name.
                Lambda.WriteObjToSystems<IAlarmSystem, BitBlockAlarm>(systemLeft, systemRight, leftBit, rightBit, copyState
                                                                , s => s.GetBitBlockAlarm(bitBlockTypeCon.FullName, bitBlockAlarm.Name)
                                                                , s => s.DeleteBitBlockAlarm(bitBlockTypeCon.FullName, bitBlockAlarm.Name)
                                                                , (s, o) => s.InsertBitBlockAlarm(bitBlockTypeCon.FullName, o)
                                                                , (s, o) => s.UpdateBitBlockAlarm(bitBlockTypeCon.FullName, bitBlockAlarm.Name, o));

            }
        }

        private void SaveAlarmConfiguration(CompareContainer configCon)
        {
            if (configCon == null) { return; }

            AlarmConfiguration left = configCon.ObjectLeft as AlarmConfiguration;
            AlarmConfiguration right = configCon.ObjectRight as AlarmConfiguration;

            // The configuration's flags come from its own state and the property paste only.
            CopyState copyState = configCon.CopyState | configCon.PastePropertiesToObjects();

            // This overload gets only a reader and an updater. The reader takes no key, and no
            // delete or insert call is given, so the configuration is only read and updated.
            Lambda.WriteObjToSystems<IAlarmSystem, AlarmConfiguration>(systemLeft, systemRight, left, right, copyState
                                                              , s => s.GetAlarmConfiguartion()
                                                              , (s, o) => s.UpdateAlarmConfiguartion(o));

            // Free parameter definitions are saved after the configuration object is written, and
            // are skipped when that subsection is absent.
            SaveFreeAlarmParamConfig(configCon.FindFirstOf(CompareObjectType.FreeParameterConfigs) as CompareContainer);
        }

        private void SaveFreeAlarmParamConfig(CompareContainer freeParmCon)
        {
            if (freeParmCon == null) { return; }

            foreach (CompareBase parmCon in freeParmCon.FindAllOfFirstLevelChilds(CompareObjectType.AlarmFreeParameter))
            {
                // The argument's static type is CompareObject, so this calls the CompareObject
                // overload below rather than recursing into this one. A child that is not a
                // CompareObject arrives as null and is ignored there.
                SaveFreeAlarmParamConfig(parmCon as CompareObject);
            }
        }

        private void SaveFreeAlarmParamConfig(CompareObject freeParamObj)
        {
            if (freeParamObj == null) { return; }

            AlarmFreeParameter left = freeParamObj.ObjectLeft as AlarmFreeParameter;
            AlarmFreeParameter right = freeParamObj.ObjectRight as AlarmFreeParameter;

            CopyState copyState = freeParamObj.CopyState | freeParamObj.PastePropertiesToObjects();

            // Each free parameter is addressed by its Name for reading, deleting and updating, and
            // inserted from the object alone.
            Lambda.WriteObjToSystems<IAlarmSystem, AlarmFreeParameter>(systemLeft, systemRight, left, right, copyState
                                                              , s => s.GetAlarmFreeParameter(freeParamObj.Name)
                                                              , s => s.DeleteAlarmFreeParameter(freeParamObj.Name)
                                                              , (s, o) => s.InsertAlarmFreeParameter(o)
                                                              , (s, o) => s.UpdateAlarmFreeParameter(freeParamObj.Name, o));
        }
    }
}

using System;
using System.Diagnostics.CodeAnalysis;
using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    /// <summary>
    /// Stellt eine gespeicherte Alarm-Instanz für
    /// eine Datenübergabe an das RemAlarm Interface zur Verfügung.
    /// </summary>
    public class RemStoredAlarm : IStoredEntry
    {
        /// <summary>
        ///     Ruft den Namen des Alarms ab.
        /// </summary>
        [Order(314)]
        public string Name { get; set; }

        /// <summary>
        ///     Ruft den Namen der Alarmklasse ab.
        /// </summary>
        [Order(317)]
        public string ClassName { get; set; }

        /// <summary>
        /// Ruft den vollständigen Namen der übergeordneten Alarmgruppe ab.
        /// </summary>
        [Order(323)]
        public string GroupFullName { get; set; }

        /// <summary>
        ///     Ruft den Alarmzustand ab.
        /// </summary>
        [Order(326)]
        public RemAlarmStates State { get; set; }

        /// <summary>
        ///     Ruft den Zähler ab, der beschreibt wie oft der Alarm aktiviert wurde.
        /// </summary>
        [Order(329)]
        public int ActivationCounter { get; set; }

        /// <summary>
        ///     Ruft die Reihenfolge ab, in der der aktive Alarm aktiviert wurde.
        /// </summary>
        [Order(332)]
        public int ActivationOrder { get; set; }

        /// <summary>
        ///     Gets the time of the last activation of the alarm. 
        ///     <seealso cref="ActivationCounter">Note: For multiple activation alarms the activation time is reset.</seealso>.
        /// </summary>
        [Order(335)]
        public DateTime ActivationTime { get; set; }

        /// <summary>
        /// Gets the time of the deactivation of the alarm.
        /// </summary>
        [Order(338)]
        public DateTime? DeactivationTime { get; set; }

        /// <summary>
        /// Gets the acknowledge time of the alarm.
        /// </summary>
        [Order(341)]
        public DateTime? AcknowledgeTime { get; set; }

        /// <summary>
        /// Gets the UTC offset in hours.
        /// </summary>
        [Order(344)]
        public int UTCOffset { get; set; }

        /// <summary>
        ///     Ruft die Priorität ab.
        /// </summary>
        [Order(347)]
        public int Priority { get; set; }

        /// <summary>
        /// Gets how the alarm can be acknowledged.
        /// </summary>
        [Order(350)]
        public RemAcknowledgeMode AcknowledgeMode { get; set; }

        #region Texts
        /// <summary>
        ///     Ruft den Alarmtext ab.
        /// </summary>
        [Order(353)]
        public string LocalizableText { get; set; }

        /// <summary>
        ///     Ruft den Name des Alarms ab.
        /// </summary>
        [Order(356)]
        public string LocalizableName { get; set; }

        /// <summary>
        ///     Ruft den Namen der Gruppe ab, welche der Alarm angehört.
        /// </summary>
        [Order(359)]
        public string LocalizableParentName { get; set; }

        /// <summary>
        ///     Ruft den zum aktuellen Zustand passenden Text ab.
        /// </summary>
        [Order(362)]
        public string LocalizableStateText { get; set; }
        #endregion

        /// <summary>
        ///     Ruft den Namen der Alarmklasse ab.
        /// </summary>
        [Order(365)]
        public string LocalizableClassName { get; set; }

        /// <summary>
        ///     Ruft texte pro Locals ab, oder null falls nicht vorhanden.
        /// </summary>
        [Order(368)]
        public RemLocalizedAlarmTexts StoredAlarmTexts { get; set; }

        /// <summary>
        /// Gets the user who executed the action in the alarm.
        /// </summary>
        [Order(371)]
        public string User { get; set; }

        /// <summary>
        /// Gets the machine that executed the action in the alarm.
        /// </summary>
        [Order(374)]
        public string Machine { get; set; }

        /// <summary>
        /// Gets infos of the storage where the current alarm entry is located.
        /// </summary>
        [Order(377)]
        public RemStorage Storage { get; set; }

        /// <summary>
        /// Gets a unique identifier of a historical alarm.
        /// </summary>
        [Order(380)]
        public int HistoricalID { get; set; }

        /// <summary>
        /// Gets true if the alarm has notes; otherwise false.
        /// </summary>
        [Order(383)]
        public bool HasNotes { get; set; }

        /// <summary>
        ///     Ruft die Werte der Bitblockalarmparameter ab.
        /// </summary>
        [Order(386)]
        public RemParameterValue[] StoredParameterValues { get; set; }

        /// <seealso cref="IStoredEntry.Timestamp"/>
        public DateTime Timestamp
        {
            get
            {
                DateTime retvalue;

                switch (this.State)
                {
                    // Dispatch on State to pick the moment the entry stands for. None has no known
                    // state, so it falls back to the activation time like Active does.
                    case RemAlarmStates.None: // Keinen bekannten Zustand -> nach Aktivierungszeitpunkt suchen
                    case RemAlarmStates.Active:
                        return this.ActivationTime;
                    // An acknowledged active alarm is dated by its acknowledgement. Without an
                    // AcknowledgeTime it falls through to default, which takes the latest of the
                    // three times.
                    case RemAlarmStates.ActiveAck:
                        if (this.AcknowledgeTime != null)
                        {
                            return (DateTime)this.AcknowledgeTime;
                        }
                        goto default;
                    // Both inactive states use whichever of DeactivationTime and AcknowledgeTime
                    // is present, or the later one if both are set. If neither is set, the default
                    // branch applies.
                    case RemAlarmStates.Inactive:
                    case RemAlarmStates.InactiveAck:
                        if (this.DeactivationTime != null || this.AcknowledgeTime != null)
                        {
                            // Nullable.Compare ranks null below any value. With only
                            // AcknowledgeTime set the result is negative, so AcknowledgeTime is
                            // returned. With only DeactivationTime set the result is positive, so
                            // DeactivationTime is returned. When both are equal, AcknowledgeTime
                            // is returned, which is the same instant. Example: deactivated 10:05
                            // and acknowledged 10:07 gives 10:07.
                            if (Nullable.Compare(this.DeactivationTime, this.AcknowledgeTime) <= 0)
                                return (DateTime)this.AcknowledgeTime;
                            else
                                return (DateTime)this.DeactivationTime;
                        }
                        goto default;
                    // For any other state, return the latest of ActivationTime and the optional
                    // AcknowledgeTime and DeactivationTime. Example: activated 09:00, acknowledged
                    // 09:10, deactivated 09:05 gives 09:10.
                    default:
                        retvalue = this.ActivationTime;
                        if (this.AcknowledgeTime != null)
                        {
                            if (((DateTime)this.AcknowledgeTime) > retvalue)
                            {
                                retvalue = (DateTime)this.AcknowledgeTime;
                            }
                        }
                        if (this.DeactivationTime != null)
                        {
                            if (((DateTime)this.DeactivationTime) > retvalue)
                            {
                                retvalue = (DateTime)this.DeactivationTime;
                            }
                        }
                        return retvalue;
                }
            }
        }

        /// <summary>
        /// Gets the time stamp shifted by the UTC offset.
        /// </summary>
        public DateTime UtcTimestamp
        {
            get
            {
                // Adds UTCOffset as whole hours to the state-based Timestamp. Example: Timestamp
                // 10:00 with UTCOffset 2 gives 12:00, and with -3 gives 07:00. The Kind of the
                // DateTime is carried over unchanged.
                return this.Timestamp.AddHours(this.UTCOffset);
            }
        }

        /// <seealso cref="IStoredEntry.StoredTexts"/>
        public ILocalizedEntryTexts StoredTexts
        {
            get
            {
                // Exposes the per-language texts through the interface type. This is null whenever
                // StoredAlarmTexts is null.
                return this.StoredAlarmTexts;
            }

        }

        /// <seealso cref="IStoredEntry.ParentFullName"/>
        public string ParentFullName
        {
            // The parent of a stored alarm in the interface sense is its alarm group.
            get { return this.GroupFullName; }
        }
    }

    /// <summary>
    /// Stellt Alarmtexte in Locals für
    /// eine Datenübergabe an das RemAlarm Interface zur Verfügung.
    /// </summary>
    public class RemLocalizedAlarmTexts : ILocalizedEntryTexts
    {
        /// <summary>
        ///     Ruft die Sprachkennung (LCID) der Texte ab.
        /// </summary>
        [Order(455)]
        public int Lcid { get; set; }

        /// <summary>
        ///     Ruft den Alarmtext ab.
        /// </summary>
        [Order(458)]
        public string LocalizedText { get; set; }

        /// <summary>
        ///     Ruft den Name des Alarms ab.
        /// </summary>
        [Order(461)]
        public string LocalizedName { get; set; }

        /// <summary>
        ///     Ruft den Namen der Gruppe ab, welche der Alarm angehört.
        /// </summary>
        [Order(464)]
        public string LocalizedParentName { get; set; }

        /// <summary>
        ///     Ruft den zum aktuellen Zustand passenden Text ab.
        /// </summary>
        [Order(467)]
        public string LocalizedStateText { get; set; }

        /// <summary>
        ///     Ruft den Namen der Alarmklasse ab.
        /// </summary>
        [Order(470)]
        public string LocalizedClassName { get; set; }
    }

    /// <summary>
    /// Infos über die Abarbeitung der Asynchronen Abfrage der historischen Alarme.
    /// </summary>
    public class RemGetHistoricalAlarmsAsyncProgress
    {
        /// <summary>
        /// Name of the alarm file being read at the time of this progress report.
        /// </summary>
        [Order(476)]
        public string CurrentAlarmFile { get; set; }
        /// <summary>
        /// Position of CurrentAlarmFile among the files to read. Read it together with
        /// MaximumAlarmFiles to get the progress.
        /// </summary>
        [Order(478)]
        public int AlarmFileIndex { get; set; }
        /// <summary>
        /// Total number of alarm files this query goes through.
        /// </summary>
        [Order(480)]
        public int MaximumAlarmFiles { get; set; }
    }

    /// <summary>
    /// This object stores the result of an asynchronous SetActivatedAlarms call.
    /// </summary>
    public class RemActivatedAlarmsResult
    {
        /// <summary>
        ///     Returns true if all actions for the provided alarms succeeded.
        /// </summary>
        [Order(497)]
        public bool Succeeded { get; set; }

        /// <summary>
        ///     Ruft für jeden aktuellen bzw. historischen Alarm ab, ob dieser erfolgreich geändert bzw. eingetragen wurde.
        /// </summary>
        [Order(500)]
        public RemActivatedAlarmSuccess[] ActivatedAlarmSuccesses { get; set; }
    }

    /// <summary>
    /// This object stores the result of an asynchronous ChangeAlarms or ChangeAlarmsAndTemplateStepDescription call.
    /// </summary>
    public class RemChangedAlarmsResult
    {
        /// <summary>
        ///     Returns true if all actions for the provided alarms succeeded.
        /// </summary>
        [Order(513)]
        public bool Succeeded { get; set; }

        /// <summary>
        ///     Ruft für jeden aktuellen bzw. historischen Alarm ab, ob dieser erfolgreich geändert bzw. eingetragen wurde.
        /// </summary>
        [Order(516)]
        public RemChangedAlarmSuccess[] ChangedAlarmSuccesses { get; set; }
    }
}

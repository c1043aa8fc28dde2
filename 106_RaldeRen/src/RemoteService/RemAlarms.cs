using System;
using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    /// <summary>
    ///     Stellt eine Farbkombination für
    ///     eine Darstellung eines Visualisierungsalarms zur Verfügung.
    /// </summary>
    public class RemAlarmColors
    {
        /// <summary>
        ///     Ruft die Vordergrundfarbe ab.
        /// </summary>
        public int ForeColor { get; set; }

        /// <summary>
        ///     Ruft die Hintergrundfarbe ab.
        /// </summary>
        public int BackColor { get; set; }
    }

    /// <summary>
    ///     Stellt eine Alarmklasse für
    ///     eine Darstellung eines Visualisierungsalarms zur Verfügung.
    /// </summary>
    public class RemAlarmClass
    {
        /// <summary>
        /// Create every color set up front, so a new instance never has a null color set and
        /// ForeColor and BackColor can be assigned directly. The setters can still replace a set
        /// with null later.
        /// </summary>
        public RemAlarmClass()
        {
            ActiveColors = new RemAlarmColors();
            InactiveColors = new RemAlarmColors();
            ActiveAckColors = new RemAlarmColors();
            InactiveAckColors = new RemAlarmColors();
            ClearedColors = new RemAlarmColors();
        }

        /// <summary>
        /// Ruft den Namen der Alarmklasse ab.
        /// </summary>
        [Order(74)]
        public string Name { get; set; }

        /// <summary>
        /// Ruft die der Alarmklasse zugeordneten TextID ab.
        /// </summary>
        [Order(77)]
        public string TextID { get; set; }

        #region State
        /// <summary>
        /// Ruft die Farben für einen aktiven Alarm ab.
        /// </summary>
        /// <value> Die Farben für einen aktiven Alarm. </value>
        [Order(80)]
        public RemAlarmColors ActiveColors { get; set; }

        /// <summary>
        /// Ruft die Farben für einen inaktiven Alarm ab.
        /// </summary>
        /// <value> Die Farben für einen inaktiven Alarm. </value>
        [Order(83)]
        public RemAlarmColors InactiveColors { get; set; }

        /// <summary>
        /// Ruft die Farben für einen aktiven bestätigten Alarm ab.
        /// </summary>
        /// <value> Die Farben für einen aktiven bestätigten Alarm. </value>
        [Order(86)]
        public RemAlarmColors ActiveAckColors { get; set; }

        /// <summary>
        /// Ruft die Farben für einen inaktiven bestätigten Alarm ab.
        /// </summary>
        /// <value> Die Farben für einen inaktiven bestätigten Alarm. </value>
        [Order(89)]
        public RemAlarmColors InactiveAckColors { get; set; }

        /// <summary>
        /// Ruft die Farben für einen gelöschten Alarm ab.
        /// </summary>
        /// <value> Die Farben für einen gelöschten Alarm. </value>
        [Order(92)]
        public RemAlarmColors ClearedColors { get; set; }

        /// <summary>
        /// Ruft das Symbol für einen aktiven Alarm ab.
        /// </summary>
        [Order(95)]
        public byte[] ActiveIcon { get; set; }

        /// <summary>
        /// Ruft das Symbol für einen inaktiven Alarm ab.
        /// </summary>
        [Order(98)]
        public byte[] InactiveIcon { get; set; }

        /// <summary>
        /// Ruft das Symbol für einen aktiven bestätigten Alarm ab.
        /// </summary>
        [Order(101)]
        public byte[] ActiveAckIcon { get; set; }

        /// <summary>
        /// Ruft das Symbol für einen inaktiven bestätigten Alarm ab.
        /// </summary>
        [Order(104)]
        public byte[] InactiveAckIcon { get; set; }

        /// <summary>
        /// Ruft das Symbol für einen gelöschten Alarm ab.
        /// </summary>
        [Order(107)]
        public byte[] ClearedIcon { get; set; }
        #endregion

        /// <summary>
        /// Ruft die TextID für einen aktiven Alarm ab.
        /// </summary>
        [Order(110)]
        public string ActiveTextID { get; set; }

        /// <summary>
        /// Ruft die TextID für einen inaktiven Alarm ab.
        /// </summary>
        [Order(113)]
        public string InactiveTextID { get; set; }

        /// <summary>
        /// Ruft die TextID für einen aktiven bestätigten Alarm ab.
        /// </summary>
        [Order(116)]
        public string ActiveAckTextID { get; set; }

        /// <summary>
        /// Ruft die TextID für einen inaktiven bestätigten Alarm ab.
        /// </summary>
        [Order(119)]
        public string InactiveAckTextID { get; set; }

        /// <summary>
        /// Ruft die TextID für einen gelöschten Alarm ab.
        /// </summary>
        [Order(122)]
        public string ClearedTextID { get; set; }

        /// <summary>
        /// Gets how the alarms with this class can be acknowledged.
        /// </summary>
        [Order(125)]
        public RemAcknowledgeMode AcknowledgeMode { get; set; }
    }

    /// <summary>
    ///     Stellt eine Alarmgruppe für
    ///     eine Darstellung eines Visualisierungsalarms zur Verfügung.
    /// </summary>
    public class RemAlarmGroup
    {
        /// <summary>
        /// Ruft den Namen der Alarmgruppe ab.
        /// </summary>
        [Order(131)]
        public string Name { get; set; }

        /// <summary>
        /// Ruft das Symbol der Alarmgruppe ab.
        /// </summary>
        [Order(138)]
        public byte[] Icon { get; set; }

        /// <summary>
        /// Ruft die der Alarmgruppe zugeordneten TextID ab.
        /// </summary>
        [Order(141)]
        public string TextID { get; set; }

        /// <summary>
        /// Ruft die untergeordneten Alarmgruppen ab.
        /// </summary>
        [Order(147)]
        public RemAlarmGroup[] Groups { get; set; }
    }

    /// <summary>
    /// Infos zu einem Alarm in einem bestimmten Zustand.
    /// </summary>
    public class RemAlarmStateInfo
    {
        /// <summary>
        /// Ruft den eineindeutigen Bezeichner des aktivierten Alarms ab.
        /// </summary>
        [Order(153)]
        public uint ID { get; set; }

        /// <summary>
        /// Ruft einen Wert ab, der den Alarmzustand repräsentiert.
        /// </summary>
        [Order(156)]
        public RemAlarmStates State { get; set; }

        /// <summary>
        /// Gets the time of action executed on the alarm.
        /// </summary>
        [Order(159)]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Ruft den Benutzernamen des Browsers ab, der den 
        /// Alarm aktiviert, deaktiviert,... hat.
        /// </summary>
        [Order(162)]
        public string User { get; set; }

        /// <summary>
        /// Ruft den Rechnernamen des Browsers ab, der den 
        /// Alarm aktiviert, deaktiviert,... hat.
        /// </summary>
        [Order(165)]
        public string Machine { get; set; }

        /// <summary>
        /// The alarm's name, as the FAST UI LEM module (020) builds its alarm keys from it: the name of a value
        /// or bit-block alarm, the definition's name of a custom alarm.
        /// </summary>
        public string GetName()
            => this switch
            {
                RemValueAlarm valueAlarm => valueAlarm.Name,
                RemBitBlockAlarm bitBlockAlarm => bitBlockAlarm.Name,
                RemCustomAlarm customAlarm => customAlarm.AlarmDefinition?.Name,
                _ => null
            };
    }

    /// <summary>
    /// Stellt eine Alarm für
    /// eine Darstellung eines Visualisierungsalarms zur Verfügung.
    /// </summary>
    public class RemAlarmDef
    {
        /// <summary>
        ///     Der eineindeutige Bezeichner des Alarms
        /// </summary>
        [Order(172)]
        public uint ID { get; set; }

        /// <summary>
        ///     Der Name des Alarms
        /// </summary>
        [Order(175)]
        public string Name { get; set; }

        /// <summary>
        ///     Der Name der Alarmklasse des Alarms. Falls dieser Wert leer ist, so wird
        ///     die Standardklasse verwendet.
        /// </summary>
        [Order(178)]
        public string Class { get; set; }

        /// <summary>
        /// The full name of the alarm group.
        /// </summary>
        [Order(183)]
        public string GroupFullName { get; set; }

        /// <summary>
        ///     Ruft ab, ob dieser Alarm bei Nachricht "false" oder "true" aktiv werden soll.
        /// </summary>
        [Order(186)]
        public bool LowActive { get; set; }

        /// <summary>
        ///     Ruft die Priorität des Alarms ab.
        /// </summary>
        [Order(189)]
        public int Priority { get; set; }

        /// <summary>
        ///     Ruft die dem Alarm zugeordnete TextID ab.
        /// </summary>
        [Order(192)]
        public string TextID { get; set; }

        /// <summary>
        /// Ruft den lokalisierbaren Namen des Alarms ab.
        /// </summary>
        [Order(195)]
        public string LocalizableName { get; set; }

        /// <summary>
        /// Gets how the alarm can be acknowledged.
        /// </summary>
        [Order(198)]
        public RemAcknowledgeMode AcknowledgeMode { get; set; }

        /// <summary>
        /// Ruft die angehängten Parameter des Alarms ab.
        /// </summary>
        [Order(201)]
        public RemParameter[] AttachedParameters { get; set; }
    }

    /// <summary>
    /// Stellt eine Alarm für
    /// eine Datenübergabe an das RemAlarm Interface zur Verfügung.
    /// </summary>
    public class RemCustomAlarm : RemAlarmStateInfo
    {
        /// <summary>
        /// Ruft Alarmdefinition ab.
        /// </summary>
        [Order(0)]
        public RemAlarmDef AlarmDefinition { get; set; }

        /// <summary>
        ///     Ruft die Werten der Bitblockalarmparameter ab oder legt diese fest.
        /// </summary>
        [Order(113)]
        public RemParameterValue[] ParameterValues { get; set; }
    }

    /// <summary>
    ///     Stellt einen benutzerdefinierten aktiven Alarm für eine Datenübergabe an das aktive Alarm-Interface zur Verfügung.
    /// </summary>
    public class RemActiveCustomAlarm : RemCustomAlarm
    {
        /// <summary>
        ///     Ruft die Reihenfolg ab, in der der aktive Alarm aktiviert wurde.
        /// </summary>
        [Order(104)]
        public int ActivationOrder { get; set; }

        /// <summary>
        ///     Ruft den Zeitpunkt in UTC ab an dem der Alarm deaktiviert wurde.
        /// </summary>
        [Order(105)]
        public DateTime DeactivationTime { get; set; }

        /// <summary>
        ///     Ruft den Zeitpunkt in UTC ab an dem der Alarm bestätigt wurde.
        /// </summary>
        [Order(106)]
        public DateTime AcknowledgeTime { get; set; }

        /// <summary>
        ///     Ruft den Zähler ab, der beschreibt wie oft der Alarm aktiviert wurde.
        /// </summary>
        [Order(107)]
        public int ActivationCounter { get; set; }
    }

    /// <summary>
    /// Represents a <see cref="RemAlarmStateInfo"/> of value or bit block alarms.
    /// </summary>
    public class RemNewAlarm : RemAlarmStateInfo
    {
        /// <summary>
        ///     Ruft die Reihenfolg ab, in der der aktive Alarm aktiviert wurde.
        /// </summary>
        [Order(104)]
        public int ActivationOrder { get; set; }

        /// <summary>
        ///     Ruft den Zeitpunkt in UTC ab an dem der Alarm deaktiviert wurde.
        /// </summary>
        [Order(105)]
        public DateTime DeactivationTime { get; set; }

        /// <summary>
        ///     Ruft den Zeitpunkt in UTC ab an dem der Alarm bestätigt wurde.
        /// </summary>
        [Order(106)]
        public DateTime AcknowledgeTime { get; set; }

        /// <summary>
        ///     Ruft den Zähler ab, der beschreibt wie oft der Alarm aktiviert wurde.
        /// </summary>
        [Order(107)]
        public int ActivationCounter { get; set; }

        /// <summary>
        /// Gets the name of the class the <see cref="RemAlarmStateInfo"/> belongs.
        /// </summary>
        [Order(108)]
        public string Class { get; set; }

        /// <summary>
        /// Gets the full name of the group the <see cref="RemAlarmStateInfo"/> belongs.
        /// </summary>
        [Order(109)]
        public string GroupFullName { get; set; }

        /// <summary>
        /// Gets the priority of the <see cref="RemAlarmStateInfo"/>.
        /// </summary>
        [Order(110)]
        public int Priority { get; set; }

        /// <summary>
        /// Gets the textID of the <see cref="RemAlarmStateInfo"/>.
        /// </summary>
        [Order(111)]
        public string TextID { get; set; }

        /// <summary>
        ///     Ruft die Werten der Bitblockalarmparameter ab oder legt diese fest.
        /// </summary>
        [Order(113)]
        public RemParameterValue[] ParameterValues { get; set; }
    }

    /// <summary>
    ///     Represents a value alarm.
    /// </summary>
    public class RemValueAlarm : RemNewAlarm
    {
        /// <summary>
        /// Gets the name of the alarm.
        /// </summary>
        [Order(0)]
        public string Name { get; set; }

        /// <summary>
        /// Gets the assignment name.
        /// </summary>
        [Order(1)]
        public string AssignmentName { get; set; }
    }

    /// <summary>
    ///     Represents a bit block alarm.
    /// </summary>
    public class RemBitBlockAlarm : RemNewAlarm
    {
        /// <summary>
        /// Gets the name of the alarm.
        /// </summary>
        [Order(0)]
        public string Name { get; set; }

        /// <summary>
        /// Gets the bit name.
        /// </summary>
        [Order(1)]
        public string BitName { get; set; }
    }
}

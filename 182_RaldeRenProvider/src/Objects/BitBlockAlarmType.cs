namespace RaldeRen.Provider
{
    /// <summary>
    /// Bit block alarm type of a project, as its system hands it out.
    /// </summary>
    public class BitBlockAlarmType
    {
        public string Name { get; set; }

        public string Comment { get; set; }

        public AlarmTypeVariableMode AcknowledgeVariableMode { get; set; }

        public AlarmTypeVariableMode StateVariableMode { get; set; }

        public AlarmTypePriorityMode PriorityMode { get; set; }
    }
}

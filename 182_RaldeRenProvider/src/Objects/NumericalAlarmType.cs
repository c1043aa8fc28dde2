namespace RaldeRen.Provider
{
    /// <summary>
    /// Numerical alarm type of a project, as its system hands it out.
    /// </summary>
    public class NumericalAlarmType
    {
        public string Name { get; set; }

        public AlarmTypeVariableMode AcknowledgeVariableMode { get; set; }

        public string Comment { get; set; }

        public AlarmTypePriorityMode PriorityMode { get; set; }

        public AlarmTypeResetMode ResetMode { get; set; }

        public AlarmTypeVariableMode StateVariableMode { get; set; }
    }
}

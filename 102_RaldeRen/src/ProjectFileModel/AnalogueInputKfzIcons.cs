namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// The range settings of the analogue input (vehicle icons) element as stored in a project;
    /// DynamicValue converts exactly these two properties.
    /// </summary>
    public class AnalogueInputKfzIcons
    {
        public DynamicValue Minimum { get; set; }

        public DynamicValue Maximum { get; set; }
    }
}

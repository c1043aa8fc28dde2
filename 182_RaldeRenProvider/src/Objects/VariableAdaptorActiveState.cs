namespace RaldeRen.Provider
{
    /// <summary>
    /// Variable adaptor active state of a project, as its system hands it out.
    /// </summary>
    public class VariableAdaptorActiveState
    {
        public string Name { get; set; }

        public string VariableAdaptorName { get; set; }

        public string ActiveStateName { get; set; }
    }
}

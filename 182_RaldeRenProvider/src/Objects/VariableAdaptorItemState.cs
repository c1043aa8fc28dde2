namespace RaldeRen.Provider
{
    /// <summary>
    /// Variable adaptor item state of a project, as its system hands it out.
    /// </summary>
    public class VariableAdaptorItemState
    {
        public string Name { get; set; }

        public string VariableName { get; set; }

        public string StateName { get; set; }
    }
}

namespace RaldeRen.Provider
{
    /// <summary>
    /// Unit variable of a project, as its system hands it out.
    /// </summary>
    public class UnitVariable
    {
        public string Name { get; set; }

        public double VariableValue { get; set; }
    }
}

namespace RaldeRen.Provider
{
    /// <summary>
    /// Unit variable of a project, as its system hands it out.
    /// </summary>
    public class UnitVariable
    {
        public string Name { get; set; }

        public int VariableValue { get; set; }

        public string X1 { get; set; }

        public string X2 { get; set; }

        public string Y1 { get; set; }

        public string Y2 { get; set; }
    }
}

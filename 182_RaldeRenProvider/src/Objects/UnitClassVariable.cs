namespace RaldeRen.Provider
{
    /// <summary>
    /// Unit class variable of a project, as its system hands it out.
    /// </summary>
    public class UnitClassVariable
    {
        public string Name { get; set; }

        public string SwitchVariable { get; set; }

        public string Comment { get; set; }
    }
}

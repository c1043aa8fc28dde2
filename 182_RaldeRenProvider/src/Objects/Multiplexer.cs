namespace RaldeRen.Provider
{
    /// <summary>
    /// Multiplexer of a project, as its system hands it out.
    /// </summary>
    public class Multiplexer
    {
        public string Name { get; set; }

        public string SwitchVariable { get; set; }

        public string Comment { get; set; }
    }
}

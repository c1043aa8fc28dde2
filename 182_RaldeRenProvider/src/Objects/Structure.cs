namespace RaldeRen.Provider
{
    /// <summary>
    /// Structure of a project, as its system hands it out.
    /// </summary>
    public class Structure
    {
        public string Name { get; set; }

        public string Comment { get; set; }

        public bool OrderByOffset { get; set; }
    }
}

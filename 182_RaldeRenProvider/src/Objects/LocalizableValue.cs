namespace RaldeRen.Provider
{
    /// <summary>
    /// Localizable value of a project, as its system hands it out.
    /// </summary>
    public class LocalizableValue
    {
        public string Name { get; set; }

        public int LCID { get; set; }
    }
}

namespace RaldeRen.Provider
{
    /// <summary>
    /// Font class info of a project, as its system hands it out.
    /// </summary>
    public class FontClassInfo
    {
        public FontClassInfo()
        {
        }

        /// <summary>
        /// The font type (by name) a font class uses for one language.
        /// </summary>
        public FontClassInfo(int lcid, string name)
        {
            this.LCID = lcid;
            this.Name = name;
        }

        public string Name { get; set; }

        public int LCID { get; set; }
    }
}

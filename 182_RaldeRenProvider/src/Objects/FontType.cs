namespace RaldeRen.Provider
{
    /// <summary>
    /// Font type of a project, as its system hands it out.
    /// </summary>
    public class FontType
    {
        public string Name { get; set; }

        public string FontFamilyName { get; set; }

        public double Size { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Strikeout { get; set; }

        public bool Underline { get; set; }
    }
}

namespace RaldeRen.Provider
{
    /// <summary>
    /// A text in one language (LCID) of a project object.
    /// </summary>
    public class TextInfo
    {
        public TextInfo(int lcid, string text)
        {
            this.LCID = lcid;
            this.Text = text;
        }

        public int LCID { get; set; }

        public string Text { get; set; }
    }
}

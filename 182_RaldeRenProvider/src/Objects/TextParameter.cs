namespace RaldeRen.Provider
{
    /// <summary>
    /// A parameter (@n@) in the text of an alarm.
    /// </summary>
    public abstract class TextParameter
    {
        public string Comment { get; set; }

        public bool IsSystem { get; set; }

        public bool Storable { get; set; }
    }

    /// <summary>
    /// A text parameter filled with the text of the alarm's parent.
    /// </summary>
    public class TextParameterParentText : TextParameter
    {
    }
}

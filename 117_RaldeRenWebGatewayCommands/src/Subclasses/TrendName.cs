/*
 * Names a trend along with its text and localizable text; the constructor takes text before
 * localizableText, the reverse of the property order.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class TrendName
    {
        public string Name { get; set; }
        public string LocalizableText { get; set; }
        public string Text { get; set; }

        public TrendName(string name, string text, string localizableText)
        {
            Name = name;
            LocalizableText = localizableText;
            Text = text;
        }
    }
}

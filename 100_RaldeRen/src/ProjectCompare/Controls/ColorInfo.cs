/*
 * Pairs a key with a color, given either as a string or as a Brush; each constructor with
 * parameters sets only one of the two and leaves the other null.
 */
using System.Windows.Media;

namespace RaldeRen.ProjectCompare.Controls
{
    public class ColorInfo
    {
        public string Key { get; set; }
        public string ColorString { get; set; }
        public Brush Brush { get; set; }

        public ColorInfo() { }

        public ColorInfo(string key, string colorString)
        {
            this.Key = key;
            this.ColorString = colorString;
        }

        public ColorInfo(string key, Brush brush)
        {
            this.Key = key;
            this.Brush = brush;
        }
    }
}

using System.Collections.Generic;
namespace RaldeRen.Provider
{
    /// <summary>
    /// Text of a project, as its system hands it out.
    /// </summary>
    public class Text
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }
    }
}

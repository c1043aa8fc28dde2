using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Right of a project, as its system hands it out.
    /// </summary>
    public class Right
    {
        public string Name { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        public string Comment { get; set; }

        public string Text { get; set; }
    }
}

using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Font class of a project, as its system hands it out.
    /// </summary>
    public class FontClass
    {
        public string Name { get; set; }

        public IEnumerable<FontClassInfo> FontClassInfos { get; set; }
    }
}

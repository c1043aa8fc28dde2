using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Recipe variable of a project, as its system hands it out.
    /// </summary>
    public class RecipeVariable
    {
        public string Name { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        public string Comment { get; set; }
    }
}

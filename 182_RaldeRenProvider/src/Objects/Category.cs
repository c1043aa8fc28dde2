using System.Collections.Generic;
namespace RaldeRen.Provider
{
    /// <summary>
    /// Category of a project, as its system hands it out.
    /// </summary>
    public class Category
    {
        public string Name { get; set; }

        public string Comment { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }
    }
}

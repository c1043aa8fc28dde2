/*
 * Carries one recipe as settable properties with no logic; unset fields read back as null or
 * false.
 */
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Recipe of a project, as its system hands it out.
    /// </summary>
    public class Recipe
    {
        public string Name { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        /// <summary>
        /// The Variable properties refer to variables by name strings, so nothing here checks that
        /// the named variable exists.
        /// </summary>
        public string VariableFileName { get; set; }

        public string VariableLoadTrigger { get; set; }

        public string VariableReadTrigger { get; set; }

        public string VariableRecipeDescription { get; set; }

        public string VariableSaveTrigger { get; set; }

        public string VariableWriteTrigger { get; set; }

        public string Comment { get; set; }

        public bool LoadLastRecipeFileOnStartup { get; set; }
    }
}

using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Ralde ren config parameter of a project, as its system hands it out.
    /// </summary>
    public class RaldeRenConfigParameter
    {
        public string Name { get; set; }

        public string AllowedValueRange { get; set; }

        public IEnumerable<string> AllowedValues { get; set; }

        public string Default { get; set; }

        public string Description { get; set; }

        public string Key { get; set; }

        public string Unit { get; set; }

        public string Value { get; set; }
    }
}

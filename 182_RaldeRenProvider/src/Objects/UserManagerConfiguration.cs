using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// User manager configuration of a project, as its system hands it out.
    /// </summary>
    public class UserManagerConfiguration
    {
        public string Name { get; set; }

        public IEnumerable<string> ForbiddenPasswords { get; set; }
    }
}

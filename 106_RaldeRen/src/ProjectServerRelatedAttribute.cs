using System;

namespace RaldeRen
{
    /// <summary>
    /// Kennzeichnet ein Element als zugehörig zu einem Projektserver.
    /// </summary>
    public class ProjectServerRelatedAttribute : Attribute
    {
        /// <summary>
        /// Ruft den Typ des zugehörigen Projektservers ab.
        /// </summary>
        public ProjectServerType ProjectServerType { get; }

        /// <summary>
        /// Erzeugt ein neues Attribut für den angegebenen Projektserver.
        /// </summary>
        /// <param name="projectServerType"> der Typ des Projektservers. </param>
        public ProjectServerRelatedAttribute(ProjectServerType projectServerType)
        {
            // The server type is fixed at construction. It is exposed read-only, so an attribute
            // instance always names exactly one project server type.
            this.ProjectServerType = projectServerType;
        }
    }
}

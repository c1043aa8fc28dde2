using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Trends
{
    /// <summary>
    /// Response command of <see cref="QGetArchives"/> request command.
    /// </summary>
    class RGetArchives : IResponseCommand
    {
        /// <summary>
        /// Gets or sets the request ID.
        /// </summary>
        /// <value>The request ID.</value>
        public string RequestID { get; set; }

        /// <summary>
        /// Gets or sets the value indicating if the command is authorized.
        /// </summary>
        /// <value><c>true</c> if authorized; otherwise, <c>false</c>.</value>
        public bool Authorized { get; set; }

        /// <summary>
        /// Gets or sets the list of archives.
        /// </summary>
        /// <value>
        /// The list of archives.
        /// </value>
        public List<ArchiveName> Archives { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RGetArchives"/> class.
        /// </summary>
        public RGetArchives()
        {
            // Authorized defaults to true, so a handler must clear it explicitly to deny access.
            Authorized = true;
            // Starts empty, so the other constructor can append names and zero names yields an
            // empty list.
            Archives = new List<ArchiveName>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RGetArchives"/> class.
        /// </summary>
        /// <param name="archiveNames">The archive names to fill the <see cref="Archives"/> property with.</param>
        public RGetArchives(IEnumerable<string> archiveNames) : this()
        {
            // Each name is wrapped in order, and duplicates are kept. A null sequence throws
            // NullReferenceException.
            foreach (var archiveName in archiveNames)
            {
                Archives.Add(new ArchiveName(archiveName));
            }
        }
    }
}

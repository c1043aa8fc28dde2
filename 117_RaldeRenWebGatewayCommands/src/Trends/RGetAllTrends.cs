using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Trends
{
    /// <summary>
    /// Response command of <see cref="QGetAllTrends"/> request command.
    /// </summary>
    public class RGetAllTrends : IResponseCommand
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
        /// Gets or sets the list of all archives with their defined trends.
        /// </summary>
        /// <value>
        /// The list of trends.
        /// </value>
        public List<ArchiveTrends> Trends { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RGetAllTrends"/> class.
        /// </summary>
        public RGetAllTrends()
        {
            // Authorized defaults to true, so a handler must clear it explicitly to deny access.
            Authorized = true;
            // Starts empty, so a response with no archives is serialized as an empty list rather
            // than null.
            Trends = new List<ArchiveTrends>();
        }
    }
}

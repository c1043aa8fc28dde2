using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
    /// <summary>
    /// Response command for the log on command <see cref="QLogOn"/>.
    /// </summary>
    public class RLogOn : IResponseCommand
    {
        /// <summary>
        /// Gets or sets the value indicating whether the action is authorized or not.
        /// </summary>
        /// <value><c>true</c> if authorized; otherwise, <c>false</c>.</value>
        public bool Authorized { get; set; }
        /// <summary>
        /// Gets or sets the request ID.
        /// </summary>
        /// <value>The request ID.</value>
        public string RequestID { get; set; }
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public string Result { get; set; }

        /// <summary>
        /// Gets or sets the rights.
        /// </summary>
        /// <value>The rights.</value>
        public List<Right> Rights { get; set; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>The user.</value>
        public UserInfo User { get; set; }

        /// <summary>
        /// Gets or sets the user group.
        /// </summary>
        /// <value>The user group.</value>
        public UserGroup UserGroup { get; set; }
    }
}

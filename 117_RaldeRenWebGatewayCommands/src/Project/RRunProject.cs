/*
 * Response to a run-project request, reporting success, a result string and the runtime status.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Project {
    public class RRunProject : ICommand {
        #region ICommand Members

        public string RequestID { get; set; }
        public bool Succeeded { get; set; }
        public string Result { get; set; }
        public string RuntimeStatus { get; set; }

        #endregion

        /// <summary>
        /// Read-only and fixed at 24 for every instance; callers cannot change it.
        /// </summary>
        public int WebGatewayProtocolVersion { get; } = 24;

    }
}

/*
 * Request to run a named project with a runtime version and launch settings. A new instance starts
 * with Timeout 300, WebClientProtocolVersion -1, and the other numbers and flags at zero or false.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Project {
    public class QRunProject : IRequestCommand {
        #region IRequestCommand Members

        public string RequestID { get; set; }

        #endregion

        public string ProjectName { get; set; }
        public string RuntimeVersion { get; set; }
        public int Timeout { get; set; } = 300;
        public int InitialLCID { get; set; } = 0;
        public bool IsViewer { get; set; } = false;
        public int UtcOffset { get; set; } = 0;
        public int WebClientProtocolVersion { get; set; } = -1;
    }
}

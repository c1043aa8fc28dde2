/*
 * Request to start a project. Its major.minor RuntimeVersion selects the handler assembly to load,
 * and Timeout starts at 300 and WebClientProtocolVersion at -1 unless the payload sets them.
 * ToString gives, for example, "Demo(V7.4)" in traces.
 */
namespace RaldeRen.WebGateway.Commands.Project
{
	class QRunProject : IRequestCommand
    {
		public int Timeout { get; set; } = 300;
		public int WebClientProtocolVersion { get; set; } = -1;
		public string RequestID { get; set; }
		public string ProjectName { get; set; }
		public string RuntimeVersion { get; set; }
		public int InitialLCID { get; set; }
		public bool IsViewer { get; set; }
		public int UtcOffset { get; set; }

        public override string ToString()
            => $"{ProjectName}(V{RuntimeVersion})";
    }
}

/*
 * Returns a log-on result string together with the user name.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class LogOnResult
    {
        public string Result { get; set; }

        public string UserName { get; set; }
    }
}

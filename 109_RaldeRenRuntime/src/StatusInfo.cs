/*
 * Pairs a server name with its runtime status in a plain settable data holder.
 */
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    public class StatusInfo
    {
        public string ServerName { get; set; }
        public RemServerRuntimeStatus Status { get; set; }
    }

}

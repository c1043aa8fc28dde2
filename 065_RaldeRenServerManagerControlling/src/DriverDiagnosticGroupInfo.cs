/*
 * Settable holder for a driver group's active flag and update rate.
 */
namespace RaldeRen.ServerManager.Controlling
{
    public class DriverDiagnosticGroupInfo
    {
        public bool Active { get; set; }

        public int UpdateRate { get; set; }
    }
}

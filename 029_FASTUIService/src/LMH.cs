/*
 * Data record for an LMH item; here InstanceId is a string.
 */
namespace FAST.UI.Service
{
    public class LMH
    {
        public string Name { get; set; }
        public string InstancePath { get; set; }
        public string InstanceId { get; set; }
        public bool Active { get; set; }
        public int ComponentType { get; set; }
    }
}

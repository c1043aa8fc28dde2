/*
 * Holds five counts, one per client kind. Equals is not overridden, so instances compare by
 * reference.
 */
namespace RaldeRen.License.Systems
{
    public class ClientCounter
    {
        public int WebUI { get; set; }
        public int WebUIViewer { get; set; }
        public int ModernUI { get; set; }
        public int ModernUIViewer { get; set; }
        public int Raw { get; set; }
    }
}

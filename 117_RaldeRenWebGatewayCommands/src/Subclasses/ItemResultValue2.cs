/*
 * Adds a Quality object that has the same name as the inherited string Quality.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class ItemResultValue2 : ItemResultValue
    {
        public Quality Quality { get; set; }
        
    }
}

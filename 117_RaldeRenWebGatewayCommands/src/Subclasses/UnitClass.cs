/*
 * Pairs a unit class name, built as an at sign plus its Id, with its current unit.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class UnitClass
    {
        public string Name { get; set; }
        public Unit CurrentUnit { get; set; }
    }
}

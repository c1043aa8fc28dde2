/*
 * Gateway copy of a runtime unit, filled field for field by the Unit overload of ToCustomModel,
 * including DecPoint and two X/Y point pairs.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class Unit
    {
        public int DecPoint { get; set; }
        public double Offset { get; set; }
        public double Slope { get; set; }
        public string LocalizableText { get; set; }
        public string Text { get; set; }
        public string Name { get; set; }
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
    }
}

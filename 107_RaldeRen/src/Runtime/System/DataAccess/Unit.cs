namespace RaldeRen.Runtime.System.DataAccess
{
    /// <summary>
    /// The current unit of a unit class: its text and the linear conversion (Slope, Offset) from
    /// the two points (X1, Y1) and (X2, Y2).
    /// </summary>
    public class Unit
    {
        public string Name { get; set; }
        public int DecPoint { get; set; }
        public double Offset { get; set; }
        public double Slope { get; set; }
        public string LocalizableText { get; set; }
        public string Text { get; set; }
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
    }
}

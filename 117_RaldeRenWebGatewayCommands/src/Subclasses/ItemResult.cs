namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// Result for one named item together with its quality.
    /// </summary>
    public class ItemResult
    {
        public string Name { get; set; }
        public string Result { get; set; }
        public Quality Quality { get; set; }
    }
}

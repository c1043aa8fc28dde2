using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Read-only class for evaluating a variables unitclass, e.g. x and y-axis labeling.
  /// </summary>
  public class RemUnit 
  {
    /// <summary>
    /// Scaling-factor/-offset for the variable-type
    /// </summary>
    [OrderAttribute(597)]
    public double X1 { get; set; }


    /// <summary>
    /// Scaling-factor/-offset for the variable-type
    /// </summary>
    [OrderAttribute(600)]
    public double X2 { get; set; }


    /// <summary>
    /// Scaling-factor/-offset for the variable-type
    /// </summary>
    [OrderAttribute(603)]
    public double Y1 { get; set; }


    /// <summary>
    /// Scaling-factor/-offset for the variable-type
    /// </summary>
    [OrderAttribute(606)]
    public double Y2 { get; set; }

    /// <summary>
    /// Scaling-factor/-offset for the variable-type
    /// </summary>
    [OrderAttribute(609)]
    public int DecimalPoint { get; set; }


    /// <summary>
    /// the unit text
    /// </summary>
    [OrderAttribute(612)]
    public string UnitText { get; set; }
  }
}

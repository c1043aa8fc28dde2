namespace RaldeRen.Runtime.System.DataAccess
{
  /// <summary>
  /// Direction of the unit conversion for variables that have a unit class.
  /// </summary>
  internal enum CalculatedDirection
  {
    /// <summary>
    /// Process value of a value with unitclass defined, value needs to be calculated, before it can be used
    /// </summary>
    ReadFromKernel = 0,
    /// <summary>
    /// Process value of a value with unitclass defined, value needs to be calculated, before it sent to kernel
    /// </summary>
    SendToKernel = 1
  }
}
